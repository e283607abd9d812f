/*
 * Sets up license state for offline checking and runs a few lookups against a remote service and a
 * database. VerificarLicenciaOffline first resets the error and flag fields and checks the app id
 * and version. It then fills the license fields according to TipoLicencia and calls
 * ValidateLicense only if ErrorCount is still zero. Get_SimplitStore and Get_SimplitStoreV2 build
 * a Base64 key from StoreCode, call an endpoint through ApiClient and copy the returned data into
 * SimplitData. Get_User and Get_IsValidUser look up or check a user. All of these report failures
 * through SetError and the error fields instead of throwing, so callers must read that state after
 * each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Newtonsoft.Json;

using BraneNix.DTO;
using BraneNix.DAL;

using GarnoVio.Web.TotalCoin.DTO;

using App.Data;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// Prepares license fields for the kind of license named by TipoLicencia and returns
        /// nothing. Results are left in fields such as LicenseKey, LastLicenseKey, LastBranchCode
        /// and LicenseStatus, and in the error state. Any early return skips ValidateLicense, so a
        /// caller learns whether validation ran only by reading ErrorCount and HasError afterward.
        /// </summary>
        public void VerificarLicenciaOffline(int TipoLicencia, string IdApp, string Vers, string prefApp = "", string Licencia = "", string CodSucu = "00000", string Token = "")
        {
            // These four assignments put the error and flag fields into a fixed starting state on
            // every call, so results from an earlier call do not carry over. BranchCode is
            // assigned here, before any check, so it holds CodSucu even when the method returns
            // early.
            SetError(PayloadReader.ReadInt(2928), "", PayloadReader.ReadInt(2932) != 0, "");
            AllowOffline = PayloadReader.ReadInt(2936) != 0;
            HasError = PayloadReader.ReadInt(2940) != 0;
            ForceValidation = PayloadReader.ReadInt(2944) != 0;
            BranchCode = CodSucu;
            LicenseType = TipoLicencia;

            if (DebugLogEnabled == true)
                Logger.AppendLine(logSource, StringResources.ReadString(14705), PayloadReader.ReadInt(2948) != 0, "", StringResources.ReadString(23));

            try
            {

                // A failed check ends the call before AppId is assigned, so AppId keeps the value
                // from any earlier call. The version check below works the same way for
                // AppVersion.
                if (TextChecks.IsFalse(ValidateText(IdApp, StringResources.ReadString(14752), PayloadReader.ReadInt(2952), "")))
                {
                    return;
                }
                AppId = IdApp;

                if (TextChecks.IsFalse(ValidateText(Vers, StringResources.ReadString(14894), PayloadReader.ReadInt(2956), "")))
                {
                    return;
                }
                AppVersion = Vers;

                // Only this one license type has its branch code validated. Every other type keeps
                // CodSucu unchecked, including the default "00000".
                if (TipoLicencia == PayloadReader.ReadInt(2960))
                {
                    if (TextChecks.IsFalse(ValidateText(CodSucu, StringResources.ReadString(1753), PayloadReader.ReadInt(2964), StringResources.ReadString(14971))))
                    {
                        return;
                    }
                    BranchCode = CodSucu;
                }

                // The case is picked by the offset from a base number. If the base is B, then
                // TipoLicencia B gives case 0, B+1 gives case 1 and B+2 gives case 2. Any other
                // value, including ones below B, falls to default.
                switch (TipoLicencia - PayloadReader.ReadInt(2968))
                {
                    case 0:

                        LicenseKey = Licencia;

                        if (DebugLogEnabled == true)
                            Logger.AppendLine(logSource, StringResources.ReadString(12620) + LicenseKey, PayloadReader.ReadInt(2972) != 0, "", StringResources.ReadString(23));

                        // Only the empty string is rejected here. A null Licencia is not equal to
                        // "" and goes on to ValidateLicense as a null LicenseKey.
                        if (LicenseKey == "")
                        {
                            SetError(PayloadReader.ReadInt(2976), StringResources.ReadString(15044), PayloadReader.ReadInt(2980) != 0, "");
                            // HasError is set after SetError and the method returns at once, so
                            // ValidateLicense does not run for an empty key.
                            HasError = PayloadReader.ReadInt(2984) != 0;
                            return;
                        }

                        LastLicenseKey = LicenseKey;
                        LicenseStatus = PayloadReader.ReadInt(2988);
                        LastBranchCode = BranchCode;

                        if (DebugLogEnabled == true)
                            Logger.AppendLine(logSource, StringResources.ReadString(15178) + LastBranchCode, PayloadReader.ReadInt(2992) != 0, "", StringResources.ReadString(23));

                        break;

                    case 1:

                        if (TextChecks.IsFalse(ValidateText(Licencia, StringResources.ReadString(15199), PayloadReader.ReadInt(2996), StringResources.ReadString(765) + Licencia + StringResources.ReadString(860))))
                        {
                            return;
                        }

                        // In this case the stored key is not the raw input. The input is wrapped
                        // between two fixed strings, and the wrapped value is what LastLicenseKey,
                        // PendingLicense and ValidateLicense receive.
                        LicenseKey = StringResources.ReadString(929) + Licencia + StringResources.ReadString(932);

                        Licencia = StringResources.ReadString(929) + Licencia + StringResources.ReadString(932);

                        LastLicenseKey = LicenseKey;

                        LicenseStatus = PayloadReader.ReadInt(3000);

                        // AppName is set to a fixed value only in this case. The other cases leave
                        // it as it was.
                        AppName = StringResources.ReadString(15290);

                        LastBranchCode = BranchCode;

                        if (DebugLogEnabled == true)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(12620) + LicenseKey, PayloadReader.ReadInt(3004) != 0, "", StringResources.ReadString(23));
                            // BranchName is not set anywhere in this method, so the log line shows
                            // whatever value that field already held.
                            Logger.AppendLine(logSource, StringResources.ReadString(15178) + LastBranchCode + StringResources.ReadString(9404) + BranchName, PayloadReader.ReadInt(3008) != 0, "", StringResources.ReadString(23));
                        }

                        break;

                    case 2:

                        // This case requires prefApp and stores it in AppPrefix. Licencia is taken
                        // as given, with no empty check unlike case 0.
                        if (TextChecks.IsFalse(ValidateText(prefApp, StringResources.ReadString(15333), PayloadReader.ReadInt(3012), StringResources.ReadString(1182))))
                        {
                            return;
                        }

                        AppPrefix = prefApp;
                        LicenseKey = Licencia;
                        LastBranchCode = BranchCode;
                        LicenseStatus = PayloadReader.ReadInt(3016);

                        break;

                    default:

                        // An unknown type adds an error without returning. ErrorCount then blocks
                        // ValidateLicense below.
                        SetError(PayloadReader.ReadInt(3020), StringResources.ReadString(15881), PayloadReader.ReadInt(3024) != 0, "");
                        break;
                }

                // ValidateLicense runs only when no error was recorded on any path, and
                // PendingLicense is set just before it.
                if (ErrorCount == 0)
                {
                    PendingLicense = LicenseKey;
                    ValidateLicense(TipoLicencia, IdApp, PayloadReader.ReadInt(3028) != 0);
                }

            }
            catch (Exception ex)
            {
                // Every exception from validation or from ValidateLicense is turned into an error
                // entry that holds the context text and ex.Message, and HasError is set. Nothing
                // is rethrown, so callers never see the exception itself.
                string P_CONTEXT = StringResources.ReadString(16200);
                SetError(PayloadReader.ReadInt(3032), StringResources.ReadString(16200), PayloadReader.ReadInt(3036) != 0, P_CONTEXT + StringResources.ReadString(11646) + ex.Message);
                HasError = PayloadReader.ReadInt(3040) != 0;
            }
        }

        /// <summary>
        /// Does its work only when IsSimplitEnabled is true, and otherwise records an error. On
        /// success, SimplitData is replaced with the service data. On any failure, SimplitData
        /// keeps its earlier value. Unlike Get_SimplitStoreV2, this method does not catch
        /// exceptions, so a failure inside ApiClient or a null response reaches the caller.
        /// </summary>
        public void Get_SimplitStore()
        {
            if (IsSimplitEnabled == true)
            {
                SetError(PayloadReader.ReadInt(3044), string.Empty, PayloadReader.ReadInt(3048) != 0, "");
                TSimplitStore_DTO ConsultParam = new TSimplitStore_DTO();

                using (ApiClient objSimpli_BLL = new ApiClient())
                {
                    // The key sent in the URL is StoreCode passed through
                    // StringTransforms.EncodeString and then Base64-encoded. The request URL is
                    // ServiceUrl, then a fixed path, then this key.
                    String FrendlyLicense = Base64Codec.ToBase64(StringTransforms.EncodeString(StoreCode));
                    objSimpli_BLL.Format = (ContentType)PayloadReader.ReadInt(3052);
                    objSimpli_BLL.CustomHeader = AccessToken;

                    TClassGeneric_DTO<TInfoEstatus_DTO, TSimplitStore_DTO> InfoGeneral_Res = objSimpli_BLL.GetItem<TInfoEstatus_DTO, TSimplitStore_DTO>(ServiceUrl +
                        StringResources.ReadString(16273) + FrendlyLicense, PayloadReader.ReadInt(3056) != 0, PayloadReader.ReadInt(3060) != 0);

                    // There are two failure levels. IsFailed covers the transport call, and its
                    // ErrorMessage becomes the error text. Info.Error covers a reply that arrived,
                    // where any nonzero value records a fixed message.
                    if (objSimpli_BLL.IsFailed == false)
                    {
                        if (InfoGeneral_Res.Info.Error == 0)
                        {
                            ConsultParam = InfoGeneral_Res.Data;
                            SimplitData = ConsultParam.Data;
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(3064), StringResources.ReadString(16330), PayloadReader.ReadInt(3068) != 0, "");
                        }
                    }
                    else
                    {
                        SetError(PayloadReader.ReadInt(3072), objSimpli_BLL.ErrorMessage, PayloadReader.ReadInt(3076) != 0, "");
                    }
                    objSimpli_BLL.Dispose();
                }
            }
            else
            {
                SetError(PayloadReader.ReadInt(3080), StringResources.ReadString(16419), PayloadReader.ReadInt(3084) != 0, "");
                return;
            }
        }

        /// <summary>
        /// Works like Get_SimplitStore with three differences. The key also carries AppId, the base
        /// URL is ServiceUrlV2 with a different path, and the URL and each outcome are written to
        /// the debug log. Any exception is caught and recorded with a fixed message.
        /// </summary>
        public void Get_SimplitStoreV2()
        {
            try
            {                
                if (IsSimplitEnabled == true)
                {
                    SetError(PayloadReader.ReadInt(3088), string.Empty, PayloadReader.ReadInt(3092) != 0, "");
                    TSimplitStore_DTO ConsultParam = new TSimplitStore_DTO();

                    using (ApiClient objSimpli_BLL = new ApiClient())
                    { 
                        // The key is StoreCode, a fixed separator and AppId joined, then encoded
                        // and Base64-encoded. AppId is set by VerificarLicenciaOffline, so calling
                        // this first sends whatever AppId already holds.
                        string FrendlyLicense = Base64Codec.ToBase64(StringTransforms.EncodeString(StoreCode + StringResources.ReadString(12432) + AppId));
                        objSimpli_BLL.Format = (ContentType)PayloadReader.ReadInt(3096);
                        objSimpli_BLL.CustomHeader = AccessToken;

                        string PAT_URI_SERVICE_APILIC2 = ServiceUrlV2 + StringResources.ReadString(16454) + FrendlyLicense;

                        if (DebugLogEnabled == true)
                            Logger.AppendLine(logSource, StringResources.ReadString(16515) + Convert.ToString(PAT_URI_SERVICE_APILIC2), PayloadReader.ReadInt(3100) != 0, "", StringResources.ReadString(23));

                        TClassGeneric_DTO<TInfoEstatus_DTO, TSimplitStore_DTO> InfoGeneral_Res = objSimpli_BLL.GetItem<TInfoEstatus_DTO, TSimplitStore_DTO>(
                            PAT_URI_SERVICE_APILIC2, PayloadReader.ReadInt(3104) != 0, PayloadReader.ReadInt(3108) != 0);

                        // This log line and the two below record IsFailed, Info.Error and
                        // Info.Mensaje before any branching. A failed lookup can then be traced in
                        // the debug log even though only the error code reaches the caller.
                        if (DebugLogEnabled == true)
                            Logger.AppendLine(logSource, StringResources.ReadString(16552) + Convert.ToString(objSimpli_BLL.IsFailed), PayloadReader.ReadInt(3112) != 0, "", StringResources.ReadString(23));

                        if (objSimpli_BLL.IsFailed == false)
                        {
                            if (DebugLogEnabled == true)
                            {
                                Logger.AppendLine(logSource, StringResources.ReadString(16587) + Convert.ToString(InfoGeneral_Res.Info.Error), PayloadReader.ReadInt(3116) != 0, "", StringResources.ReadString(23));
                                Logger.AppendLine(logSource, StringResources.ReadString(16628) + Convert.ToString(InfoGeneral_Res.Info.Mensaje), PayloadReader.ReadInt(3120) != 0, "", StringResources.ReadString(23));
                            }

                            if(InfoGeneral_Res.Info.Error == 0)
                            {
                                ConsultParam = InfoGeneral_Res.Data;
                                SimplitData = ConsultParam.Data;
                            }
                            else
                            {
                                SetError(PayloadReader.ReadInt(3124), StringResources.ReadString(16330), PayloadReader.ReadInt(3128) != 0, "");
                            }
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(3132), objSimpli_BLL.ErrorMessage, PayloadReader.ReadInt(3136) != 0, "");
                        }
                        objSimpli_BLL.Dispose();
                    }                    
                }
                else
                {
                    SetError(PayloadReader.ReadInt(3140), StringResources.ReadString(16419), PayloadReader.ReadInt(3144) != 0, "");
                    return;
                }
            }
            catch (Exception)
            {
                // The exception's message is dropped here, and only a fixed error text is
                // recorded. This differs from the catch blocks in the other methods, which append
                // ex.Message.
                SetError(PayloadReader.ReadInt(3148), StringResources.ReadString(16673), PayloadReader.ReadInt(3152) != 0, "");                
            }
        }

        /// <summary>
        /// Returns a single value read from the database for codUser, or "" when the service is
        /// disabled, the query fails or an exception occurs. The caller must check the error state
        /// to tell a real empty value from a failure.
        /// </summary>
        public string Get_User(string codUser)
        {
            String result = "";

            if (IsServiceEnabled == true)
            {
                try
                {
                    SetError(PayloadReader.ReadInt(3156), string.Empty, PayloadReader.ReadInt(3160) != 0, "");
                    // Any exception from ValidateContact, the query or the cell read below goes to
                    // the catch, so result stays "".
                    ValidateContact(codUser);
                    // The query text comes from BuildUserQuery, and the connection details come
                    // from the ScriptName and Database fields. ExecScript.IsOk is read right after
                    // this call to decide whether dseData can be used.
                    DataSet dseData = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                        BuildUserQuery(codUser), PayloadReader.ReadInt(3164) != 0, PayloadReader.ReadInt(3168) != 0);


                    if (ExecScript.IsOk == true)
                    {
                        // The table, row and column positions all come from stored numbers. If the
                        // result has fewer tables, rows or columns than those positions need, the
                        // access throws, and the catch records the error.
                        result = dseData.Tables[PayloadReader.ReadInt(3172)].Rows[PayloadReader.ReadInt(3176)][PayloadReader.ReadInt(3180)].ToString();
                    }
                    else
                    {
                        SetError(PayloadReader.ReadInt(3184), StringResources.ReadString(16750), PayloadReader.ReadInt(3188) != 0, "");
                    }

                }
                catch (Exception ex)
                {
                    string P_CONTEXT = StringResources.ReadString(16841);
                    SetError(PayloadReader.ReadInt(3192), StringResources.ReadString(16841), PayloadReader.ReadInt(3196) != 0, P_CONTEXT + StringResources.ReadString(11646) + ex.Message);
                }
            }
            else
            {
                SetError(PayloadReader.ReadInt(3200), StringResources.ReadString(16419), PayloadReader.ReadInt(3204) != 0, "");
            }

            return result;
        }

        /// <summary>
        /// Returns the result of VerifyLicenseResponse for the given user and password. When the
        /// service is disabled or an exception occurs, it returns the starting value read on the
        /// first line instead, so a false result may come from either a failed check or a failure.
        /// </summary>
        public bool Get_IsValidUser(string codUser, string password)
        {
            bool result = PayloadReader.ReadInt(3208) != 0;

            if (IsServiceEnabled == true)
            {
                try
                {
                    SetError(PayloadReader.ReadInt(3212), string.Empty, PayloadReader.ReadInt(3216) != 0, "");
                    ValidateContact(codUser);
                    // Both inputs go through their own checks before the response check. An
                    // exception from either one skips VerifyLicenseResponse and leaves result at
                    // its starting value.
                    ValidateAddress(password);

                    result = VerifyLicenseResponse(codUser, password);

                }
                catch (Exception ex)
                {
                    string P_CONTEXT = StringResources.ReadString(16918);
                    SetError(PayloadReader.ReadInt(3220), StringResources.ReadString(16918), PayloadReader.ReadInt(3224) != 0, P_CONTEXT + StringResources.ReadString(11646) + ex.Message);
                }
            }
            else
            {
                SetError(PayloadReader.ReadInt(3228), StringResources.ReadString(16419), PayloadReader.ReadInt(3232) != 0, "");
            }

            return result;
        }

        /// <summary>
        /// Builds the query text from four fixed pieces, with codUser placed inside the third
        /// piece. A null codUser becomes empty. Each single quote is doubled, so an input such as
        /// a'b becomes a''b and stays one literal inside a quoted SQL string.
        /// </summary>
        private string BuildUserQuery(string codUser)
        {
            String result = string.Empty;

            result = result + StringResources.ReadString(16993);
            result = result + StringResources.ReadString(17040);
            result = result + StringResources.ReadString(17075) + (codUser ?? "").Replace("'", "''") + StringResources.ReadString(6630);
            result = result + StringResources.ReadString(17110);

            return result;
        }
                   
    }
}
