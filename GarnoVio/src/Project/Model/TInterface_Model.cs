/*
 * Carries an integer Id with a string Descrip, passed through unchecked; before any setter runs,
 * Id reads 0 and Descrip reads null.
 */
using SQLite;

namespace GarnoVio.Project.Model
{
    public class TInterface_Model
    {
		private int id;
		private string descrip;

		public TInterface_Model() {
		}
		~TInterface_Model() {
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
