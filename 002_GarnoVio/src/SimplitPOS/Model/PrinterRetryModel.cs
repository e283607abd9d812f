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
        }

        /// <summary>
        /// Carries no table attribute, so it is a plain data object and not a stored row.
        /// </summary>
        public class ResponsePrintErrors
        {
            public string idDoc { get; set; }
            public string docType { get; set; }
            public int error { get; set; }
            public string message { get; set; }
            public string cause { get; set; }

        }
    }
}
