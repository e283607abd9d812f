/*
 * Keeps an integer Id and a string Descrip; setters accept any value unchecked, and unset fields
 * read as 0 and null.
 */
using SQLite;

namespace GarnoVio.Project.Model
{
    public class TipoUser_Model
    {
		private int id;
		private string descrip;

		public TipoUser_Model() {
		}
		~TipoUser_Model() {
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
