// Stand-in for the TfhkaNet SDK's Z-report record (printer maker's library, not served by any
// registry): the fields Project/BLL/TExtractZ_BLL.cs reads, nothing else.
using System;

namespace TfhkaNet.IF.VE
{
    public class ReportData
    {
        public int NumberOfLastZReport { get; set; }
        public DateTime ZReportDate { get; set; }
        public int NumberOfLastInvoice { get; set; }
        public DateTime LastInvoiceDate { get; set; }
        public int NumberOfLastCreditNote { get; set; }
        public int NumberOfLastDebitNote { get; set; }
        public int NumberOfLastNonFiscal { get; set; }
        public double FreeSalesTax { get; set; }
        public double GeneralRate1Sale { get; set; }
        public double GeneralRate1Tax { get; set; }
        public double ReducedRate2Sale { get; set; }
        public double ReducedRate2Tax { get; set; }
        public double AdditionalRate3Sale { get; set; }
        public double AdditionalRate3Tax { get; set; }
        public double FreeTaxDevolution { get; set; }
        public double GeneralRateDevolution { get; set; }
        public double GeneralRateTaxDevolution { get; set; }
        public double ReducedRateDevolution { get; set; }
        public double ReducedRateTaxDevolution { get; set; }
        public double AdditionalRateDevolution { get; set; }
        public double AdditionalRateTaxDevolution { get; set; }
        public double FreeTaxDebit { get; set; }
        public double GeneralRateDebit { get; set; }
        public double GeneralRateTaxDebit { get; set; }
        public double ReducedRateDebit { get; set; }
        public double ReducedRateTaxDebit { get; set; }
        public double AdditionalRateDebit { get; set; }
        public double AdditionalRateTaxDebit { get; set; }
        public double IgtfRateSales { get; set; }
        public double IgtfRateTaxSales { get; set; }
        public double IgtfRateDevolution { get; set; }
        public double IgtfRateTaxDevolution { get; set; }
    }
}
