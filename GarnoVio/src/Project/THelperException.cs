using System;

namespace GarnoVio.Project
{
    /// <summary>
    /// Text of an exception for an error answer: its message followed by those of its inner
    /// exceptions.
    /// </summary>
    public static class THelperException
    {
        public static string Message(Exception ex)
        {
            string sMessage = ex?.Message ?? "";
            for (Exception oInner = ex?.InnerException; oInner != null; oInner = oInner.InnerException)
            {
                sMessage += " -> " + oInner.Message;
            }
            return sMessage;
        }
    }
}
