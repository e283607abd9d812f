/*
 * Pairs a method name with a DataSet that starts empty, not null.
 */
using System.Data;

namespace GarnoVio.Project.Model
{
	public class TDataContingency_Model
	{
		public string Method { get; set; }
		public DataSet Data { get; set; } = new DataSet();

		~TDataContingency_Model()
		{
		}
	}
}
