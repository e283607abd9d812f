/*
 * Carries a branch record: a code string CodSucu and a name string Nombre, both required data
 * members with private fields and null until set.
 */
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    public class TSucursalDTO
    {
        private string _codSucu;
        private string _nombre;

        public TSucursalDTO()
        {
        }

        [DataMemberAttribute(IsRequired = true)]
        public string CodSucu
        {
            get { return _codSucu; }
            set { _codSucu = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
    }
}
