namespace GarnoVio.Project
{
    /// <summary>
    /// Texts of the notification BLL's answers.
    /// </summary>
    public static class THelperLanguage
    {
        /// <summary>Answer of a request that failed with an unexpected error.</summary>
        public static string GetMsgSevereMobile()
        {
            return "A severe error occurred while processing the request.";
        }
    }

    /// <summary>
    /// Message templates of the notifications (SendNotification.templateType).
    /// </summary>
    public enum TemplateNotification
    {
        Default = 0,
        PendingSalesInDevice = 1
    }

    /// <summary>
    /// Result codes of the notification API calls (0 is success).
    /// </summary>
    public enum ErrorCode
    {
        Ok = 0,
        Error = 1,
        NotFound = 404
    }
}
