/*
 * Holds a license, name and id as strings. Setting id does not store the given value; it passes it
 * to fncEslicensia, which appends a value looked up from the second '|' part and stores the
 * encrypted result.
 */
using System;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Model
{
    public class TConfigEmpre_DTO
    {
        private string _ID = "";
        private string _Nombre = "";
        private string _Func = "";

        public TConfigEmpre_DTO()
        {
        }

        public string license
        {
            get { return _Func; }
            set { _Func = value; }
        }
        public string name
        {
            get { return _Nombre; }
            set { _Nombre = value; }
        }
        public string id
        {
            get { return _ID; }
            set
            {
                _ID = fncEslicensia(value);
            }
        }

        private string fncEslicensia(string strID)
        {
            //Crear la licencia
            string _Valor = strID;
            string[] LstIndVal;

            // The input needs at least one '|', or LstIndVal[1] throws; for "A|B", "A|B | " plus
            // GetConexDB("B") is encrypted.
            LstIndVal = strID.Split('|');

            _Valor = _Valor + " | " + TFuncSP.GetConexDB(LstIndVal[1]);
            return THelper_Encrypt_Compress.TEncrypt(_Valor);
        }

        ~TConfigEmpre_DTO()
        {
        }

    }
}
