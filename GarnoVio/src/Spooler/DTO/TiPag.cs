/*
 * Defines two mutable records: iPag holds six string values and a list of iPagT entries, and each
 * iPagT holds a number, a code, a description, an original name and an active flag. Neither
 * constructor sets anything, so every string and liPag start null, except OriginalName, which
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO
{
    public class iPag
    {
        private string _Efectivo;
        private string _Cheque;
        private string _Adelando;
        private string _Impuesto;
        private string _Credito;
        private string _Tarjetas;
        /// <summary>
        /// liPag starts null, so a caller must assign a list before adding entries.
        /// </summary>
        private List<iPagT> _liPag;


        public iPag()
        {
        }

        public String Efectivo { get => _Efectivo; set => _Efectivo = value; }
        public String Cheque { get => _Cheque; set => _Cheque = value; }
        public String Adelando { get => _Adelando; set => _Adelando = value; }
        public String Impuesto { get => _Impuesto; set => _Impuesto = value; }
        public String Credito { get => _Credito; set => _Credito = value; }
        public String Tarjetas { get => _Tarjetas; set => _Tarjetas = value; }
        public List<iPagT> liPag { get => _liPag; set => _liPag = value; }

        ~iPag()
        {
        }
    }

    public class iPagT
    {
        private int _Nro;
        private string _CodIP;
        private string _Descrip;
        private string _OriginalName = "";
        private bool _Active;


        public iPagT()
        {
        }

        /// <summary>
        /// Nro starts at 0 and Active at false until set.
        /// </summary>
        public int Nro { get => _Nro; set => _Nro = value; }
        public String CodIP { get => _CodIP; set => _CodIP = value; }
        public String Descrip { get => _Descrip; set => _Descrip = value; }
        public String OriginalName { get => _OriginalName; set => _OriginalName = value; }
        public Boolean Active { get => _Active; set => _Active = value; }

        ~iPagT()
        {
        }
    }
}
