/*
 * Maps a row of the SQLite table TConexDB_DTO through SQLite-net attributes, storing server,
 * database, user and password strings plus a nullable SQL Server flag and a registration time. The
 * string fields start empty rather than null, and the flag starts false, so a new object has blank
 * settings until they are assigned.
 */
using SQLite;
using System;
using System.Data.SqlClient;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TConexDB_DTO")]
    public class TConexDB_DTO
    {
        private string _Server = "";
        private string _DB = "";
        private string _User = "";
        private string _Pass = "";
        /// <summary>
        /// Nullable, but it starts false, so it is null only after null is assigned.
        /// </summary>
        private bool? _isSQLServer = false;


        private Int64 _ID;

        /// <summary>
        /// The auto-increment primary key, so SQLite assigns the value when a new row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement,Column("Id"), NotNull]
        public Int64 Id
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [Column("Server")]
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }
        [Column("DB")]
        public string DB
        {
            get { return _DB; }
            set { _DB = value; }
        }
        [Column("User")]
        public string User
        {
            get { return _User; }
            set { _User = value; }
        }
       
        [Column("Pass")]
        public string Pass
        {
            get { return _Pass; }
            set { _Pass = value; }
        }
        [Column("isSQLServer")]
        public bool? isSQLServer
        {
            get { return _isSQLServer; }
            set { _isSQLServer = value; }
        }

        private DateTime _FechaReg;
        [Column("FechaReg")]
        public DateTime FechaReg
        {
            get { return _FechaReg; }
            set { _FechaReg = value; }
        }

        public TConexDB_DTO()
        {
            // Stamps FechaReg with local time at construction, and any later assignment replaces
            // it.
            _FechaReg = DateTime.Now;
        }
        ~TConexDB_DTO()
        {

        }

    }
}
