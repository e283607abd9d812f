/*
 * Holds configuration data as a tree of plain classes nested in ConfigSpModel: Conf is the root
 * and refers to SitefConfigSp, Peru (which holds a Ticket and a Boleta) and Colombia (which holds
 * two Fact_Dev entries). The classes carry no logic beyond default values. Only Conf's constructor
 * reads an outside value, so each new Conf calls L.D.N40.
 */
using System;
using System.Collections.Generic;
using System.Web;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.PerSimplitPos.Model
{
    public class ConfigSpModel
    {
        public class Conf
        {
            public Conf()
            {
                // The value is read again for every new Conf. Any nonzero integer turns useImages
                // on, and Convert.ToInt32 throws a FormatException if it is given text that is not
                // an integer.
                this.useImages = System.Convert.ToInt32(L.D.N40(1052)) != 0;
                // country starts empty rather than null, while sitef, emails, emailsCashier,
                // sheets, peru and colombia stay null until they are assigned.
                this.country = "";
            }

            public DateTime initialHour { get; set; }
            public DateTime finalHour { get; set; }
            public bool controlTurn { get; set; }
            public bool isExpress { get; set; }
            public bool useImages { get; set; }
            public bool isVpos { get; set; }
            public bool canSeeExist { get; set; }
            public bool isSaintSearch { get; set; }
            public SitefConfigSp sitef { get; set; }
            public string[] emails { get; set; }
            public string[] emailsCashier { get; set; }
            public bool noTaxBill { get; set; }
            public bool requestQty { get; set; }
            public bool isSheet { get; set; }
            public bool useSaintAuth { get; set; }
            public string[] sheets { get; set; }
            public string country { get; set; }
            public Peru peru { get; set; }
            public Colombia colombia { get; set; }
        }

        public class SitefConfigSp
        {
            private string _ip = "";
            private string _company = "";

            public SitefConfigSp()
            {

            }

            public bool isSitef { get; set; }
            /// <summary>
            /// ip and company start as empty strings through their backing fields, so an unset
            /// SitefConfigSp returns "" rather than null.
            /// </summary>
            public string ip { get => _ip; set => _ip = value; }
            public string company { get => _company; set => _company = value; }
        }

        public class Peru
        {
            public Peru()
            {

            }
            public Ticket ticket { get; set; }
            public Boleta boleta { get; set; }
        }
        /// <summary>
        /// Ticket and Boleta have the same members and defaults, except for their prefix.
        /// </summary>
        public class Ticket
        {
            public Ticket()
            {

            }
            public bool active { get; set; }
            public decimal maxAmount { get; set; } = 5000;
            public int value { get; set; } = 0;
            public int lenValue { get; set; } = 8;
            public string prefix { get; set; } = "TIII";
        }
        public class Boleta
        {
            public Boleta()
            {

            }
            public bool active { get; set; }
            public decimal maxAmount { get; set; } = 5000;
            public int value { get; set; } = 0;
            public int lenValue { get; set; } = 8;
            public string prefix { get; set; } = "BIII";
        }
        public class Colombia
        {
            public Colombia()
            {

            }
            public bool isFE { get; set; }
            public bool isTestFE { get; set; }
            public List<GetGenericInfoI> provFEList { get; set; }
            public int idProvFE { get; set; }
            /// <summary>
            /// userFE and passFE read the private fields declared below, which start as empty
            /// strings.
            /// </summary>
            public string userFE { get => _userFE; set => _userFE = value; }
            public string passFE { get => _passFE; set => _passFE = value; }
            /// <summary>
            /// fact and devF share the Fact_Dev type but are separate references, and both are null
            /// until assigned.
            /// </summary>
            public Fact_Dev fact { get; set; }
            public Fact_Dev devF { get; set; }
            private string _userFE = "";
            private string _passFE = "";
        }
        public class Fact_Dev
        {
            public Fact_Dev()
            {

            }
            /// <summary>
            /// A new Fact_Dev starts with iniValue, finValue and value at 0, lenValue at 8 and an
            /// empty prefix, unlike Ticket and Boleta, which have preset prefixes.
            /// </summary>
            public int iniValue { get; set; } = 0;
            public int finValue { get; set; } = 0;
            public int value { get; set; } = 0;
            public int lenValue { get; set; } = 8;
            public string prefix { get; set; } = "";
        }

    }
}
