// Stand-in for the Dfiscal parameter library that ships with the dfiscal2fpi fiscal-printer driver
// (not served by any registry). It holds only what DfiscalCom/DfiscalComClass.Timing.cs names: the
// command wait table and the font and carriage-width codes. The stand-in printer answers at once,
// so every wait is 0 ms.
namespace Dfiscal
{
    public static class DfisCalComParam
    {
        public enum TipoFuente : byte { Monospace = 1, SanSerif = 2 }

        public static class Constante
        {
            public enum TipoAnchoCarro : byte { CHAR_WIDTH_20 = 20, CHAR_WIDTH_36 = 36, CHAR_WIDTH_48 = 48 }

            public const int TIEMPO_AZTEC_COMMAND_20CPI = 0;
            public const int TIEMPO_AZTEC_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_AZTEC_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_AZTEC_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_AZTEC_COMMAND_42CPI = 0;
            public const int TIEMPO_AZTEC_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_AZTEC_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_AZTEC_COMMAND_48CPI = 0;
            public const int TIEMPO_AZTEC_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_AZTEC_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_CODE128_COMMAND_20CPI = 0;
            public const int TIEMPO_CODE128_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE128_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_CODE128_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE128_COMMAND_42CPI = 0;
            public const int TIEMPO_CODE128_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE128_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_CODE128_COMMAND_48CPI = 0;
            public const int TIEMPO_CODE128_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE128_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_CODE93_COMMAND_20CPI = 0;
            public const int TIEMPO_CODE93_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE93_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_CODE93_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE93_COMMAND_42CPI = 0;
            public const int TIEMPO_CODE93_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE93_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_CODE93_COMMAND_48CPI = 0;
            public const int TIEMPO_CODE93_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_CODE93_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_CODEITF_COMMAND_20CPI = 0;
            public const int TIEMPO_CODEITF_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_CODEITF_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_CODEITF_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_CODEITF_COMMAND_42CPI = 0;
            public const int TIEMPO_CODEITF_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_CODEITF_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_CODEITF_COMMAND_48CPI = 0;
            public const int TIEMPO_CODEITF_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_CODEITF_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_DEFAULT = 0;
            public const int TIEMPO_GRAPH_COMMAND_20CPI = 0;
            public const int TIEMPO_GRAPH_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_GRAPH_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_GRAPH_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_GRAPH_COMMAND_42CPI = 0;
            public const int TIEMPO_GRAPH_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_GRAPH_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_GRAPH_COMMAND_48CPI = 0;
            public const int TIEMPO_GRAPH_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_GRAPH_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_PDF417_COMMAND_20CPI = 0;
            public const int TIEMPO_PDF417_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_PDF417_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_PDF417_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_PDF417_COMMAND_42CPI = 0;
            public const int TIEMPO_PDF417_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_PDF417_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_PDF417_COMMAND_48CPI = 0;
            public const int TIEMPO_PDF417_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_PDF417_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_PRINT_COMMAND_20CPI = 0;
            public const int TIEMPO_PRINT_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_PRINT_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_PRINT_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_PRINT_COMMAND_42CPI = 0;
            public const int TIEMPO_PRINT_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_PRINT_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_PRINT_COMMAND_48CPI = 0;
            public const int TIEMPO_PRINT_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_PRINT_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_QR_COMMAND_20CPI = 0;
            public const int TIEMPO_QR_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_QR_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_QR_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_QR_COMMAND_42CPI = 0;
            public const int TIEMPO_QR_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_QR_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_QR_COMMAND_48CPI = 0;
            public const int TIEMPO_QR_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_QR_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_REPORT_COMMAND_20CPI = 0;
            public const int TIEMPO_REPORT_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_REPORT_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_REPORT_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_REPORT_COMMAND_42CPI = 0;
            public const int TIEMPO_REPORT_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_REPORT_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_REPORT_COMMAND_48CPI = 0;
            public const int TIEMPO_REPORT_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_REPORT_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_COMMAND_20CPI = 0;
            public const int TIEMPO_TICKET_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_COMMAND_42CPI = 0;
            public const int TIEMPO_TICKET_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_COMMAND_48CPI = 0;
            public const int TIEMPO_TICKET_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_COMMAND_48CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_20CPI = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_36CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_42CPI = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_42CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_42CPI_SANSERIF = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_48CPI = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_48CPI_MONOSPACE = 0;
            public const int TIEMPO_TICKET_LOOKUP_COMMAND_48CPI_SANSERIF = 0;
        }
    }
}
