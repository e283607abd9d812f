/*
 * Builds TInfoEstatus_DTO status objects, plus exception objects for callers to throw. Most named
 * error statuses take their status number and HTTP code from PayloadReader.ReadInt with a fixed
 * argument. Some overloads let the caller supply the status number or the message.
 */
using System;
using System.Net;
using BraneNix.DTO;

namespace App.Data
{
    internal static class ResultFactory
    {
        public static TInfoEstatus_DTO CreateDefaultStatusInfo() => new TInfoEstatus_DTO();

        /// <summary>
        /// These two overloads differ only in parameter order and both pass status, message and
        /// HTTP code, which defaults to OK, to the same constructor.
        /// </summary>
        public static TInfoEstatus_DTO CreateStatusInfo(int pEstatus, string pMensaje, HttpStatusCode i_HttpStatusCode = HttpStatusCode.OK) => new TInfoEstatus_DTO(pEstatus, pMensaje, i_HttpStatusCode);
        public static TInfoEstatus_DTO CreateStatusInfo(string pMensaje, int pEstatus, HttpStatusCode i_HttpStatusCode = HttpStatusCode.OK) => new TInfoEstatus_DTO(pEstatus, pMensaje, i_HttpStatusCode);

        /// <summary>
        /// With no message argument the message is an empty string. The ReadInt result is cast
        /// straight to HttpStatusCode, so any integer it returns is accepted.
        /// </summary>
        public static TInfoEstatus_DTO CreateAccessDeniedStatus()             => new TInfoEstatus_DTO(PayloadReader.ReadInt(4830), "", (HttpStatusCode)PayloadReader.ReadInt(4834));
        public static TInfoEstatus_DTO CreateAccessDeniedStatus(string pMensaje) => new TInfoEstatus_DTO(PayloadReader.ReadInt(4838), pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4842));
        public static TInfoEstatus_DTO CreateExpiredStatus()       => new TInfoEstatus_DTO(PayloadReader.ReadInt(4846), "", (HttpStatusCode)PayloadReader.ReadInt(4850));
        public static TInfoEstatus_DTO CreateInactiveStatus() => new TInfoEstatus_DTO(PayloadReader.ReadInt(4854), "", (HttpStatusCode)PayloadReader.ReadInt(4858));
        public static TInfoEstatus_DTO CreateInvalidLicenseStatus(string pMensaje) => new TInfoEstatus_DTO(PayloadReader.ReadInt(4862), pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4866));
        /// <summary>
        /// The caller chooses the status number, but the HTTP code still comes from ReadInt. The
        /// string-first overload below does the same with a different ReadInt argument.
        /// </summary>
        public static TInfoEstatus_DTO CreateInvalidLicenseStatus(int pEstatus, string pMensaje) => new TInfoEstatus_DTO(pEstatus, pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4870));
        public static TInfoEstatus_DTO CreateInvalidLicenseStatus(string pMensaje, int pEstatus) => new TInfoEstatus_DTO(pEstatus, pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4874));
        public static TInfoEstatus_DTO CreateLicenseErrorStatus(string pMensaje)
            => new TInfoEstatus_DTO(PayloadReader.ReadInt(4878), pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4882));

        public static TInfoEstatus_DTO CreateLicenseErrorStatus(int pEstatus, string pMensaje) => new TInfoEstatus_DTO(pEstatus, pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4886));
        public static TInfoEstatus_DTO CreateLicenseErrorStatus(string pMensaje, int pEstatus) => new TInfoEstatus_DTO(pEstatus, pMensaje, (HttpStatusCode)PayloadReader.ReadInt(4890));

        /// <summary>
        /// As an extension on Exception, this copies pExc.Message into the DTO and uses status 1
        /// unless pEstatus is given.
        /// </summary>
        public static TInfoEstatus_DTO CreateStatusFromException(this Exception pExc, int pEstatus = 1)
         => new TInfoEstatus_DTO(pEstatus, pExc.Message, (HttpStatusCode)PayloadReader.ReadInt(4894));

        /// <summary>
        /// Returns the exception without throwing it, so the caller must throw it.
        /// </summary>
        public static ArgumentNullException CreateArgumentNullException(string pParamName) => new ArgumentNullException(pParamName);

        public static Exception CreateException(string pMensaje) => new Exception(pMensaje);
    }
}
