/*
 * Plain data shapes for Zelle payments and bank settings, nested inside an outer class that holds
 * no state of its own. TZellePost_Model carries one payment record and fills in defaults when it
 * is built. ConfigZelle gathers a list of bankConfig entries under one authorization password, and
 * zelleValidation pairs one bankConfig with a password. None of these types hold logic beyond
 * storing properties and setting initial values.
 */
using System;
using System.Collections.Generic;


namespace GarnoVio.Project.Model
{
    public class Zelle_DTO
    {
        public Zelle_DTO()
        {
        }
        public class TZellePost_Model
        {
            public long id { get; set; }
            public string code { get; set; }
            public int bankId { get; set; }
            public string uniqueSpId { get; set; }
            public int status { get; set; }
            public decimal amount { get; set; }
            public bool isOffline { get; set; }
            public int isAuto { get; set; }
            public DateTime dateReg { get; set; }
            public string authPass { get; set; }
            public bool isSync { get; set; }
            public int bankType { get; set; }
            public string transactionId { get; set; }

            /// <summary>
            /// Strings code and authPass start empty rather than null, while uniqueSpId and
            /// transactionId stay null and id, bankId, amount and isAuto stay zero; dateReg takes
            /// the local time at the moment of construction.
            /// </summary>
            public TZellePost_Model()
            {
                code = "";
                status = Stc.LIQUIDATED;
                dateReg = DateTime.Now;
                authPass = "";
                isSync = false;
                bankType = Stc.ZELLE_NEW_BANK;
            }
        }

        public class TEmailOwner_Model
        {
            public string user { get; set; }
            public string password { get; set; }
        }

        public class ZelleBank
        {
            public int bankId { get; set; }
            public string bank { get; set; }
            public string[] email { get; set; }
            public int type { get; set; }
        }

        public class ListBank
        {
            public string data { get; set; }
        }

        public class bankConfig
        {
            public int bankId { get; set; }
            public string bankName { get; set; }
            public string user { get; set; }
            public int type { get; set; }
            public bool active { get; set; }
            public string emailExt { get; set; }
            public string data { get; set; }
        }


        public class zelleValidation
        {
            public bankConfig currentConf { get; set; }
            public string authPassword { get; set; }
        }


        public class ConfigZelle
        {
            /// <summary>
            /// Both initializers mean a new instance has an empty list and an empty password
            /// instead of nulls.
            /// </summary>
            public List<bankConfig> currentBanks { get; set; } = new List<bankConfig>();
            public string authPassword { get; set; } = "";
        }

    }
}
