/*
 * Checks incoming licence field values, stores them on the TaLicense instance, and builds fixed
 * text blocks plus a summary from the stored fields. Each setter rejects null or empty input by
 * calling SetError with a code, a flag and a message, then returns without touching its field.
 * Codes and flags come from PayloadReader.ReadInt at fixed offsets, and messages from
 * StringResources.ReadString. A few setters also require an exact length, also read from
 * PayloadReader. BuildSummary reads fields these setters assign, so it reflects whatever values
 * they hold when it runs.
 */
using System;
using App.Data;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// Returns the input unchanged when it passes, otherwise an empty string after SetError, so
        /// callers cannot tell an empty input from a rejected one by the result alone.
        /// </summary>
        private string ValidateText(string svcXXX, string svcValorAsignar = "", int numCaracteres = 0, string msjError = "")
        {
            string rValor = "";
            if (String.IsNullOrEmpty(svcXXX))
            {
                // On empty input the message passed to SetError is svcValorAsignar, not msjError.
                SetError(PayloadReader.ReadInt(80), svcValorAsignar, PayloadReader.ReadInt(84) != 0, "");
                return rValor;
            }

            // The length check runs only when numCaracteres exceeds the int at offset 88. With
            // numCaracteres left at its default of 0, the check runs only if that stored int is
            // below zero.
            if (numCaracteres > PayloadReader.ReadInt(88))
            {
                // Only an exact match passes. With numCaracteres 10, both a 9-character and an
                // 11-character input are rejected with msjError.
                if (svcXXX.Length != numCaracteres)
                {
                    SetError(PayloadReader.ReadInt(92), msjError, PayloadReader.ReadInt(96) != 0, "");
                    return rValor;
                }
            }

            rValor = svcXXX;
            return rValor;
        }

        internal void SetIdentifier(string vcAccessToken)
        {
            if (String.IsNullOrEmpty(vcAccessToken))
            {
                SetError(PayloadReader.ReadInt(100), StringResources.ReadString(400), PayloadReader.ReadInt(104) != 0, "");
                // Unlike the other setters, this path also assigns HasError from the int at offset
                // 108 after SetError returns.
                HasError = PayloadReader.ReadInt(108) != 0;
                return;
            }

            AccessToken = vcAccessToken;
        }

        internal void SetHolderName(string vcPartnerCode)
        {
            if (String.IsNullOrEmpty(vcPartnerCode))
            {
                SetError(PayloadReader.ReadInt(112), StringResources.ReadString(447), PayloadReader.ReadInt(116) != 0, "");
                return;
            }

            PartnerCode = vcPartnerCode;
        }

        internal void SetProduct(string vcAppId)
        {
            if (String.IsNullOrEmpty(vcAppId))
            {
                SetError(PayloadReader.ReadInt(120), StringResources.ReadString(532), PayloadReader.ReadInt(124) != 0, "");
                return;
            }

            AppId = vcAppId;
        }

        internal void SetCode(string vcAppName)
        {
            if (String.IsNullOrEmpty(vcAppName))
            {
                SetError(PayloadReader.ReadInt(128), StringResources.ReadString(599), PayloadReader.ReadInt(132) != 0, "");
                return;
            }
            // ToUpper() uses the current culture, so the stored AppName can differ between
            // machines with different culture settings, for example around the Turkish dotted i.
            AppName = vcAppName.ToUpper();
        }

        internal void SetSerial(string vcLicenseKey)
        {
            if (String.IsNullOrEmpty(vcLicenseKey))
            {
                SetError(PayloadReader.ReadInt(136), StringResources.ReadString(674), PayloadReader.ReadInt(140) != 0, "");
                return;
            }

            // The key must have exactly the length stored at offset 144. Empty input was already
            // handled above, so this branch sees only non-empty keys.
            if (vcLicenseKey.Length != PayloadReader.ReadInt(144))
            {
                // The error message embeds the rejected key between two resource strings.
                SetError(PayloadReader.ReadInt(148), StringResources.ReadString(765) + vcLicenseKey + StringResources.ReadString(860), PayloadReader.ReadInt(152) != 0, "");
                return;
            }
            // The stored LicenseKey wraps the validated input in two resource strings, so it is
            // longer than the input by their combined length.
            LicenseKey = StringResources.ReadString(929) + vcLicenseKey + StringResources.ReadString(932);
        }

        internal void SetVersion(string vcCompanyId)
        {
            if (String.IsNullOrEmpty(vcCompanyId))
            {
                SetError(PayloadReader.ReadInt(156), StringResources.ReadString(949), PayloadReader.ReadInt(160) != 0, "");
                return;
            }

            CompanyId = vcCompanyId;
        }

        internal void SetOwner(string vcCompanyName)
        {
            if (String.IsNullOrEmpty(vcCompanyName))
            {
                SetError(PayloadReader.ReadInt(164), StringResources.ReadString(1014), PayloadReader.ReadInt(168) != 0, "");
                return;
            }

            CompanyName = vcCompanyName;
        }

        internal void SetKey(string vcAppPrefix)
        {
            if (String.IsNullOrEmpty(vcAppPrefix))
            {
                SetError(PayloadReader.ReadInt(172), StringResources.ReadString(1099), PayloadReader.ReadInt(176) != 0, "");
                return;
            }

            // As in SetSerial, an exact length is required, here read from offset 180. A wrong
            // length leaves AppPrefix unchanged.
            if (vcAppPrefix.Length != PayloadReader.ReadInt(180))
            {
                SetError(PayloadReader.ReadInt(184), StringResources.ReadString(1182), PayloadReader.ReadInt(188) != 0, "");
                return;
            }
            AppPrefix = vcAppPrefix;
        }

        internal void SetRegion(string vcAppVersion)
        {
            if (String.IsNullOrEmpty(vcAppVersion))
            {
                SetError(PayloadReader.ReadInt(192), StringResources.ReadString(1259), PayloadReader.ReadInt(196) != 0, "");
                return;
            }

            AppVersion = vcAppVersion;
        }

        internal void SetActivation(string vcConfigPath)
        {
            if (String.IsNullOrEmpty(vcConfigPath))
            {
                SetError(PayloadReader.ReadInt(200), StringResources.ReadString(1340), PayloadReader.ReadInt(204) != 0, "");
                return;
            }

            // The required length comes from offset 208. A mismatched value is reported and
            // ConfigPath keeps its previous value.
            if (vcConfigPath.Length != PayloadReader.ReadInt(208))
            {
                SetError(PayloadReader.ReadInt(212), StringResources.ReadString(1500), PayloadReader.ReadInt(216) != 0, "");
                return;
            }
            ConfigPath = vcConfigPath;
        }

        /// <summary>
        /// This method and the two after it only report an empty value through SetError. A
        /// non-empty value is not stored anywhere.
        /// </summary>
        internal void ValidateContact(string vcContact)
        {
            if (String.IsNullOrEmpty(vcContact))
            {
                SetError(PayloadReader.ReadInt(220), StringResources.ReadString(1625), PayloadReader.ReadInt(224) != 0, "");
                return;
            }
        }

        internal void ValidateAddress(string vcAddress)
        {
            if (String.IsNullOrEmpty(vcAddress))
            {
                SetError(PayloadReader.ReadInt(228), StringResources.ReadString(1692), PayloadReader.ReadInt(232) != 0, "");
                return;
            }
        }

        internal void ValidateExpiry(string vcExpiry)
        {
            if (String.IsNullOrEmpty(vcExpiry))
            {
                SetError(PayloadReader.ReadInt(236), StringResources.ReadString(1753), PayloadReader.ReadInt(240) != 0, "");
                return;
            }
        }

        private string BuildHeaderText()
        {
            // The result is the resource strings joined in the order listed, so reordering the
            // terms changes the output. Its last piece, 3104, also ends BuildSummary.
            return StringResources.ReadString(1802) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(1914) +
                   StringResources.ReadString(1973) +
                   StringResources.ReadString(1984) +
                   StringResources.ReadString(2087) +
                   StringResources.ReadString(2190) +
                   StringResources.ReadString(2293) +
                   StringResources.ReadString(2396) +
                   StringResources.ReadString(2499) +
                   StringResources.ReadString(2602) +
                   StringResources.ReadString(2705) +
                   StringResources.ReadString(2808) +
                   StringResources.ReadString(2903) +
                   StringResources.ReadString(2998) +
                   StringResources.ReadString(3093) +
                   StringResources.ReadString(3104);
        }

        private string BuildFooterText()
        {
            // The pieces form six groups with the pattern piece, 1897, piece, 3478. Adding a group
            // means keeping that separator pair.
            return StringResources.ReadString(3111) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(3365) +
                   StringResources.ReadString(3478) +
                   StringResources.ReadString(3491) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(3743) +
                   StringResources.ReadString(3478) +
                   StringResources.ReadString(3860) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(4108) +
                   StringResources.ReadString(3478) +
                   StringResources.ReadString(4221) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(4479) +
                   StringResources.ReadString(3478) +
                   StringResources.ReadString(4590) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(4848) +
                   StringResources.ReadString(3478) +
                   StringResources.ReadString(4959) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(5217) +
                   StringResources.ReadString(3478);
        }

        private string BuildTrailerText()
        {
            // Two groups with the same pattern as the footer, using 5563 as the closing separator
            // in place of 3478.
            return StringResources.ReadString(5332) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(5433) +
                   StringResources.ReadString(5563) +
                   StringResources.ReadString(5574) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(5681) +
                   StringResources.ReadString(5563);
        }

        private string BuildSummary()
        {
            // The array length comes from offset 244, and each index below from its own offset. An
            // index at or beyond the length throws IndexOutOfRangeException. A slot left
            // unassigned stays null, and String.Concat treats null as empty.
            string[] parts = new string[PayloadReader.ReadInt(244)];
            parts[PayloadReader.ReadInt(248)] = StringResources.ReadString(5817);
            parts[PayloadReader.ReadInt(252)] = AppId;
            parts[PayloadReader.ReadInt(256)] = StringResources.ReadString(5951);
            parts[PayloadReader.ReadInt(260)] = LastLicenseKey;
            parts[PayloadReader.ReadInt(264)] = StringResources.ReadString(5992);
            parts[PayloadReader.ReadInt(268)] = LastBranchCode;
            parts[PayloadReader.ReadInt(272)] = StringResources.ReadString(6059);

            // Most field values are inserted between the 6637 and 6660 strings. RazonSocial
            // instead has Replace applied and is closed by 6059. A null AppId, AppVersion,
            // AppName, LastBranchCode, LastLicenseKey or CompanyId adds nothing under +
            // concatenation, but a null RazonSocial throws NullReferenceException at the Replace
            // call.
            return String.Concat(parts) +
                   StringResources.ReadString(1897) +
                   StringResources.ReadString(6070) +
                   StringResources.ReadString(6149) +
                   StringResources.ReadString(6226) +
                   StringResources.ReadString(6265) +
                   StringResources.ReadString(6308) +
                   StringResources.ReadString(6349) +
                   StringResources.ReadString(6390) +
                   StringResources.ReadString(6427) +
                   StringResources.ReadString(6474) +
                   StringResources.ReadString(6519) +
                   StringResources.ReadString(6568) +
                   StringResources.ReadString(6607) + AppId + StringResources.ReadString(6630) +
                   StringResources.ReadString(6637) + AppVersion + StringResources.ReadString(6660) +
                   StringResources.ReadString(6637) + AppName + StringResources.ReadString(6660) +
                   StringResources.ReadString(6669) +
                   StringResources.ReadString(6637) + LastBranchCode + StringResources.ReadString(6660) +
                   StringResources.ReadString(6669) +
                   StringResources.ReadString(6669) +
                   StringResources.ReadString(6637) + LastLicenseKey + StringResources.ReadString(6660) +
                   StringResources.ReadString(6637) + CompanyId + StringResources.ReadString(6660) +
                   StringResources.ReadString(6637) + RazonSocial.Replace(StringResources.ReadString(6698), StringResources.ReadString(6701)) + StringResources.ReadString(6059) +
                   StringResources.ReadString(3104);
        }
    }
}
