namespace GarnoVio.Project
{
    /// <summary>
    /// Status numbers the restaurant BLL puts in its answers.
    /// </summary>
    public enum ExternalStatus
    {
        StatusOK = 200,
        StatusInternalServerError = 500
    }
}
