namespace GenericHid
{
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;

    /// <summary>
    /// Provides data mapping to the database table Version.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Version")]
    public partial class Version
    {
        private float _version;

        /// <summary>
        /// The version number itself is the primary key; NUMERIC(4,1) keeps one decimal.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Storage = "_version", DbType = "NUMERIC(4,1) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public float version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <summary>
        /// Instantiates the Version class.
        /// </summary>
        public Version()
        {
        }

    }
}
