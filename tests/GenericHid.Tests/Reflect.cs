using System;
using System.Reflection;

namespace GenericHid.Tests
{
	/// <summary>
	/// The program's members the tests reach by reflection, public or not: an object's own, or a type's static ones
	/// when the target is a Type.
	/// </summary>
	internal static class Reflect
	{
		private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		public static object Call(object target, string name, params object[] args)
		{
			return TypeOf(target).GetMethod(name, Any).Invoke(Instance(target), args);
		}

		public static T Get<T>(object target, string name)
		{
			return (T)TypeOf(target).GetField(name, Any).GetValue(Instance(target));
		}

		public static void Set(object target, string name, object value)
		{
			TypeOf(target).GetField(name, Any).SetValue(Instance(target), value);
		}

		// Raises one of a form's own handlers, as its control would.
		public static void Raise(object form, string handler)
		{
			Call(form, handler, null, EventArgs.Empty);
		}

		private static Type TypeOf(object target)
		{
			return target as Type ?? target.GetType();
		}

		private static object Instance(object target)
		{
			return target is Type ? null : target;
		}
	}
}
