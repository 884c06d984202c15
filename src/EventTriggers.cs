/*
 * Maps one row of the EventTriggers table for LINQ to SQL. Each row belongs to one Events row
 * through EventID. It holds two matching groups of columns, one for triggering and one for
 * untriggering, each with a value, a command, its arguments and a last-run time. Enabled, Notify
 * and IsTriggered flags sit alongside them. The class only holds values, and its Event reference
 * is filled by the DataContext or by Events.attach_EventTriggers when the trigger joins an event's
 * EventTrigger set.
 */
namespace GenericHid
{
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;


	/// <summary>
	/// Provides data mapping to the database table EventTriggers.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="EventTriggers")]
    public partial class EventTriggers
    {
		
		/// <summary>
		/// With its default value, Event returns null until it is set or loaded by the DataContext.
		/// </summary>
		private EntityRef<Events> _Event;
		
		private int _TriggerID;
		
		private int _EventID;
		
		private bool _Enabled;
		
		private bool _Notify;

		private bool _IsTriggered;

		/// <summary>
		/// NUMERIC(7,3) keeps four digits before the point and three after, so the float is rounded
		/// on save: 12.34567 is stored as 12.346, and values of 10000 or more do not fit the
		/// column.
		/// </summary>
		private float _TriggerValue;
		
		/// <summary>
		/// The command and argument columns for both directions are VARCHAR(256), and longer
		/// strings exceed the column when submitted.
		/// </summary>
		private string _TriggerCommand;
		
		private string _TriggerArguments;
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of LINQ to SQL's optimistic concurrency check,
		/// so a change made elsewhere to this time does not make an update fail with a conflict.
		/// </summary>
		private System.DateTime _LastTriggered;

        /// <summary>
        /// This uses the same column type as TriggerValue, with the same rounding and range.
        /// </summary>
        private float _UntriggerValue;

        private string _UntriggerCommand;

        private string _UntriggerArguments;

        /// <summary>
        /// Like LastTriggered, this is excluded from the concurrency check.
        /// </summary>
        private System.DateTime _LastUntriggered;

        /// <summary>
        /// Instantiates the EventTriggers class.
        /// </summary>
        public EventTriggers()
		{
			this._Event = default(EntityRef<Events>);
		}

		/// <summary>
		/// Accesses the Event property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Event_EventTrigger", Storage="_Event", ThisKey="EventID", OtherKey="EventID", IsForeignKey=true)]
		public Events Event
		{
			get
			{
				return this._Event.Entity;
			}
			set
			{
				// Setting Event does not change EventID; Events.attach_EventTriggers calls this
				// setter when the trigger is added to an event's set.
				this._Event.Entity = value;
			}
		}
		
		/// <summary>
		/// Accesses the TriggerID property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TriggerID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int TriggerID
		{
			get
			{
				// There is no setter because the column is an identity; the generated value
				// reaches _TriggerID after insert, and an unsubmitted trigger reads 0.
				return this._TriggerID;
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
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Enabled", DbType = "BIT")]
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
		/// Accesses the Notify property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notify", DbType="BIT")]
		public bool Notify
		{
			get
			{
				return this._Notify;
			}
			set
			{
				this._Notify = value;
			}
		}

		/// <summary>
		/// Accesses the IsTriggered property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTriggered", DbType="BIT")]
		public bool IsTriggered
		{
			get
			{
				return this._IsTriggered;
			}
			set
			{
				this._IsTriggered = value;
			}
		}
		
		/// <summary>
		/// Accesses the TriggerValue property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TriggerValue", DbType = "NUMERIC(7,3)")]
		public float TriggerValue
		{
			get
			{
				return this._TriggerValue;
			}
			set
			{
				this._TriggerValue = value;
			}
		}
		
		/// <summary>
		/// Accesses the TriggerCommand property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TriggerCommand", DbType="VARCHAR(256)")]
		public string TriggerCommand
		{
			get
			{
				return this._TriggerCommand;
			}
			set
			{
				this._TriggerCommand = value;
			}
		}
		
		/// <summary>
		/// Accesses the TriggerArguments property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TriggerArguments", DbType="VARCHAR(256)")]
		public string TriggerArguments
		{
			get
			{
				return this._TriggerArguments;
			}
			set
			{
				this._TriggerArguments = value;
			}
		}
		
		/// <summary>
		/// Accesses the LastTriggered property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastTriggered", UpdateCheck = UpdateCheck.Never, DbType="DATETIME2")]
		public System.DateTime LastTriggered
		{
			get
			{
				return this._LastTriggered;
			}
			set
			{
				this._LastTriggered = value;
			}
		}

        /// <summary>
        /// Accesses the UntriggerValue property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UntriggerValue", DbType = "NUMERIC(7,3)")]
        public float UntriggerValue
        {
            get
            {
                return this._UntriggerValue;
            }
            set
            {
                this._UntriggerValue = value;
            }
        }

        /// <summary>
        /// Accesses the UntriggerCommand property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UntriggerCommand", DbType = "VARCHAR(256)")]
        public string UntriggerCommand
        {
            get
            {
                return this._UntriggerCommand;
            }
            set
            {
                this._UntriggerCommand = value;
            }
        }

        /// <summary>
        /// Accesses the UntriggerArguments property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UntriggerArguments", DbType = "VARCHAR(256)")]
        public string UntriggerArguments
        {
            get
            {
                return this._UntriggerArguments;
            }
            set
            {
                this._UntriggerArguments = value;
            }
        }

        /// <summary>
        /// Accesses the LastUntriggered property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastUntriggered", UpdateCheck = UpdateCheck.Never, DbType = "DATETIME2")]
        public System.DateTime LastUntriggered
        {
            get
            {
                return this._LastUntriggered;
            }
            set
            {
                this._LastUntriggered = value;
            }
        }
    }

}
