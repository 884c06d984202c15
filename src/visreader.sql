-- Schema of the station database "visreader", from the LINQ to SQL mapping classes (WeatherData.cs,
-- EmailServers.cs, EmailAddresses.cs, MailQueue.cs, NotifyEmail.cs, NWSalert.cs, NWScode.cs,
-- NWSzones.cs, Events.cs, EventTriggers.cs, Sounds.cs, Version.cs), with the Events rows the code
-- uses and the schema version. Run on a new database file when it is first opened. Text columns
-- compare without case, as SQL Server does by default.

CREATE TABLE [WeatherData] (
	[EventTime] DATETIME2 NOT NULL PRIMARY KEY,
	[SensorID] NUMERIC(5,0),
	[Units] BIT,
	[OutTemp] NUMERIC(4, 1),
	[OutHum] TINYINT,
	[DewPoint] NUMERIC(4, 1),
	[InTemp] NUMERIC(4, 1),
	[InHum] TINYINT,
	[WindDir] NUMERIC(4, 1),
	[WindSpeed] NUMERIC(5, 2),
	[HeatIndex] NUMERIC(4, 1),
	[WindChill] NUMERIC(4, 1),
	[Pressure] NUMERIC(7, 3),
	[Rain] NUMERIC(5, 2),
	[RSSI] TINYINT
);

CREATE TABLE [DailyData] (
	[Date] DATETIME2 NOT NULL PRIMARY KEY,
	[Units] BIT,
	[OutTempHigh] NUMERIC(4, 1),
	[OutTempHighTime] DATETIME2,
	[OutTempLow] NUMERIC(4, 1),
	[OutTempLowTime] DATETIME2,
	[InTempHigh] NUMERIC(4, 1),
	[InTempHighTime] DATETIME2,
	[InTempLow] NUMERIC(4, 1),
	[InTempLowTime] DATETIME2,
	[OutHumHigh] TINYINT,
	[OutHumHighTime] DATETIME2,
	[OutHumLow] TINYINT,
	[OutHumLowTime] DATETIME2,
	[InHumHigh] TINYINT,
	[InHumHighTime] DATETIME2,
	[InHumLow] TINYINT,
	[InHumLowTime] DATETIME2,
	[DewPointHigh] NUMERIC(4, 1),
	[DewPointHighTime] DATETIME2,
	[DewPointLow] NUMERIC(4, 1),
	[DewPointLowTime] DATETIME2,
	[HeatIndexValid] BIT,
	[HeatIndexHigh] NUMERIC(4, 1),
	[HeatIndexHighTime] DATETIME2,
	[WindChillValid] BIT,
	[WindChillLow] NUMERIC(4, 1),
	[WindChillLowTime] DATETIME2,
	[PressureHigh] NUMERIC(7, 3),
	[PressureHighTime] DATETIME2,
	[PressureLow] NUMERIC(7, 3),
	[PressureLowTime] DATETIME2,
	[WindSpeed] NUMERIC(5, 2),
	[WindSpeedTime] DATETIME2,
	[RainTotal] NUMERIC(6, 2),
	[RainRateMax] NUMERIC(6, 3),
	[RainRateMaxTime] DATETIME2
);

CREATE TABLE [EmailServers] (
	[ServerID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ServerFriendlyName] VARCHAR(50) COLLATE NOCASE,
	[ServerAddress] VARCHAR(50) COLLATE NOCASE,
	[ServerPort] SMALLINT,
	[ServerSSL] BIT,
	[ServerRequiresAuth] BIT,
	[AuthUserName] VARCHAR(50) COLLATE NOCASE,
	[AuthUserPassword] VARCHAR(50) COLLATE NOCASE
);

CREATE TABLE [EmailAddresses] (
	[EmailID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EmailFriendlyName] VARCHAR(50) COLLATE NOCASE,
	[EmailAddress] VARCHAR(50) COLLATE NOCASE,
	[ServerID] INT,
	[NotifyStartHour] DATETIME2(7),
	[NotifyStopHour] DATETIME2(7),
	[NWScode] VARCHAR(34) COLLATE NOCASE
);

CREATE TABLE [MailQueue] (
	[QueueID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EmailID] INT,
	[Subject] VARCHAR(80) COLLATE NOCASE,
	[Body] VARCHAR(2048) COLLATE NOCASE
);

CREATE TABLE [NotifyEmail] (
	[NotifyID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EmailID] INT,
	[EventID] INT,
	[Enabled] BIT,
	[Limit] NUMERIC(7, 3),
	[LastNotified] DATETIME2,
	[LastNotifiedValue] NUMERIC(7, 3)
);

CREATE TABLE [NWSalert] (
	[AlertID] VARCHAR(256) COLLATE NOCASE NOT NULL PRIMARY KEY,
	[AlertTime] DATETIME2(7) NOT NULL
);

CREATE TABLE [NWScode] (
	[Code] VARCHAR(6) COLLATE NOCASE NOT NULL PRIMARY KEY,
	[County] VARCHAR(128) COLLATE NOCASE NOT NULL
);

CREATE TABLE [NWSzones] (
	[ZID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ZoneID] VARCHAR(5) COLLATE NOCASE NOT NULL,
	[ZoneFIPS] VARCHAR(6) COLLATE NOCASE NOT NULL,
	[ZoneTZ] VARCHAR(2) COLLATE NOCASE NOT NULL,
	[ZoneArea] VARCHAR(2) COLLATE NOCASE NOT NULL,
	[ZoneState] VARCHAR(2) COLLATE NOCASE NOT NULL,
	[ZoneCounty] VARCHAR(192) COLLATE NOCASE NOT NULL,
	[ZoneLat] NUMERIC(11,4) NOT NULL,
	[ZoneLon] NUMERIC(11,4) NOT NULL
);

