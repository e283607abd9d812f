namespace GarnoVio.Project
{
    /// <summary>
    /// Message keys of the Zelle BLL (answered by name).
    /// </summary>
    public static class TConstants
    {
        /// <summary>Language of the error words of the free-form formats.</summary>
        public const string contWordError = "ES";

        public enum MessageError
        {
            INTERNAL_SERVER_ERROR_EN
        }
    }
}
