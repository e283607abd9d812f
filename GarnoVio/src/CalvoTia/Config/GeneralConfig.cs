/*
 * Reads point-of-sale API settings from a single-row SQLite table, and the spooler configuration
 * from a JSON column. Each call opens its own TDBMSQLite instance against _sBD and checks its
 * Error code afterwards. The instance getters fall back to 0 or an empty string on a database
 * error. GetConf rethrows instead.
 */
using System;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Spooler.DTO;
using static GarnoVio.SimplitPOS.TFuncSP;
using GarnoVio.Package.UTIL;

namespace CalvoTia.Config
{
    public class GeneralConfig
    {
        public GeneralConfig()
        {

        }

        public int GetPort() 
        {
            var tBDMSQLite = new TDBMSQLite();
            // Only the first value is used, and a nonzero Error code maps to port 0.
            var port = tBDMSQLite.ExecuteScalar<int>(_sBD, "select port from tblconfigapipos", false);
            if (tBDMSQLite.Error != 0)
                return 0;

            return port;
        }

        public string GetPassword()
        {
            var tBDMSQLite = new TDBMSQLite();
            var password = tBDMSQLite.ExecuteScalar<string>(_sBD, "select password from tblconfigapipos", false);
            if (tBDMSQLite.Error != 0)
                return "";

            return password;
        }


        public string GetDomain()
        {
            var tBDMSQLite = new TDBMSQLite();
            var domain = tBDMSQLite.ExecuteScalar<string>(_sBD, "select domain from tblconfigapipos", false);
            if (tBDMSQLite.Error != 0)
                return "";

            return    @"https://" + domain + ":" + GetPort();
        }

        public static TConf GetConf()
        {
            var tConfSpooler = new TConf();
            try
            {
                var tBDMSQLite = new TDBMSQLite();
                var tConfigSpoolerList = tBDMSQLite.GetList<TblConfigSpooler>(_sBD, false);
                if (tBDMSQLite.Error == 0)
                {
                    // Only the first row is read, so the table must hold at least one row.
                    tConfSpooler = THelperJson.TDeserializeObjectOrDefault<TConf>(tConfigSpoolerList[0].JsonConfig);
                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return tConfSpooler;
        }

    }
}
