namespace GarnoVio.Project
{
    /// <summary>
    /// Index of the result table a query returns in its DataSet.
    /// </summary>
    public static class THelperDatabase
    {
        public const int TableQuery = 0;
    }
}
