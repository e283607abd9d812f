/*
 * Maps a SQLite table row with one text setting and a timestamp set when the object is created.
 */
using System;
using SQLite;

namespace GarnoVio.PelvavexPOS.Model
{
	[Table("TblConfigSP")]
	public class TblConfigSP
	{
		public TblConfigSP()
		{
			// Uses local time, not UTC.
			FechaReg = DateTime.Now;
		}
		#region
		[Column("ConfigSP")]
		public string ConfigSP { get; set; }
		public DateTime FechaReg { get; set; }

		#endregion

		~TblConfigSP()
		{
		}
	}
}
