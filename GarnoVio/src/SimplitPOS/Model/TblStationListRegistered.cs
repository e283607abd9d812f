/*
 * Maps rows of the SQLite table TblStationListRegistered, each holding a JSON text payload and a
 * timestamp.
 */
using System;
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblStationListRegistered")]
    public class TblStationListRegistered
    {
        public TblStationListRegistered()
        {
            // Stamps local time, not UTC, unless a caller overwrites it.
            this.FechaReg = DateTime.Now;
        }
        [Column("JsonData")]
        public string JsonData { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblStationListRegistered()
        {
        }
    }
}
