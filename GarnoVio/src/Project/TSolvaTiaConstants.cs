namespace GarnoVio.Project
{
    /// <summary>Result codes of the SolvaTia BLL (0 is success).</summary>
    public static class TApiException
    {
        public const int OK = 0;
        public const int BadRequest = 400;
        public const int FileNotFound = 404;
        public const int NullObject = 422;
        public const int FileIsNull = 423;
        public const int FailedSerializingObject = 424;
        public const int NotEspecified = 425;
        public const int InternalServerError = 500;
        public const int Exception = 520;
    }

    /// <summary>Message texts of the SolvaTia BLL.</summary>
    public static class TMessage
    {
        public const string AmountGtZero = "El monto debe ser mayor que cero.";
        public const string DatablockIPInvalid = "La IP del bloque de datos no es válida.";
        public const string EmptyServiceResponse = "El servicio no devolvió respuesta.";
        public const string ExecutedCorrectly = "Ejecutado correctamente.";
        public const string FailedSerializingObject = "No se pudo leer la configuración de SolvaTia.";
        public const string FileIsNull = "El archivo de configuración de SolvaTia está vacío.";
        public const string FileNotFound = "No se encontró el archivo de configuración de SolvaTia.";
        public const string InvalidModel = "Los datos enviados no son válidos.";
        public const string NotResponseInvoicer = "El facturador no respondió.";
        public const string NullObject = "El objeto recibido es nulo.";
        public const string NumIdentIPI = "El número de identificación no es válido.";
        public const string OccurredError = "Ocurrió un error.";
        public const string RequestError = "Error en la solicitud al servicio.";
        public const string SaleError = "Transacción procesada.";
        public const string ServiceUnavailable = "El servicio no está disponible.";
    }

    /// <summary>
    /// Texts of the SolvaTia menus, read by number. The values are hidden and are not decoded here:
    /// Value returns "" (see README, "Hidden values").
    /// </summary>
    public static class TLang
    {
        public static string Value(int nId)
        {
            return "";
        }
    }

    public static class TLanguage
    {
        public const string ES = "ES";
    }

    /// <summary>File and date formats of the SolvaTia BLL.</summary>
    public static class TKeyEncodingApp
    {
        /// <summary>SolvaTia service configuration (url), beside the executable.</summary>
        public const string TC_FILE_API_CONFIG = "ConfigSolvaTia.json";
        public const string TF_DATE_24_H_GLOBAL = "yyyy-MM-dd HH:mm:ss";
    }

    public static class TFormat
    {
        public const string TF_DATE_24_H = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>Date part of a sync lot number.</summary>
        public const string TF_ID_SINCRO = "yyyyMMddHHmmss";
    }

    /// <summary>Status of a stored SolvaTia answer: sent (OK) or annulled (AN).</summary>
    public static class TJsnSolvaTia
    {
        public const int OK = 1;
        public const int AN = 2;
    }

    /// <summary>Kinds of SolvaTia operation stored with the merchant record.</summary>
    public enum TFunctionSolvatia
    {
        SolvaTia = 1,
        GiftCard = 2,
        Cancellation = 3
    }

    public enum TMerchantType
    {
        SolvaTia = 1
    }

    /// <summary>Zero bounds and first index of the stored-merchant checks.</summary>
    public enum TCodingHelpers
    {
        AES = 0,
        MD5 = 0,
        SHA1 = 0,
        SHA256 = 0
    }

    /// <summary>Call to the invoicer of the station: HTTP verb, method and route.</summary>
    public static class TToken
    {
        public const string API_KEY_DEFAULT_TOTAL_POS = "post";
    }

    /// <summary>Method the invoicer's TGeneric service acts on: it stores the voucher to print.</summary>
    public static class TMethod
    {
        public const string IPTransactionSolvaTia = "Print";
    }

    public static class TBind
    {
        public const string SolvaTiaInvocer = "api/TGeneric";
    }

    /// <summary>Default-station argument of the station-config lookup (its language is GarnoVio.TApp).</summary>
    public static class TKeyApp
    {
        public const bool ALL = true;
    }

    /// <summary>A row of the SolvaTia menus: id, name and value.</summary>
    public class ResultSet<T1, T2, T3>
    {
        public ResultSet(T1 oId, T2 oName, T3 oValue)
        {
            id = oId;
            name = oName;
            value = oValue;
        }

        public T1 id { get; set; }
        public T2 name { get; set; }
        public T3 value { get; set; }
    }
}
