namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Values of the document-load jobs (DocumentLoadDAL): document type letters, the date format its
    /// queries take, the names of the tables of a document's DataSet and status numbers.
    /// </summary>
    public static class TValueConstants
    {
        public const string DocFac = "A";
        public const string DocLoad = "C";
        public const string DocOrv = "E";
        public const string DocInvoiceRsm = "R";
        public const string FormatDateTimeQueryMssql = "yyyyMMdd";
        public const string FormatCodigoArticulo = "{0}";
        public const string SelectDtMaster = "Table";
        public const string SelectDtDetail = "Table1";
        public const string SelectDtDetItPag = "Table2";
        public const string SelectDtItfTax = "Table3";
        public const int ErrorCode = 1;
        public const int StatusOK = 1;
        public const int StatusOne = 1;
        public const bool WithExecption = false;
    }
}
