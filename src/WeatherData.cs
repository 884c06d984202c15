/*
 * Maps two weather tables for LINQ to SQL. WeatherData holds one sensor reading per EventTime, and
 * DailyData holds one row per Date of highs and lows, each paired with the time it occurred. Each
 * row's Units bit records which unit system its stored numbers use. Every temperature, pressure,
 * wind speed and rain property converts between that stored unit and the one chosen by
 * options.unitsImperial. Getters convert stored values for display and setters convert entered
 * values back, so Units must be set on a row before any converted property is assigned, because
 * the setters branch on it.
 */
using System;
using System.Data.Linq.Mapping;

#pragma warning disable 1591

namespace GenericHid
{
	[Table(Name="WeatherData")]
	public class WeatherData
	{
		/// <summary>
		/// EventTime is the primary key, so two readings with the same timestamp cannot both be
		/// stored.
		/// </summary>
		private DateTime _EventTime;
		private short _SensorID;
		/// <summary>
		/// True marks a row whose stored values are imperial (Fahrenheit, mph, inches of mercury,
		/// inches). False marks metric (Celsius, kph, millibars, millimetres). The getters show
		/// this: when this is true and options.unitsImperial is false, they convert Fahrenheit to
		/// Celsius.
		/// </summary>
		private bool _Units;
		private float _OutTemp;
		private byte _OutHum;
		private float _DewPoint;
        private float _InTemp;
		private byte _InHum;
		private float _WindDir;
		private float _WindSpeed;
		private float _HeatIndex;
		private float _WindChill;
		private float _Pressure;
		private float _Rain;
		private byte  _RSSI;

