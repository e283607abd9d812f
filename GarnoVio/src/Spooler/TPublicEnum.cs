namespace GarnoVio.Spooler
{
    /// <summary>
    /// The sale's printing, offline and sync codes as the sales path compares them (SalesDAL.DirectPrint,
    /// with using static). The values are written from their use: 0 stays "none"
    /// (an online sale, no printer type), the fiscal printer is 1 in both printer lists, and the
    /// names read with nameof or ToString keep their names.
    /// </summary>
    public static class TPublicEnum
    {
        public enum ePrinter
        {
            PosFiscal = 1,
            PrinterPos = 2,
            PrinterRaw = 3,
            ElectronicInvoice = 4
        }

        public enum eSalePrinterType
        {
            Fiscal = 1,
            Others = 2
        }

        public enum eSaleOfflineVsOnline
        {
            Offline = 1,
            ImpDocsVarios = 2
        }

        public enum eSync
        {
            Offline = 1
        }

        public enum eSalesType
        {
            Facturas = 1
        }

        public enum eTypePrinter
        {
            Raw = 1,
            Word = 2
        }

        /// <summary>What a SiTef payment is recorded against (its name is stored).</summary>
        public enum eTypeDispattch
        {
            Facturas = 1
        }

        /// <summary>The action the tb_action procedure is asked for (its name is sent).</summary>
        public enum eTable_Action
        {
            Insert = 1
        }

        /// <summary>Where a sale was saved; compared with the sale's isOffline flag.</summary>
        public enum eDocumentSaveState
        {
            SaveOnline = 0,
            SaveOffline = 1
        }
    }
}
