/*
 * Defines the SQLite row TStationResources_Model, which stores Json text under a Key with its
 * record time and sync status, and indexes DateRecords and Key non-uniquely.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    public class TStationResources_Sqlite
    {
        [Table("TStationResources_Model")]
        public class TStationResources_Sqlite_Model
        {
            /// <summary>
            /// The constructor body runs after the property initializer, so DateRecords keeps the
            /// time taken here.
            /// </summary>
            public TStationResources_Sqlite_Model()
            {
                this.DateRecords = DateTime.Now;
            }

            [PrimaryKey, Column("Id"), NotNull, AutoIncrement]
            public long Id { get; set; }

            [Column("DateRecords"), Indexed(Unique = false, Name = "Idx_TStationResources_Sqlite_Model_DateRecords", Order = 1)]
            public DateTime DateRecords { get; set; } = DateTime.Now;

            [Column("Json")]
            public string Json { get; set; }

            /// <summary>
            /// With no default, DateSync stays DateTime.MinValue until assigned.
            /// </summary>
            [Column("DateSync")]
            public DateTime DateSync { get; set; }

            /// <summary>
            /// Evaluated per instance, so new rows start out as not synced.
            /// </summary>
            [Column("IsSync")]
            public int IsSync { get; set; } = App.Flag.Config.NotSync;

            [Column("Key"), Indexed(Unique = false, Name = "Idx_TStationResources_Sqlite_Model_Key", Order = 1)]
            public string Key { get; set; }
        }

    }
}
