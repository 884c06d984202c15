/*
 * Maps one row of the NotifyEmail table for LINQ to SQL, linking one EmailAddresses row and one
 * Events row through EmailID and EventID. Both parents keep an EntitySet of these rows and set the
 * matching reference here through their attach and detach callbacks. Besides Enabled, each row
 * carries a Limit value and the time and value of the last notification.
 */
namespace GenericHid
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System;

    /// <summary>
    /// Provides data mapping to the database table NotifyEmail.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="NotifyEmail")]
    public partial class NotifyEmail
    {
        
        private EntityRef<EmailAddresses> _EmailAddress;
        
        /// <summary>
        /// The Event association names only ThisKey, so LINQ to SQL matches EventID against the
        /// primary key of Events, which is EventID; unlike EmailAddress, it carries no Name and no
        /// IsForeignKey flag.
        /// </summary>
        private EntityRef<Events> _Event;
        
        private int _NotifyID;
        
        private int _EmailID;
        
        private int _EventID;
        
        private bool _Enabled;
        
        /// <summary>
        /// Limit and LastNotifiedValue use NUMERIC(7, 3), so a float such as 98.76543 is stored as
        /// 98.765, and magnitudes of 10000 or more do not fit.
        /// </summary>
        private float _Limit;
        
        /// <summary>
        /// LastNotified and LastNotifiedValue are left out of the optimistic concurrency check, so
        /// writing them does not fail when another context changed them first.
        /// </summary>
        private System.DateTime _LastNotified;

        private float _LastNotifiedValue;

        /// <summary>
        /// Instantiates the NotifyEmail class.
        /// </summary>
        public NotifyEmail()
    {
        // Both references start empty, and their getters return null until a parent's attach
        // callback, the caller or the DataContext sets them.
        this._EmailAddress = default(EntityRef<EmailAddresses>);
        this._Event = default(EntityRef<Events>);
    }

    /// <summary>
    /// Accesses the EmailAddress property.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EmailAddress_NotifyEmail", Storage="_EmailAddress", ThisKey="EmailID", OtherKey="EmailID", IsForeignKey=true)]
    public EmailAddresses EmailAddress
    {
        get
        {
            return this._EmailAddress.Entity;
        }
        set
        {
            // Only the object reference changes here; this setter does not write EmailID.
            this._EmailAddress.Entity = value;
        }
    }

    /// <summary>
    /// Accesses the Event property.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_Event", ThisKey="EventID")]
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
    /// Accesses the NotifyID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotifyID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int NotifyID
    {
        get
        {
            // NotifyID is an identity filled into _NotifyID after insert, so it reads 0 until the
            // row is submitted.
            return this._NotifyID;
        }
    }

    /// <summary>
    /// Accesses the EmailID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailID", DbType="INT")]
    public int EmailID
    {
        get
        {
            return this._EmailID;
        }
        set
        {
            this._EmailID = value;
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
    /// Accesses the Limit property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Limit", DbType="NUMERIC(7, 3)")]
    public float Limit
    {
        get
        {
            return this._Limit;
        }
        set
        {
            this._Limit = value;
        }
    }

    /// <summary>
    /// Accesses the LastNotified property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastNotified", DbType = "DATETIME2", UpdateCheck = UpdateCheck.Never)]
        public System.DateTime LastNotified
        {
            get
            {
                return this._LastNotified;
            }
            set
            {
                this._LastNotified = value;
            }
        }

    /// <summary>
    /// Accesses the LastNotifiedValue property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastNotifiedValue", DbType = "NUMERIC(7, 3)", UpdateCheck = UpdateCheck.Never)]
        public float LastNotifiedValue
        {
            get
            {
                return this._LastNotifiedValue;
            }
            set
            {
                this._LastNotifiedValue = value;
            }
        }
    }
}
