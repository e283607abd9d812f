using System.Collections.Generic;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Constants of the licence V2 jobs (LicenseV2DAL): the parameters handed to BraneNix.TaLicense and the
    /// local server name that is swapped for its address before the licence library gets it.
    /// </summary>
    public static class ConstSP
    {
        public const string Default_Lang = "ES";
        /// <summary>Licence type, the same one LoginController passes to VerificarLicencia.</summary>
        public static int Id = 20;
        public static string Inicializacion = "SimplitPOS";
        public static string ERP_Application = "SimplitPOS";
        public static string DefaultSystem = "SimplitPOS";
        public static string Local_Server = "(local)";
        public static string Local_Server_IP = "127.0.0.1";
        public static string ParamsSistem = "Parametros: ";

        public static class Message
        {
            /// <summary>Key of the "licence activated" text in ConstAPI.Message.MensajeDict.</summary>
            public const string MSG_LICENCIA_ACTIVADAD = "MSG_LICENCIA_ACTIVADAD";
        }
    }

    /// <summary>Texts of the API by key and language ("ES", "EN", "PT"), read through THelperLang.GetMessage.</summary>
    public static class ConstAPI
    {
        public static class Message
        {
            public static readonly Dictionary<string, Dictionary<string, string>> MensajeDict = new Dictionary<string, Dictionary<string, string>>
            {
                [ConstSP.Message.MSG_LICENCIA_ACTIVADAD] = new Dictionary<string, string>
                {
                    ["ES"] = "Licencia activada",
                    ["EN"] = "Licence activated",
                    ["PT"] = "Licença ativada"
                }
            };
        }
    }
}
