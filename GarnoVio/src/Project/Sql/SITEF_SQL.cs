/*
 * SQL and fixed data for merchant and bank handling: an update that records a merchant response
 * against its request code, a JSON list of bank codes with names, and a read of the TBanks table.
 * The class is static and holds no state. Callers bind the parameters and parse the JSON
 * themselves.
 */
namespace GarnoVio.Project.Sql
{
    public static class SITEF_SQL
    {
        public static string UpdateMerchantResponse
        {
            get
            {
                // If no row matches, the statement changes nothing and raises no error. If several
                // rows share the RqCode, all of them are overwritten with the same values.
                return @"update TMerchantResponse set 
                        Authentication = 1,
                        TransactionId = @TransactionId,
                        RSCode = @RSCode,
                        MessageOperator = @MessageOperator ,
                        Port = @Port     

                        where RqCode = @RqCode ";
            }
        }

        /// <summary>
        /// Returns a JSON object whose Banco array pairs a short key with a bank name, and the name
        /// is held in the id property. In the verbatim string each doubled quote becomes one quote
        /// character.
        /// </summary>
        public static string BanksJson
        {
            get
            {
                // Several names appear under more than one key. A lookup should therefore go from
                // key to name; going from name back to key is ambiguous.
                return @"{
                    ""Banco"":[
                        {
                            ""key"":""DE"",
                            ""id"":""Banco de Venezuela""
                        },
                        {
                            ""key"":""BC"",
                            ""id"":""Banco de Venezuela""
                        },
                        {
                            ""key"":""BU"",
                            ""id"":""Banco Universal""
                        },
                        {
                            ""key"":""BX"",
                            ""id"":""Banco Exterior""
                        },
                        {
                            ""key"":""B2"",
                            ""id"":""Banco Mercantil""
                        },
                        {
                            ""key"":""BI"",
                            ""id"":""Banco Industrial""
                        },
                        {
                            ""key"":""AL"",
                            ""id"":""Bancrecer""
                        },
                        {
                            ""key"":""BR"",
                            ""id"":""Banco Mercantil""
                        },
                        {
                            ""key"":""BD"",
                            ""id"":""Banco del Caribe""
                        },
                        {
                            ""key"":""BS"",
                            ""id"":""Banco del Sur""
                        },
                        {
                            ""key"":""XB"",
                            ""id"":""Banfoandes""
                        },
                        {
                            ""key"":""BA"",
                            ""id"":""Banco de Venezuela""
                        },
                        {
                            ""key"":""BP"",
                            ""id"":""Venezolano de Crédito""
                        },
                        {
                            ""key"":""BL"",
                            ""id"":""Banco del Sur""
                        },
                        {
                            ""key"":""BN"",
                            ""id"":""Banco Nacional de Créditos""
                        },
                        {
                            ""key"":""BW"",
                            ""id"":""Banco Bicentenario""
                        },
                        {
                            ""key"":""CZ"",
                            ""id"":""BBVA Provincial""
                        },
                        {
                            ""key"":""C4"",
                            ""id"":""Caja Veneta de Ahorro"" 
                        },
                        {
                            ""key"":""CA"",
                            ""id"":""Caroní"" 
                        },
                        {
                            ""key"":""C5"",
                            ""id"":""Corp Banca"" 
                        },
                        {
                            ""key"":""CF"",
                            ""id"":""Fondo Común"" 
                        },
                        {
                            ""key"":""CL"",
                            ""id"":""Banco del Caribe"" 
                        },
                        {
                            ""key"":""C6"",
                            ""id"":""Capital Banco Universal"" 
                        },
                        {
                            ""key"":""C1"",
                            ""id"":""Casa propia"" 
                        },
                        {
                            ""key"":""CC"",
                            ""id"":""Activo Card"" 
                        },
                        {
                            ""key"":""C2"",
                            ""id"":""Casa propia"" 
                        },
                        {
                            ""key"":""CD"",
                            ""id"":""Citibank"" 
                        },
                        {
                            ""key"":""BF"",
                            ""id"":""BFC Banco Fondo"" 
                        },
                        {
                            ""key"":""C8"",
                            ""id"":""Central Card"" 
                        },
                        {
                            ""key"":""C9"",
                            ""id"":""Pedro Ejemplo Ruiz"" 
                        },
                        {
                            ""key"":""CM"",
                            ""id"":""Mi banco"" 
                        },
                        {
                            ""key"":""DI"",
                            ""id"":""Banco Digital de los Trabajadores""
                        },


                    ]}";
            }
        }
        /// <summary>
        /// Reads id and key from every TBanks row, sorted by id. This table is separate from the
        /// BanksJson text, and nothing in this class keeps the two in step.
        /// </summary>
        public static string getBanks
        {
            get
            {
                return @"Select id,key from TBanks b order by b.id;";
            }
        }

    }
}
