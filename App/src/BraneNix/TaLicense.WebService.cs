/*
 * Checks a license hash against a database routine, returns the FE value, sends station details
 * and the application version, and writes an offline license file. Failures are not thrown to
 * callers but recorded through SetError and the Error and ErrorCount state, so callers read that
 * state after each call. The station methods send first and run RunLicenseCheck only when Error is
 * zero after the send. postLicenseOffline copies dataset values into instance fields and then
 * writes those fields to a file, so fields not refreshed by the query keep their earlier values. A
 * nested data class holds geolocation JSON fields, and a WebClient subclass sets a request
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BraneNix.DAL;
using BraneNix.Package;
using App.Data;
using System.IO;
using System.Net;

namespace BraneNix
{
    /// <summary>
    /// Librería para manejo de Licencias GarnoVio
    /// </summary>
    public partial class TaLicense
    {
        /// <summary>
        /// Verifica la licencia SAINT contra el hash recibido
        /// </summary>
        /// <param name="licenseUser">Usuario de Licencia</param>
        /// <param name="licenseHash">Hash de Licencia</param>
        /// <returns></returns>
        private bool VerifyLicenseResponse(string licenseUser, string licenseHash)
        {
            // Records an initial error state with an empty message before any work; Ok starts from
            // a PayloadReader value and changes only on a hash match.
            SetError(PayloadReader.ReadInt(3236), string.Empty, PayloadReader.ReadInt(3240) != 0, "");
            bool Ok = PayloadReader.ReadInt(3244) != 0;
            string er = "";
            try
            {
                // The script must run successfully before the hash is computed; if it fails, the
                // script message is recorded and Ok keeps its initial value.
                if (ExecScript.ExecuteScript(ScriptName, DatabaseName, DatabaseUser, DatabasePassword))
                {
                    // Both sides are upper-cased, so the comparison ignores letter case; a null
                    // licenseHash or a null return from the DLL call throws here and is handled by
                    // the catch.
                    if (THelperInvocdll.TDllImport_SAINT_User(ScriptName, DatabaseUser, DatabasePassword, DatabaseName, licenseUser).ToUpper() == licenseHash.ToUpper())
                    {
                        Ok = PayloadReader.ReadInt(3248) != 0;
                    }
                    else
                    {
                        SetError(PayloadReader.ReadInt(3252), StringResources.ReadString(17179), PayloadReader.ReadInt(3256) != 0, "");
                    }
                }
                else
                {
                    SetError(PayloadReader.ReadInt(3260), StringResources.ReadString(9238), PayloadReader.ReadInt(3264) != 0, "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown: ErrorCount grows and the message is kept in er for
                // the finally block.
                ErrorCount += PayloadReader.ReadInt(3268);
                er = ex.Message;
            }
            finally
            {
                // The finally block runs on every path, so any ErrorCount above the threshold
                // records a message, including counts left over from earlier calls; er is empty
                // when this call raised no exception.
                if (ErrorCount > PayloadReader.ReadInt(3272))
                {
                    SetError(PayloadReader.ReadInt(3276), StringResources.ReadString(17222) + er, PayloadReader.ReadInt(3280) != 0, "");
                }
            }
            // Ok reflects only the hash match; it does not change when SetError records a failure.
            return Ok;
        }
        /// <summary>
        /// Retorna el valor FE
        /// </summary>
        /// <returns></returns>
        public string Get_Fe()
        {
            // feValue is returned only while connectionFailed is true; otherwise an error is
            // recorded and the caller gets an empty string.
            if (connectionFailed)
            {
                return feValue;
            }
            else
            {
                SetError(PayloadReader.ReadInt(3284), StringResources.ReadString(16419), PayloadReader.ReadInt(3288) != 0, "");
                return "";
            }
        }

        /// <summary>
        /// Envía la información de Estación al servidor web
        /// </summary>
        /// <param name="oStationList">Listado con la información de Estación</param>
        /// <returns></returns>
        public bool PostStationDetail(List<TStationDetail_DTO> oStationList)

        {
            // Error is read right after the send, so the license check runs only if the send left
            // it at zero.
            SendStationDetails2(oStationList);
            if (Error == 0)
            {
                RunLicenseCheck(PayloadReader.ReadInt(3292) != 0, PayloadReader.ReadInt(3296) != 0, PayloadReader.ReadInt(3300) != 0);
            }
            // The return value comes from PayloadReader and does not depend on the send or the
            // check, so callers should inspect Error for the outcome.
            return PayloadReader.ReadInt(3304) != 0;
        }

        /// <summary>
        /// Actualiza la información de Estación en el servidor web
        /// </summary>
        /// <param name="oStationList"></param>
        /// <returns></returns>
        public bool PutStationDetail(List<TStationDetail_DTO> oStationList)
        {
            // Same sequence as PostStationDetail; only the send method differs.
            SendStationDetails(oStationList);
            if (Error == 0)
            {
                RunLicenseCheck(PayloadReader.ReadInt(3308) != 0, PayloadReader.ReadInt(3312) != 0, PayloadReader.ReadInt(3316) != 0);
            }
            return PayloadReader.ReadInt(3320) != 0;
        }
        /// <summary>
        /// Registra GarnoVio Versión
        /// </summary>
        /// <param name="Vers">Versión</param>
        public void PutAppVers(string Vers)
        {
            // When the service is disabled nothing is sent and the same message resource as in
            // Get_Fe is recorded.
            if (IsServiceEnabled)
            {
                try
                {
                    SendAppVersion(Vers);
                }
                catch (Exception ex)
                {
                    string source = StringResources.ReadString(17293);
                    // The detail text joins the source resource, a separator resource and the
                    // exception message.
                    SetError(PayloadReader.ReadInt(3324), source, PayloadReader.ReadInt(3328) != 0, source + StringResources.ReadString(11646) + ex.Message);
                }
            }
            else
            {
                SetError(PayloadReader.ReadInt(3332), StringResources.ReadString(16419), PayloadReader.ReadInt(3336) != 0, "");
            }
        }

        /// <summary>
        /// Genera el archivo de licencia para uso sin conexión
        /// </summary>
        public void postLicenseOffline()
        {
            // Without canPostOffline the method returns at once and no file is created or changed.
            if (!canPostOffline)
            {
                return;
            }
            try
            {

                // The query comes from BuildLicenseNotice(AppId); IsOk decides whether the fields
                // below are refreshed from the result.
                DataSet resp = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildLicenseNotice(AppId), PayloadReader.ReadInt(3340) != 0, PayloadReader.ReadInt(3344) != 0);
                if (ExecScript.IsOk)

                {

                    // Table, row and column positions are all read from PayloadReader; a missing
                    // table or row throws, the catch logs it, and no file is written.
                    activationCode = resp.Tables[PayloadReader.ReadInt(3348)].Rows[PayloadReader.ReadInt(3352)][PayloadReader.ReadInt(3356)].ToString();

                    StoreCode = resp.Tables[PayloadReader.ReadInt(3360)].Rows[PayloadReader.ReadInt(3364)][PayloadReader.ReadInt(3368)].ToString();

                    BranchCode = resp.Tables[PayloadReader.ReadInt(3372)].Rows[PayloadReader.ReadInt(3376)][PayloadReader.ReadInt(3380)].ToString();
                    registrationDate = resp.Tables[PayloadReader.ReadInt(3384)].Rows[PayloadReader.ReadInt(3388)][PayloadReader.ReadInt(3392)].ToString();
                    expirationDate = resp.Tables[PayloadReader.ReadInt(3396)].Rows[PayloadReader.ReadInt(3400)][PayloadReader.ReadInt(3404)].ToString();
                    // CompanyId and RazonSocial are refreshed only when LicenseStatus differs from
                    // the PayloadReader value; otherwise their earlier values are written to the
                    // file.
                    if (LicenseStatus != PayloadReader.ReadInt(3408))
                    {
                        CompanyId = resp.Tables[PayloadReader.ReadInt(3412)].Rows[PayloadReader.ReadInt(3416)][PayloadReader.ReadInt(3420)].ToString();
                        RazonSocial = resp.Tables[PayloadReader.ReadInt(3424)].Rows[PayloadReader.ReadInt(3428)][PayloadReader.ReadInt(3432)].ToString();
                    }
                }
                // The name joins StoreCode, AppId, BranchCode and LicenseStatus with one separator
                // resource and ends with another; it is built even when IsOk is false, from
                // whatever the fields hold. A null BranchCode throws on ToString and goes to the
                // catch.
                string fileName = StoreCode + StringResources.ReadString(12688) + AppId.ToString() + StringResources.ReadString(12688) + BranchCode.ToString() + StringResources.ReadString(12688) + LicenseStatus.ToString() + StringResources.ReadString(12691);
                // File.Create replaces any existing file of the same name, so a repeat call with
                // the same codes overwrites the earlier file.
                using (FileStream fs = File.Create(AppPaths.BasePath + StringResources.ReadString(12683) + fileName))
                {

                    UTF8Encoding enc = new UTF8Encoding(PayloadReader.ReadInt(3472) != 0);

                    string separator = StringResources.ReadString(12432);
                    // Fields are written in a fixed order joined by one separator; only CompanyId
                    // and RazonSocial go through Base64Codec, the rest are written as plain text.
                    byte[] bnt = enc.GetBytes(activationCode + separator + StoreCode + separator + BranchCode + separator + registrationDate + separator + expirationDate + separator + Base64Codec.ToBase64(CompanyId) + separator + Base64Codec.ToBase64(RazonSocial));

                    fs.Write(bnt, PayloadReader.ReadInt(3532), bnt.Length);
                }
            }
            catch (Exception)
            {
                // Failures are only logged here and not passed to SetError, so this method leaves
                // the error state unchanged.
                Logger.AppendLine(logSource, StringResources.ReadString(17352), PayloadReader.ReadInt(3536) != 0, "", StringResources.ReadString(23));
            }
        }
        /// <summary>
        /// Clase Interna para importación de JSON Desde IPAPI
        /// </summary>
        private class CountryInfo
        {
            /// <summary>
            /// One backing field per JSON key; lat and lon are doubles and every other field is a
            /// string.
            /// </summary>
            private string asValue;
            private string cityValue;
            private string countryValue;
            private string countryCodeValue;
            private string ispValue;
            private double latValue;
            private double lonValue;
            private string orgValue;
            private string queryValue;
            private string regionValue;
            private string regionNameValue;
            private string statusValue;
            private string timezoneValue;
            private string zipValue;
            /// <summary>
            /// The @ prefix lets the C# keyword as be a property name, so it matches the JSON key
            /// as.
            /// </summary>
            public string @as
            {
                get
                {
                    return asValue;
                }
                set
                {
                    asValue = value;
                }
            }

            public string city
            {
                get
                {
                    return cityValue;
                }
                set
                {
                    cityValue = value;
                }

            }
            public string country

            {
                get
                {
                    return countryValue;
                }
                set
                {
                    countryValue = value;
                }
            }
            public string countryCode
            {
                get
                {
                    return countryCodeValue;
                }
                set
                {
                    countryCodeValue = value;
                }
            }
            public string isp
            {
                get
                {
                    return ispValue;
                }
                set
                {
                    ispValue = value;
                }
            }
            public double lat
            {
                get
                {
                    return latValue;
                }
                set
                {
                    latValue = value;
                }
            }
            public double lon
            {
                get
                {
                    return lonValue;
                }
                set
                {
                    lonValue = value;
                }

            }
            public string org
            {
                get
                {
                    return orgValue;
                }
                set
                {
                    orgValue = value;
                }
            }
            public string query
            {
                get
                {
                    return queryValue;
                }
                set
                {
                    queryValue = value;
                }

            }
            public string region
            {
                get
                {
                    return regionValue;
                }
                set
                {
                    regionValue = value;
                }
            }
            public string regionName
            {
                get
                {
                    return regionNameValue;
                }
                set
                {
                    regionNameValue = value;
                }

            }
            public string status
            {
                get
                {
                    return statusValue;
                }
                set
                {
                    statusValue = value;
                }
            }
            public string timezone
            {
                get
                {
                    return timezoneValue;
                }
                set
                {
                    timezoneValue = value;
                }
            }
            public string zip
            {
                get
                {
                    return zipValue;
                }
                set
                {
                    zipValue = value;
                }
            }
        }
        /// <summary>
        /// Every request this client creates gets its Timeout, in milliseconds, from a
        /// PayloadReader value.
        /// </summary>
        private class LicenseWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {

                // The base class builds the request first; only the timeout is changed before it
                // is returned.
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = PayloadReader.ReadInt(7606);
                return w;
            }
        }

    }
}
