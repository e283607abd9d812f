namespace GarnoVio.Package
{
    public static class THelperConstantesCore
    {
        /// <summary>
        /// Placeholder for the table name in THelperQuerys' scripts.
        /// </summary>
        public const string sDynamicData = "{xDynamicData}";
    }
}
