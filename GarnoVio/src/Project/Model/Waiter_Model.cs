/*
 * Holds an id, a name and a table id as string properties that can be set freely, with no checks.
 */
using GarnoVio.Project;

namespace GarnoVio.Project.Model
{
   public class Waiter_Model
   {
		 public Waiter_Model()
		 {
		 }
		 ~Waiter_Model()
		 {
		 }
		private string wtrId;
		public string Id
		{
			get{return wtrId;}
			set{wtrId = value;}
		}
		private string wtrName;
		public string Name
		{
			get{return wtrName;}
			set{wtrName = value;}
		}
		/// <summary>
		/// Starts as an empty string, unlike Id and Name, which stay null until set.
		/// </summary>
		private string idTable = "";
		public string IdTable
		{
			get{return idTable;}
			set{idTable = value;}
		}
	}
}
