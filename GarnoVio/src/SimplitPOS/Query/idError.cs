namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Status code written for a failed card transaction (InitIGTF, InitPaymentInstruments).</summary>
    public static class idError
    {
        public const int Codigo_Cargado = 1;
    }

    /// <summary>Status code written for a processed card transaction.</summary>
    public static class idSucces
    {
        public const int Procesado = 0;
    }
}
