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

        /// <summary>Whether the service runs for a super administrator; the service has no such session, so never.</summary>
        public static bool BolIsSuperAdmin()
        {
            return false;
        }

        /// <summary>Whether the service runs for a super user; the service has no such session, so never.</summary>
        public static bool IsSuperUser()
        {
            return false;
        }



    }
}
