namespace CalvoTia
{
    /// <summary>
    /// Values the start-up code passes to the event logger; LogToErrorFile is its
    /// bIsAddFechaHora argument (stamp each entry with the date and time).
    /// </summary>
    public static class AppVariables
    {
        public static class EnvironmentVariables
        {
            public static bool LogToErrorFile { get; } = true;
        }
    }
}
