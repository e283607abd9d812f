namespace GarnoVio.Project
{
    /// <summary>
    /// Error numbers the online-lookup BLL puts in its notifications.
    /// </summary>
    public enum ApiResponseCode
    {
        NotCreated = 400,
        NotFound = 404,
        InternalError = 500
    }
}
