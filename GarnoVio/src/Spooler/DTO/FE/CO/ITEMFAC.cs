/*
 * Describes one line of a document: item codes, three description parts, lot and PuestoI strings,
 * decimal quantity, price, discount and tax amounts, and int flags with a line number. A second
 * group of properties holds the sale-detail fields named at that region. Every member is a plain
 * field-backed property, so no value is computed, rounded or cross-checked here.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class ITEMFAC
    {
        public ITEMFAC()
        {

        }

        #region "Cargo"

        #region "att-Str"

        /// <summary>
        /// String members default to null, so readers should not assume an empty string for an
        /// unset field.
        /// </summary>
        string _TipoFac;

        public string TipoFac
        {
            get { return _TipoFac; }
            set { _TipoFac = value; }
        }

        string _Numerod;
        public string Numerod
        {
            get { return _Numerod; }
            set { _Numerod = value; }
        }

        string _CodItem;
        public string CodItem
        {
            get { return _CodItem; }
            set { _CodItem = value; }
        }

        /// <summary>
        /// Descrip1, Descrip2 and Descrip3 are separate fields with no length limit or joining
        /// logic; Descrip further down is a fourth, unrelated field.
        /// </summary>
        string _Descrip1;

        public string Descrip1
        {
            get { return _Descrip1; }
            set { _Descrip1 = value; }
        }
        string _Descrip2;

        public string Descrip2
        {
            get { return _Descrip2; }
            set { _Descrip2 = value; }
        }
        string _Descrip3;

        public string Descrip3
        {
            get { return _Descrip3; }
            set { _Descrip3 = value; }
        }
        /// <summary>
        /// Refere and NroLote read backing fields whose names differ from the property names.
        /// </summary>
        string _Refer;

        public string Refere
        {
            get { return _Refer; }
            set { _Refer = value; }
        }
        string _Lote;

        public string NroLote
        {
            get { return _Lote; }
            set { _Lote = value; }
        }

        string _Puesto;

        public string PuestoI
        {
            get { return _Puesto; }
            set { _Puesto = value; }
        }



        #endregion

        #region "att-decimal"
        /// <summary>
        /// Amounts are decimal, so a value such as 0.1 is kept exactly; TotalItem is not derived
        /// from Cantidad, Precio or Descto, so setting Cantidad 2 and Precio 5 leaves TotalItem at
        /// 0 until it is set too.
        /// </summary>
        decimal _Cantidad;

        public decimal Cantidad
        {
            get { return _Cantidad; }
            set { _Cantidad = value; }
        }
        decimal _Precio;

        public decimal Precio
        {
            get { return _Precio; }
            set { _Precio = value; }
        }
        decimal _Descto;

        public decimal Descto
        {
            get { return _Descto; }
            set { _Descto = value; }
        }
        decimal _Priceo;

        public decimal PriceO
        {
            get { return _Priceo; }
            set { _Priceo = value; }
        }

        decimal _TotalItem;

        public decimal TotalItem
        {
            get { return _TotalItem; }
            set { _TotalItem = value; }
        }

        /// <summary>
        /// MtoTax is a decimal amount, while CodTaxs next to it is a string code.
        /// </summary>
        decimal _MtoTax;

        public decimal MtoTax
        {
            get { return _MtoTax; }
            set { _MtoTax = value; }
        }
        string _CodTaxs;

        public string CodTaxs
        {
            get { return _CodTaxs; }
            set { _CodTaxs = value; }
        }

        #endregion

        #region "att -int"
        /// <summary>
        /// TGravable and MontoImp are decimal like the amounts above; the int members start after
        /// them.
        /// </summary>
        decimal _TGravable;

        public decimal TGravable
        {
            get { return _TGravable; }
            set { _TGravable = value; }
        }


        decimal _MontoImp;

        public decimal MontoImp
        {
            get { return _MontoImp; }
            set { _MontoImp = value; }
        }
        /// <summary>
        /// TipoIVA, EsServ, EsExento and DEsSeri are plain ints with no range check, so any int is
        /// accepted and 0 is the value when unset.
        /// </summary>
        int _TipoIVA;

        public int TipoIVA
        {
            get { return _TipoIVA; }
            set { _TipoIVA = value; }
        }
        int _EsServ;

        public int EsServ
        {
            get { return _EsServ; }
            set { _EsServ = value; }
        }
        int _EsExento;

        public int EsExento
        {
            get { return _EsExento; }
            set { _EsExento = value; }
        }
        int _DEsSeri;

        public int DEsSeri
        {
            get { return _DEsSeri; }
            set { _DEsSeri = value; }
        }

        /// <summary>
        /// NroLinea also defaults to 0; nothing here numbers lines or keeps them unique.
        /// </summary>
        int _NroLinea;
        public int NroLinea
        {
            get { return _NroLinea; }
            set { _NroLinea = value; }
        }

        #endregion

        #endregion


        ~ITEMFAC()
        {

        }


        #region "SimplitToSpoolerFE"
        // Line fields SalesDAL.ElectronicInvoice fills from the sale detail.
        string _CodProd;
        public string CodProd
        {
            get { return _CodProd; }
            set { _CodProd = value; }
        }

        string _Departamento;
        public string Departamento
        {
            get { return _Departamento; }
            set { _Departamento = value; }
        }

        string _Descrip;
        public string Descrip
        {
            get { return _Descrip; }
            set { _Descrip = value; }
        }

        /// <summary>
        /// Precio1 is independent of Precio, and MontoTax below is independent of MtoTax; setting
        /// one of a pair leaves the other untouched.
        /// </summary>
        decimal _Precio1;
        public decimal Precio1
        {
            get { return _Precio1; }
            set { _Precio1 = value; }
        }

        /// <summary>
        /// SubTotalG and CantDec are strings, unlike the decimal amounts, so any number they hold
        /// arrives already formatted and is not parsed here.
        /// </summary>
        string _SubTotalG;
        public string SubTotalG
        {
            get { return _SubTotalG; }
            set { _SubTotalG = value; }
        }

        decimal _MontoTax;
        public decimal MontoTax
        {
            get { return _MontoTax; }
            set { _MontoTax = value; }
        }

        string _TipoImp;
        public string TipoImp
        {
            get { return _TipoImp; }
            set { _TipoImp = value; }
        }

        /// <summary>
        /// Cedula lives on the line object, so each line holds its own value and nothing copies it
        /// between lines.
        /// </summary>
        string _Cedula;
        public string Cedula
        {
            get { return _Cedula; }
            set { _Cedula = value; }
        }

        string _CantDec;
        public string CantDec
        {
            get { return _CantDec; }
            set { _CantDec = value; }
        }

        #endregion
    }
}
