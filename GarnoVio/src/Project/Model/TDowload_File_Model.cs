/*
 * Carries a function name, id, expiration date and JSON strings; the list starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
	public class TDowload_File_Model
	{
		public string Function { get; set; }
		public long Id { get; set; }
		public DateTime ExpirationDate { get; set; }
		public List<string> Json { get; set; } = new List<string>();

		~TDowload_File_Model()
		{
		}
	}
}
