/*
 * Maps one disk reading per row of the SQLite table SystemDisk; sizes are stored as strings and
 * isSync as an integer flag.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    [Table("SystemDisk")]
    public class SystemDisk_Model
    {
        [Column("StationId")]
        public string stationId { get; set; }

        [Column("DiskName")]
        public string diskName { get; set; }

        [Column("AvailableMemory")]
        public string AvailableMemory { get; set; }

        [Column("TotalDiskMemory")]
        public string TotalDiskMemory { get; set; }

        [Column("isSync")]
        public int isSync { get; set; }

        /// <summary>
        /// Filled in each time an instance is constructed, so an unset row carries its creation
        /// time.
        /// </summary>
        [Column("DateSync")]
        public DateTime DateSync { get; set; } = DateTime.Now;
    }
}