		/// <summary>
		/// UpdateCheck.Never keeps this column out of the concurrency comparison LINQ to SQL adds
		/// to UPDATE statements.
		/// </summary>
		[Column(Storage="_EventTime", DbType="DATETIME2", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
		public DateTime EventTime
		{
			get
			{
				return this._EventTime;
			}
			set
			{
				if ((this._EventTime != value))
				{
					this._EventTime = value;
				}
			}
		}

		/// <summary>
		/// A whole number of up to five digits held as short, returned unchanged whatever the Units
		/// value.
		/// </summary>
		[Column(Storage="_SensorID", DbType="NUMERIC(5,0)")]
		public short SensorID
		{
			get
			{
				return this._SensorID;
			}
			set
			{
				if ((this._SensorID != value))
				{
					this._SensorID = value;
				}
			}
		}

		/// <summary>
		/// Changing Units after values are set does not rewrite the stored fields. The same stored
		/// numbers are then read as the other unit system.
		/// </summary>
		[Column(Storage="_Units", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool Units
		{
			get
			{
				return this._Units;
			}
			set
			{
				if ((this._Units != value))
				{
					this._Units = value;
				}
			}
		}

		/// <summary>
		/// Because Storage names _OutTemp, LINQ to SQL reads and writes the field directly.
		/// Database values therefore stay in the row's own unit and skip this conversion.
		/// NUMERIC(4, 1) keeps one decimal, up to 999.9.
		/// </summary>
		[Column(Storage="_OutTemp", DbType="NUMERIC(4, 1)")]
		public float OutTemp
		{
			get
			{
                // There are three cases. If the row and the display agree, the value is returned
                // as stored. If the row is imperial and the display metric, it is converted F to
                // C; otherwise the row is metric and the display imperial, so C to F. Example: a
                // stored 68.0 on an imperial row shown metric gives (68 - 32) * 0.5555555 =
                // 19.999998, about 20.
                if( Units == options.unitsImperial)
                {
                    return _OutTemp;
                }
				else if(	Units == true )
				{
					return ((_OutTemp - 32) * 0.5555555f); // fahrenheit to celsius
				}
                return _OutTemp * 1.8f + 32; // celsius to fahrenheit
			}
			set
			{
                // Mirrors the getter: the value arrives in the display unit and is stored in the
                // row's unit. Example: 20 entered on an imperial row with a metric display stores
                // 20 * 1.8 + 32 = 68. There is no equality check here, so every assignment
                // rewrites the field.
                if (Units == options.unitsImperial)
				{
					_OutTemp = value;
				}
                else if( Units == true)
                {
                    _OutTemp = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_OutTemp = (value - 32) * 0.5555555f; // fahrenheit to celsius
				}
			}
		}

		/// <summary>
		/// Humidity is TINYINT, 0 to 255, and is never converted.
		/// </summary>
		[Column(Storage="_OutHum", DbType="TINYINT")]
		public byte OutHum
		{
			get
			{
				return this._OutHum;
			}
			set
			{
				if ((this._OutHum != value))
				{
					this._OutHum = value;
				}
			}
		}

		[Column(Storage="_DewPoint", DbType="NUMERIC(4, 1)")]
		public float DewPoint
		{
			get
			{
                // Uses the same three-way branch and constants as OutTemp. A metric row storing
                // 10.0 reads as 10 * 1.8 + 32 = 50 when options.unitsImperial is true.
                if (Units == options.unitsImperial)
                {
                    return _DewPoint;
                }
                else if( Units == true)
                {
                    return ((_DewPoint - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _DewPoint * 1.8f + 32; // celsius to fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_DewPoint = value;
				}
                else if( Units == true)
                {
                    _DewPoint = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_DewPoint = (value - 32) * 0.5555555f; // fahrenheit to celsius
				}
			}
		}

		[Column(Storage="_InTemp", DbType="NUMERIC(4, 1)")]
		public float InTemp
		{
			get
			{
                // Indoor temperature follows the same rule as OutTemp, with the same factors in
                // each direction.
                if( Units == options.unitsImperial)
                {
                    return _InTemp;
                }
				else if(	Units == true )
				{
					return ((_InTemp - 32) * 0.5555555f); // Fahrenheit to Celsius
				}
                return _InTemp* 1.8f + 32; // celsius to fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_InTemp = value;
				}
                else if ( Units == true)
                {
                    _InTemp = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_InTemp = (value - 32) * 0.5555555f; // fahrenheit to celsius
				}
			}
		}

		[Column(Storage="_InHum", DbType="TINYINT")]
		public byte InHum
		{
			get
			{
				return this._InHum;
			}
			set
			{
				if ((this._InHum != value))
				{
					this._InHum = value;
				}
			}
		}

		/// <summary>
		/// Returned as stored, with one decimal, whatever Units says.
		/// </summary>
		[Column(Storage="_WindDir", DbType="NUMERIC(4, 1)")]
		public float WindDir
		{
			get
			{
				return this._WindDir;
			}
			set
			{
				if ((this._WindDir != value))
				{
					this._WindDir = value;
				}
			}
		}

		[Column(Storage="_WindSpeed", DbType="NUMERIC(5, 2)")]
		public float WindSpeed
		{
			get
			{
                // Imperial rows hold mph, so on a metric display 10 mph reads as 10 * 1.609344 =
                // 16.09344 kph. Metric rows hold kph and use 0.6213712 for the reverse. NUMERIC(5,
                // 2) keeps two decimals.
                if ( Units == options.unitsImperial )
                {
					return this._WindSpeed;
				}
                else if( Units == true)
                {
                    return (_WindSpeed * 1.609344f);  // MPH to KPH
                }
                return( _WindSpeed * 0.6213712f);  // KPH to MPH
			}
			set
			{
                // Uses the inverse of the getter's factor, so a value set and read back under the
                // same display unit returns within float rounding.
                if (Units == options.unitsImperial )
				{
					_WindSpeed = value;
				}
                else if( Units == true)
                {
                    _WindSpeed = (value * 0.6213712f);  // KPH to MPH
                }
				else
				{
					_WindSpeed = value * 1.609344f;  // MPH to KPH
				}
			}
		}

		[Column(Storage="_HeatIndex", DbType="NUMERIC(4, 1)")]
		public float HeatIndex
		{
			get
			{
                // Same temperature conversion as OutTemp, applied to the stored heat index.
                if (Units == options.unitsImperial)
                {
                    return _HeatIndex;
                }
                else if (Units == true)
                {
                    return ((_HeatIndex - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _HeatIndex * 1.8f + 32; // celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_HeatIndex = value;
				}
                else if( Units == true)
                {
                    _HeatIndex = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_HeatIndex = (value - 32) * 0.5555555f; // fahrenheit to celsius
				}
			}
		}

		[Column(Storage="_WindChill", DbType="NUMERIC(4, 1)")]
		public float WindChill
		{
			get
			{
                // Same temperature conversion as OutTemp, applied to the stored wind chill.
                if ( Units == options.unitsImperial )
                {
					return _WindChill;
				}
                else if( Units == true)
                {
                    return ((_WindChill - 32) * 0.5555555f) ;// Fahrenheit to Celsius
                }
                return _WindChill * 1.8f + 32;  // Celsius to Fahrenheit
			}
			set
			{
                if ( Units == options.unitsImperial )
				{
					_WindChill = value;
				}
                else if ( Units == true )
                {
                    _WindChill = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_WindChill = (value - 32) * 0.5555555f;  // fahrenheit to celsius
				}
			}
		}

		[Column(Storage="_Pressure", DbType="NUMERIC(7, 3)")]
		public float Pressure
		{
			get
			{
                // Imperial rows hold inches of mercury and metric rows millibars. Example: 30.000
                // read on a metric display gives 30 * 33.86388 = 1015.9164, and 1013.25 mb read on
                // an imperial display gives about 29.921. NUMERIC(7, 3) fits either unit, up to
                // 9999.999.
                if ( Units == options.unitsImperial )
                {
					return _Pressure;
				}
                else if( Units == true)
                {
                    return( _Pressure * 33.86388f );  // Hg to Mb
                }
                return _Pressure * 0.02952999f;  // Mb to Hg
			}
			set
			{
                // The value is entered in the display unit and stored in the row's unit. The
                // inline labels give each factor's direction.
                if (Units == options.unitsImperial)
				{
					_Pressure = value; // Hg
				}
				else if( Units == true )
				{ 
					_Pressure = value * 0.02952999f; // MB to Hg
				}
				else
				{
					_Pressure = value * 33.86388f;  // Hg to MB
				}
			}
		}

		[Column(Storage="_Rain", DbType="NUMERIC(5, 2)")]
		public float Rain
		{
			get
			{
                // Imperial rows hold inches and metric rows millimetres. Example: 1.00 in reads as
                // 25.4 mm, and 25.4 mm reads as 25.4 * 0.03936996 = 0.99999698 in, just under the
                // whole value before NUMERIC(5, 2) rounding.
                if (Units == options.unitsImperial)
                {
					return _Rain;
				}
                else if( Units == true)
                {
                    return _Rain * 25.4f;  // in to mm
                }
                return _Rain * 0.03936996f;  // mm to in
			}
			set
			{
                if (Units == options.unitsImperial )
				{
					_Rain = value;
				}
                else if( Units == true)
                {
                    _Rain = value * 0.03936996f; // mm to in
                }
				else
				{
					_Rain = value * 25.4f; // in to mm
				}
			}
		}

		/// <summary>
		/// Held as TINYINT, 0 to 255, with no conversion.
		/// </summary>
		[Column(Storage="_RSSI", DbType="TINYINT")]
		public byte RSSI
		{
			get
			{
				return this._RSSI;
			}
			set
			{
				if ((this._RSSI != value))
				{
					this._RSSI = value;
				}
			}
		}
	}

	/// <summary>
	/// One row per Date value. Each extreme is paired with a Time column saying when it happened.
	/// The same Units rule and conversion factors as WeatherData apply to every temperature,
	/// pressure, wind and rain value here.
	/// </summary>
	[Table(Name="DailyData")]
	public class DailyData
	{
		private DateTime _Date;
		private bool _Units;
		private float _OutTempHigh;
		private DateTime _OutTempHighTime;
		private float _OutTempLow;
		private DateTime _OutTempLowTime;
		private float _InTempHigh;
		private DateTime _InTempHighTime;
		private float _InTempLow;
		private DateTime _InTempLowTime;
		private byte _OutHumHigh;
		private DateTime _OutHumHighTime;
		private byte _OutHumLow;
		private DateTime _OutHumLowTime;
		private byte _InHumHigh;
		private DateTime _InHumHighTime;
		private byte _InHumLow;
		private DateTime _InHumLowTime;
		private float _DewPointHigh;
		private DateTime _DewPointHighTime;
		private float _DewPointLow;
		private DateTime _DewPointLowTime;
		/// <summary>
		/// These flags are stored alongside HeatIndexHigh and WindChillLow, but this class does not
		/// consult them when reading or writing those values.
		/// </summary>
		private bool _HeatIndexValid;
		private float _HeatIndexHigh;
		private DateTime _HeatIndexHighTime;
		private bool _WindChillValid;
		private float _WindChillLow;
		private DateTime _WindChillLowTime;
		private float _PressureHigh;
		private DateTime _PressureHighTime;
		private float _PressureLow;
		private DateTime _PressureLowTime;
		private float _WindSpeed;
		private DateTime _WindSpeedTime;
		private float _RainTotal;
		private float _RainRateMax;
		private DateTime _RainRateMaxTime;

		/// <summary>
		/// Date is the primary key, so only one summary row can exist per Date value.
		/// </summary>
		[Column(Storage="_Date", DbType="DATETIME2", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
		public DateTime Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this._Date = value;
				}
			}
		}

		/// <summary>
		/// Every converted property below branches on this bit. Set it before assigning any of
		/// them, or entered values are stored in the wrong unit.
		/// </summary>
		[Column(Storage="_Units", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool Units
		{
			get
			{
				return this._Units;
			}
			set
			{
				if ((this._Units != value))
				{
					this._Units = value;
				}
			}
		}

		[Column(Storage="_OutTempHigh", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float OutTempHigh
		{
			get
			{
                // Same three-way branch as WeatherData.OutTemp. Example: a metric row holding 35.0
                // read on an imperial display gives 35 * 1.8 + 32 = 95.
                if( Units == options.unitsImperial)
                {
                    return _OutTempHigh;
                }
                else if (Units == true)
                {
                    return ((_OutTempHigh - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _OutTempHigh * 1.8f + 32; // celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_OutTempHigh = value;
				}
                else if( Units == true)
                {
                    _OutTempHigh = (value * 1.8f + 32); // celsius to fahrenheit
                }
				else
				{
					_OutTempHigh = (value - 32) * 0.5555555f;  // fahrenheit to celsius
				}
			}
		}

		/// <summary>
		/// Time columns are never converted; only the paired value depends on Units.
		/// </summary>
		[Column(Storage="_OutTempHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime OutTempHighTime
		{
			get
			{
				return this._OutTempHighTime;
			}
			set
			{
				if ((this._OutTempHighTime != value))
				{
					this._OutTempHighTime = value;
				}
			}
		}

		[Column(Storage="_OutTempLow", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float OutTempLow
		{
			get
			{
                // Example: a low of -40 reads the same on both scales, since (-40 - 32) *
                // 0.5555555 = -39.999996, which NUMERIC(4, 1) rounds to -40.0.
                if( Units == options.unitsImperial)
                {
                    return _OutTempLow;
                }
                else if( Units == true)
                {
                    return ((_OutTempLow - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _OutTempLow * 1.8f + 32; //  celsius to fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_OutTempLow = value;
				}
                else if( Units == true)
                {
                    _OutTempLow = (value * 1.8f + 32);  // celsius to fahrenheit
                }
				else
				{
					_OutTempLow = (value - 32) * 0.5555555f;  //fahrenheit to celsius
				}
			}
		}

		[Column(Storage="_OutTempLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime OutTempLowTime
		{
			get
			{
				return this._OutTempLowTime;
			}
			set
			{
				if ((this._OutTempLowTime != value))
				{
					this._OutTempLowTime = value;
				}
			}
		}

		[Column(Storage="_InTempHigh", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float InTempHigh
		{
			get
			{
                // Indoor high and low follow the same conversion as the outdoor ones.
                if( Units == options.unitsImperial)
                {
                    return _InTempHigh;
                }
                else if( Units == true)
                {
                    return ((_InTempHigh - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _InTempHigh * 1.8f + 32; // Celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_InTempHigh = value;
				}
                else if( Units == true)
                {
                    _InTempHigh = (value * 1.8f + 32); // Celsius to fahrenehit
                }
				else
				{
					_InTempHigh = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_InTempHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime InTempHighTime
		{
			get
			{
				return this._InTempHighTime;
			}
			set
			{
				if ((this._InTempHighTime != value))
				{
					this._InTempHighTime = value;
				}
			}
		}

		[Column(Storage="_InTempLow", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float InTempLow
		{
			get
			{
                // Same branch order as InTempHigh: as stored, then F to C, then C to F.
                if( Units == options.unitsImperial)
                {
                    return _InTempLow;
                }
                else if ( Units == true)
                {
                    return ((_InTempLow - 32) * 0.5555555f); // Fahrenheit to Celsius
                }
                return _InTempLow * 1.8f + 32; // Celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_InTempLow = value;
				}
                else if( Units == true)
                {
                    _InTempLow = (value * 1.8f + 32);// Celsius to Fahrenheit
                }
				else
				{
					_InTempLow = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_InTempLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime InTempLowTime
		{
			get
			{
				return this._InTempLowTime;
			}
			set
			{
				if ((this._InTempLowTime != value))
				{
					this._InTempLowTime = value;
				}
			}
		}

		/// <summary>
		/// Humidity extremes are TINYINT, 0 to 255, and return as stored.
		/// </summary>
		[Column(Storage="_OutHumHigh", DbType="TINYINT", UpdateCheck=UpdateCheck.Never)]
		public byte OutHumHigh
		{
			get
			{
				return this._OutHumHigh;
			}
			set
			{
				if ((this._OutHumHigh != value))
				{
					this._OutHumHigh = value;
				}
			}
		}

		[Column(Storage="_OutHumHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime OutHumHighTime
		{
			get
			{
				return this._OutHumHighTime;
			}
			set
			{
				if ((this._OutHumHighTime != value))
				{
					this._OutHumHighTime = value;
				}
			}
		}

		[Column(Storage="_OutHumLow", DbType="TINYINT", UpdateCheck=UpdateCheck.Never)]
		public byte OutHumLow
		{
			get
			{
				return this._OutHumLow;
			}
			set
			{
				if ((this._OutHumLow != value))
				{
					this._OutHumLow = value;
				}
			}
		}

		[Column(Storage="_OutHumLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime OutHumLowTime
		{
			get
			{
				return this._OutHumLowTime;
			}
			set
			{
				if ((this._OutHumLowTime != value))
				{
					this._OutHumLowTime = value;
				}
			}
		}

		[Column(Storage="_InHumHigh", DbType="TINYINT", UpdateCheck=UpdateCheck.Never)]
		public byte InHumHigh
		{
			get
			{
				return this._InHumHigh;
			}
			set
			{
				if ((this._InHumHigh != value))
				{
					this._InHumHigh = value;
				}
			}
		}

		[Column(Storage="_InHumHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime InHumHighTime
		{
			get
			{
				return this._InHumHighTime;
			}
			set
			{
				if ((this._InHumHighTime != value))
				{
					this._InHumHighTime = value;
				}
			}
		}

		[Column(Storage="_InHumLow", DbType="TINYINT", UpdateCheck=UpdateCheck.Never)]
		public byte InHumLow
		{
			get
			{
				return this._InHumLow;
			}
			set
			{
				if ((this._InHumLow != value))
				{
					this._InHumLow = value;
				}
			}
		}

		[Column(Storage="_InHumLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime InHumLowTime
		{
			get
			{
				return this._InHumLowTime;
			}
			set
			{
				if ((this._InHumLowTime != value))
				{
					this._InHumLowTime = value;
				}
			}
		}

		[Column(Storage="_DewPointHigh", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float DewPointHigh
		{
			get
			{
                // Dew point extremes use the same temperature conversion as OutTempHigh.
                if ( Units == options.unitsImperial)
                {
                    return _DewPointHigh;
                }
                else if ( Units == true)
                {
                    return ((_DewPointHigh - 32) * 0.5555555f);  // Fahrenheit to Celsius
                }
                return _DewPointHigh * 1.8f + 32;  // Celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_DewPointHigh = value;
				}
                else if( Units == true)
                {
                    _DewPointHigh = (value * 1.8f + 32); // Celsius to Fahrenheit
                }
				else
				{
					_DewPointHigh = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_DewPointHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime DewPointHighTime
		{
			get
			{
				return this._DewPointHighTime;
			}
			set
			{
				if ((this._DewPointHighTime != value))
				{
					this._DewPointHighTime = value;
				}
			}
		}

		[Column(Storage="_DewPointLow", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float DewPointLow
		{
			get
			{
                // Same conversion as DewPointHigh, applied to the low.
                if( Units == options.unitsImperial)
                {
                    return _DewPointLow;
                }
                else if( Units == true)
                {
                    return ((_DewPointLow - 32) * 0.5555555f);  // Fahrenheit to Celsius
                }
                return _DewPointLow * 1.8f + 32;  // Celsius to Fahrenheit
			}
			set
			{
                if (Units == options.unitsImperial)
				{
					_DewPointLow = value;
				}
                else if( Units == true)
                {
                    _DewPointLow = (value * 1.8f + 32); // Celsius to Fahrenheit
                }
				else
				{
					_DewPointLow = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_DewPointLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime DewPointLowTime
		{
			get
			{
				return this._DewPointLowTime;
			}
			set
			{
				if ((this._DewPointLowTime != value))
				{
					this._DewPointLowTime = value;
				}
			}
		}

		[Column(Storage="_HeatIndexValid", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool HeatIndexValid
		{
			get
			{
				return this._HeatIndexValid;
			}
			set
			{
				if ((this._HeatIndexValid != value))
				{
					this._HeatIndexValid = value;
				}
			}
		}

		[Column(Storage="_HeatIndexHigh", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float HeatIndexHigh
		{
			get
			{
                // Converted whether or not HeatIndexValid is set.
                if( Units == options.unitsImperial)
                {
                    return _HeatIndexHigh;
                }
                else if( Units == true)
                {
                    return ((_HeatIndexHigh - 32) * 0.5555555f);  // Fahrenheit to Celsius
                }
                return _HeatIndexHigh * 1.8f + 32;  // Celsius to Fahrenheit
			}
			set
			{
                if ( Units == options.unitsImperial)
				{
					_HeatIndexHigh = value;
				}
                else if( Units == true)
                {
                    _HeatIndexHigh = (value * 1.8f + 32);  // Celsius to Fahrenheit
                }
				else
				{
					_HeatIndexHigh = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_HeatIndexHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime HeatIndexHighTime
		{
			get
			{
				return this._HeatIndexHighTime;
			}
			set
			{
				if ((this._HeatIndexHighTime != value))
				{
					this._HeatIndexHighTime = value;
				}
			}
		}

		[Column(Storage="_WindChillValid", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool WindChillValid
		{
			get
			{
				return this._WindChillValid;
			}
			set
			{
				if ((this._WindChillValid != value))
				{
					this._WindChillValid = value;
				}
			}
		}

		[Column(Storage="_WindChillLow", DbType="NUMERIC(4, 1)", UpdateCheck=UpdateCheck.Never)]
		public float WindChillLow
		{
			get
			{
                // Converted whether or not WindChillValid is set.
                if( Units == options.unitsImperial)
                {
                    return _WindChillLow;
                }
                else if( Units == true)
                {
                    return ((_WindChillLow - 32) * 0.5555555f);  // Fahrenheit to Celsius
                }
                return _WindChillLow * 1.8f + 32; // Celsius to Fahrenheit
			}
			set
			{
                if ( Units == options.unitsImperial)
				{
					_WindChillLow = value;
				}
                else if( Units == true)
                {
                    _WindChillLow = (value * 1.8f + 32);  // Celsius to Fahrenheit
                }
				else
				{
					_WindChillLow = (value - 32) * 0.5555555f; // Fahrenheit to Celsius
				}
			}
		}

		[Column(Storage="_WindChillLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime WindChillLowTime
		{
			get
			{
				return this._WindChillLowTime;
			}
			set
			{
				if ((this._WindChillLowTime != value))
				{
					this._WindChillLowTime = value;
				}
			}
		}

		[Column(Storage="_PressureHigh", DbType="NUMERIC(7, 3)", UpdateCheck=UpdateCheck.Never)]
		public float PressureHigh
		{
			get
			{
                // The factors 33.86388 and 0.02952999 multiply to about 1.0000000, so a value
                // converted one way and back returns within float rounding.
                if( Units == options.unitsImperial)
                {
                    return _PressureHigh;
                }
                else if( Units == true)
                {
                    return (_PressureHigh * 33.86388f);  // Hg to mb
                }
                return _PressureHigh * 0.02952999f;  // mb to Hg
			}
			set
			{
                if ( Units == options.unitsImperial)
				{
					_PressureHigh = value;  //Hg
				}
                else if( Units == true)
                {
                    _PressureHigh = value * 0.02952999f; // mb to Hg
                }
				else
				{
					_PressureHigh = value * 33.86388f;  // Hg to mb
				}
			}
		}

		[Column(Storage="_PressureHighTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime PressureHighTime
		{
			get
			{
				return this._PressureHighTime;
			}
			set
			{
				if ((this._PressureHighTime != value))
				{
					this._PressureHighTime = value;
				}
			}
		}

		[Column(Storage="_PressureLow", DbType="NUMERIC(7, 3)", UpdateCheck=UpdateCheck.Never)]
		public float PressureLow
		{
			get
			{
                // Same pressure conversion as PressureHigh, applied to the low.
                if( Units == options.unitsImperial)
                {
                    return _PressureLow;
                }
                else if( Units == true)
                {
                    return( _PressureLow * 33.86388f);  // Hg to Mb
                }
                return _PressureLow * 0.02952999f;  // Mb to Hg
			}
			set
			{
                if ( Units == options.unitsImperial )
				{
					_PressureLow = value;  // Hg
				}
                else if( Units == true)
                {
                    _PressureLow = value * 0.02952999f;  // mb to Hg
                }
				else
				{
					_PressureLow = value * 33.86388f; // Hg to mb
				}
			}
		}

		[Column(Storage="_PressureLowTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime PressureLowTime
		{
			get
			{
				return this._PressureLowTime;
			}
			set
			{
				if ((this._PressureLowTime != value))
				{
					this._PressureLowTime = value;
				}
			}
		}

		[Column(Storage="_WindSpeed", DbType="NUMERIC(5, 2)", UpdateCheck=UpdateCheck.Never)]
		public float WindSpeed
		{
			get
			{
                // A single daily speed with its time, converted with the same mph and kph factors
                // as WeatherData.WindSpeed.
                if ( Units == options.unitsImperial)
                {
                    return _WindSpeed;
                }
                else if ( Units == true)
                {
                    return (_WindSpeed * 1.609344f);  // Mph to Kph
                }
                return _WindSpeed * 0.6213712f;  // Kph to Mph
			}
			set
			{
                if ( Units == options.unitsImperial)
				{
					_WindSpeed = value;
				}
                else if( Units == true)
                {
                    _WindSpeed = (value * 0.6213712f);  // Kph to Mph
                }
				else
				{
					_WindSpeed = value * 1.609344f;  // Mph to Kph
				}
			}
		}

		[Column(Storage="_WindSpeedTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime WindSpeedTime
		{
			get
			{
				return this._WindSpeedTime;
			}
			set
			{
				if ((this._WindSpeedTime != value))
				{
					this._WindSpeedTime = value;
				}
			}
		}

		/// <summary>
		/// NUMERIC(6, 2) allows up to 9999.99 in the stored unit. Example: 2.50 in on an imperial
		/// row reads as 2.5 * 25.4 = 63.5 on a metric display.
		/// </summary>
		[Column(Storage="_RainTotal", DbType="NUMERIC(6, 2)", UpdateCheck=UpdateCheck.Never)]
		public float RainTotal
		{
			get
			{
                if ( Units == options.unitsImperial)
                {
                    return _RainTotal;
                }
                else if( Units == true)
                {
                    return _RainTotal * 25.4f;  // In to mm
                }
                return _RainTotal * (0.03936996f);  // Mm to in
			}
			set
			{
                if ( Units == options.unitsImperial)
				{
					_RainTotal = value;
				}
                else if( Units == true)
                {
                    _RainTotal = (value * 0.03936996f);  // Mm to in
                }
				else
				{
					_RainTotal = (value * 25.4f);  // In to Mm
				}
			}
		}

		/// <summary>
		/// NUMERIC(6, 3) holds up to 999.999 in the stored unit, room for a metric row's rate in
		/// mm. Example: 0.250 in reads as 6.35 mm.
		/// </summary>
		[Column(Storage="_RainRateMax", DbType="NUMERIC(6, 3)", UpdateCheck=UpdateCheck.Never)]
		public float RainRateMax
		{
			get
			{
                if( Units == options.unitsImperial)
                {
                    return _RainRateMax;
                }
                else if( Units == true)
                {
                    return _RainRateMax * 25.4f;  // In to Mm
                }
                return _RainRateMax * (0.03936996f);  // Mm to In
			}
			set
			{
                // An entered rate goes through the reverse factor. On a metric row with an
                // imperial display, 0.5 in is stored as 0.5 * 25.4 = 12.7 mm.
                if ( Units == options.unitsImperial)
				{
					_RainRateMax = value;
				}
                else if( Units == true)
                {
                    _RainRateMax = (value * 0.03936996f);  // Mm to In
                }
				else
				{
					_RainRateMax = (value * 25.4f);  // In to Mm
				}
			}
		}

		/// <summary>
		/// The time of the RainRateMax value, stored and returned without conversion.
		/// </summary>
		[Column(Storage="_RainRateMaxTime", DbType="DATETIME2", UpdateCheck=UpdateCheck.Never)]
		public DateTime RainRateMaxTime
		{
			get
			{
				return this._RainRateMaxTime;
			}
			set
			{
				if ((this._RainRateMaxTime != value))
				{
					this._RainRateMaxTime = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
