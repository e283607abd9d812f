/*
 * Sets up and records the license state for one application run. VerificarLicencia first resets
 * the error and offline flags and checks the application id, name and version. It then branches on
 * the license type to fill the key, branch and company fields of this partial class. If a required
 * value fails validation or a database read fails, it returns early. When ErrorCount is zero after
 * the branch, it writes two commands through ExecScript, stores the key as PendingLicense, may run
 * a connection-gated check, and finally calls ValidateLicense. Any exception thrown on the way is
 * caught and turned into error state.
 */
using System;
using System.Data;
using App.Data;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// Results go into fields, not a return value. TipoLicencia picks the branch. Licencia is
        /// read only by the second license type. prefApp is read only by the third. IdEmpresa and
        /// RazonSocial are read by the third and fourth, and Token only by the fourth.
        /// </summary>
        public void VerificarLicencia(int TipoLicencia, string IdApp, string NombreApp, string Vers, string prefApp = "", string Licencia = "", bool ForceCheck = false, string IdEmpresa = "", string RazonSocial = "", string CodSucu = "00000", string Token = "")
        {
            // Error, offline and error flags are set from stored values at the start of each call,
            // so values left by an earlier call are overwritten before any check can return early.
            SetError(PayloadReader.ReadInt(2624), "", PayloadReader.ReadInt(2628) != 0, "");
            AllowOffline = PayloadReader.ReadInt(2632) != 0;
            HasError = PayloadReader.ReadInt(2636) != 0;
            // These three are stored before any validation, so even an early return leaves
            // ForceValidation, BranchCode and LicenseType matching this call.
            ForceValidation = ForceCheck;
            BranchCode = CodSucu;
            LicenseType = TipoLicencia;

            if (DebugLogEnabled)
            {
                Logger.AppendLine(logSource, StringResources.ReadString(14705), PayloadReader.ReadInt(2640) != 0, "", StringResources.ReadString(23));
            }

            try
            {
                // When ValidateText's result counts as false, the method returns at once. AppId is
                // assigned only after its check passes, so a failed check leaves the previous
                // AppId in place.
                if (TextChecks.IsFalse(ValidateText(IdApp, StringResources.ReadString(14752), PayloadReader.ReadInt(2644), "")))
                {
                    return;
                }
                AppId = IdApp;

                if (TextChecks.IsFalse(ValidateText(NombreApp, StringResources.ReadString(14819), PayloadReader.ReadInt(2648), "")))
                {
                    return;
                }
                // AppName is stored upper-cased here, but the second license type later replaces
                // it with a fixed value.
                AppName = NombreApp.ToUpper();

                if (TextChecks.IsFalse(ValidateText(Vers, StringResources.ReadString(14894), PayloadReader.ReadInt(2652), "")))
                {
                    return;
                }
                AppVersion = Vers;

                // Only one license type has its branch code validated. All other types accept
                // CodSucu as given and record it as LastBranchCode straight away.
                if (TipoLicencia == PayloadReader.ReadInt(2656))
                {
                    if (TextChecks.IsFalse(ValidateText(CodSucu, StringResources.ReadString(1753), PayloadReader.ReadInt(2660), StringResources.ReadString(14971))))
                    {
                        return;
                    }
                    BranchCode = CodSucu;
                }
                else
                {
                    BranchCode = CodSucu;
                    LastBranchCode = BranchCode;
                }

                // Subtracting a base value maps four consecutive license types to cases 0 to 3.
                // Any other type falls through to default.
                switch (TipoLicencia - PayloadReader.ReadInt(2664))
                {
                    case 0:

                        // LicenseKey is read right after ValidateLicense2. An empty key is treated
                        // as an error and ends the call with HasError set.
                        ValidateLicense2();
                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(12620) + LicenseKey, PayloadReader.ReadInt(2668) != 0, "", StringResources.ReadString(23));
                        }

                        if (LicenseKey == "")
                        {
                            SetError(PayloadReader.ReadInt(2672), StringResources.ReadString(15044), PayloadReader.ReadInt(2676) != 0, "");
                            HasError = PayloadReader.ReadInt(2680) != 0;
                            return;
                        }

                        LastLicenseKey = LicenseKey;
                        LicenseStatus = PayloadReader.ReadInt(2684);

                        // The first query is used only for its row count. If that count is above
                        // the threshold, the branch name is fetched with a second query built by
                        // BuildBranchHeader. Otherwise a fixed branch name is used.
                        if (ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, GetLogFileName(), PayloadReader.ReadInt(2688) != 0, PayloadReader.ReadInt(2692) != 0).Tables[PayloadReader.ReadInt(2696)].Rows.Count > PayloadReader.ReadInt(2700))
                        {
                            DataSet branchData = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildBranchHeader(), PayloadReader.ReadInt(2704) != 0, PayloadReader.ReadInt(2708) != 0);
                            if (ExecScript.IsOk)
                            {
                                // This reads one fixed cell. If the table has fewer rows, indexing
                                // throws, and the catch block at the end handles it.
                                BranchName = branchData.Tables[PayloadReader.ReadInt(2712)].Rows[PayloadReader.ReadInt(2716)][PayloadReader.ReadInt(2720)].ToString();
                                LastBranchCode = BranchCode;
                            }
                            else
                            {
                                SetError(PayloadReader.ReadInt(2724), StringResources.ReadString(15111) + BranchCode + StringResources.ReadString(15138), PayloadReader.ReadInt(2728) != 0, "");
                                return;
                            }
                        }
                        else
                        {
                            BranchName = StringResources.ReadString(15159);
                            LastBranchCode = BranchCode;
                        }

                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(15178) + LastBranchCode + StringResources.ReadString(9404) + BranchName, PayloadReader.ReadInt(2732) != 0, "", StringResources.ReadString(23));
                        }

                        break;

                    case 1:

                        // The caller-supplied license text is required for this type. The extra
                        // text passed to ValidateText wraps the given value.
                        if (TextChecks.IsFalse(ValidateText(Licencia, StringResources.ReadString(15199), PayloadReader.ReadInt(2736), StringResources.ReadString(765) + Licencia + StringResources.ReadString(860))))
                        {
                            return;
                        }

                        // The stored key is the caller's license text between a fixed prefix and
                        // suffix.
                        LicenseKey = StringResources.ReadString(929) + Licencia + StringResources.ReadString(932);
                        Licencia = StringResources.ReadString(929) + Licencia + StringResources.ReadString(932);
                        LastLicenseKey = LicenseKey;
                        LicenseStatus = PayloadReader.ReadInt(2740);
                        AppName = StringResources.ReadString(15290);
                        // BranchName is not set in this case, so the log line below shows whatever
                        // it held before.
                        LastBranchCode = BranchCode;

                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(12620) + LicenseKey, PayloadReader.ReadInt(2744) != 0, "", StringResources.ReadString(23));
                            Logger.AppendLine(logSource, StringResources.ReadString(15178) + LastBranchCode + StringResources.ReadString(9404) + BranchName, PayloadReader.ReadInt(2748) != 0, "", StringResources.ReadString(23));
                        }

                        break;

                    case 2:

                        // BranchName takes CompanyName as it stands before CompanyName is
                        // reassigned below from RazonSocial.
                        BranchCode = CodSucu;
                        LastBranchCode = BranchCode;
                        BranchName = CompanyName;

                        if (TextChecks.IsFalse(ValidateText(prefApp, StringResources.ReadString(15333), PayloadReader.ReadInt(2752), StringResources.ReadString(1182))))
                        {
                            return;
                        }
                        AppPrefix = prefApp;

                        if (TextChecks.IsFalse(ValidateText(IdEmpresa, StringResources.ReadString(15410), PayloadReader.ReadInt(2756), "")))
                        {
                            return;
                        }
                        CompanyId = IdEmpresa.ToUpper();

                        if (TextChecks.IsFalse(ValidateText(RazonSocial, StringResources.ReadString(15489), PayloadReader.ReadInt(2760), "")))
                        {
                            return;
                        }
                        CompanyName = RazonSocial.ToUpper();
                        LicenseStatus = PayloadReader.ReadInt(2764);

                        // A separate ScriptExecutor instance is used here, and its own IsOk is
                        // checked rather than ExecScript's.
                        ScriptExecutor executor = new ScriptExecutor();
                        LicenseRecord record = executor.ExecuteScript2(ScriptName, DatabaseName, DatabaseUser, DatabasePassword);
                        if (executor.IsOk)
                        {
                            DatabaseGuid = record.GuId;
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(2768), StringResources.ReadString(15574), PayloadReader.ReadInt(2772) != 0, "");
                            return;
                        }

                        // The install key comes from a single fixed cell of the product query. An
                        // empty result throws into the catch block.
                        DataSet productData = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, GetProductName(), PayloadReader.ReadInt(2776) != 0, PayloadReader.ReadInt(2780) != 0);
                        if (ExecScript.IsOk)
                        {
                            InstallKey = productData.Tables[PayloadReader.ReadInt(2784)].Rows[PayloadReader.ReadInt(2788)][PayloadReader.ReadInt(2792)].ToString();
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(2796), StringResources.ReadString(15657), PayloadReader.ReadInt(2800) != 0, "");
                            return;
                        }

                        // The hash is computed from the raw IdEmpresa and RazonSocial, not the
                        // upper-cased copies stored above, so the caller's casing affects the key.
                        LicenseKey = StringResources.ReadString(15732) + ComputeLicenseHash(IdEmpresa, RazonSocial);
                        LastLicenseKey = LicenseKey;

                        break;

                    case 3:

                        // This repeats the company checks of the previous case without the prefix
                        // check, and then also requires a token.
                        if (TextChecks.IsFalse(ValidateText(IdEmpresa, StringResources.ReadString(15410), PayloadReader.ReadInt(2804), "")))
                        {
                            return;
                        }
                        CompanyId = IdEmpresa.ToUpper();

                        if (TextChecks.IsFalse(ValidateText(RazonSocial, StringResources.ReadString(15489), PayloadReader.ReadInt(2808), "")))
                        {
                            return;
                        }
                        CompanyName = RazonSocial.ToUpper();

                        if (TextChecks.IsFalse(ValidateText(Token, StringResources.ReadString(15741), PayloadReader.ReadInt(2812), "")))
                        {
                            return;
                        }

                        // The != operator on strings compares ordinally, so the token must match
                        // the expected text exactly, including case.
                        if (Token != StringResources.ReadString(15784))
                        {
                            SetError(PayloadReader.ReadInt(2816), StringResources.ReadString(15813), PayloadReader.ReadInt(2820) != 0, "");
                            return;
                        }

                        // Every caller that passes the token check gets the same fixed key.
                        LicenseKey = StringResources.ReadString(15842);
                        LastLicenseKey = LicenseKey;

                        // This is the same branch lookup as the first case, but here it always
                        // runs, with no row-count test first.
                        DataSet tokenBranchData = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildBranchHeader(), PayloadReader.ReadInt(2824) != 0, PayloadReader.ReadInt(2828) != 0);
                        if (ExecScript.IsOk)
                        {
                            BranchName = tokenBranchData.Tables[PayloadReader.ReadInt(2832)].Rows[PayloadReader.ReadInt(2836)][PayloadReader.ReadInt(2840)].ToString();
                            LastBranchCode = BranchCode;
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(2844), StringResources.ReadString(15111) + BranchCode + StringResources.ReadString(15138), PayloadReader.ReadInt(2848) != 0, "");
                            return;
                        }

                        break;

                    default:
                        // The default case uses break rather than return, so control still reaches
                        // the ErrorCount checks below, which decide whether anything more runs.
                        SetError(PayloadReader.ReadInt(2852), StringResources.ReadString(15881), PayloadReader.ReadInt(2856) != 0, "");
                        break;
                }

                if (ErrorCount == 0)
                {
                    // Both commands run before IsOk is checked, so the check reflects ExecScript's
                    // state after the second command.
                    int signatureRows = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildSignature(), PayloadReader.ReadInt(2860) != 0);
                    int summaryRows = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildSummary(), PayloadReader.ReadInt(2864) != 0);

                    if (!ExecScript.IsOk)
                    {
                        SetError(PayloadReader.ReadInt(2868), StringResources.ReadString(15936) + AppName, PayloadReader.ReadInt(2872) != 0, "");
                        HasError = PayloadReader.ReadInt(2876) != 0;
                        return;
                    }

                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(16033), PayloadReader.ReadInt(2880) != 0, "", StringResources.ReadString(23));
                    }

                    // PendingLicense is set only after both writes report success.
                    PendingLicense = LicenseKey;

                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(16106) + Convert.ToString(ForceCheck), PayloadReader.ReadInt(2884) != 0, "", StringResources.ReadString(23));
                    }

                    if (ForceCheck)
                    {
                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(16133), PayloadReader.ReadInt(2888) != 0, "", StringResources.ReadString(23));
                        }

                        // isSuspended is true when CheckConnection's result, taken as 0 or 1,
                        // equals the stored value. RunLicenseCheck runs only when it is false, and
                        // only when ForceCheck was passed.
                        isSuspended = (CheckConnection() ? 1 : 0) == PayloadReader.ReadInt(2892);

                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(12587) + Convert.ToString(isSuspended), PayloadReader.ReadInt(2896) != 0, "", StringResources.ReadString(23));
                        }

                        if (!isSuspended)
                        {
                            RunLicenseCheck(PayloadReader.ReadInt(2900) != 0, PayloadReader.ReadInt(2904) != 0, PayloadReader.ReadInt(2908) != 0);
                        }
                    }
                }

                // ErrorCount is checked again so that ValidateLicense runs only if it is still
                // zero after the forced check above.
                if (ErrorCount == 0)
                {
                    ValidateLicense(TipoLicencia, IdApp, PayloadReader.ReadInt(2912) != 0);
                }
            }
            catch (Exception ex)
            {
                // The same resource text is used both as the error message and as the start of the
                // detail, which also carries the exception message. This block handles exceptions
                // from every step above, including missing table rows.
                string errorMessage = StringResources.ReadString(16200);
                SetError(PayloadReader.ReadInt(2916), StringResources.ReadString(16200), PayloadReader.ReadInt(2920) != 0, errorMessage + StringResources.ReadString(11646) + ex.Message);
                HasError = PayloadReader.ReadInt(2924) != 0;
            }
        }
    }
}
