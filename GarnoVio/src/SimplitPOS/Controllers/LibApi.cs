namespace LibApi
{
    /// <summary>
    /// Names of the stored procedures the controllers ask for (CountryController; written from its
    /// callers). The name itself is the value passed on.
    /// </summary>
    public class GetParameters
    {
        public enum enum_GetParameters
        {
            SP_GetCompanyDetail
        }
    }
}
