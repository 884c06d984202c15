/*
 * Maps one row of the NWSzones table for LINQ to SQL, with one weather zone per row.
 * NWSfcst.PopulateDBZones creates these objects from the pipe-separated zone file and inserts them
 * in a single SubmitChanges, so the caller sets every column except the generated ZID. Every
 * column is marked UpdateCheck.Never, so updates to an existing row are not checked against its
 * earlier values.
 */
namespace GenericHid
{
using System.Data.Linq;
using System.Data.Linq.Mapping;

    /// <summary>
    /// Provides data mapping to the database table NWSzones.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="NWSzones")]
    public partial class NWSzones
    {

        private int _ZID;

        /// <summary>
        /// ZID has no setter because it is an identity; LINQ to SQL writes it into _ZID after
        /// insert, and it reads 0 before then.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Storage = "_ZID", DbType = "INT NOT NULL IDENTITY", IsDbGenerated = true)]
        public int ZID
        {
            get
            {
                return this._ZID;
            }
        }

        /// <summary>
        /// PopulateDBZones sets ZoneID from field 4 of each file line, and the column holds at most
        /// five characters.
        /// </summary>
        private string _ZoneID;

        private string _ZoneFIPS;

        private string _ZoneTZ;

        private string _ZoneArea;

        private string _ZoneState;

        private string _ZoneCounty;

        private float _ZoneLat;

        private float _ZoneLon;

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneID", DbType = "VARCHAR(5) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneID
        {
            get
            {
                return this._ZoneID;
            }
            set
            {
                this._ZoneID = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneFIPS", DbType = "VARCHAR(6) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneFIPS
        {
            get
            {
                return this._ZoneFIPS;
            }
            set
            {
                this._ZoneFIPS = value;
            }
        }


        /// <summary>
        /// ZoneTZ is filled from field 7 of the file line, and the column holds at most two
        /// characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneTZ", DbType = "VARCHAR(2) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneTZ
        {
            get
            {
                return this._ZoneTZ;
            }
            set
            {
                this._ZoneTZ = value;
            }
        }


        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneArea", DbType = "VARCHAR(2) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneArea
        {
            get
            {
                return this._ZoneArea;
            }
            set
            {
                this._ZoneArea = value;
            }
        }


        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneState", DbType = "VARCHAR(2) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneState
        {
            get
            {
                return this._ZoneState;
            }
            set
            {
                this._ZoneState = value;
            }
        }


        /// <summary>
        /// PopulateDBZones builds this value as field 3 followed by field 5 in parentheses, so a
        /// county name and 007 give "name (007)".
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneCounty", DbType = "VARCHAR(192) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public string ZoneCounty
        {
            get
            {
                return this._ZoneCounty;
            }
            set
            {
                this._ZoneCounty = value;
            }
        }


        /// <summary>
        /// NUMERIC(11,4) keeps four decimal places, so a latitude parsed as 52.76999 is stored as
        /// 52.7700.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneLat", DbType = "NUMERIC(11,4) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public float ZoneLat
        {
            get
            {
                return this._ZoneLat;
            }
            set
            {
                this._ZoneLat = value;
            }
        }


        /// <summary>
        /// This has the same precision and rounding as ZoneLat.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ZoneLon", DbType = "NUMERIC(11,4) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public float ZoneLon
        {
            get
            {
                return this._ZoneLon;
            }
            set
            {
                this._ZoneLon = value;
            }
        }

        /// <summary>
        /// Instantiates the NWSzones class.
        /// </summary>
        public NWSzones()
        {
        }

    }
}
