using System;

namespace GenericHid
{
	/// <summary>
	/// Symmetric encryption of short strings with a pass phrase.
	/// </summary>
	public static class StringCipher
	{
		public static string Encrypt(string plainText, string passPhrase)
		{
			throw new NotImplementedException("Outside services: their stand-ins and the network jobs");
		}

		public static string Decrypt(string cipherText, string passPhrase)
		{
			throw new NotImplementedException("Outside services: their stand-ins and the network jobs");
		}
	}
}
