namespace GenericHid
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System;

    /// <summary>
    /// Provides data mapping to the database table NWSalert.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="NWSalert")]
    public partial class NWSalert
    {
        
        /// <summary>
        /// AlertID is the primary key, so each alert id is stored at most once; inserting an id
        /// that already exists conflicts on submit.
        /// </summary>
        private string _AlertID;
        
        /// <summary>
        /// The time is kept with each stored alert id.
        /// </summary>
        private System.DateTime _AlertTime;

    /// <summary>
    /// Instantiates the NWSalert class.
    /// </summary>
    public NWSalert()
    {
    }

    /// <summary>
    /// Accesses the AlertID property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, Storage="_AlertID", DbType="VARCHAR(256) NOT NULL")]
    public string AlertID
    {
        get
        {
            return this._AlertID;
        }
        set
        {
            this._AlertID = value;
        }
    }

    /// <summary>
    /// Accesses the AlertTime property.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlertTime", DbType="DATETIME2(7) NOT NULL")]
    public System.DateTime AlertTime
    {
        get
        {
            return this._AlertTime;
        }
        set
        {
            this._AlertTime = value;
        }
    }
    }
}
