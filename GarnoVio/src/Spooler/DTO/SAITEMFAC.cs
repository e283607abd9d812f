/*
 * Holds one invoice item row as a mutable bag of properties, each a plain get and set over its own
 * private field, with no validation, conversion or computed value. Callers fill it property by
 * property and read it back later. The only link between two properties is the shared number field
 * behind Numerod and NumeroD. A new instance has null strings, zero numbers and DateTime.MinValue
 * in Fecha until each value is set.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// Equality is by reference, so two rows holding the same values are still distinct objects
    /// unless compared field by field.
    /// </summary>
    public class SAITEMFAC
    {
        private string cTipoFac;
        private string cNumerod;
        private string cCodItem;
        private string cDescrip1;
        private string cDescrip2;
        private string cDescrip3;
        private string cRefere;
        private string cLote;
        private string cPuesto;
        /// <summary>
        /// Amounts use decimal, so base-ten values such as 0.10 are stored exactly and sums of them
        /// do not drift.
        /// </summary>
        private decimal nCantidad;
        private decimal nPrecio;
        private decimal nDescto;
        private decimal nPrecioO;
        private decimal nMtoTotal;
        private decimal nMtoTax;
        private string cCodTaxs;
        /// <summary>
        /// These int fields accept any value; nothing here limits them to a fixed set.
        /// </summary>
        private int nTipoIVA;
        private int nEsServ;
        private int nEsExento;
        private int nDEsSeri;
        private int nNroLinea;
        private decimal nexisten;

        /// <summary>
        /// The empty constructor leaves every field at its type default.
        /// </summary>
        public SAITEMFAC()
        {
        }

        public string TipoFac { get => cTipoFac; set => cTipoFac = value; }
        /// <summary>
        /// Numerod and NumeroD write the same field, so the last write wins: setting Numerod to
        /// "A1" and then NumeroD to "B2" makes both return "B2".
        /// </summary>
        public string Numerod { get => cNumerod; set => cNumerod = value; }
        public string CodItem { get => cCodItem; set => cCodItem = value; }
        public string Descrip1 { get => cDescrip1; set => cDescrip1 = value; }
        public string Descrip2 { get => cDescrip2; set => cDescrip2 = value; }
        public string Descrip3 { get => cDescrip3; set => cDescrip3 = value; }
        public string Refere { get => cRefere; set => cRefere = value; }
        /// <summary>
        /// Property and field names differ here (NroLote uses cLote, PuestoI uses cPuesto), so a
        /// search by property name will not find the field.
        /// </summary>
        public string NroLote { get => cLote; set => cLote = value; }
        public string PuestoI { get => cPuesto; set => cPuesto = value; }
        public decimal Cantidad { get => nCantidad; set => nCantidad = value; }
        public decimal Precio { get => nPrecio; set => nPrecio = value; }
        public decimal Descto { get => nDescto; set => nDescto = value; }
        /// <summary>
        /// PriceO is backed by nPrecioO and is separate from PrecioOri and PrecioAnt; writing one
        /// leaves the others unchanged.
        /// </summary>
        public decimal PriceO { get => nPrecioO; set => nPrecioO = value; }
        /// <summary>
        /// No property is derived from others: after setting Cantidad to 2 and Precio to 10,
        /// TotalItem, Total, Monto and Mont_Neto all still read 0 until each is set.
        /// </summary>
        public decimal TotalItem { get => nMtoTotal; set => nMtoTotal = value; }
        /// <summary>
        /// MtoTax, MontIva, MontoIva, TotalIva and MontoIvaPGA are five independent fields, so a
        /// reader must use the one its filler set.
        /// </summary>
        public decimal MtoTax { get => nMtoTax; set => nMtoTax = value; }
        public string CodTaxs { get => cCodTaxs; set => cCodTaxs = value; }
        public int TipoIVA { get => nTipoIVA; set => nTipoIVA = value; }
        public int EsServ { get => nEsServ; set => nEsServ = value; }
        /// <summary>
        /// EsExento is an int and Exento further down is a string; they are independent, and
        /// setting one does not update the other.
        /// </summary>
        public int EsExento { get => nEsExento; set => nEsExento = value; }
        public int DEsSeri { get => nDEsSeri; set => nDEsSeri = value; }
        public int NroLinea { get => nNroLinea; set => nNroLinea = value; }
        /// <summary>
        /// The property keeps the lower-case name of its field, so code that binds by exact name
        /// has to use existen.
        /// </summary>
        public decimal existen { get => nexisten; set => nexisten = value; }

        /// <summary>
        /// SAINT item-row columns the sales DALs (SalesDAL.OfflinePrint/.SpoolerInvoice, SalesSAINTDAL.BillScripts) fill. NumeroD is the
        /// same field as Numerod under the name those callers use.
        /// </summary>
        public string NumeroD { get => cNumerod; set => cNumerod = value; }
        /// <summary>
        /// From here on, each line declares a private field and its property together, with the
        /// same plain get and set.
        /// </summary>
        private string _codProd; public string CodProd { get => _codProd; set => _codProd = value; }
        private string _descrip; public string Descrip { get => _descrip; set => _descrip = value; }
        private decimal _mont_Bruto; public decimal Mont_Bruto { get => _mont_Bruto; set => _mont_Bruto = value; }
        private decimal _cant_Ped; public decimal Cant_Ped { get => _cant_Ped; set => _cant_Ped = value; }
        /// <summary>
        /// SerialP and Serial are separate fields; filling one leaves the other null.
        /// </summary>
        private string _serialP; public string SerialP { get => _serialP; set => _serialP = value; }
        private decimal _descuentoP; public decimal DescuentoP { get => _descuentoP; set => _descuentoP = value; }
        private decimal _monto; public decimal Monto { get => _monto; set => _monto = value; }
        private decimal _mont_Neto; public decimal Mont_Neto { get => _mont_Neto; set => _mont_Neto = value; }
        private decimal _precioAnt; public decimal PrecioAnt { get => _precioAnt; set => _precioAnt = value; }
        private decimal _cancel; public decimal Cancel { get => _cancel; set => _cancel = value; }
        private decimal _costo; public decimal Costo { get => _costo; set => _costo = value; }
        private string _categoria; public string Categoria { get => _categoria; set => _categoria = value; }
        private string _tipoI; public string TipoI { get => _tipoI; set => _tipoI = value; }
        private string _subTipo; public string SubTipo { get => _subTipo; set => _subTipo = value; }
        private string _cod_Prv; public string Cod_Prv { get => _cod_Prv; set => _cod_Prv = value; }
        private string _exento; public string Exento { get => _exento; set => _exento = value; }
        private string _modelo; public string Modelo { get => _modelo; set => _modelo = value; }
        private string _origen; public string Origen { get => _origen; set => _origen = value; }
        private string _acondicionam; public string Acondicionam { get => _acondicionam; set => _acondicionam = value; }
        private int _tama; public int Tama { get => _tama; set => _tama = value; }
        private int _exportadoWMS; public int ExportadoWMS { get => _exportadoWMS; set => _exportadoWMS = value; }
        /// <summary>
        /// Barra, Barras and CByBarras are three separate string fields.
        /// </summary>
        private string _barra; public string Barra { get => _barra; set => _barra = value; }
        private decimal _reten1; public decimal Reten1 { get => _reten1; set => _reten1 = value; }
        /// <summary>
        /// Fecha is a DateTime while Hora is a string, so the date and the time are kept and set
        /// apart.
        /// </summary>
        private DateTime _fecha; public DateTime Fecha { get => _fecha; set => _fecha = value; }
        private string _hora; public string Hora { get => _hora; set => _hora = value; }
        private decimal _montoRef; public decimal MontoRef { get => _montoRef; set => _montoRef = value; }
        private decimal _tGravable; public decimal TGravable { get => _tGravable; set => _tGravable = value; }
        private decimal _retenIVA; public decimal RetenIVA { get => _retenIVA; set => _retenIVA = value; }
        private decimal _precioD; public decimal PrecioD { get => _precioD; set => _precioD = value; }
        private decimal _precioUSD; public decimal PrecioUSD { get => _precioUSD; set => _precioUSD = value; }
        private decimal _cancelUSD; public decimal CancelUSD { get => _cancelUSD; set => _cancelUSD = value; }
        private string _ubica; public string Ubica { get => _ubica; set => _ubica = value; }
        private decimal _comision1; public decimal Comision1 { get => _comision1; set => _comision1 = value; }
        private decimal _costo_Actual; public decimal Costo_Actual { get => _costo_Actual; set => _costo_Actual = value; }
        private decimal _costoPro; public decimal CostoPro { get => _costoPro; set => _costoPro = value; }
        private decimal _tasaIva; public decimal TasaIva { get => _tasaIva; set => _tasaIva = value; }
        private decimal _dcto; public decimal Dcto { get => _dcto; set => _dcto = value; }
        private decimal _montoPVP; public decimal MontoPVP { get => _montoPVP; set => _montoPVP = value; }
        private decimal _montoLista; public decimal MontoLista { get => _montoLista; set => _montoLista = value; }
        private decimal _costoPromRef; public decimal CostoPromRef { get => _costoPromRef; set => _costoPromRef = value; }
        private int _conteoPedido; public int ConteoPedido { get => _conteoPedido; set => _conteoPedido = value; }
        private int _cantUnidVenta; public int CantUnidVenta { get => _cantUnidVenta; set => _cantUnidVenta = value; }
        private int _noUsadoenPrint; public int NoUsadoenPrint { get => _noUsadoenPrint; set => _noUsadoenPrint = value; }
        private decimal _montIva; public decimal MontIva { get => _montIva; set => _montIva = value; }
        private int _nroUnico; public int NroUnico { get => _nroUnico; set => _nroUnico = value; }
        private string _descItem; public string DescItem { get => _descItem; set => _descItem = value; }
        private decimal _total; public decimal Total { get => _total; set => _total = value; }
        private decimal _precioOri; public decimal PrecioOri { get => _precioOri; set => _precioOri = value; }
        private string _cByBarras; public string CByBarras { get => _cByBarras; set => _cByBarras = value; }
        private decimal _porcDesc; public decimal PorcDesc { get => _porcDesc; set => _porcDesc = value; }
        private decimal _montoDesk; public decimal MontoDesk { get => _montoDesk; set => _montoDesk = value; }
        /// <summary>
        /// Largo, Ancho and Alto are strings, so any arithmetic on them needs parsing first, and an
        /// empty or non-numeric value would fail to parse.
        /// </summary>
        private string _largo; public string Largo { get => _largo; set => _largo = value; }
        private string _ancho; public string Ancho { get => _ancho; set => _ancho = value; }
        private string _alto; public string Alto { get => _alto; set => _alto = value; }
        /// <summary>
        /// Renglon is a short, while NroLinea is an int. Assigning an int needs a cast, and values
        /// above 32767 do not fit: in an unchecked context (short)40000 wraps to -25536, and in a
        /// checked context it throws OverflowException.
        /// </summary>
        private short _renglon; public short Renglon { get => _renglon; set => _renglon = value; }
        private int _itemPeso; public int ItemPeso { get => _itemPeso; set => _itemPeso = value; }
        private string _serial; public string Serial { get => _serial; set => _serial = value; }
        private decimal _pcompra; public decimal Pcompra { get => _pcompra; set => _pcompra = value; }
        private string _barras; public string Barras { get => _barras; set => _barras = value; }
        private string _blockTara; public string BlockTara { get => _blockTara; set => _blockTara = value; }
        private string _marca; public string Marca { get => _marca; set => _marca = value; }
        private decimal _red_Des; public decimal Red_Des { get => _red_Des; set => _red_Des = value; }
        private decimal _montoIva; public decimal MontoIva { get => _montoIva; set => _montoIva = value; }
        private decimal _totalIva; public decimal TotalIva { get => _totalIva; set => _totalIva = value; }
        /// <summary>
        /// PrecioPla is the only double. Mixing it with the decimal amounts needs an explicit
        /// conversion such as (decimal)PrecioPla, and it may not hold a value like 0.1 exactly.
        /// </summary>
        private double _precioPla; public double PrecioPla { get => _precioPla; set => _precioPla = value; }
        private string _numeroP; public string NumeroP { get => _numeroP; set => _numeroP = value; }
        private decimal _montoIvaPGA; public decimal MontoIvaPGA { get => _montoIvaPGA; set => _montoIvaPGA = value; }
        private string _descPro; public string DescPro { get => _descPro; set => _descPro = value; }
        private string _unidad; public string Unidad { get => _unidad; set => _unidad = value; }
        /// <summary>
        /// Cant, Cantidad and Cant_Ped are three separate quantity fields.
        /// </summary>
        private decimal _cant; public decimal Cant { get => _cant; set => _cant = value; }
        /// <summary>
        /// Imponible and Descuen are strings, unlike the decimal Descto, Dcto and PorcDesc, which
        /// are separate fields.
        /// </summary>
        private string _imponible; public string Imponible { get => _imponible; set => _imponible = value; }
        private string _descuen; public string Descuen { get => _descuen; set => _descuen = value; }
        private string _codAlmac; public string CodAlmac { get => _codAlmac; set => _codAlmac = value; }

        /// <summary>
        /// The empty finalizer releases nothing, since every field here is a managed value or
        /// reference.
        /// </summary>
        ~SAITEMFAC()
        {
        }
    }
}
