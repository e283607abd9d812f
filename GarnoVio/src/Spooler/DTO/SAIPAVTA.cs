/*
 * Describes one payment row of a sales document, in the form the SAFACT IPAVTA list holds it. Each
 * row has a payment code and amount plus optional columns for currency, bank, tax and reference
 * data. Every property is a plain get/set over a private field, with no validation and no member
 * computed from another. DescripPag and CodTaxs start as empty strings, every other string as
 * null, amounts at zero, booleans false and both dates at DateTime.MinValue.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// Amounts are stored side by side without conversion, so Monto, MtoPago, MontoEquivalente,
    /// MontoOri and MtoDivisa can all hold different figures. Factor and Divisa are never applied
    /// here: with Factor 40 and MontoOri 10, Monto stays whatever the caller set, not 400.
    /// </summary>
    public class SAIPAVTA
    {
        /// <summary>
        /// _nroPag is not checked for uniqueness or order, so two rows in one list may share a
        /// number.
        /// </summary>
        private int _nroPag;
        private string _codPago;
        /// <summary>
        /// _descripPag and _codTaxs start as empty strings, so the optional DescripPag and CodTaxs
        /// read as empty rather than null when a caller skips them.
        /// </summary>
        private string _descripPag = "";
        private decimal _monto;
        private string _codTaxs = "";
        /// <summary>
        /// _isCash and Vuelto are independent flags, so marking a row as cash does not set Vuelto,
        /// and setting Vuelto does not mark the row as cash.
        /// </summary>
        private bool _isCash;

        public SAIPAVTA()
        {
        }

        public int NroPag
        {
            get { return _nroPag; }
            set { _nroPag = value; }
        }
        public string CodPago
        {
            get { return _codPago; }
            set { _codPago = value; }
        }

        /// <summary>
        /// Opcional
        /// </summary>
        public string DescripPag
        {
            get { return _descripPag; }
            set { _descripPag = value; }
        }
        public decimal Monto
        {
            get { return _monto; }
            set { _monto = value; }
        }

        /// <summary>
        /// Opcional
        /// </summary>
        public string CodTaxs
        {
            get { return _codTaxs; }
            set { _codTaxs = value; }
        }

        public bool isCash
        {
            get { return _isCash; }
            set { _isCash = value; }
        }

        /// <summary>
        /// SAINT payment-row columns the sales DALs (SalesDAL.Printing/.OfflinePrint/.SpoolerInvoice/.ElectronicInvoice, SalesSAINTDAL.BillScripts) fill.
        /// CodGrupo and CodGrupO are two separate columns: SalesDAL.SpoolerInvoice writes a different value to each.
        /// </summary>
        private string _transac;
        /// <summary>
        /// Transac and the members after it are declared next to their properties, and each of
        /// their strings starts null, unlike DescripPag and CodTaxs above.
        /// </summary>
        public string Transac
        {
            get { return _transac; }
            set { _transac = value; }
        }
        private string _descrip;
        public string Descrip
        {
            get { return _descrip; }
            set { _descrip = value; }
        }
        private string _discrimina;
        public string Discrimina
        {
            get { return _discrimina; }
            set { _discrimina = value; }
        }
        private string _referencia;
        public string Referencia
        {
            get { return _referencia; }
            set { _referencia = value; }
        }
        private string _iDBanco;
        public string IDBanco
        {
            get { return _iDBanco; }
            set { _iDBanco = value; }
        }
        private bool _vuelto;
        public bool Vuelto
        {
            get { return _vuelto; }
            set { _vuelto = value; }
        }
        private string _codCaja;
        public string CodCaja
        {
            get { return _codCaja; }
            set { _codCaja = value; }
        }
        private decimal _montoEquivalente;
        public decimal MontoEquivalente
        {
            get { return _montoEquivalente; }
            set { _montoEquivalente = value; }
        }
        private string _codMone;
        public string CodMone
        {
            get { return _codMone; }
            set { _codMone = value; }
        }
        private string _codIva;
        public string CodIva
        {
            get { return _codIva; }
            set { _codIva = value; }
        }
        /// <summary>
        /// CodGrupo and CodGrupO differ only in the case of the last letter. C# treats them as
        /// distinct members, but any name matching that ignores case would map both to one key and
        /// mix up their values.
        /// </summary>
        private string _codGrupo;
        public string CodGrupo
        {
            get { return _codGrupo; }
            set { _codGrupo = value; }
        }
        /// <summary>
        /// MontoGR and MontoRG are likewise separate members whose names differ only in letter
        /// order.
        /// </summary>
        private decimal _montoGR;
        public decimal MontoGR
        {
            get { return _montoGR; }
            set { _montoGR = value; }
        }
        private decimal _montoRG;
        public decimal MontoRG
        {
            get { return _montoRG; }
            set { _montoRG = value; }
        }
        /// <summary>
        /// MontoEX and MontoIVA are stored as given, and their sum is not checked against Monto.
        /// </summary>
        private decimal _montoEX;
        public decimal MontoEX
        {
            get { return _montoEX; }
            set { _montoEX = value; }
        }
        private decimal _montoIVA;
        public decimal MontoIVA
        {
            get { return _montoIVA; }
            set { _montoIVA = value; }
        }
        /// <summary>
        /// CodMoneOri and MontoOri form a pair set apart from CodMone and MontoEquivalente. Nothing
        /// here keeps either pair consistent with the other.
        /// </summary>
        private string _codMoneOri;
        public string CodMoneOri
        {
            get { return _codMoneOri; }
            set { _codMoneOri = value; }
        }
        private decimal _montoOri;
        public decimal MontoOri
        {
            get { return _montoOri; }
            set { _montoOri = value; }
        }
        private string _codGrupO;
        public string CodGrupO
        {
            get { return _codGrupO; }
            set { _codGrupO = value; }
        }
        /// <summary>
        /// ImpuestoICT, MontoICT and TasaICT are independent values, and setting a rate does not
        /// compute an amount. TasaICT 3 on a Monto of 100 leaves MontoICT at 0 until a caller sets
        /// it.
        /// </summary>
        private decimal _impuestoICT;
        public decimal ImpuestoICT
        {
            get { return _impuestoICT; }
            set { _impuestoICT = value; }
        }
        private decimal _montoICT;
        public decimal MontoICT
        {
            get { return _montoICT; }
            set { _montoICT = value; }
        }
        private decimal _tasaICT;
        public decimal TasaICT
        {
            get { return _tasaICT; }
            set { _tasaICT = value; }
        }
        /// <summary>
        /// The same holds for TasaIGTF and MontoIGTF, and MontoIGTF also has no link to
        /// SAFACT.IGTFAmount.
        /// </summary>
        private decimal _montoIGTF;
        public decimal MontoIGTF
        {
            get { return _montoIGTF; }
            set { _montoIGTF = value; }
        }
        private decimal _tasaIGTF;
        public decimal TasaIGTF
        {
            get { return _tasaIGTF; }
            set { _tasaIGTF = value; }
        }
        /// <summary>
        /// FormaPag and MtoPago sit in storage separate from CodPago and Monto, so a row can carry
        /// differing values in each.
        /// </summary>
        private string _formaPag;
        public string FormaPag
        {
            get { return _formaPag; }
            set { _formaPag = value; }
        }
        private decimal _mtoPago;
        public decimal MtoPago
        {
            get { return _mtoPago; }
            set { _mtoPago = value; }
        }
        private string _referFPag;
        public string ReferFPag
        {
            get { return _referFPag; }
            set { _referFPag = value; }
        }
        private string _cliente;
        public string Cliente
        {
            get { return _cliente; }
            set { _cliente = value; }
        }
        /// <summary>
        /// NumeroD is this row's own value. Adding the row to a SAFACT's IPAVTA list does not fill
        /// it from SAFACT.NumeroD.
        /// </summary>
        private string _numeroD;
        public string NumeroD
        {
            get { return _numeroD; }
            set { _numeroD = value; }
        }
        private string _codProg;
        public string CodProg
        {
            get { return _codProg; }
            set { _codProg = value; }
        }
        private string _tipoDoc;
        public string TipoDoc
        {
            get { return _tipoDoc; }
            set { _tipoDoc = value; }
        }
        private string _numRefer;
        public string NumRefer
        {
            get { return _numRefer; }
            set { _numRefer = value; }
        }
        private string _codOpera;
        public string CodOpera
        {
            get { return _codOpera; }
            set { _codOpera = value; }
        }
        /// <summary>
        /// FechaVen and FechCobr are non-nullable, so an unset date reads as DateTime.MinValue and
        /// cannot be told apart from that value.
        /// </summary>
        private DateTime _fechaVen;
        public DateTime FechaVen
        {
            get { return _fechaVen; }
            set { _fechaVen = value; }
        }
        private DateTime _fechCobr;
        public DateTime FechCobr
        {
            get { return _fechCobr; }
            set { _fechCobr = value; }
        }
        private string _mda;
        public string Mda
        {
            get { return _mda; }
            set { _mda = value; }
        }
        private decimal _mtoDivisa;
        public decimal MtoDivisa
        {
            get { return _mtoDivisa; }
            set { _mtoDivisa = value; }
        }
        /// <summary>
        /// Divisa is a decimal while Mda and CodMone are strings, and none of them is used to
        /// convert MtoDivisa into Monto.
        /// </summary>
        private decimal _divisa;
        public decimal Divisa
        {
            get { return _divisa; }
            set { _divisa = value; }
        }
        private string _codBanco;
        public string CodBanco
        {
            get { return _codBanco; }
            set { _codBanco = value; }
        }
        private string _maquina;
        public string Maquina
        {
            get { return _maquina; }
            set { _maquina = value; }
        }
        private string _otros;
        public string Otros
        {
            get { return _otros; }
            set { _otros = value; }
        }
        private string _transferida;
        public string Transferida
        {
            get { return _transferida; }
            set { _transferida = value; }
        }
        private string _regSerial;
        public string RegSerial
        {
            get { return _regSerial; }
            set { _regSerial = value; }
        }
        private string _codPostal;
        public string CodPostal
        {
            get { return _codPostal; }
            set { _codPostal = value; }
        }
        /// <summary>
        /// Factor is stored but not read by any other member of this class.
        /// </summary>
        private decimal _factor;
        public decimal Factor
        {
            get { return _factor; }
            set { _factor = value; }
        }
        ~SAIPAVTA()
        {
        }
    }
}
