namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// Nested records share one outer class so callers name them as GenericInfoModel.X; the outer
    /// type holds no state of its own.
    /// </summary>
    public class GenericInfoModel
    {
        /// <summary>
        /// Pairs a numZ with an error code and message; nothing here sets either, so both default
        /// to zero or null when unassigned.
        /// </summary>
        public class GetGenericInfoZ
        {
            public int numZ { get; set; }

            public int error { get; set; }

            public string message { get; set; }
        }

        /// <summary>
        /// amount is decimal, so sums keep exact cents without floating-point rounding.
        /// </summary>
        public class GetGenericInfoValue
        {
            public int numZ { get; set; }

            public decimal amount { get; set; }

            public string serial { get; set; }

            /// <summary>Serial and registration numbers of the fiscal printer; left out of the JSON when not set.</summary>
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string serialNumber { get; set; }

            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string registrationNumber { get; set; }
        }

        /// <summary>
        /// Same shape as GetGenericInfoI except that id is a string here and an int there.
        /// </summary>
        public class GetGenericInfo
        {
            public string id { get; set; }

            public string name { get; set; }

            /// <summary>Name under which the station jobs read id.</summary>
            [Newtonsoft.Json.JsonIgnore]
            public string Id { get => id; set => id = value; }
        }

        public class GetGenericInfoI
        {
            public int id { get; set; }

            public string name { get; set; }
        }

        public class GetGenericKey
        {
            public string id { get; set; }

            public string key { get; set; }

            /// <summary>Name under which the report and command DALs read key.</summary>
            [Newtonsoft.Json.JsonIgnore]
            public string Key { get => key; set => key = value; }

            /// <summary>Value of a key/value row (report Z totals); left out of the JSON when empty.</summary>
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public object Value { get; set; }
        }

        /// <summary>
        /// status is an int that defaults to zero when absent.
        /// </summary>
        public class GetGenericKeyStatus
        {
            public string id { get; set; }

            public int status { get; set; }

            public string key { get; set; }
        }

        public class GetGenericKeyName
        {
            public string id { get; set; }

            public string key { get; set; }

            public string name { get; set; }
        }

        public class GetGenericStatus
        {
            public string id { get; set; }

            public string name { get; set; }

            public int status { get; set; }
        }

        public class GetGenericTokenName
        {
            public string id { get; set; }

            public string name { get; set; }

            public string token { get; set; }
        }

        /// <summary>
        /// type is an int and defaults to zero when not supplied.
        /// </summary>
        public class GetGenericInfoType
        {
            public string id { get; set; }

            public string name { get; set; }

            public int type { get; set; }
        }

        public class GetGenericKeyI
        {
            public int id { get; set; }

            public string key { get; set; }
        }

        /// <summary>Status of a command sent to the kitchen.</summary>
        public enum GetComTraStatus
        {
            AceptadoPorOperador,
            EnPreparacion,
            Despachado,
            Cancelado
        }

        /// <summary>Kind of command transaction.</summary>
        public enum TraComType
        {
            Insert,
            Update,
            Delete
        }

        /// <summary>Result code of a command transaction (I: incomplete).</summary>
        public enum TraResultCode
        {
            I,
            C
        }
    }
}
