/*
 * Maps one row of the MailQueue table for LINQ to SQL: a subject and body addressed to one
 * EmailAddresses row, joined on EmailID. The reference goes one way only, since this class builds
 * no collection and keeps no callbacks.
 */
namespace GenericHid
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Provides data mapping to the database table MailQueue.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="MailQueue")]
    public partial class MailQueue
    {
        
        private EntityRef<EmailAddresses> _EmailAddress;
        
        private int _QueueID;
        
        private int _EmailID;
        
        /// <summary>
        /// Subject holds up to 80 characters and Body up to 2048 in their VARCHAR columns, and
        /// longer text exceeds the column on submit.
        /// </summary>
        private string _Subject;

        private string _Body;

        /// <summary>
        /// Instantiates the MailQueue class.
        /// </summary>
        public MailQueue()
    {
        // With its default value, EmailAddress returns null until it is assigned or loaded by the
        // DataContext.
        this._EmailAddress = default(EntityRef<EmailAddresses>);
    }

    /// <summary>
    /// Accesses EmailAddress property.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EmailAddress_MailQueue", Storage="_EmailAddress", ThisKey="EmailID", OtherKey="EmailID", IsForeignKey=true)]
    public EmailAddresses EmailAddress
    {
        get
        {
            return this._EmailAddress.Entity;
        }
        set
        {
            // Changing the referenced address does not write EmailID in this setter.
            this._EmailAddress.Entity = value;
        }
    }

    /// <summary>
    /// Accesses QueueID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QueueID", DbType="INT NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int QueueID
    {
        get
        {
            // QueueID is a database identity written into _QueueID after insert, so a queued item
            // reads 0 until it is submitted.
            return this._QueueID;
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
    /// Accesses the Subject property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Subject", DbType="VARCHAR(80)")]
    public string Subject
    {
        get
        {
            return this._Subject;
        }
        set
        {
            this._Subject = value;
        }
    }

    /// <summary>
    /// Accesses the Body property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Body", DbType="VARCHAR(2048)")]
    public string Body
    {
        get
        {
            return this._Body;
        }
        set
        {
            this._Body = value;
        }
    }
    }
}
