/*
 * Holds an integer Id and a string Descrip, stored and returned unchanged; a new instance starts
 * with Id 0 and Descrip null.
 */
using SQLite;

namespace GarnoVio.Project.Model
{
    public class SSNivel_Model
    {
		private int id;
		private string descrip;

		public SSNivel_Model() {
		}
		~SSNivel_Model() {
		}

		public int Id{
			get{
				return this.id;
			}
			set{
				this.id=value;
			}
		}

		public string Descrip{
			get{
				return this.descrip;
			}
			set{
				this.descrip=value;
			}
		}
	}
}
