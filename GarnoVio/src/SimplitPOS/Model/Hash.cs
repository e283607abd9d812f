/*
 * A login record stored in an SQLite table, and a plain id/hash pair. Keys() fills the record: it
 * derives the primary key from the five text fields and stores an encrypted timestamp about two
 * days ahead.
 */
using System;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    [SQLite.Table(nameof(HashLoginModel))]
    public class HashLoginModel
    {
        /// <summary>
        /// Set by GenerarId rather than auto-incremented, so the same field values always map to
        /// the same row.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public long id { get; set; }

        [SQLite.Column("connection")]
        public string connection { get; set; }

        [SQLite.Column("station")]
        public string station { get; set; }

        [SQLite.Column("codsucu")]
        public string codsucu { get; set; }

        [SQLite.Column("lic")]
        public string lic { get; set; }

        [SQLite.Column("user")]
        public string user { get; set; }

        [SQLite.Column("hash")]
        public string hash { get; set; }
        
        public void GenerarId()
        {
            // The fields are joined with no separator, so station "ab" with branch "c" yields the
            // same input and id as "a" with "bc".
            id = THelperConvert.TToAlgoritInt64(this.connection + "" + this.station + "" + this.codsucu + "" + this.lic + "" + this.user);
        }

        public void GenerarHash()
        {
            DateTime fecha = DateTime.Now.AddDays(2);
            // Moves the time to 23:59:59, so a call at 10:00 on a Monday stores Wednesday
            // 23:59:59.
            fecha = new DateTime(fecha.Year, fecha.Month, fecha.Day, 23, 59, 59);

            hash = THelper_Encrypt_Compress.TEncrypt(fecha.ToString(Variables.shortFormatDateHour));
        }

        /// <summary>
        /// The id is not recomputed on its own, so call this again after changing any key field.
        /// </summary>
        public void Keys()
        {
            this.GenerarId();
            this.GenerarHash();
        }

        ~HashLoginModel()
        {
        }
    }

    public class HashModel
    {
        public HashModel()
        {

        }

        public HashModel(long nId, string sHash)
        {
            this.id = nId;
            this.hash = sHash;
        }

        public long id { get; set; }

        public string hash { get; set; }

        ~HashModel()
        {
        }
    }
}
