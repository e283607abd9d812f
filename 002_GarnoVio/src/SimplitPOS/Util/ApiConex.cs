namespace GarnoVio.SimplitPOS.Util
{
    public sealed class ApiConex
    {
        public ApiConex()
        {

        }
        /// <summary>
        /// Returns a fixed key string; every caller gets the same value.
        /// </summary>
        public static string ApiKey()
        {
            return "R0VOXfTB5724agFlugnBuQ7nZRONXEchPvXAt2lY0cnBQyPjx7";
        }



    }
}
