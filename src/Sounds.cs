namespace GenericHid
{
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;


	/// <summary>
	/// Provides data mapping to the database table Sounds.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Sounds")]
    public partial class Sounds
    {
		
		/// <summary>
		/// Linked to Events through EventID; the Event_Sound name matches the set on Events.
		/// </summary>
		private EntityRef<Events> _Event;
		
		private int _SoundID;
		
		private int _EventID;
		
		private bool _Enabled;
		
		/// <summary>
		/// Holds a path of at most 256 characters.
		/// </summary>
		private string _SoundFile;
		
		/// <summary>
		/// LastPlayed is excluded from the concurrency check so that recording playback never
		/// conflicts with edits.
		/// </summary>
		private System.DateTime _LastPlayed;
		
        /// <summary>
        /// Instantiates the Sounds class.
        /// </summary>
        public Sounds()
		{
			this._Event = default(EntityRef<Events>);
		}
		
		/// <summary>
		/// Accesses the Event property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Event_Sound", Storage="_Event", ThisKey="EventID", OtherKey="EventID", IsForeignKey=true)]
		public Events Event
		{
			get
			{
				return this._Event.Entity;
			}
			set
			{
				this._Event.Entity = value;
			}
		}
		
		/// <summary>
		/// Accesses the SoundID property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoundID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int SoundID
		{
			get
			{
				return this._SoundID;
			}
		}
		
		/// <summary>
		/// Accesses the EventID property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventID", DbType="INT")]
		public int EventID
		{
			get
			{
				return this._EventID;
			}
			set
			{
				this._EventID = value;
			}
		}
		
		/// <summary>
		/// Accesses the Enabled property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Enabled", DbType="BIT")]
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				this._Enabled = value;
			}
		}
		
		/// <summary>
		/// Accesses the SoundFile property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoundFile", DbType="VARCHAR(256)")]
		public string SoundFile
		{
			get
			{
				return this._SoundFile;
			}
			set
			{
				this._SoundFile = value;
			}
		}
		
		/// <summary>
		/// Accesses the LastPlayed property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastPlayed", UpdateCheck=UpdateCheck.Never, DbType="DATETIME2")]
		public System.DateTime LastPlayed
		{
			get
			{
				return this._LastPlayed;
			}
			set
			{
				this._LastPlayed = value;
			}
		}
	}
}
