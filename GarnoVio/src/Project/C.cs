using System;

namespace GarnoVio.Project
{
    /// <summary>
    /// Message keys and answer codes of the correlative configuration (ConfigCorrelative_BLL).
    /// Each MSG_ key is the Spanish text TLanguageMessages.GetMessage answers with; the TSBM and
    /// ERROR numbers are the error codes sent beside the message.
    /// </summary>
    public static class C
    {
        public const string MSG_DEVELOP_CODE_CHECK_ERR = "Revise el código de error de la consulta.";
        public const string MSG_ERROR_FROM_COMMAND = "Error ejecutando el comando en la base de datos.";
        public const string MSG_ERROR_FROM_CODE = "Error inesperado en el servicio.";
        public const string MSG_ERROR_ON_ATTEMPT = "Error al intentar la operación.";
        public const string MSG_NO_INFO_TO_RETURN = "No hay información para devolver.";
        public const string MSG_OBJECT_TO_CHANGES_NO_INFO = "El objeto a guardar no tiene información.";

        public const int MSG_ERROR_200040 = 200040;
        public const int MSG_ERROR_200042 = 200042;
        public const int MSG_TSBM_200008 = 200008;
        public const int MSG_TSBM_200013 = 200013;
        public const int MSG_TSBM_200017 = 200017;
        public const int MSG_TSBM_200032 = 200032;
        public const int MSG_TSBM_200046 = 200046;
        public const int MSG_TSBM_200047 = 200047;
        public const int MSG_TSBM_200048 = 200048;
        public const int MSG_TSBM_200051 = 200051;
        public const int MSG_TSBM_200052 = 200052;
        public const int MSG_TSBM_200053 = 200053;
        public const int MSG_TSBM_200080 = 200080;

        /// <summary>Highest status of the correlative merge that is not a rejection.</summary>
        public const int M_T4 = 0;
    }

    /// <summary>
    /// Options of the correlative queries: read-only queries check their first table, the merge
    /// does not.
    /// </summary>
    public static class GlobalConstant
    {
        public static class C
        {
            public const bool FOR_READ_ONLY = true;
            public const bool FOR_TRANSACTIONS = false;
        }
    }

    /// <summary>
    /// Messages of the correlative BLL in its language: Spanish keys, English when the language
    /// starts with "en".
    /// </summary>
    public class TLanguageMessages
    {
        private readonly string _sLang;

        public TLanguageMessages(string sLang)
        {
            _sLang = sLang ?? "";
        }

        public string GetMessage(string sKey)
        {
            if (!_sLang.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                return sKey;
            }
            switch (sKey)
            {
                case C.MSG_DEVELOP_CODE_CHECK_ERR: return "Check the error code of the query.";
                case C.MSG_ERROR_FROM_COMMAND: return "Error running the command in the database.";
                case C.MSG_ERROR_FROM_CODE: return "Unexpected error in the service.";
                case C.MSG_ERROR_ON_ATTEMPT: return "Error attempting the operation.";
                case C.MSG_NO_INFO_TO_RETURN: return "There is no information to return.";
                case C.MSG_OBJECT_TO_CHANGES_NO_INFO: return "The object to save has no information.";
                default: return sKey;
            }
        }
    }

    /// <summary>Error level of a bulk copy that worked.</summary>
    public static class BulkCopyError
    {
        public const int OK = 0;
    }

    /// <summary>Answer texts shared by the BLLs.</summary>
    public static class THelperMessageApp
    {
        public static string GetMsgActionSuccess(string sAction)
        {
            return $"{sAction}: acción realizada con éxito.";
        }
    }

    /// <summary>
    /// Column names of the correlative tables and of the tables the bulk copies fill; the names
    /// that also stand in the request models are the models' property names.
    /// </summary>
    public static class TTb_TConfigCorrelative
    {
        public const string CorrNameOld = "corrNameOld";
        public const string CorrName = "corrName";
        public const string Pref = "pref";
        public const string LenValue = "lenValue";
    }

    public static class TTb_TConfigCorrelative_Documents
    {
        public const string DCorrId = "corrName";
        public const string DDoc = "doc";
        public const string DStart = "start";
        public const string DBlock = "pref";
        public const string TsCreated = "tsCreated";
        public const string TsModified = "tsModified";
        public const string CsCreated = "csCreated";
        public const string CsModified = "csModified";
        public const string Active = "active";
    }

    public static class TTb_TConfigCorrelative_Depo
    {
        public const string DpCorrId = "corrName";
        public const string DpIni = "codUbic";
        public const string DpEnd = "depo";
        public const string DpBlockLabel = "blockLabel";
        public const string CsCreated = "csCreated";
        public const string CsModified = "csModified";
        public const string Active = "active";
    }

    public static class TTb_TConfigCorrelative_User
    {
        public const string UCorrId = "corrName";
        public const string UAppId = "codUser";
        public const string CsCreated = "csCreated";
        public const string CsModified = "csModified";
    }

    public static class TTb_TConfigCorrelative_Station
    {
        public const string SCorrId = "corrName";
        public const string SStationId = "codEsta";
        public const string CsCreated = "csCreated";
        public const string CsModified = "csModified";
    }
}
