namespace GarnoVio.Package
{
    /// <summary>
    /// Texts of the grouping helpers' argument checks.
    /// </summary>
    public static class CTResource
    {
        public const string sGlobalParameterNull = "El parámetro de datos es nulo.";
        public const string Global_Id_Null = "El selector de la clave de agrupación es nulo.";
        public const string Global_Sum_Null = "El selector de la suma es nulo.";
        public const string Global_ObjectNull = "El objeto es nulo.";
    }
}
