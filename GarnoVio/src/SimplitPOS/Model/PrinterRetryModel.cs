namespace GarnoVio.SimplitPOS.Model
{
    public class PrinterRetryModel
    {
        /// <summary>
        /// Each instance maps to one row of the SQLite table TblDocQueue. There is no [PrimaryKey]
        /// attribute, so the same idDoc can be stored more than once.
        /// </summary>
        [SQLite.Table("TblDocQueue")]
        public class DocsQueue
        {
            [SQLite.Column("bOffice")]
            public string bOffice { get; set; }
            [SQLite.Column("idDoc")]
            public string idDoc { get; set; }
            [SQLite.Column("docType")]
            public string docType { get; set; }
            [SQLite.Column("dateReg")]
            public System.DateTime dateReg { get; set; }
            [SQLite.Column("client")]
            public string client { get; set; }
            [SQLite.Column("amount")]
            public decimal amount { get; set; }
            [SQLite.Column("status")]
            public int status { get; set; }
            // Retry data of a queued document (SalesDAL.Printing): kind, code, tries, key, printer, format and taxpayer.
            [SQLite.Column("cTypeItem")]
            public string cTypeItem { get; set; }
            [SQLite.Column("cCodItem")]
            public string cCodItem { get; set; }
            [SQLite.Column("retryNumber")]
            public int retryNumber { get; set; }
            [SQLite.Column("oSKey")]
            public string oSKey { get; set; }
            [SQLite.Column("cUrlPrinter")]
            public string cUrlPrinter { get; set; }
            [SQLite.Column("cFormatType")]
            public string cFormatType { get; set; }
            [SQLite.Column("cTaxpayerInfo")]
            public string cTaxpayerInfo { get; set; }
            /// <summary>Document and printer configuration of a free-format reprint; not stored.</summary>
            [SQLite.Ignore]
            public DocsQueueData oData { get; set; }
        }

        /// <summary>
        /// Carries no table attribute, so it is a plain data object and not a stored row.
        /// </summary>
        /// <summary>What a queued free-format document is printed with.</summary>
        public class DocsQueueData
        {
            public GarnoVio.Spooler.DTO.SAFACT safact { get; set; }
            public GarnoVio.Spooler.DTO.TConf conex { get; set; }
        }

        public class ResponsePrintErrors
        {
            public string idDoc { get; set; }
            public string docType { get; set; }
            public int error { get; set; }
            public string message { get; set; }
            public string cause { get; set; }
            // Error row of the spooler's retry answers (SalesDAL.Printing).
            public string Code { get; set; }
            public string ProcedureName { get; set; }
            public int Line { get; set; }
            public int Number { get; set; }
            // Its own key beside "message" in the camel-cased JSON answer.
            [Newtonsoft.Json.JsonProperty("Message")]
            public string Message { get; set; }
            public int cTipoMensaje { get; set; }
            public bool bIsAutodestruible { get; set; }
            public bool bIsRequerido { get; set; }
            public bool bSetMaster { get; set; }

        }
    }
}
