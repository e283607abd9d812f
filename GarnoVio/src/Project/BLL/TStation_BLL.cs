/*
 * Serves station records for the current license as asynchronous operations, each returning an
 * already started task whose result is a TInfo_Anonymous_DTO holding an HTTP status, messages and
 * optional data. Reads load every station through THelperApp.Station_GetListSQLite and filter in
 * memory by the inherited License and, where given, the station id. Writes go through THelperApp
 * SQLite insert and update helpers, and the version post runs a generated script through the
 * inherited Tran_Exec_SqlServer. Every task body puts a new response in the inherited _oResp
 * field, traces "Inicio", jumps to the Return label on each outcome, traces "Fin" in a finally
 * block and returns _oResp.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// All public operations share one pattern: build a Task from a lambda, call Start so it is
    /// queued on the thread pool, and hand back the running task for the caller to await.
    /// </summary>
    public class TStation_BLL : TBase_GarnoVioProject
    {
        public TStation_BLL() : base() { }
        public TStation_BLL(string sKey) : base(sKey) { }
        public TStation_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        /// <summary>
        /// Returns the first stored station whose license equals License, but only after its
        /// decrypted key passes TValidDBStationCreation. A load error gives 500, an empty or
        /// unmatched list gives NotFound, and a failed key check gives 500 with no Data.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetStation()
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                // The response is created inside the task, so it is set when the task runs, not
                // when GetStation is called; the task returns whatever _oResp holds when it
                // reaches Return.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    (int nError, string sMsj, List<TStation_Model> oList) = THelperApp.Station_GetListSQLite();
                    // Error code 0 maps to OK and any other code to InternalServerError, keeping
                    // the helper's code and message on the response.
                    _oResp.Set_Notif_Error_Message(nError == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, nError, sMsj);
                    if (!_oResp.IsOK)
                        goto Return;
                    try
                    {
                        if (!THelperValidate.TIsNullOrEmpty(oList))
                        {
                            // When several rows share the license, only the first in list order is
                            // decrypted, validated and returned.
                            List<TStation_Model> _oList = oList.Where(x => x.license == License).ToList();
                            if (!THelperValidate.TIsNullOrEmpty(_oList))
                            {
                                if (!THelperApp.TValidDBStationCreation(THelper_Encrypt_Compress.TDecrypting(_oList[0].key)))
                                {
                                    _oResp.InternalServerError_EN("THelperApp TCheckDBStationCreation");
                                    goto Return;
                                }
                                _oResp.Data = _oList[0];
                            }
                            else
                            {
                                _oResp.NotFound_EN("");
                                goto Return;
                            }
                        }
                        else
                        {
                            _oResp.NotFound_EN("");
                            goto Return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch covers the filter, decryption and validation steps and
                        // reports a fixed message, so ex.Message is not in the response or the
                        // trace.
                        _oResp.InternalServerError_EN("Error al convertir la lista de registros.");
                        goto Return;
                    }
                    // Every branch above already jumps to Return, so the finally block still runs
                    // before the label.
                    goto Return;
                }
                catch (Exception ex)
                {
                    // Any failure outside the inner try, such as in the SQLite load or the status
                    // mapping, reaches this catch, which puts the exception text in both the
                    // response and the trace.
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName} :: {ex.Message}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        /// <summary>
        /// Builds the formatted correlative for one station of the current license, but only when
        /// both corrDesde and corrHasta are zero. Otherwise it answers 500 with "Aplica modificar
        /// el correlativo." No match, or an empty list, ends in NotFound.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetCorre(string sStationId)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    (int nError, string sMsj, List<TStation_Model> oList) = THelperApp.Station_GetListSQLite();
                    _oResp.Set_Notif_Error_Message(nError == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, nError, sMsj);
                    if (!_oResp.IsOK)
                        goto Return;
                    try
                    {
                        if (!THelperValidate.TIsNullOrEmpty(oList))
                        {
                            List<TStation_Model> _oList = oList.Where(x => x.license == License && x.stationId == sStationId).ToList();
                            if (!THelperValidate.TIsNullOrEmpty(_oList))
                            {
                                var oStation = _oList[0];
                                // The formatted value is the station id followed by corrValue
                                // left-padded with '0' to corrLen digits. For example, stationId
                                // "E1", corrValue 42 and corrLen 6 give "E1000042". PadLeft never
                                // truncates, so a value longer than corrLen keeps all its digits.
                                if (oStation.corrDesde == 0 && oStation.corrHasta == 0)
                                {
                                    var oResp = new { corrCorrelativo_formatiado = $"{oStation.stationId}{oStation.corrValue.ToString().PadLeft(oStation.corrLen, '0')}" };
                                    _oResp.Data = oResp;
                                    goto Return;
                                }
                                _oResp.InternalServerError_EN("Aplica modificar el correlativo.");
                                goto Return;
                            }
                        }
                        // Reached both when the list is empty and when no row matches license and
                        // station id, because the matching branch always jumps away first.
                        _oResp.NotFound_EN("");
                        goto Return;
                    }
                    catch (Exception ex)
                    {
                        _oResp.InternalServerError_EN("Error al convertir la lista de registros.");
                        goto Return;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName} :: {ex.Message}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        /// <summary>
        /// Stores a new station under the current license, then stores it again with an encrypted
        /// key obtained from THelperApp.TGetDBStationCreation. The first insert sets Created. If
        /// that insert succeeds, the second insert's result replaces the status with OK or 500.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PostStation(TStation_Model obj)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    // Without a station id the request ends here with 500 and nothing is written.
                    if (THelperValidate.TIsNullOrEmpty(obj.stationId))
                    {
                        _oResp.InternalServerError_EN("THelperApp TCorrelativo : Estacion no asignada { HELM_ID }.");
                        goto Return;
                    }
                    // The caller's license is overwritten, so the stored row always belongs to the
                    // License of this instance.
                    obj.license = License;
                    (int nError1, string sMsj1) = THelperApp.Station_InsertSQLite(obj);
                    _oResp.Set_Notif_Error_Message(nError1 == 0 ? System.Net.HttpStatusCode.Created : System.Net.HttpStatusCode.InternalServerError, nError1, sMsj1);
                    if (nError1 == 0)
                    {
                        obj.key = THelperApp.TGetDBStationCreation;
                        // An empty key stops the flow after the first insert has already
                        // succeeded, and the response is 500.
                        if (THelperValidate.TIsNullOrEmpty(obj.key))
                        {
                            _oResp.InternalServerError_EN("THelperApp TGetDBStationCreation");
                            goto Return;
                        }
                        obj.key = THelper_Encrypt_Compress.TEncrypt(obj.key);
                        (int nError2, string sMsj2) = THelperApp.Station_InsertSQLite(obj);
                        _oResp.Set_Notif_Error_Message(nError2 == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, nError2, sMsj2);
                    }
                    // This also catches a failed first insert, because that insert's non-zero code
                    // left the response in error.
                    if (!_oResp.IsOK)
                        goto Return;
                    try
                    {
                        _oResp.Set_Notif_EN("");
                    }
                    catch (Exception ex)
                    {
                        _oResp.InternalServerError_EN("Error al convertir lista timbradocorrelativo.");
                        goto Return;
                    }
                    goto Return;

                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName} :: {ex.Message}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        /// <summary>
        /// Records a version for a station by executing the script from
        /// THelperApp.GetScriptStationVersion(sStationId, sVersion) through the inherited
        /// Tran_Exec_SqlServer. Empty station id or version ends in 500 before any script runs.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PostStationVersion(string sStationId, string sVersion)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    if (THelperValidate.TIsNullOrEmpty(sStationId))
                    {
                        _oResp.InternalServerError_EN("THelperApp TCorrelativo : Estacion no asignada { HELM_ID }.");
                        goto Return;
                    }
                    if (THelperValidate.TIsNullOrEmpty(sVersion))
                    {
                        _oResp.InternalServerError_EN("Version no asignada.");
                        goto Return;
                    }

                    if (_oResp.IsOK)
                    {
                        try
                        {
                            int i = Tran_Exec_SqlServer(THelperApp.GetScriptStationVersion(sStationId, sVersion));
                            // The status after the script comes from the inherited
                            // Set_Notif_Error_Message and the inherited IsOK, not from _oResp.
                            // _oResp gets Set_Notif_EN only when that inherited check holds;
                            // otherwise it is left as it was.
                            base.Set_Notif_Error_Message();
                            if (IsOK)
                            {
                                _oResp.Set_Notif_EN("");
                            }
                        }
                        catch (Exception ex)
                        {
                            _oResp.InternalServerError_EN("Error al convertir lista timbradocorrelativo.");
                            goto Return;
                        }
                    }
                    goto Return;
                }
                catch (Exception ex)
                {
                    // Unlike the other methods, the response here carries only the method name,
                    // and the exception text goes to the trace alone.
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        /// <summary>
        /// Changes one column of a station row for the current license to a new value through
        /// THelperApp.Station_Update. All three arguments must be non-empty, and each missing one
        /// gives its own 500 message.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PutStation(string sStationId, string sColumn, string sValue)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    if (THelperValidate.TIsNullOrEmpty(sStationId))
                    {
                        _oResp.InternalServerError_EN("THelperApp TCorrelativo : Estacion no asignada { HELM_ID }.");
                        goto Return;
                    }
                    if (THelperValidate.TIsNullOrEmpty(sColumn))
                    {
                        _oResp.InternalServerError_EN("Columna no asignada.");
                        goto Return;
                    }
                    if (THelperValidate.TIsNullOrEmpty(sValue))
                    {
                        _oResp.InternalServerError_EN("Valor no asignado.");
                        goto Return;
                    }

                    var oSQLite = THelperApp.Station_Update(sStationId, License, sColumn, sValue);
                    // Item1 is the helper's error code and Item2 its message, so 0 maps to OK and
                    // any other code to 500.
                    _oResp.Set_Notif_Error_Message(oSQLite.Item1 == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, oSQLite.Item1, oSQLite.Item2);
                    if (_oResp.IsOK)
                    {
                        // On success the data is a placeholder object with an empty result string,
                        // not the updated row.
                        _oResp.Data = new { result = "" };
                    }
                    goto Return;
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        /// <summary>
        /// Advances a station's correlative by one. It reads all stations, finds the first row
        /// matching License and sStationId, adds 1 to its corrValue and writes the new value back
        /// with Station_UpdateCorre. No match, or an empty list, gives NotFound.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PutCorre(string sStationId)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> taskResult = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>((new Func<TInfo_Anonymous_DTO>(() => {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Inicio");
                try
                {
                    (int nError, string sMsj, List<TStation_Model> oList) = THelperApp.Station_GetListSQLite();
                    _oResp.Set_Notif_Error_Message(nError == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, nError, sMsj);
                    if (!_oResp.IsOK)
                        goto Return;
                    try
                    {
                        if (!THelperValidate.TIsNullOrEmpty(oList))
                        {
                            List<TStation_Model> _oList = oList.Where(x => x.license == License && x.stationId == sStationId).ToList();
                            if (!THelperValidate.TIsNullOrEmpty(_oList))
                            {
                                var oStation = _oList[0];
                                // The increment happens on the copy loaded from SQLite. For
                                // example, a stored corrValue of 41 is sent to Station_UpdateCorre
                                // as the string "42", and the response carries only the status,
                                // with no Data.
                                oStation.corrValue = oStation.corrValue + 1;
                                var oSQLite = THelperApp.Station_UpdateCorre(sStationId, License, oStation.corrValue.ToString());
                                _oResp.Set_Notif_Error_Message(oSQLite.Item1 == 0 ? System.Net.HttpStatusCode.OK : System.Net.HttpStatusCode.InternalServerError, oSQLite.Item1, oSQLite.Item2);
                                goto Return;
                            }
                        }
                        _oResp.NotFound_EN("");
                        goto Return;
                    }
                    catch (Exception ex)
                    {
                        _oResp.InternalServerError_EN("Error al convertir la lista de registros.");
                        goto Return;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN($"Error in {_oResp.MethodName} :: {ex.Message}");
                    OnTraza($"Error in {_oResp.MethodName} :: {ex.Message}");
                    goto Return;
                }
                finally
                {
                    OnTraza($"Fin");
                }
            Return:
                return _oResp;
            })));
            taskResult.Start();
            return taskResult;
        }
        ~TStation_BLL() { }
    }
}
