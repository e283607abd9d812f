/*
 * Builds the text of a license request from the stored license data and the fields of this class.
 * It also builds related identifier, header, signature and notice strings, copies the instance's
 * licensing fields into LicenseRequest, and checks a license by running a script against a
 * database. Most strings are assembled by writing fixed resource strings and values into an array
 * and joining it, with the array size and every slot position read from PayloadReader. The methods
 * share instance fields: BuildLicenseRequest overwrites CompanyId and RazonSocial, and
 * ValidateLicense2 sets CompanyName, LicenseKey and CompanyId. FillLicensingData then copies those
 * fields, so what it copies depends on which of these methods ran before it.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using GarnoVio.Web.TotalCoin.DTO;
using BraneNix.DTO;

using System.Data;

using BraneNix.DAL;
using BraneNix.Package;

using App.Data;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// The request is built in five stages, and each stage joins a new array whose first filled
        /// slot holds the previous stage's result. Slots that are never assigned stay null, and
        /// string.Concat treats them as empty. If two payload indexes point to the same slot, the
        /// later write replaces the earlier one.
        /// </summary>
        string BuildLicenseRequest(string ALicencia = "", List<TStationDTO> ALstStation = null, List<TAddonsDTO> ALstAddons = null)
        {
            string LRequest = "";

            // Only an exactly empty string takes the default. A null argument stays null and adds
            // nothing to the joined text.
            if (ALicencia == "")
                ALicencia = StringTransforms.EncodeString(LicenseData.Licencia);

            if (ALstStation == null)
                ALstStation = LicenseData.Station;

            if (ALstAddons == null)
                ALstAddons = LicenseData.Addons;

            // These fields are overwritten here as a side effect, and the later stages read them.
            CompanyId = LicenseData.IdEmpresa;
            RazonSocial = LicenseData.RazonSocial;

            // The station list and the addon list are each turned into JSON with the same format
            // resource, then encoded before they are placed in the request.
            string strStation = StringTransforms.EncodeString(JsonExtensions.ToJson(ALstStation, StringResources.ReadString(6706)));

            string strAddons = StringTransforms.EncodeString(JsonExtensions.ToJson(ALstAddons, StringResources.ReadString(6706)));

            string[] LHead = new string[PayloadReader.ReadInt(276)];
            LHead[PayloadReader.ReadInt(280)] = StringResources.ReadString(6745);
            LHead[PayloadReader.ReadInt(284)] = ALicencia;
            LHead[PayloadReader.ReadInt(288)] = StringResources.ReadString(6826);
            LHead[PayloadReader.ReadInt(292)] = BranchCode;
            LHead[PayloadReader.ReadInt(296)] = StringResources.ReadString(6855);
            LHead[PayloadReader.ReadInt(300)] = strStation;
            LHead[PayloadReader.ReadInt(304)] = StringResources.ReadString(6884);
            LHead[PayloadReader.ReadInt(308)] = strAddons;
            LHead[PayloadReader.ReadInt(312)] = StringResources.ReadString(6909);
            LRequest = string.Concat(LHead);

            string[] LCompany = new string[PayloadReader.ReadInt(316)];
            LCompany[PayloadReader.ReadInt(320)] = LRequest;
            LCompany[PayloadReader.ReadInt(324)] = StringResources.ReadString(6920);
            LCompany[PayloadReader.ReadInt(328)] = CompanyId;
            LCompany[PayloadReader.ReadInt(332)] = StringResources.ReadString(6947);
            // RazonSocial must not be null here, because Replace is called on it. Every occurrence
            // of one resource string is swapped for another before the value is embedded.
            LCompany[PayloadReader.ReadInt(336)] = RazonSocial.Replace(StringResources.ReadString(6698), StringResources.ReadString(6701));
            LCompany[PayloadReader.ReadInt(340)] = StringResources.ReadString(6909);
            LRequest = string.Concat(LCompany);

            string[] LRegistry = new string[PayloadReader.ReadInt(344)];
            LRegistry[PayloadReader.ReadInt(348)] = LRequest;
            LRegistry[PayloadReader.ReadInt(352)] = StringResources.ReadString(6984);
            // Convert.ToDateTime throws if FechaReg cannot be converted, and then no request is
            // returned.
            int LDateSlot = PayloadReader.ReadInt(356);
            LRegistry[LDateSlot] = Convert.ToDateTime(LicenseData.FechaReg).ToString(StringResources.ReadString(7013));
            LRegistry[PayloadReader.ReadInt(360)] = StringResources.ReadString(7052);
            LRegistry[PayloadReader.ReadInt(364)] = LicenseData.LicCountry;
            LRegistry[PayloadReader.ReadInt(368)] = StringResources.ReadString(6660);
            LRequest = string.Concat(LRegistry);

            string[] LApp = new string[PayloadReader.ReadInt(372)];
            LApp[PayloadReader.ReadInt(376)] = LRequest;
            LApp[PayloadReader.ReadInt(380)] = StringResources.ReadString(7135);
            LApp[PayloadReader.ReadInt(384)] = AppId;
            LApp[PayloadReader.ReadInt(388)] = StringResources.ReadString(5951);
            // LastLicenseKey and LastBranchCode are written in this stage and again in the final
            // stage, so each appears twice in the result.
            LApp[PayloadReader.ReadInt(392)] = LastLicenseKey;
            LApp[PayloadReader.ReadInt(396)] = StringResources.ReadString(7166);
            LApp[PayloadReader.ReadInt(400)] = LastBranchCode;
            LApp[PayloadReader.ReadInt(404)] = StringResources.ReadString(6630);
            LRequest = string.Concat(LApp);

            string[] LLast = new string[PayloadReader.ReadInt(408)];
            LLast[PayloadReader.ReadInt(412)] = LRequest;
            LLast[PayloadReader.ReadInt(416)] = StringResources.ReadString(7201);
            LLast[PayloadReader.ReadInt(420)] = LastLicenseKey;
            LLast[PayloadReader.ReadInt(424)] = StringResources.ReadString(7264);
            LLast[PayloadReader.ReadInt(428)] = LastBranchCode;
            LLast[PayloadReader.ReadInt(432)] = StringResources.ReadString(6630);
            LRequest = string.Concat(LLast);

            return LRequest;
        }

        /// <summary>
        /// Joins AppId and LastLicenseKey between fixed resource strings, using the same slot
        /// pattern, and changes no state.
        /// </summary>
        string BuildAppIdentifier()
        {
            string[] LParts = new string[PayloadReader.ReadInt(436)];
            LParts[PayloadReader.ReadInt(440)] = StringResources.ReadString(7303);
            LParts[PayloadReader.ReadInt(444)] = AppId;
            LParts[PayloadReader.ReadInt(448)] = StringResources.ReadString(5951);
            LParts[PayloadReader.ReadInt(452)] = LastLicenseKey;
            LParts[PayloadReader.ReadInt(456)] = StringResources.ReadString(6698);
            return string.Concat(LParts);
        }

        /// <summary>
        /// The first five resources form a fixed prefix, so BranchCode is the only value in the
        /// header that varies.
        /// </summary>
        string BuildBranchHeader()
        {
            string LHeader =
                StringResources.ReadString(7469) +
                StringResources.ReadString(7520) +
                StringResources.ReadString(7579) +
                StringResources.ReadString(7660) +
                StringResources.ReadString(7751);

            return LHeader + StringResources.ReadString(7798) + BranchCode + StringResources.ReadString(6630);
        }

        string GetLogFileName()
        {
            // The file name comes entirely from a resource and does not depend on any state.
            return StringResources.ReadString(7837);
        }

        string BuildSignature()
        {
            // The signature is a constant joined from resources and uses no fields.
            return
                StringResources.ReadString(7904) +
                StringResources.ReadString(1897) +
                StringResources.ReadString(8042) +
                StringResources.ReadString(8133) +
                StringResources.ReadString(3104);
        }

        /// <summary>
        /// Nine fixed resource lines are joined first. The caller's message and the last key and
        /// branch code then go into payload-chosen slots after that text.
        /// </summary>
        string BuildLicenseNotice(string AMessage)
        {
            string LNotice = StringResources.ReadString(8184);
            LNotice += StringResources.ReadString(8275);
            LNotice += StringResources.ReadString(8346);
            LNotice += StringResources.ReadString(8423);
            LNotice += StringResources.ReadString(8508);
            LNotice += StringResources.ReadString(8577);
            LNotice += StringResources.ReadString(8648);
            LNotice += StringResources.ReadString(8711);
            LNotice += StringResources.ReadString(8792);

            string[] LParts = new string[PayloadReader.ReadInt(460)];
            LParts[PayloadReader.ReadInt(464)] = LNotice;
            LParts[PayloadReader.ReadInt(468)] = StringResources.ReadString(8875);
            LParts[PayloadReader.ReadInt(472)] = AMessage;
            LParts[PayloadReader.ReadInt(476)] = StringResources.ReadString(8950);
            LParts[PayloadReader.ReadInt(480)] = LastLicenseKey;
            LParts[PayloadReader.ReadInt(484)] = StringResources.ReadString(5992);
            LParts[PayloadReader.ReadInt(488)] = LastBranchCode;
            LParts[PayloadReader.ReadInt(492)] = StringResources.ReadString(6698);
            return string.Concat(LParts);
        }

        /// <summary>
        /// Copies the instance's licensing fields into LicenseRequest, and detects the country only
        /// when no country is already set. PartnerCode, CompanyName and DatabaseName must not be
        /// null, because ToUpper is called on them. AKeyCode defaults to an empty string.
        /// </summary>
        void FillLicensingData(string AKeyCode = "")
        {
            if (TextChecks.IsNullOrEmpty(LicenseRequest.Pais))
                LicenseRequest.Pais = DetectCountry();

            LicenseRequest.CodigoAliadoComercial = PartnerCode.ToUpper();
            LicenseRequest.IdEmpresa = CompanyId;
            LicenseRequest.RazonSocial = CompanyName.ToUpper();
            LicenseRequest.Licencia = LicenseKey;
            LicenseRequest.TipoDeLicencia = LicenseStatus;
            LicenseRequest.PrefApp = AppPrefix;
            LicenseRequest.IdApp = AppId;
            LicenseRequest.NombreApp = AppName;
            LicenseRequest.Bdd = DatabaseName.ToUpper();
            LicenseRequest.GuidBdd = DatabaseGuid;
            LicenseRequest.KeyCode = AKeyCode;
            LicenseRequest.InstKey = InstallKey;
            LicenseRequest.CodSucu = BranchCode;
            LicenseRequest.NameSucu = BranchName;
        }

        void ValidateLicense2()
        {
            // An error state with an empty message is recorded first, so anything recorded later
            // in this call reflects this check.
            SetError(PayloadReader.ReadInt(496), string.Empty, PayloadReader.ReadInt(500) != 0, "");

            string LStrError = "";

            try
            {
                if (ExecScript.ExecuteScript(ScriptName, DatabaseName, DatabaseUser, DatabasePassword))
                {
                    // The returned array must have more elements than the largest index read
                    // below, or indexing it throws and the catch block handles the exception.
                    string[] args = THelperInvocdll.ValidateLicSAINT(ScriptName, DatabaseUser, DatabasePassword, DatabaseName);

                    CompanyName = args[PayloadReader.ReadInt(504)];
                    LicenseKey = args[PayloadReader.ReadInt(508)];

                    // An empty entry leads to running a command built from AppId and
                    // LastBranchCode. Any other value leads to looking up the company id for the
                    // license key.
                    if (args[PayloadReader.ReadInt(512)] == "")
                    {
                        string[] LCommand = new string[PayloadReader.ReadInt(516)];
                        LCommand[PayloadReader.ReadInt(520)] = StringResources.ReadString(8991);
                        // Each value is escaped with EscapeSqlValue before it is spliced into the
                        // command text.
                        LCommand[PayloadReader.ReadInt(524)] = EscapeSqlValue(AppId);
                        LCommand[PayloadReader.ReadInt(528)] = StringResources.ReadString(7166);
                        LCommand[PayloadReader.ReadInt(532)] = EscapeSqlValue(LastBranchCode);
                        LCommand[PayloadReader.ReadInt(536)] = StringResources.ReadString(6698);

                        ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                            string.Concat(LCommand), PayloadReader.ReadInt(540) != 0);
                    }
                    else
                    {
                        DataSet LDataSet = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                            StringResources.ReadString(9104) + EscapeSqlValue(LicenseKey) + StringResources.ReadString(6698),
                            PayloadReader.ReadInt(544) != 0,
                            PayloadReader.ReadInt(548) != 0);

                        // CompanyId changes only when the query reports success. If the table has
                        // no rows, the indexing throws and the catch block counts the error.
                        if (ExecScript.IsOk)
                        {
                            CompanyId = LDataSet.Tables[PayloadReader.ReadInt(552)].Rows[PayloadReader.ReadInt(556)][PayloadReader.ReadInt(560)].ToString();
                        }
                    }
                }
                else
                {
                    // The script did not run. A log line records the script, database and user,
                    // and shows a fixed mask instead of the password.
                    SetError(PayloadReader.ReadInt(564), StringResources.ReadString(9238), PayloadReader.ReadInt(568) != 0, "");

                    string LSource = logSource;

                    string[] LMessage = new string[PayloadReader.ReadInt(572)];
                    LMessage[PayloadReader.ReadInt(576)] = StringResources.ReadString(9321);
                    LMessage[PayloadReader.ReadInt(580)] = ScriptName;
                    LMessage[PayloadReader.ReadInt(584)] = StringResources.ReadString(9404);
                    LMessage[PayloadReader.ReadInt(588)] = DatabaseName;
                    LMessage[PayloadReader.ReadInt(592)] = StringResources.ReadString(9404);
                    LMessage[PayloadReader.ReadInt(596)] = DatabaseUser;
                    LMessage[PayloadReader.ReadInt(600)] = StringResources.ReadString(9404);
                    LMessage[PayloadReader.ReadInt(604)] = "****";

                    Logger.AppendLine(LSource, string.Concat(LMessage), PayloadReader.ReadInt(608) != 0, "", StringResources.ReadString(23));
                }
            }
            catch (Exception e)
            {
                // The increment comes from the payload, and the exception message is kept for the
                // final error text.
                ErrorCount += PayloadReader.ReadInt(612);
                LStrError = e.Message;
            }
            finally
            {
                // This block runs whether or not an exception was thrown. A missing key while a
                // company name is known records its own error.
                if (LicenseKey == "")
                {
                    if (CompanyName != "")
                    {
                        SetError(PayloadReader.ReadInt(616), StringResources.ReadString(9407), PayloadReader.ReadInt(620) != 0, "");
                    }
                }

                // ErrorCount is a field, so increments from earlier calls also count toward this
                // threshold. LStrError is empty unless this call caught an exception.
                if (ErrorCount > PayloadReader.ReadInt(624))
                {
                    SetError(PayloadReader.ReadInt(628), StringResources.ReadString(9498) + LStrError, PayloadReader.ReadInt(632) != 0, "");
                }
            }
        }

        /// <summary>
        /// Doubles each single quote, so O'Brien becomes O''Brien. A null value returns null
        /// instead of throwing.
        /// </summary>
        static string EscapeSqlValue(string AValue)
        {
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        string GetProductName()
        {
            // The product name comes only from a resource.
            return StringResources.ReadString(9583);
        }
    }
}
