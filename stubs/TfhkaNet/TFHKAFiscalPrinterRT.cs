// Stand-in for the TfhkaNet SDK's fiscal-printer message holder (the printer maker's library is not served).
// Only the member the service reads: the last message of the fiscal printer. No printer answers here, so it stays empty.
namespace TfhkaNet
{
    public static class TFHKAFiscalPrinterRT
    {
        public static string sFiscalMessage = "";
    }
}
