/*
 * Plain data carriers for a Zinli payment flow, nested inside Zinli_DTO: a posted payment record,
 * two user-and-password records, a holder for an array of e-mail addresses, a single-string
 * wrapper and a configuration record. They hold no logic and share no state. Only TZinliPost_Model
 * sets values in its constructor; the others leave every property at its default.
 */
using SQLite;
using System;
using System.Data.SqlClient;

namespace GarnoVio.Project.Model
{
    public class Zinli_DTO
    {
        public class TZinliPost_Model
        {
            public long id { get; set; }
            public string code { get; set; }
            public string uniqueSpId { get; set; }
            public int status { get; set; }
            public decimal amount { get; set; }
            public bool isOffline { get; set; }
            public int isAuto { get; set; }
            public DateTime dateReg { get; set; }
            public string authPass { get; set; }
            public bool isSync { get; set; }

            /// <summary>
            /// Sets code and authPass to empty strings rather than null and stamps dateReg with
            /// local time when the object is built. id, amount and isAuto stay 0, isOffline stays
            /// false, and uniqueSpId stays null.
            /// </summary>
            public TZinliPost_Model()
            {
                this.code = "";
                this.status = 0;
                this.dateReg = DateTime.Now;
                this.authPass = "";
                this.isSync = false;
            }
        }

        public class TEmailOwner_Model
        {
            public string user { get; set; }
            public string password { get; set; }

            public TEmailOwner_Model()
            {
            }
        }

        public class ZinliBank
        {
            /// <summary>
            /// The empty constructor leaves this array null, so a reader must check it before
            /// iterating.
            /// </summary>
            public string[] email { get; set; }
            public ZinliBank()
            {
            }
        }

        public class ListBank
        {
            public string data { get; set; }
            public ListBank()
            {
            }
        }

        public class ConfigZinli
        {
            public string user { get; set; }
            public int type { get; set; }
            public string emailExt { get; set; }
            public string password { get; set; }

            public ConfigZinli()
            {
            }
        }
    }
}
