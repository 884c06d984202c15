/*
 * Maps one row of the Events table for LINQ to SQL and serves as parent to three child tables,
 * NotifyEmail, EventTriggers and Sounds, each joined on EventID. The constructor builds one
 * EntitySet per child table and gives each a pair of callbacks. When a child is added to or
 * removed from a set, the matching attach or detach method sets or clears that child's Event
 * reference. Unlike the child tables, the primary key here is not generated by the database.
 */
namespace GenericHid
{
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;


	/// <summary>
	/// Provides data mapping to the database table Event.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Events")]
    public partial class Events
    {
		
		private EntitySet<NotifyEmail> _NotifyEmail;
		
		private EntitySet<EventTriggers> _EventTrigger;
		
		private EntitySet<Sounds> _Sound;
		
		private int _EventID;
		
		private string _EventFriendlyName;
		
		private string _EventDescription;
		
		private bool _EventIsOneShot;
		
		private bool _EventIsTrigger;

        /// <summary>
        /// EventIsOneShot, EventIsTrigger and EventIsLimit are independent BIT columns, and nothing
        /// in this class stops more than one of them from being true.
        /// </summary>
        private bool _EventIsLimit;
		
    /// <summary>
    /// Instantiates the Events class.
    /// </summary>
    public Events()
		{
			// Each set is created once here and kept for the object's life; the property setters
			// refill it with Assign rather than replacing it, so these callbacks remain wired.
			this._NotifyEmail = new EntitySet<NotifyEmail>(new Action<NotifyEmail>(this.attach_NotifyEmails), new Action<NotifyEmail>(this.detach_NotifyEmails));
			this._EventTrigger = new EntitySet<EventTriggers>(new Action<EventTriggers>(this.attach_EventTriggers), new Action<EventTriggers>(this.detach_EventTriggers));
			this._Sound = new EntitySet<Sounds>(new Action<Sounds>(this.attach_Sounds), new Action<Sounds>(this.detach_Sounds));
		}

		/// <summary>
		/// Accesses the NotifyEmail property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Event_NotifyEmail", Storage="_NotifyEmail", ThisKey="EventID", OtherKey="EventID")]
		public EntitySet<NotifyEmail> NotifyEmail
		{
			get
			{
				return this._NotifyEmail;
			}
			set
			{
				this._NotifyEmail.Assign(value);
			}
		}
		
		/// <summary>
		/// Accesses the EventTrigger property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Event_EventTrigger", Storage="_EventTrigger", ThisKey="EventID", OtherKey="EventID")]
		public EntitySet<EventTriggers> EventTrigger
		{
			get
			{
				return this._EventTrigger;
			}
			set
			{
				this._EventTrigger.Assign(value);
			}
		}
		
		/// <summary>
		/// Accesses the Sound property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Event_Sound", Storage="_Sound", ThisKey="EventID", OtherKey="EventID")]
		public EntitySet<Sounds> Sound
		{
			get
			{
				return this._Sound;
			}
			set
			{
				this._Sound.Assign(value);
			}
		}
		
		/// <summary>
		/// Accesses the EventID property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventID", DbType="INT NOT NULL", IsPrimaryKey=true)]
		public int EventID
		{
			// Because the column has no IDENTITY and no IsDbGenerated, the caller must assign
			// EventID before inserting, and a second row with an existing EventID is rejected by
			// the primary key.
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
		/// Accesses the EventFriendlyName property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventFriendlyName", DbType="VARCHAR(50)")]
		public string EventFriendlyName
		{
			get
			{
				return this._EventFriendlyName;
			}
			set
			{
				this._EventFriendlyName = value;
			}
		}
		
		/// <summary>
		/// Accesses the EventDescription property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventDescription", DbType="VARCHAR(256)")]
		public string EventDescription
		{
			get
			{
				return this._EventDescription;
			}
			set
			{
				this._EventDescription = value;
			}
		}

		/// <summary>
		/// Accesses the EventIsOneShot property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventIsOneShot", DbType="BIT")]
		public bool EventIsOneShot
		{
			get
			{
				return this._EventIsOneShot;
			}
			set
			{
				this._EventIsOneShot = value;
			}
		}

		/// <summary>
		/// Accesses the EventIsTrigger property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventIsTrigger", DbType="BIT")]
		public bool EventIsTrigger
		{
			get
			{
				return this._EventIsTrigger;
			}
			set
			{
				this._EventIsTrigger = value;
			}
		}

        /// <summary>
        /// Accesses the EventIsLimit property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventIsLimit", DbType="BIT")]
        public bool EventIsLimit
        {
            get
            {
                return this._EventIsLimit;
            }
            set
            {
                this._EventIsLimit = value;
            }
        }

        private void attach_EventTriggers(EventTriggers entity)
		{
			// This runs when a trigger is added to EventTrigger; only the object reference is set,
			// and the trigger's EventID is not written here.
			entity.Event = this;
		}
		
		private void detach_EventTriggers(EventTriggers entity)
		{
			// This runs on removal and leaves the trigger with no Event.
			entity.Event = null;
		}

        private void attach_NotifyEmails(NotifyEmail entity)
        {
            // NotifyEmail rows follow the same pattern, with their Event pointed at this row.
            entity.Event = this;
        }

        private void detach_NotifyEmails(NotifyEmail entity)
        {
            entity.Event = null;
        }

        private void attach_Sounds(Sounds entity)
		{
			// Sounds rows follow the same pattern.
			entity.Event = this;
		}
		
		private void detach_Sounds(Sounds entity)
		{
			entity.Event = null;
		}
	}
}
