namespace GarnoVio.Package
{
    /// <summary>
    /// Texts of the LINQ helpers' argument checks (the name of the argument that is missing) and
    /// of the express cash-close messages.
    /// </summary>
    public static class TResources
    {
        public const string COL1_oData = "oData";
        public const string COL1_oPred = "oPred";
        public const string COL1_oFirst = "oFirst";
        public const string COL1_oSecond = "oSecond";
        public const string COL1_oResSel = "oResultSelector";
        public const string COL1_PREDICATE = "oSelect";
        public const string COL1_ROWSELECT = "oRowSelect";
        public const string COL1_PRED = "oPredSum";
        public const string _3001_ = "Error: No se pudieron leer las ventas registradas del día.";
    }
}
