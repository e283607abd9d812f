namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Placeholders of the cash-box report scripts (CashBoxDAL.UserReportScripts) and the values that go with them. Each
    /// placeholder is the key name between braces, e.g. {User}.
    /// </summary>
    public static class CashBoxQueryKeys
    {
        public const string Amount = "{Amount}";
        public const string AuditedAmount = "{AuditedAmount}";
        public const string AuditedQuantity = "{AuditedQuantity}";
        public const string Code = "{Code}";
        public const string Country = "{Country}";
        public const string CurrencyId = "{CurrencyId}";
        public const string DateEnd = "{DateEnd}";
        public const string DateInit = "{DateInit}";
        public const string DenomName = "{DenomName}";
        public const string DenomValue = "{DenomValue}";
        public const string Difference = "{Difference}";
        public const string ExtractAmount = "{ExtractAmount}";
        public const string ExtractCode = "{ExtractCode}";
        public const string ExtractDateEnd = "{ExtractDateEnd}";
        public const string ExtractDateInit = "{ExtractDateInit}";
        public const string ExtractId = "{ExtractId}";
        public const string ExtractName = "{ExtractName}";
        public const string Extracts = "{Extracts}";
        public const string Factor = "{Factor}";
        public const string IdDenom = "{IdDenom}";
        public const string IdPayment = "{IdPayment}";
        public const string IdTurn = "{IdTurn}";
        public const string Income = "{Income}";
        public const string QuantityDeclared = "{QuantityDeclared}";
        public const string SaintAmount = "{SaintAmount}";
        public const string Status = "{Status}";
        public const string StatusFlag = "{StatusFlag}";
        public const string TotalAmount = "{TotalAmount}";
        public const string User = "{User}";

        /// <summary>Format of the turn dates put into the scripts.</summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>Decimal separator a culture may write, and the one SQL Server reads.</summary>
        public const string DecimalSeparator = ",";
        public const string SqlDecimalSeparator = ".";
        /// <summary>Amount written where a total has no value.</summary>
        public const string DefaultAmount = "0";
        /// <summary>Payment-method id of the main (cash) instrument, whose row carries the manual income and extracts.</summary>
        public const string MainPaymentId = "EFE";
    }
}
