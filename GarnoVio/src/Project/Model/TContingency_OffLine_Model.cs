/*
 * Maps one row of an SQLite table through sqlite-net attributes: an auto-increment key, a
 * timestamp, a method name, a number and a JSON string, with separate non-unique indexes on
 * timestamp and method.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
	[Table("TContingency_OffLine_Model")]
	public class TContingency_OffLine_Model
	{
		[PrimaryKey, AutoIncrement, Column("Id"), NotNull]
		public long Id { get; set; }
		[Column("DateRecords"), Indexed(Name = "Idx_TContingency_OffLine_Model_DateRecords", Unique = false, Order = 1)]
		public DateTime DateRecords { get; set; } = DateTime.Now;
		[Column("Method"), Indexed(Name = "Idx_TContingency_OffLine_Model_Method", Unique = false, Order = 1)]
		public string Method { get; set; }
		[Column("Number")]
		public int Number { get; set; } = A.IntConstants.Get(32352);
		[Column("Json")]
		public string Json { get; set; }

		~TContingency_OffLine_Model()
		{
		}
	}
}
