/*
 * Holds one sales document as a mutable record. It carries header identifiers, customer data,
 * totals and payment splits, plus child lists of line items (SAITEMFAC), payment rows (SAIPAVTA)
 * and serials (SASEPRFAC), and an optional Devol. Every property is a direct get/set over its
 * backing field, with no validation, conversion or recalculation between members. Nothing is set
 * in the constructor, so references start null, numbers at zero and dates at DateTime.MinValue.
 * The one exception is SPLote, which starts as an empty string.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// Because no member reads another, the caller decides which totals, flags and lists are
    /// meaningful for a given document and must keep them consistent itself. The class neither
    /// rejects nor corrects a mismatch.
    /// </summary>
    public class SAFACT
    {
        #region Variables
        private string _newKey;
        private Boolean _isOffLine;
        private string _tipoFac;
        private string _tipo;
        private string _numeroD;
        private string _codSucu;
        private string _codEsta;
        private DateTime _fechaE;
        private string _codClie;
        private string _descripClie;
        private string _id3;
        private string _descrip;
        private string _direc1;
        private string _direc2;
        private string _telef;
        private string _numeroR;
        private decimal _mtoTotal;
        private string _codUsua;
        private string _codVend;
        /// <summary>
        /// The five Cancel amounts, Contado and Credito are independent fields, and none of them is
        /// summed into MtoTotal or Monto. Setting CancelE to 60.00 and CancelT to 40.00 leaves
        /// MtoTotal at 0 until it is assigned as well.
        /// </summary>
        private decimal _cancelE;
        private decimal _cancelT;
        private decimal _cancelC;
        private decimal _cancelI;
        private decimal _cancelA;
        private decimal _contado;
        private decimal _credito;
        private string _descripExt;
        private decimal _descuentos;
        private decimal _monto;
        private decimal _tGravable;
        private decimal _tExento;
        private decimal _retenIVA;
        private string _notas1;
        private string _notas2;
        private string _notas3;
        private string _direcClie;
        /// <summary>
        /// The three child lists and the return detail start null, so code that iterates ITEMFAC,
        /// IPAVTA or SERIALES, or reads DevDet, needs an assigned value or a null check first.
        /// </summary>
        private List<SAITEMFAC> _itemFac;
        private List<SAIPAVTA> _ipaVta;
        private List<SASEPRFAC> _seriales;
        private Devol _devDet;
        
        /// <summary>
        /// Versión del Módulo GarnoVio-SA
        /// </summary>
        public int VerSA;
        /// <summary>
        /// Tipo Cliente(RD)*)
        /// </summary>
        public int TipoCli;
        /// <summary>
        /// DescVend, like VerSA, TipoCli, NroUnico and lCMD around it, is a public field rather
        /// than a property. Reflection that lists only properties (Type.GetProperties) therefore
        /// skips these five members, and lCMD starts null like the other lists.
        /// </summary>
        public string DescVend;
        /// <summary>
        /// Id Único RD
        /// </summary>
        public int NroUnico;
        /// <summary>
        /// Comandos anulados
        /// </summary>
        public List<String> lCMD;

        /// <summary>
        /// _tipoClieRD is separate storage from the public TipoCli field, so writing one leaves the
        /// other unchanged.
        /// </summary>
        private Int32 _tipoClieRD;

        #region Conta Contabilidad para RD
        private string _numeroP;
        private string _numeroF;
        private int _spTipoProv;
        /// <summary>
        /// _spLote is the only header string given an initial value, so SPLote reads as an empty
        /// string rather than null until it is assigned.
        /// </summary>
        private string _spLote = "";
        #endregion

        #region PayPal Variables
        private decimal _igtfAmount;
        #endregion
        #endregion

        public SAFACT()
        {
        }
        #region Propiedades
        /// <summary>
        /// Internal visibility means only code in this assembly can read or write the key.
        /// </summary>
        internal String NewKey
        {
            get { return _newKey; }
            set { _newKey = value; }
        }

        public Boolean IsOffLine
        {
            get { return _isOffLine; }
            set { _isOffLine = value; }
        }
        public string TipoFac
        {
            get { return _tipoFac; }
            set { _tipoFac = value; }
        }
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }
        public string NumeroD
        {
            get { return _numeroD; }
            set { _numeroD = value; }
        }
        public string CodSucu
        {
            get { return _codSucu; }
            set { _codSucu = value; }
        }
        public string CodEsta
        {
            get { return _codEsta; }
            set { _codEsta = value; }
        }
        /// <summary>
        /// An unset FechaE holds DateTime.MinValue rather than null, so a missing date cannot be
        /// told apart from that value.
        /// </summary>
        public DateTime FechaE
        {
            get { return _fechaE; }
            set { _fechaE = value; }
        }
        public string CodClie
        {
            get { return _codClie; }
            set { _codClie = value; }
        }
        public string DescripClie
        {
            get { return _descripClie; }
            set { _descripClie = value; }
        }
        public string ID3
        {
            get { return _id3; }
            set { _id3 = value; }
        }
        public string Descrip
        {
            get { return _descrip; }
            set { _descrip = value; }
        }
        public string Direc1
        {
            get { return _direc1; }
            set { _direc1 = value; }
        }
        public string Direc2
        {
            get { return _direc2; }
            set { _direc2 = value; }
        }
        public string Telef
        {
            get { return _telef; }
            set { _telef = value; }
        }
        public string NumeroR
        {
            get { return _numeroR; }
            set { _numeroR = value; }
        }
        public decimal MtoTotal
        {
            get { return _mtoTotal; }
            set { _mtoTotal = value; }
        }
        public string CodUsua
        {
            get { return _codUsua; }
            set { _codUsua = value; }
        }
        public string CodVend
        {
            get { return _codVend; }
            set { _codVend = value; }
        }
        public decimal CancelE
        {
            get { return _cancelE; }
            set { _cancelE = value; }
        }
        public decimal CancelT
        {
            get { return _cancelT; }
            set { _cancelT = value; }
        }
        public decimal CancelC
        {
            get { return _cancelC; }
            set { _cancelC = value; }
        }
        public decimal CancelI
        {
            get { return _cancelI; }
            set { _cancelI = value; }
        }
        public decimal CancelA
        {
            get { return _cancelA; }
            set { _cancelA = value; }
        }
        public decimal Contado
        {
            get { return _contado; }
            set { _contado = value; }
        }
        public decimal Credito
        {
            get { return _credito; }
            set { _credito = value; }
        }
        public string DescripExt
        {
            get { return _descripExt; }
            set { _descripExt = value; }
        }
        public decimal Descuentos
        {
            get { return _descuentos; }
            set { _descuentos = value; }
        }
        public decimal Monto
        {
            get { return _monto; }
            set { _monto = value; }
        }
        public decimal TGravable
        {
            get { return _tGravable; }
            set { _tGravable = value; }
        }
        public decimal TExento
        {
            get { return _tExento; }
            set { _tExento = value; }
        }
        public decimal RetenIVA
        {
            get { return _retenIVA; }
            set { _retenIVA = value; }
        }
        
        /// <summary>
        /// Notas del Documento 1. Confirmacion SPOOL (Cero:No Impresio|1:Imprimio)
        /// </summary>
        public string Notas1
        {
            // The zero/one flag described above is stored as a string, so it is compared as text
            // ("0" or "1"). A null or any other string matches neither state.
            get { return _notas1; }
            set { _notas1 = value; }
        }

        /// <summary>
        /// Notas del Documento 2. Confirmacion PANDORA RD (Cero:No Procesado|1:Procesado)
        /// </summary>
        public string Notas2
        {
            // Notas2 follows the same text-flag convention as Notas1 but is stored separately, so
            // setting one does not touch the other.
            get { return _notas2; }
            set { _notas2 = value; }
        }

        /// <summary>
        /// Notas del Documento 3. Para Comentarios
        /// </summary>
        public string Notas3
        {
            get { return _notas3; }
            set { _notas3 = value; }
        }
        
        /// <summary>
        /// Dirección del Cliente
        /// </summary>
        public string DirecClie
        {
            get { return _direcClie; }
            set { _direcClie = value; }
        }

        /// <summary>
        /// Renglones del Documento de SAITEMFAC
        /// </summary>
        public List<SAITEMFAC> ITEMFAC
        {
            // The getter returns the stored list itself, not a copy, so adding or removing items
            // through it changes this document's lines. Assigning null is accepted.
            get { return _itemFac; }
            set { _itemFac = value; }
        }

        /// <summary>
        /// Lista de SAIPAVTA
        /// </summary>
        public List<SAIPAVTA> IPAVTA
        {
            // Nothing here ties a payment row's Monto to this document's totals. Two rows of 50.00
            // against a MtoTotal of 90.00 are accepted as they are.
            get { return _ipaVta; }
            set { _ipaVta = value; }
        }

        /// <summary>
        /// Seriales de Productos (Opcional)
        /// </summary>
        public List<SASEPRFAC> SERIALES
        {
            get { return _seriales; }
            set { _seriales = value; }
        }

        /// <summary>
        /// Devoluciones (Opcional)
        /// </summary>
        public Devol DevDet
        {
            get { return _devDet; }
            set { _devDet = value; }
        }

        /// <summary>
        /// RD Reserverd.
        /// </summary>
        public Int32 TipoClieRD
        {
            get { return _tipoClieRD; }
            set { _tipoClieRD = value; }
        }
        #region PayPal Envoc
        public string NumeroP
        {
            get { return _numeroP; }
            set { _numeroP = value; }
        }
        #endregion
        #region Conta Contabilidad para RD
        /// <summary>
        /// Numero del Control Fiscal
        /// </summary>
        public string NumeroF
        {
            get { return _numeroF; }
            set { _numeroF = value; }
        }
        /// <summary>
        /// Tipo de Documento a devolver Nota de Devolución
        /// </summary>
        public Int32 SPTipoProv
        {
            get { return _spTipoProv; }
            set { _spTipoProv = value; }
        }
        /// <summary>
        /// Lote para ZE
        /// </summary>
        public String SPLote
        {
            // Assigning null stores null, replacing the empty-string default.
            get { return _spLote; }
            set { _spLote = value; }
        }
        #endregion
        #region IGTF
        public decimal IGTFAmount
        {
            // IGTFAmount is a header-level amount with no link to the MontoIGTF values on the
            // individual SAIPAVTA rows. Keeping the two in agreement is up to the caller.
            get { return _igtfAmount; }
            set { _igtfAmount = value; }
        }
        #endregion
        #region Columnas SAINT (SalesDAL.OfflinePrint/.SpoolerInvoice)
        /// <summary>
        /// The fields in this region are declared next to their properties instead of in the
        /// Variables region. They behave the same, starting at null or zero.
        /// </summary>
        private decimal _mtoExento;
        public decimal MtoExento
        {
            get { return _mtoExento; }
            set { _mtoExento = value; }
        }
        private string _totaliZAdor;
        public string TotaliZAdor
        {
            get { return _totaliZAdor; }
            set { _totaliZAdor = value; }
        }
        private string _transac;
        public string Transac
        {
            get { return _transac; }
            set { _transac = value; }
        }
        /// <summary>
        /// VENDEDOR is distinct from CodVend and DescVend, and none of the three is filled from
        /// another.
        /// </summary>
        private string _vENDEDOR;
        public string VENDEDOR
        {
            get { return _vENDEDOR; }
            set { _vENDEDOR = value; }
        }
        #endregion
        #endregion
        ~SAFACT()
        {
        }
    }
}
