/*
 * Maps one station's operating system, CPU and RAM summary to the SQLite table SystemResources,
 * each property giving its column name explicitly.
 */
using SQLite;
using System;


namespace GarnoVio.Project.Model
{
    [Table("SystemResources")]
    public class SystemResourcesSQLIte_Model
    {
        /// <summary>
        /// Every string property defaults to empty, so a new instance writes no nulls unless a
        /// caller assigns one.
        /// </summary>
        [Column("CodSucu")]
        public string codSucu { get; set; } = "";

        [Column("StationId")]
        public string stationId { get; set; } = "";

        [Column("SO")]
        public string SO { get; set; } = "";

        [Column("SOVersion")]
        public string SOVersion { get; set; } = "";

        [Column("CPU")]
        public string CPU { get; set; } = "";

        [Column("TotalRamMemory")]
        public string totalRamMemory { get; set; } = "";

        [Column("RAMFrecuency")]
        public int RAMFrecuency { get; set; } = 0;


        /// <summary>
        /// isSync, Reset and ConsumeRate start at zero, and DateSync at construction time.
        /// </summary>
        [Column("isSync")]
        public int isSync { get; set; } = 0;

        [Column("DateSync")]
        public DateTime DateSync { get; set; } = DateTime.Now;

        [Column("Reset")]
        public int Reset { get; set; } = 0;

        [Column("ConsumeRate")]
        public int ConsumeRate { get; set; } = 0;
    }
}
