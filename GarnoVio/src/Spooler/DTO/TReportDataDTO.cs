/*
 * Declares data holders for a spooler. TReportData carries numbered counters, dates and per-rate
 * amounts. PrintJson bundles a key, a configuration object and a document object. TImp and
 * StatusPrintModel.GetStatus are plain property bags. TFact_En_Cola and TFact_Pend_X_ActSAINT are
 * mapped to SQLite tables through sqlite-net attributes, and each is keyed by a unique composite
 * index on NumeroD, TipoFac and CodSucu. None of these classes has behaviour beyond get/set, so
 * callers must fill and check every value themselves.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// Holds one snapshot of report figures, where the trailing number on each property labels its
    /// position. Counters are Int32 and amounts are double, so an unset counter or amount reads 0.
    /// </summary>
    public class TReportData
    {
        public TReportData()
        {
        }

        public Int32 NumberOfLastZReport { get; set; }// 1: Número del último reporte Z 

        public double ReducedRateTaxDebit { get; set; }//2: Débitos Alicuota Reducida 

        public double ReducedRateDebit { get; set; }//4: Líneas Débito Alicuota Reducida 

        public double GeneralRateTaxDebit { get; set; }//5: Débitos Alicuota General 

        public double GeneralRateDebit { get; set; }//7: Líneas Débito Alicuota General 

        public double FreeTaxDebit { get; set; }//8: Débitos Exentos 

        public Int32 NumberOfLastNonFiscal { get; set; }//10: Número de la última nota de venta 

        public Int32 NumberOfLastDebitNote { get; set; }//11: Número de la última nota de débito 

        public Int32 NumberOfLastCreditNote { get; set; }//12: Número de la última nota de crédito 

        public double AdditionalRateTaxDevolution { get; set; }//12: Notas de Crédito Alicuota Adicional

        public double AdditionalRateDevolution { get; set; }//12: Notas de Crédito Alicuota Adicional

        public double ReducedRateTaxDevolution { get; set; }//14: Notas de Crédito Alicuota Reducida 

        public double ReducedRateDevolution { get; set; }//15: Líneas Crédito Alicuota Reducida 

        public double GeneralRateTaxDevolution { get; set; }//16: Notas de Crédito Alicuota General 

        public double GeneralRateDevolution { get; set; }//18: Líneas Crédito Alicuota General 
        
        public double FreeTaxDevolution { get; set; }//19: Notas de Crédito Exentas 

        public double AdditionalRate3Tax { get; set; }//30: Ventas Alicuota Adicional 

        public double AdditionalRate3Sale { get; set; }//31: Líneas Venta Alicuota Adicional 

        public double ReducedRate2Tax { get; set; }//32: Ventas Alicuota Reducida 

        public double ReducedRate2Sale { get; set; }//34: Líneas Venta Alicuota Reducida 

        public double GeneralRate1Tax { get; set; }//35: Ventas Alicuota General 

        public double GeneralRate1Sale { get; set; }//38: Líneas Venta Alicuota General 

        public double FreeSalesTax { get; set; }//40: Ventas Exentas 

        /// <summary>
        /// Both DateTime properties here read DateTime.MinValue until they are assigned, because
        /// the constructor sets nothing.
        /// </summary>
        public DateTime LastInvoiceDate { get; set; }//41: Fecha de la última factura 

        public Int32 NumberOfLastInvoice { get; set; }//42: Número de la última factura 

        public DateTime ZReportDate { get; set; }//44: Fecha del último reporte Z

        /// <summary>
        /// Unlike the properties above, these two carry no numbered label. They pair the additional
        /// rate with the reduced-rate and general-rate debit pairs.
        /// </summary>
        public double AdditionalRateDebit { get; set; }

        public double AdditionalRateTaxDebit { get; set; }
    }

    /// <summary>
    /// Groups the values for one print request: a key, a connection-named string, a TConf and a
    /// SAFACT. All of them start as null.
    /// </summary>
    public class PrintJson
    {
        public PrintJson()
        {
        }
        /// <summary>
        /// Because it is internal, NewKey is reachable only from code in this assembly, unlike the
        /// public Key beside it.
        /// </summary>
        internal string NewKey { get; set; }

        public string Key { get; set; }
        public string Conex_SAINT { get; set; } 
        public TConf Config { get; set; }

        public SAFACT Fact { get; set; }
    }

    /// <summary>
    /// Carries the same NumeroD, TipoFac, CodSucu, Json and FechaReg values as TFact_En_Cola, plus
    /// Opc, Clie and Amount. It has no SQLite attributes, so nothing here maps it to a table.
    /// </summary>
    public class TImp
    {
        private long _Id;
        private short _Opc;
        private string _NumeroD;
        private string _TipoFac;
        private string _CodSucu;
        private string _Json;
        private string _Clie;
        private decimal _Amount;
        /// <summary>
        /// The initializer stamps local time when the object is created. Assigning FechaReg
        /// afterwards replaces that stamp.
        /// </summary>
        private DateTime _FechaReg = DateTime.Now;

        public TImp()
        {
        }

        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public short Opc
        {
            get { return _Opc; }
            set { _Opc = value; }
        }

        public string NumeroD
        {
            get { return _NumeroD; }
            set { _NumeroD = value; }
        }

        public string TipoFac
        {
            get { return _TipoFac; }
            set { _TipoFac = value; }
        }

        public string CodSucu
        {
            get { return _CodSucu; }
            set { _CodSucu = value; }
        }


        /// <summary>
        /// The getter is internal while the setter is public. Code outside this assembly can write
        /// Json but cannot read it back.
        /// </summary>
        public string Json
        {
            internal get { return _Json; }
            set { _Json = value; }
        }

        public string Clie
        {
            get { return _Clie; }
            set { _Clie = value; }
        }

        public Decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        public DateTime FechaReg
        {
            get { return _FechaReg; }
            set { _FechaReg = value; }
        }
    }

    public class StatusPrintModel
    {
        public StatusPrintModel()
        {

        }

        /// <summary>
        /// GetStatus is nested inside an otherwise empty class, so outside code must name it
        /// StatusPrintModel.GetStatus.
        /// </summary>
        public class GetStatus
        {

            public GetStatus()
            {

            }
            private int _totalRequest;
            public int totalRequest
            {
                get { return this._totalRequest; }
                set { this._totalRequest = value; }
            }

            /// <summary>
            /// No check ties currentPosition to totalRequest, so any int, including a negative one
            /// or one past the total, is accepted.
            /// </summary>
            private int _currentPosition;
            public int currentPosition
            {
                get { return this._currentPosition; }
                set { this._currentPosition = value; }
            }

            private string _message;
            public string message
            {
                get { return this._message; }
                set { this._message = value; }
            }
        }
    }

    /// <summary>
    /// The stored table name carries the V2 suffix and differs from the class name. Queries must go
    /// through this mapping, not the class name.
    /// </summary>
    [SQLite.Table("TFact_En_ColaV2")]
    public class TFact_En_Cola
    {
        private long _Id;
        private string _NumeroD;
        private string _TipoFac;
        private string _CodSucu;
        private string _Json;
        private DateTime _FechaReg;

        public TFact_En_Cola()
        {
            FechaReg = DateTime.Now;
        }

        /// <summary>
        /// As an AutoIncrement primary key, Id is assigned by SQLite on insert, so any value set
        /// before inserting is not used as the key.
        /// </summary>
        [SQLite.Column("Id"), SQLite.PrimaryKey, SQLite.NotNull, SQLite.AutoIncrement]
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// NumeroD, TipoFac and CodSucu together form one unique index, in the order 1, 2, 3. A
        /// second row with the same three values fails the insert with a constraint error, while
        /// rows that share only one or two of them are allowed.
        /// </summary>
        [SQLite.Column("NumeroD"), SQLite.Indexed(Name = "Idx_TFact_En_ColaV2_NumeroD_TipoFac_CodSucu", Unique = true, Order = 1)]
        public string NumeroD
        {
            get { return _NumeroD; }
            set { _NumeroD = value; }
        }

        [SQLite.Column("TipoFac"), SQLite.Indexed(Name = "Idx_TFact_En_ColaV2_NumeroD_TipoFac_CodSucu", Unique = true, Order = 2)]
        public string TipoFac
        {
            get { return _TipoFac; }
            set { _TipoFac = value; }
        }



        [SQLite.Column("CodSucu"), SQLite.Indexed(Name = "Idx_TFact_En_ColaV2_NumeroD_TipoFac_CodSucu", Unique = true, Order = 3)]
        public string CodSucu
        {
            get { return _CodSucu; }
            set { _CodSucu = value; }
        }

        [SQLite.Column("Json")]
        public string Json
        {
            get { return _Json; }
            set { _Json = value; }
        }

	   /// <summary>
	   /// The constructor sets FechaReg through the property. A row built with new therefore
	   /// already holds the creation time before it is inserted.
	   /// </summary>
	   [SQLite.Column("FechaReg")]
        public DateTime FechaReg
        {
            get { return _FechaReg; }
            set { _FechaReg = value; }
        }
    }

    /// <summary>
    /// This table declares no primary key. Its uniqueness comes only from the composite index
    /// below.
    /// </summary>
    [SQLite.Table("TFact_Pend_X_ActSAINTV2")]
    public class TFact_Pend_X_ActSAINT
    {
        private string _NumeroD;
        private string _TipoFac;
        private string _CodSucu;
        private string _NumeroP;
        private string _NumeroF;
        private string _NumeroZ;
        private DateTime _FechaReg;

        public TFact_Pend_X_ActSAINT()
        {
            FechaReg = DateTime.Now;
        }


        /// <summary>
        /// SQLite index names must be unique across the whole database file. This name differs from
        /// the one used by TFact_En_ColaV2, so both tables can share a file.
        /// </summary>
        [SQLite.Column("NumeroD"), SQLite.Indexed(Name = "Idx_TFact_Pend_X_ActSAINT_NumeroD_TipoFac_CodSucu", Unique = true, Order = 1)]
        public string NumeroD
        {
            get { return _NumeroD; }
            set { _NumeroD = value; }
        }

        [SQLite.Column("TipoFac"), SQLite.Indexed(Name = "Idx_TFact_Pend_X_ActSAINT_NumeroD_TipoFac_CodSucu", Unique = true, Order = 2)]
        public string TipoFac
        {
            get { return _TipoFac; }
            set { _TipoFac = value; }
        }

        [SQLite.Column("CodSucu"), SQLite.Indexed(Name = "Idx_TFact_Pend_X_ActSAINT_NumeroD_TipoFac_CodSucu", Unique = true, Order = 3)]
        public string CodSucu
        {
            get { return _CodSucu; }
            set { _CodSucu = value; }
        }

        /// <summary>
        /// NumeroP, NumeroF and NumeroZ are plain columns with no index or NotNull attribute, so
        /// they may be stored as null.
        /// </summary>
        [SQLite.Column("NumeroP")]
        public string NumeroP
        {
            get { return _NumeroP; }
            set { _NumeroP = value; }
        }

        [SQLite.Column("NumeroF")]
        public string NumeroF
        {
            get { return _NumeroF; }
            set { _NumeroF = value; }
        }

        [SQLite.Column("NumeroZ")]
        public string NumeroZ
        {
            get { return _NumeroZ; }
            set { _NumeroZ = value; }
        }

        [SQLite.Column("FechaReg")]
        public DateTime FechaReg
        {
            get { return _FechaReg; }
            set { _FechaReg = value; }
        }

    }
}
