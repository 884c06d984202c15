/*
 * Maps one row of the EmailAddresses table for LINQ to SQL. Each column property reads and writes
 * a private field that the mapping names as Storage, so a DataContext fills and saves those fields
 * directly. A row points up to one EmailServers row through ServerID and down to its NotifyEmail
 * rows through EmailID. The constructor wires the NotifyEmail collection to attach_NotifyEmails
 * and detach_NotifyEmails, which keep each child's back-reference on this row as children are
 * added or removed.
 */
namespace GenericHid
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System;

    /// <summary>
    /// Provides data mapping to the database table EmailAddresses.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="EmailAddresses")]
    public partial class EmailAddresses
    {
        
        /// <summary>
        /// With its default value, EmailServer returns null until a server is assigned or the
        /// DataContext supplies one.
        /// </summary>
        private EntityRef<EmailServers> _EmailServer;
        
        private EntitySet<NotifyEmail> _NotifyEmail;
        
        private int _EmailID;
        
        private string _EmailFriendlyName;

        private string _EmailAddress;

        private int _ServerID;

        /// <summary>
        /// NotifyStartHour and NotifyStopHour are full DATETIME2(7) values, so the date part is
        /// stored along with the time.
        /// </summary>
        private System.DateTime _NotifyStartHour;

        private System.DateTime _NotifyStopHour;

        private string _NWScode;

    /// <summary>
    /// Instantiates the EmailAddresses class.
    /// </summary>
    public EmailAddresses()
    {
        this._EmailServer = default(EntityRef<EmailServers>);
        // Because the two callbacks are passed here, every Add or Remove on the set also updates
        // that child's EmailAddress reference.
        this._NotifyEmail = new EntitySet<NotifyEmail>(new Action<NotifyEmail>(this.attach_NotifyEmails), new Action<NotifyEmail>(this.detach_NotifyEmails));
    }

    /// <summary>
    ///Accesses the EmailServer property.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EmailServer_EmailAddress", Storage="_EmailServer", ThisKey="ServerID", OtherKey="ServerID", IsForeignKey=true)]
    public EmailServers EmailServer
    {
        get
        {
            return this._EmailServer.Entity;
        }
        set
        {
            // Only the referenced entity changes here; ServerID is a separate column and this
            // setter does not write it.
            this._EmailServer.Entity = value;
        }
    }

    /// <summary>
    /// Accesses the NotifyEmail property.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EmailAddress_NotifyEmail", Storage="_NotifyEmail", ThisKey="EmailID", OtherKey="EmailID")]
    public EntitySet<NotifyEmail> NotifyEmail
    {
        get
        {
            return this._NotifyEmail;
        }
        set
        {
            // Assign refills the existing set instead of replacing the field, so the attach and
            // detach callbacks from the constructor stay in force.
            this._NotifyEmail.Assign(value);
        }
    }

    /// <summary>
    ///Accesses the EmailID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int EmailID
    {
        // There is no setter because the column is an identity; LINQ to SQL writes the generated
        // value into _EmailID after an insert, so a new object reads 0 until it is submitted.
        get
        {
            return this._EmailID;
        }
    }

    /// <summary>
    ///Accesses the EmailFriendlyName property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailFriendlyName", DbType="VARCHAR(50)")]
    public string EmailFriendlyName
    {
        get
        {
            return this._EmailFriendlyName;
        }
        set
        {
            this._EmailFriendlyName = value;
        }
    }

    /// <summary>
    ///Accesses the EmailAddress property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EmailAddress", DbType = "VARCHAR(50)")]
        public string EmailAddress
        {
            get
            {
                return this._EmailAddress;
            }
            set
            {
                this._EmailAddress = value;
            }
        }

    /// <summary>
    ///Accesses the ServerID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ServerID", DbType = "INT")]
        public int ServerID
        {
            get
            {
                return this._ServerID;
            }
            set
            {
                this._ServerID = value;
            }
        }

    /// <summary>
    ///Accesses the NotifyStartHour property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NotifyStartHour", DbType = "DATETIME2(7)")]
        public System.DateTime NotifyStartHour
        {
            get
            {
                return this._NotifyStartHour;
            }
            set
            {
                this._NotifyStartHour = value;
            }
        }

    /// <summary>
    ///Accesses the NotifyStopHour property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NotifyStopHour", DbType = "DATETIME2(7)")]
        public System.DateTime NotifyStopHour
        {
            get
            {
                return this._NotifyStopHour;
            }
            set
            {
                this._NotifyStopHour = value;
            }
        }

    /// <summary>
    ///Accesses the NWScode property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NWScode", DbType = "VARCHAR(34)")]
        public string NWScode
        {
            get
            {
                return this._NWScode;
            }
            set
            {
                this._NWScode = value;
            }
        }

        private void attach_NotifyEmails(NotifyEmail entity)
        {
            // The EntitySet calls this when a NotifyEmail is added, pointing the child's
            // EmailAddress at this row.
            entity.EmailAddress = this;
        }
        
        private void detach_NotifyEmails(NotifyEmail entity)
        {
            // The EntitySet calls this on removal; the child's reference is cleared, but its
            // EmailID field is not touched here.
            entity.EmailAddress = null;
        }
    }
}