CREATE TABLE [Events] (
	[EventID] INT NOT NULL PRIMARY KEY,
	[EventFriendlyName] VARCHAR(50) COLLATE NOCASE,
	[EventDescription] VARCHAR(256) COLLATE NOCASE,
	[EventIsOneShot] BIT,
	[EventIsTrigger] BIT,
	[EventIsLimit] BIT
);

CREATE TABLE [EventTriggers] (
	[TriggerID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EventID] INT,
	[Enabled] BIT,
	[Notify] BIT,
	[IsTriggered] BIT,
	[TriggerValue] NUMERIC(7,3),
	[TriggerCommand] VARCHAR(256) COLLATE NOCASE,
	[TriggerArguments] VARCHAR(256) COLLATE NOCASE,
	[LastTriggered] DATETIME2,
	[UntriggerValue] NUMERIC(7,3),
	[UntriggerCommand] VARCHAR(256) COLLATE NOCASE,
	[UntriggerArguments] VARCHAR(256) COLLATE NOCASE,
	[LastUntriggered] DATETIME2
);

CREATE TABLE [Sounds] (
	[SoundID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EventID] INT,
	[Enabled] BIT,
	[SoundFile] VARCHAR(256) COLLATE NOCASE,
	[LastPlayed] DATETIME2
);

CREATE TABLE [Version] (
	[version] NUMERIC(4,1) NOT NULL PRIMARY KEY
);

-- Limit events compare a reading with NotifyEmail.Limit / EventTriggers.TriggerValue; one-shot
-- events alert at most once a day; trigger events can start a program (EventTriggers).
-- Names hold no '-': the notification settings dialog splits its list entries on it.
INSERT INTO [Events] ([EventID], [EventFriendlyName], [EventDescription], [EventIsOneShot], [EventIsTrigger], [EventIsLimit]) VALUES
	(1, 'Reader Update or License', 'A reader update is available or a new license is issued', 0, 1, 0),
	(2, 'Console Clock', 'The console clock is wrong', 0, 1, 0),
	(4, 'Indoor Temperature Low', 'Indoor temperature below the limit', 0, 1, 1),
	(5, 'Indoor Temperature High', 'Indoor temperature above the limit', 0, 1, 1),
	(6, 'Temperature Low', 'Outdoor temperature below the limit', 0, 1, 1),
	(7, 'Temperature High', 'Outdoor temperature above the limit', 0, 1, 1),
	(8, 'Temperature Change', 'Outdoor temperature changing faster than the limit per hour', 0, 1, 1),
	(9, 'Dew Point Low', 'Dew point below the limit', 0, 1, 1),
	(10, 'Dew Point High', 'Dew point above the limit', 0, 1, 1),
	(11, 'Dew Point Change', 'Dew point changing faster than the limit per hour', 0, 1, 1),
	(12, 'Apparent Temperature Low', 'Apparent temperature below the limit', 0, 1, 1),
	(13, 'Apparent Temperature High', 'Apparent temperature above the limit', 0, 1, 1),
	(14, 'Apparent Temperature Change', 'Apparent temperature changing faster than the limit per hour', 0, 1, 1),
	(15, 'Humidity Low', 'Outdoor humidity below the limit', 0, 1, 1),
	(16, 'Humidity High', 'Outdoor humidity above the limit', 0, 1, 1),
	(17, 'Humidity Change', 'Outdoor humidity changing faster than the limit per hour', 0, 1, 1),
	(18, 'Pressure Low', 'Pressure below the limit', 0, 1, 1),
	(19, 'Pressure High', 'Pressure above the limit', 0, 1, 1),
	(20, 'Pressure Change', 'Pressure changing faster than the limit per hour', 0, 1, 1),
	(21, 'Frost', 'Frost is likely: dew point at or below freezing', 1, 1, 0),
	(22, 'Freeze', 'Temperature at or below 28F for ten minutes', 1, 1, 0),
	(23, 'Severe Storm', 'Pressure falling fast below 29.8 inHg', 1, 1, 0),
	(24, 'Wind Gust', 'Wind speed above the limit', 0, 1, 1),
	(25, 'Wind Average', 'Ten minute average wind speed above the limit', 0, 1, 1),
	(26, 'First Rain', 'First rain of the day', 1, 1, 0),
	(27, 'Dry Spell', 'No rain for the limit number of days', 1, 1, 1),
	(28, 'Rain Today', 'Rain today above the limit', 0, 1, 1),
	(29, 'Rain Rate', 'Rain in ten minutes above the limit', 0, 1, 1),
	(30, 'Current Weather Report', 'The current weather, sent daily at the set time', 1, 0, 0),
	(31, 'Daily Summary', 'Yesterday''s highs and lows, sent daily at the set time', 1, 0, 0),
	(32, 'Weekly Summary', 'Last week''s weather, sent weekly at the set time', 1, 0, 0),
	(33, 'Monthly Summary', 'Last month''s weather, sent monthly at the set time', 1, 0, 0),
	(34, 'Program Execution Notice', 'A program was run or reset on an event', 0, 0, 0),
	(35, 'NWS Alert', 'A weather alert is issued for a chosen county or region', 0, 1, 0),
	(36, 'Forecast', 'The forecast for a chosen zone, sent daily at the set time', 1, 0, 0),
	(37, 'Battery Low', 'A sensor battery is low', 0, 0, 0),
	(38, 'Yearly Summary', 'Last year''s weather, sent yearly at the set time', 1, 0, 0);

INSERT INTO [Version] ([version]) VALUES (2.0);
