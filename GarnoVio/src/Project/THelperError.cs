using System;
using System.Diagnostics;

namespace GarnoVio.Project
{
    /// <summary>
    /// Error codes of the sale-trace steps (THelperApp.SaleTrace) and the start/end trace lines of the BLLs.
    /// </summary>
    public static class THelperError
    {
        /// <summary>Codes a step reports; TGetIntError gives the number the callers compare.</summary>
        public enum TCode
        {
            Ok = 0,
            C6_UDepureP_500 = 500
        }

        public static TCode Ok { get { return TCode.Ok; } }
        public static TCode C6_UDepureP_500 { get { return TCode.C6_UDepureP_500; } }

        public static int TGetIntError(this TCode eCode)
        {
            return (int)eCode;
        }

        /// <summary>Trace line at the start of a method, naming the calling method.</summary>
        public static string StartOn()
        {
            return $"{CallerName()} start on {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }

        /// <summary>Trace line at the end of a method, naming the calling method.</summary>
        public static string EndsOn()
        {
            return $"{CallerName()} ends on {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }

        private static string CallerName()
        {
            var oMethod = new StackFrame(2).GetMethod();
            return oMethod == null ? "" : $"{oMethod.DeclaringType?.Name}.{oMethod.Name}";
        }
    }
}
