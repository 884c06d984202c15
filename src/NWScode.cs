namespace GenericHid
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Provides data mapping to the database table NWScode.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="NWScode")]
    public partial class NWScode
    {
        
        /// <summary>
        /// Code is the primary key and holds at most six characters; County is required.
        /// </summary>
        private string _Code;

        private string _County;

        /// <summary>
        /// Instantiates the NWScode class.
        /// </summary>
        public NWScode()
        {
        }

        /// <summary>
        /// Accesses the Code property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, Storage="_Code", DbType="VARCHAR(6) NOT NULL")]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this._Code = value;
            }
        }

        /// <summary>
        /// Accesses the County property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_County", DbType="VARCHAR(128) NOT NULL")]
        public string County
        {
            get
            {
                return this._County;
            }
            set
            {
                this._County = value;
            }
        }
    }
}
