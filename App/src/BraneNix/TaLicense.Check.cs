/*
 * Posts licensing data to a remote licensing service through ApiClient and turns each outcome into
 * a call to SetError. RunLicenseCheck, ValidateLicense and RefreshLicenseData each start with a
 * SetError call carrying an empty message and call FillLicensingData. They then post
 * LicenseRequest with AccessToken as the custom header to ServiceUrl plus a per-method resource
 * suffix. SendStationDetails2 builds its own TRegStationDetail_DTO instead. When the service
 * answers Error 0 with license data, LicenseData is replaced and ExecScript runs ScriptName
 * against the configured database. Transport failures report be.ErrorMessage, and exceptions
 * inside each try are caught and reported with a fixed resource message plus exc.Message rather
 * than rethrown.
 */
using System;
using System.Collections.Generic;
using App.Data;
using GarnoVio.Web.TotalCoin.DTO;
using TInfoEstatus_DTO = BraneNix.DTO.TInfoEstatus_DTO;
using TClassGeneric_DTO = BraneNix.DTO.TClassGeneric_DTO<BraneNix.DTO.TInfoEstatus_DTO, GarnoVio.Web.TotalCoin.DTO.TLicencia_DTO>;

namespace BraneNix
{
    /// <summary>
    /// Clase que contiene los servicios web utilizados para la validación de las licencias
    /// </summary>
    public partial class TaLicense
    {
        /// <summary>
        /// Looks up the license and branches on the service's reply. finalizar makes the finally
        /// block set HasError from a payload flag whatever happened. With preguntarQueLiberar and
        /// liberar both true, a successful lookup chains into the three-argument ValidateLicense
        /// overload. With preguntarQueLiberar true and liberar false, it reports a different fixed
        /// message instead.
        /// </summary>
        private void RunLicenseCheck(bool finalizar, bool preguntarQueLiberar = false, bool liberar = false)
        {
            try
            {
                // Called with an empty message before any request, so the status starts from a
                // known value on every call.
                SetError(PayloadReader.ReadInt(636), string.Empty, PayloadReader.ReadInt(640) != 0, "");
                // Runs before LicenseRequest is logged or posted, so whatever it prepares is in
                // place for both.
                FillLicensingData("");
                if (DebugLogEnabled)
                {
                    Logger.AppendLine(logSource, StringResources.ReadString(10599), PayloadReader.ReadInt(644) != 0, "",
                        StringResources.ReadString(23));
                    // Logs the outgoing request as JSON passed through
                    // StringTransforms.CompressString, only when DebugLogEnabled.
                    Logger.AppendLine(logSource, StringTransforms.CompressString(JsonExtensions.ToJson(LicenseRequest,
                        StringResources.ReadString(6706)).ToString()), PayloadReader.ReadInt(648) != 0, "", StringResources.ReadString(23));
                }
                // Holds both the status (Info) and the license payload (Data); it is assigned only
                // inside the using block and read only when be.IsFailed is false.
                TClassGeneric_DTO resp;
                using (ApiClient be = new ApiClient())
                {
                    // The wire format is a ContentType value cast from a payload integer.
                    be.Format = (ContentType)PayloadReader.ReadInt(652);
                    be.CustomHeader = AccessToken;

                    if (DebugLogEnabled)
                        Logger.AppendLine(logSource, StringResources.ReadString(10771), PayloadReader.ReadInt(656) != 0, "",
                            StringResources.ReadString(23));
                    // The response is only inspected after the IsFailed check below; on failure
                    // resp is ignored and be.ErrorMessage is reported.
                    resp = be.PostInfo<TInfoEstatus_DTO, TLicencia_DTO>(LicenseRequest, ServiceUrl + StringResources.ReadString(10903),
                        PayloadReader.ReadInt(660) != 0, PayloadReader.ReadInt(664) != 0);
                    if (DebugLogEnabled)
                        Logger.AppendLine(logSource, StringResources.ReadString(11000) + Convert.ToString(be.IsFailed),
                            PayloadReader.ReadInt(668) != 0, "", StringResources.ReadString(23));
                    if (!be.IsFailed)
                    {
                        if (DebugLogEnabled)
                            Logger.AppendLine(logSource, StringResources.ReadString(11043) + Convert.ToString(resp.Info.Error),
                                PayloadReader.ReadInt(672) != 0, "", StringResources.ReadString(23));
                        if (resp.Info.Error == 0) // Cuando la licencia fue encontrada
                        {
                            // LicenseData is replaced only on this branch; any non-zero code
                            // leaves the previous value untouched.
                            LicenseData = resp.Data;
                            if (DebugLogEnabled)
                            {
                                Logger.AppendLine(logSource, StringResources.ReadString(11084), PayloadReader.ReadInt(676) != 0, "",
                                    StringResources.ReadString(23));
                                Logger.AppendLine(logSource, StringTransforms.CompressString(resp.Data.ToString()),
                                    PayloadReader.ReadInt(680) != 0, "", StringResources.ReadString(23));
                            }
                            // Runs before the preguntarQueLiberar branch, so the script executes
                            // on every successful lookup regardless of the flags.
                            int nRutas = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                                BuildLicenseRequest("", null, null), PayloadReader.ReadInt(684) != 0);
                            // Default path: a fixed success message is reported and HasError is
                            // set from a payload flag. The else branches skip that HasError
                            // assignment.
                            if (!preguntarQueLiberar)
                            {
                                SetError(PayloadReader.ReadInt(688), StringResources.ReadString(11123), PayloadReader.ReadInt(692) != 0, "");
                                HasError = PayloadReader.ReadInt(696) != 0;
                            }
                            else if (liberar)
                                ValidateLicense(LicenseRequest.TipoDeLicencia, LicenseRequest.IdApp, PayloadReader.ReadInt(700) != 0);
                            else
                                SetError(PayloadReader.ReadInt(704), StringResources.ReadString(11259), PayloadReader.ReadInt(708) != 0, "");
                        }
                        else // Cuando venga otro caso
                        {
                            // Non-zero codes also run the script, but pass BuildAppIdentifier()
                            // instead of BuildLicenseRequest, so the database is still updated
                            // when the license is not found.
                            int nRutas = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                                BuildAppIdentifier(), PayloadReader.ReadInt(712) != 0);
                            // Two codes read from the payload get fixed resource messages, and
                            // only the second also sets HasError. Any other code passes the
                            // service's Mensaje through as both message arguments.
                            if (resp.Info.Error == PayloadReader.ReadInt(716))
                            {
                                SetError(PayloadReader.ReadInt(720), StringResources.ReadString(11300), PayloadReader.ReadInt(724) != 0, "");
                            }
                            else if (resp.Info.Error == PayloadReader.ReadInt(728))
                            {
                                SetError(PayloadReader.ReadInt(732), StringResources.ReadString(11436), PayloadReader.ReadInt(736) != 0,
                                    StringResources.ReadString(11436));
                                HasError = PayloadReader.ReadInt(740) != 0;
                            }
                            else
                                SetError(PayloadReader.ReadInt(744), resp.Info.Mensaje, PayloadReader.ReadInt(748) != 0, resp.Info.Mensaje);
                        }
                    }
                    else
                        SetError(PayloadReader.ReadInt(752), be.ErrorMessage, PayloadReader.ReadInt(756) != 0, be.ErrorMessage);
                    be.Dispose();
                }
            }
            catch (Exception exc)
            {
                // Same resource message as the other catch blocks; the detail argument appends a
                // separator string and exc.Message, e.g. an exception with message "timeout" gives
                // that message + separator + "timeout".
                string mensajeErr = StringResources.ReadString(11479);
                if (DebugLogEnabled)
                    Logger.AppendLine(logSource, StringResources.ReadString(11615) + exc.Message, PayloadReader.ReadInt(760) != 0, "",
                        StringResources.ReadString(23));
                SetError(PayloadReader.ReadInt(764), mensajeErr, PayloadReader.ReadInt(768) != 0,
                    mensajeErr + StringResources.ReadString(11646) + exc.Message);
            }
            finally
            {
                // Runs even after a caught exception, so a finalizing call always ends with
                // HasError set from this payload flag, overriding whatever the branches above
                // assigned.
                if (finalizar)
                    HasError = PayloadReader.ReadInt(772) != 0;
            }
            // Placed after finally, so this closing log line is written on both the normal and the
            // exception path.
            if (DebugLogEnabled)
                Logger.AppendLine(logSource, StringResources.ReadString(11651), PayloadReader.ReadInt(776) != 0, "",
                    StringResources.ReadString(23));
        }

        /// <summary>
        /// Posts LicenseRequest to a different endpoint that answers with a status only, no license
        /// data. On success the service's own Error and Mensaje go straight to SetError, so any
        /// code, zero or not, is reported as received.
        /// </summary>
        private void ValidateLicense()
        {
            try
            {
                SetError(PayloadReader.ReadInt(780), "", PayloadReader.ReadInt(784) != 0, "");
                FillLicensingData("");
                if (DebugLogEnabled)
                {
                    Logger.AppendLine(logSource, StringResources.ReadString(11778), PayloadReader.ReadInt(788) != 0, "",
                        StringResources.ReadString(23));
                    Logger.AppendLine(logSource, StringTransforms.CompressString(JsonExtensions.ToJson(LicenseRequest,
                        StringResources.ReadString(6706)).ToString()), PayloadReader.ReadInt(792) != 0, "", StringResources.ReadString(23));
                }
                TInfoEstatus_DTO resp;
                using (ApiClient be = new ApiClient())
                {
                    be.Format = (ContentType)PayloadReader.ReadInt(796);
                    be.CustomHeader = AccessToken;

                    // Unlike RunLicenseCheck, this uses the non-generic PostInfo, whose result is
                    // a bare TInfoEstatus_DTO.
                    resp = be.PostInfo(LicenseRequest, ServiceUrl + StringResources.ReadString(11908),
                        PayloadReader.ReadInt(800) != 0, PayloadReader.ReadInt(804) != 0);
                    if (!be.IsFailed)
                        SetError(resp.Error, resp.Mensaje, PayloadReader.ReadInt(808) != 0, "");
                    else
                        SetError(PayloadReader.ReadInt(812), be.ErrorMessage, PayloadReader.ReadInt(816) != 0, be.ErrorMessage);
                    be.Dispose();
                }
            }
            catch (Exception exc)
            {
                // The exception text reaches the log only in debug mode; the SetError detail below
                // carries it either way.
                if (DebugLogEnabled)
                    Logger.AppendLine(logSource, StringResources.ReadString(11993) + exc.Message, PayloadReader.ReadInt(820) != 0, "",
                        StringResources.ReadString(23));
                string mensajeErr = StringResources.ReadString(11479);
                SetError(PayloadReader.ReadInt(824), mensajeErr, PayloadReader.ReadInt(828) != 0,
                    mensajeErr + StringResources.ReadString(11646) + exc.Message);
            }
        }

        /// <summary>
        /// Follows the success path of RunLicenseCheck without debug logging or flag-driven
        /// branches. Code 0 updates LicenseData, runs the script and reports a fixed message. Any
        /// other code is reported with the service's own code and message.
        /// </summary>
        private void RefreshLicenseData()
        {
            try
            {
                SetError(PayloadReader.ReadInt(832), string.Empty, PayloadReader.ReadInt(836) != 0, "");
                // Unlike the other methods, licensing data is filled from ConfigPath rather than
                // an empty path.
                FillLicensingData(ConfigPath);
                using (ApiClient be = new ApiClient())
                {
                    be.Format = (ContentType)PayloadReader.ReadInt(840);
                    be.CustomHeader = AccessToken;

                    TClassGeneric_DTO resp = be.PostInfo<TInfoEstatus_DTO, TLicencia_DTO>(LicenseRequest,
                        ServiceUrl + StringResources.ReadString(12016), PayloadReader.ReadInt(844) != 0, PayloadReader.ReadInt(848) != 0);
                    if (!be.IsFailed)
                    {
                        if (resp.Info.Error == 0)
                        {
                            LicenseData = resp.Data;
                            int nRutas = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword,
                                BuildLicenseRequest("", null, null), PayloadReader.ReadInt(852) != 0);
                            SetError(PayloadReader.ReadInt(856), StringResources.ReadString(12081), PayloadReader.ReadInt(860) != 0, "");
                        }
                        else
                            SetError(resp.Info.Error, resp.Info.Mensaje, PayloadReader.ReadInt(864) != 0, "");
                    }
                    else
                        SetError(PayloadReader.ReadInt(868), be.ErrorMessage, PayloadReader.ReadInt(872) != 0, be.ErrorMessage);
                    be.Dispose();
                }
            }
            catch (Exception exc)
            {
                string mensajeErr = StringResources.ReadString(11479);
                SetError(PayloadReader.ReadInt(876), mensajeErr, PayloadReader.ReadInt(880) != 0,
                    mensajeErr + StringResources.ReadString(11646) + exc.Message);
            }
        }

        /// <summary>
	    /// Método que registra las estaciones de la ruta en el servidor de licenciamientos.
	    /// </summary>
        private void SendStationDetails2(List<TStationDetail_DTO> list)
        {
            // Sends the given station list to the licensing service and records the outcome
            // through SetError.
            try
            {
                SetError(PayloadReader.ReadInt(884), string.Empty, PayloadReader.ReadInt(888) != 0, "");
                // Built from Licencia and AppId rather than LicenseRequest, and FillLicensingData
                // is not called here. The request carries whatever values those members hold at
                // call time.
                TRegStationDetail_DTO info = new TRegStationDetail_DTO();
                info.License = Licencia;
                // The list is attached as given; this method does not check it for null or
                // emptiness.
                info.StationDetail = list;
                info.IdApp = AppId;
                using (ApiClient be = new ApiClient())
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(12196) + ServiceUrl, PayloadReader.ReadInt(892) != 0, "",
                            StringResources.ReadString(23));
                        Logger.AppendLine(logSource, StringResources.ReadString(12215) + StringTransforms.CompressString(
                            JsonExtensions.ToJson(info, StringResources.ReadString(6706))), PayloadReader.ReadInt(896) != 0, "",
                            StringResources.ReadString(23));
                    }
                    // Format and header are set after the debug logging but before the post, which
                    // is the order the request needs.
                    be.Format = (ContentType)PayloadReader.ReadInt(900);
                    be.CustomHeader = AccessToken;

                    TInfoEstatus_DTO resp = be.PostInfo(info, ServiceUrl + StringResources.ReadString(12232),
                        PayloadReader.ReadInt(904) != 0, PayloadReader.ReadInt(908) != 0);
                    if (!be.IsFailed)
                    {
                        // Code 0 is passed through with the service's own code. Any non-zero code
                        // is replaced by one payload-defined code while keeping the service's
                        // message, so every rejection surfaces with the same code.
                        if (resp.Error == 0)
                        {
                            SetError(resp.Error, resp.Mensaje, PayloadReader.ReadInt(912) != 0, "");
                        }
                        else
                        {
                            SetError(PayloadReader.ReadInt(916), resp.Mensaje, PayloadReader.ReadInt(920) != 0, resp.Mensaje);
                        }
                    }
                    else
                        SetError(PayloadReader.ReadInt(924), be.ErrorMessage, PayloadReader.ReadInt(928) != 0, be.ErrorMessage);
                    be.Dispose();
                }
            }
            catch (Exception exc)
            {
                // Same message and detail layout as the other catch blocks; no debug log is
                // written here.
                string mensajeErr = StringResources.ReadString(11479);
                SetError(PayloadReader.ReadInt(932), mensajeErr, PayloadReader.ReadInt(936) != 0,
                    mensajeErr + StringResources.ReadString(11646) + exc.Message);
            }
        }
    }
}
