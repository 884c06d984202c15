using System;
using Xunit;

namespace GenericHid.Tests
{
	public class ObsTests
	{
		[Fact]
		public void SerializedObservationReadsBackTheSameReadings()
		{
			options.unitsImperial = true;
			Obs o = new Obs(new DateTime(2026, 12, 13, 12, 0, 0, DateTimeKind.Utc).ToBinary(), 68.5f, 55, 70.2f, 40, 3, 16.1, 12, 1013.2f);
			Obs back = new Obs(o.serialize);
			Assert.Equal(o.serialize, back.serialize);
			Assert.Equal(68.5f, back.Temp);
			Assert.Equal(o.DewPoint, back.DewPoint, 3);
		}
	}
}
