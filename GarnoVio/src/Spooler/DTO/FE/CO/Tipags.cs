/*
 * Defines Ipagdesc, which holds string properties for Efectivo, Cheque, Adelando, Impuesto,
 * Credito and Tarjetas plus an array of Lipag entries and a save flag, and Lipag, a numbered entry
 * with a code and a description. Nothing ties an entry's Nro to its position in the array.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class Ipagdesc
    {
        public Ipagdesc()
        {

        }

        /// <summary>
        /// All six values are strings, so any amount or text they carry is stored as given and is
        /// null until set.
        /// </summary>
        string _Efectivo;

        public string Efectivo
        {
            get { return _Efectivo; }
            set { _Efectivo = value; }
        }
        string _cheque;

        public string Cheque
        {
            get { return _cheque; }
            set { _cheque = value; }
        }

        string _adelando;
        public string Adelando
        {
            get { return _adelando; }
            set { _adelando = value; }
        }

        string _Impuesto;
        public string Impuesto
        {
            get { return _Impuesto; }
            set { _Impuesto = value; }
        }
        string _Credito;

        public string Credito
        {
            get { return _Credito; }
            set { _Credito = value; }
        }
        string _Tarjetas;

        public string Tarjetas
        {
            get { return _Tarjetas; }
            set { _Tarjetas = value; }
        }


        /// <summary>
        /// liPag is null on a new instance, and the setter stores the array reference, so element
        /// changes the caller makes later also show here.
        /// </summary>
        Lipag[] _Lmp;

        public Lipag[] liPag
        {
            get { return _Lmp; }
            set { _Lmp = value; }
        }

        bool _save;

        public bool save
        {
            get { return _save; }
            set { _save = value; }
        }

        ~Ipagdesc()
        {

        }

    }

    public class Lipag
    {
        public Lipag()
        {

        }
        /// <summary>
        /// Nro defaults to 0 and is not checked for uniqueness.
        /// </summary>
        int _Nro;

        public int Nro
        {
            get { return _Nro; }
            set { _Nro = value; }
        }
        string _CodIP;

        public string CodIP
        {
            get { return _CodIP; }
            set { _CodIP = value; }
        }
        string _Descrip;

        public string Descrip
        {
            get { return _Descrip; }
            set { _Descrip = value; }
        }

        ~Lipag()
        {

        }
    }
}
