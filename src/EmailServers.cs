/*
 * Maps the program's SQL tables for LINQ to SQL. VISReader is the DataContext that exposes each
 * table, and EmailServers is the entity for mail server settings. Each EmailServers row owns a set
 * of EmailAddresses rows joined on ServerID. The set's attach and detach callbacks keep each
 * address's EmailServer reference pointing at the server that holds it.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;

#pragma warning disable 1591

namespace GenericHid
{
	/// <summary>
	/// The DataContext base fills these public Table fields when the context is built, so callers
	/// query them directly without creating tables.
	/// </summary>
	public class VISReader : System.Data.Linq.DataContext {
		public Table<WeatherData> WeatherData;
		public Table<DailyData> DailyData;
		public Table<EmailServers> EmailServers;
		public Table<EmailAddresses> EmailAddresses;
		public Table<MailQueue> MailQueue;
		public Table<NotifyEmail> NotifyEmail;
		public Table<NWSalert> NWSalert;
		public Table<NWScode> NWScode;
		public Table<NWSzones> NWSzones;
		public Table<Events> Events;
		public Table<EventTriggers> EventTriggers;
		public Table<Sounds> Sounds;
		public Table<Version> Version;

        public VISReader(string connection) :
			base(connection) { }
	}

	[Table(Name="EmailServers")]
	public class EmailServers
	{
		private EntitySet<EmailAddresses> _EmailAddresses;
		private int _ServerID;
		private string _ServerFriendlyName;
		private string _ServerAddress;
		private int _ServerPort;
		private bool _ServerSSL;
		private bool _ServerRequiresAuth;
		private string _AuthUserName;
		private string _AuthUserPassword;
		public EmailServers()
		{
			// Because the set is built with these callbacks, adding an address runs
			// attach_EmailAddresses and removing one runs detach_EmailAddresses.
			this._EmailAddresses = new EntitySet<EmailAddresses>(new Action<EmailAddresses>(this.attach_EmailAddresses), new Action<EmailAddresses>(this.detach_EmailAddresses));
		}

		/// <summary>
		/// Rows match where the address's ServerID equals this server's ServerID. The setter calls
		/// Assign, which replaces the set's contents rather than the set object, so the callbacks
		/// still fire for each item moved in or out.
		/// </summary>
		[Association(Name="EmailServer_EmailAddress", Storage="_EmailAddresses", ThisKey="ServerID", OtherKey="ServerID")]
		public EntitySet<EmailAddresses> EmailAddresses
		{
			get
			{
				return this._EmailAddresses;
			}
			set
			{
				this._EmailAddresses.Assign(value);
			}
		}

		/// <summary>
		/// This is an identity key: the database assigns the value on insert and LINQ to SQL writes
		/// it into _ServerID, so the property has no setter. A server that has not yet been
		/// inserted reads 0.
		/// </summary>
		[Column(Storage="_ServerID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ServerID
		{
			get
			{
				return this._ServerID;
			}
		}

		[Column(Storage="_ServerFriendlyName", DbType="VARCHAR(50)")]
		public string ServerFriendlyName
		{
			get
			{
				return this._ServerFriendlyName;
			}
			set
			{
				if ((this._ServerFriendlyName != value))
				{
					this._ServerFriendlyName = value;
				}
			}
		}

		[Column(Storage="_ServerAddress", DbType="VARCHAR(50)")]
		public string ServerAddress
		{
			get
			{
				return this._ServerAddress;
			}
			set
			{
				if ((this._ServerAddress != value))
				{
					this._ServerAddress = value;
				}
			}
		}

		[Column(Storage="_ServerPort", DbType="SMALLINT")]
		public int ServerPort
		{
			get
			{
				return this._ServerPort;
			}
			set
			{
				if ((this._ServerPort != value))
				{
					this._ServerPort = value;
				}
			}
		}

		[Column(Storage="_ServerSSL", DbType="BIT")]
		public bool ServerSSL
		{
			get
			{
				return this._ServerSSL;
			}
			set
			{
				if ((this._ServerSSL != value))
				{
					this._ServerSSL = value;
				}
			}
		}

		[Column(Storage="_ServerRequiresAuth", DbType="BIT")]
		public bool ServerRequiresAuth
		{
			get
			{
				return this._ServerRequiresAuth;
			}
			set
			{
				if ((this._ServerRequiresAuth != value))
				{
					this._ServerRequiresAuth = value;
				}
			}
		}

		[Column(Storage="_AuthUserName", DbType="VARCHAR(50)")]
		public string AuthUserName
		{
			get
			{
				return this._AuthUserName;
			}
			set
			{
				if ((this._AuthUserName != value))
				{
					this._AuthUserName = value;
				}
			}
		}

		[Column(Storage="_AuthUserPassword", DbType="VARCHAR(50)")]
		public string AuthUserPassword
		{
			get
			{
				return this._AuthUserPassword;
			}
			set
			{
				if ((this._AuthUserPassword != value))
				{
					this._AuthUserPassword = value;
				}
			}
		}

    /// <summary>
    /// Keeps the back reference in step with the set: an added address points to this server, and
    /// detach sets it to null.
    /// </summary>
    private void attach_EmailAddresses(EmailAddresses entity)
		{
			entity.EmailServer = this;
		}
		
		private void detach_EmailAddresses(EmailAddresses entity)
		{
			entity.EmailServer = null;
		}
	}
}
#pragma warning restore 1591
