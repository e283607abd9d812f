namespace GarnoVio.Spooler
{
    /// <summary>
    /// Developer messages of the fiscal-printer base class (TBase_IF); each text is taken from its name.
    /// </summary>
    public static class Msg
    {
        public const string sSE = "Spooler";
        public const string sERRVALPAISSP = "Pais no valido para el spooler";
    }
}
