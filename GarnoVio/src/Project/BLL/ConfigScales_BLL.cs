/*
 * Stores and reads one serial-port scale configuration as JSON in Logs/configScales.txt under the
 * application base directory. PostConfigScale validates the posted CurrentConfigScale and rewrites
 * the file with it. GetLegend later reads that same file back into a Scale. Both methods build a
 * cold Task, start it explicitly and return it. The lambda runs on the default scheduler and
 * writes its result into the inherited _oResp field. Failures are reported as
 * internal-server-error responses with fixed English messages, not as thrown exceptions.
 */
using System;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using static GarnoVio.Project.Model.ConfigScales_DTO;
using System.Threading.Tasks;
using System.IO;

namespace GarnoVio.Project.BLL
{
    public class ConfigScales_BLL : TBase_GarnoVioProject
    {
        public ConfigScales_BLL() { }

        public ConfigScales_BLL(string sKey) : base(sKey) { }

        public ConfigScales_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        public Task<TInfo_Anonymous_DTO> GetLegend()
        {
            // The task is started before it is returned, so callers only await it and must not
            // call Start again.
            Task<TInfo_Anonymous_DTO> tTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"GetLegend");
                try
                {
                    Scale _scale = new Scale();
                    // The path is built by plain concatenation, so BaseDirectory is expected to
                    // end with a directory separator.
                    string strFile = AppDomain.CurrentDomain.BaseDirectory + "Logs/configScales.txt";
                    if (File.Exists(strFile))
                    {
                        var result = THelperFile.FileRead(strFile);
                        // A missing or empty file is not an error: Data is still a Scale, with
                        // currentConfig left unset.
                        if (result.TIsNullOrEmpty() == false)
                        {
                            _scale.currentConfig = THelperJson.TDeserializeObjectOrDefault<CurrentConfigScale>(result);
                        }
                    }
                    _oResp.Data = _scale;

                }
                catch (System.Exception)
                {
                    // The exception is swallowed and only a generic message is returned, so read
                    // or parse failures are not traced.
                    _oResp.InternalServerError_EN($"An error occurred while getting the legend");
                }
                return _oResp;
            });
            tTask.Start();
            return tTask;
        }

        public Task<TInfo_Anonymous_DTO> PostConfigScale(CurrentConfigScale obj)
        {
            Task<TInfo_Anonymous_DTO> tTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"PostConfigScale");
                try
                {
                    // The else-if chain reports only the first problem found. For example, with
                    // codBal "X" and parity empty, the response names parity and stopBit is never
                    // checked. baudRate and dataBit are only checked for null, not emptiness.
                    if (obj.TIsNull())
                    {
                        _oResp.InternalServerError_EN($"CurrentConfigScale object is null or empty");
                    }
                    else if (obj.codBal.TIsNullOrEmpty())
                    {
                        _oResp.InternalServerError_EN($"Balance model is null or empty");
                    }
                    else if (obj.parity.TIsNullOrEmpty())
                    {
                        _oResp.InternalServerError_EN($"The parity is null or empty");
                    }
                    else if (obj.stopBit.TIsNullOrEmpty())
                    {
                        _oResp.InternalServerError_EN($"The stopBit is null or empty");
                    }
                    else if (obj.baudRate.TIsNull())
                    {
                        _oResp.InternalServerError_EN($"The baudRate is null or empty");
                    }
                    else if (obj.port.TIsNullOrEmpty())
                    {
                        _oResp.InternalServerError_EN($"The port is null or empty");
                    }
                    else if (obj.dataBit.TIsNull())
                    {
                        _oResp.InternalServerError_EN($"The dataBit is null or empty");
                    }
                    // Only a response that no validation branch marked as failed reaches the file
                    // write.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            string strFile = AppDomain.CurrentDomain.BaseDirectory + "Logs/configScales.txt";

                            // Any previous file is removed first, so a later GetLegend reads only
                            // what this call writes.
                            if (File.Exists(strFile))
                            {
                                File.Delete(strFile);
                            }
                            try
                            {
                                // This rewrites the caller's obj; a null sendCommand is written as it is.
                                obj.sendCommand = obj.sendCommand?.Replace("/r", THelperCom.CHR_13.ToString());
                                // The serialized object is the exact JSON that GetLegend
                                // deserializes back into CurrentConfigScale.
                                THelperLog.LogWriteDirect(strFile, THelperJson.TSerializeObjectOrDefault(obj));
                            }
                            catch (System.Exception)
                            {
                                _oResp.InternalServerError_EN($"An error occurred while creating the logs");
                            }

                            if (_oResp.IsOK)
                            {
                                _oResp.OK_EN($"The operation was completed successfully");
                            }
                        }
                        catch (System.Exception)
                        {
                            // This catch covers failures in the existence check or delete, which
                            // the inner try does not enclose.
                            _oResp.InternalServerError_EN($"An error occurred while executed last step of the operation");
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN($"An error occurred while trying to save data");
                    OnTraza($"Error PostConfigScale - {ex.Message}");
                }
                finally
                {
                    // This trace runs whether the save succeeded or failed.
                    OnTraza($"End PostConfigScale");
                }
                return _oResp;
            });
            tTask.Start();
            return tTask;
        }
    }
}
