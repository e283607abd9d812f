namespace GarnoVio.Project.BLL
{
    /// <summary>Error codes written into response DTOs (TGeneric_BLL; SalesDAL uses NONE and WARNING).</summary>
    public enum eError
    {
        NONE = 0,
        WARNING = 1,
        eInvalidData = 2,
        eExceptionController = 3
    }

    /// <summary>HTTP codes used as result codes of internal API calls (TGeneric_BLL).</summary>
    public enum eHttpCodeExtend
    {
        eInternalServerError = 500
    }
}
