/*
 * Reads a weight from a serial-port scale and returns it, along with any error, in the shared
 * _oResp response object. Each public method does its work inside a Task that is started before it
 * is returned. GetWeight loads assets/ScaleConfig.json, opens the process-wide port held in
 * THelperPort only when none is open, and sends the configured read command. It then picks one of
 * three formatters by the CodBal code; each formatter turns the raw ReadPort text into a
 * "0.00"-style string stored as CurrentWeight in Data. Each later step checks _oResp.IsOK first,
 * so the first recorded error skips the steps after it.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.Port;
using GarnoVio.Package.UTIL;

namespace GarnoVio.Project.BLL
{
    public class TSacles_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Name of the log file that WriteTrace appends to. WriteTrace writes nothing if this is
        /// null or empty.
        /// </summary>
        string _fileLog = "TSacle_BLL.TXT";

        public TSacles_BLL() : base() { }

        public TSacles_BLL(string sKey) : base(sKey) { }

        public TSacles_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>
        /// Builds a response whose Data is a freshly constructed TScaleConfig_DTO with its default
        /// values. Nothing is read from disk or from the port.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigDefault()
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Ingresa a GetConfigDefault");

                TScaleConfig_DTO oScaleConfigDTO = new TScaleConfig_DTO();

                #region Operation

                try
                {
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            
                            _oResp.Data = oScaleConfigDTO;

                        }
                        catch (Exception ex)
                        {
                            _oResp.InternalServerError_EN("Error al consultar el producto");
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Failed get GetConfigDefault");
                    OnTraza("Error GetConfigDefault: " + ex.Message);
                }
                finally
                {
                    OnTraza("Finaliza GetConfigDefault");
                }
                #endregion

                return _oResp;
            });

            // Start schedules the task on the default scheduler. Calling Start again on the
            // returned task would throw, so callers only await it.
            task.Start();

            return task;

        }

        /// <summary>
        /// Sends one read command to the scale and leaves the parsed reading in Data as an
        /// anonymous object with a CurrentWeight string. If no formatter runs, Data stays unset.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetWeight()
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                // The file is read on every call because its ReadCommand and CodBal are needed
                // even when the port is already open.
                string fileConfig = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "assets", "ScaleConfig.json");

                TScaleConfig_DTO oScaleConfigDTO = new TScaleConfig_DTO();
                
                if (System.IO.File.Exists(fileConfig))
                {
                    string strScaleConfig = THelperFile.FileRead(fileConfig);
                    if (!THelperValidate.TIsNullOrEmpty(strScaleConfig)) 
                    {
                        oScaleConfigDTO = THelperJson.TDeserializeObjectOrDefault<TScaleConfig_DTO>(strScaleConfig);
                        // The port lives in a static holder shared by every instance. An open port
                        // is reused as it is, and its settings and commands are not reapplied from
                        // the file; only a missing or closed port is replaced.
                        if (THelperPort.GGarnoVioPort == null || !THelperPort.GGarnoVioPort.IsOpen)
                        {
                            THelperPort.GGarnoVioPort = new GarnoVioPort();
                            // StopBit and Parity are stored as text and parsed with Enum.Parse, so
                            // each must be an enum name such as One or None, or its numeric value.
                            // Any other text throws ArgumentException.
                            THelperPort.GGarnoVioPort.Open(oScaleConfigDTO.Port, oScaleConfigDTO.SendCommand, SerialError.ptrFalse, oScaleConfigDTO.BaudRate, oScaleConfigDTO.DataBit, (StopBits)Enum.Parse(typeof(StopBits), oScaleConfigDTO.StopBit), (Parity)Enum.Parse(typeof(Parity), oScaleConfigDTO.Parity));
                            if (!THelperPort.GGarnoVioPort.IsOpen)
                            {
                                _oResp.InternalServerError_EN("Please the scale port is disconnected");
                            }
                            else
                            {
                                // The three commands are copied onto the port object only after a
                                // successful open.
                                THelperPort.GGarnoVioPort.SendCommand = oScaleConfigDTO.SendCommand;
                                THelperPort.GGarnoVioPort.ReadCommand = oScaleConfigDTO.ReadCommand;
                                THelperPort.GGarnoVioPort.StopCommand = oScaleConfigDTO.StopCommand;
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN("Please the scale configuration is required");
                    }
                }
                else
                {
                    _oResp.InternalServerError_EN("Please the scale configuration is not found");
                }

                // Even a reused port has its Error and IsOpen state checked here, and the port's
                // own Message becomes the error text.
                if (_oResp.IsOK)
                {
                    if(THelperPort.GGarnoVioPort.Error != 0)
                    {
                        _oResp.InternalServerError_EN(THelperPort.GGarnoVioPort.Message);
                    }
                    else if (!THelperPort.GGarnoVioPort.IsOpen)
                    {
                        _oResp.InternalServerError_EN(THelperPort.GGarnoVioPort.Message);
                    }
                }

                try
                {
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            if (THelperPort.GGarnoVioPort != null)
                            {
                                if (THelperPort.GGarnoVioPort.IsOpen)
                                {
                                    // ReadCommand is a hexadecimal string turned into a single
                                    // character, which is the only thing sent. For example "50"
                                    // becomes code 0x50, the letter P. A return value of 0 is
                                    // treated as a successful exchange.
                                    int intSendPort = THelperPort.GGarnoVioPort.SerialPortWriteAndRead(new char[] { Convert.ToChar(Convert.ToUInt32(oScaleConfigDTO.ReadCommand, 16)) }, 150);

                                    if (intSendPort == 0)
                                    {
                                        if (THelperPort.GGarnoVioPort.Error == 0)
                                        {
                                            // Counts parse passes, not seconds. Each loop stops
                                            // after the pass made when the count is already 10, so
                                            // at most 11 passes run with no delay between them.
                                            int intTotalSecondes = 0;
                                            switch (oScaleConfigDTO.CodBal)
                                            {
                                                // The "NPT" code waits two seconds once, then parses
                                                // a single reading with GetWeightFormat_PS. The "PS"
                                                // code loops over GetWeightFormat_SC, and any other
                                                // code loops over GetWeightFormat_NPT.
                                                case "NPT":

                                                    Thread.Sleep(2000);
                                                    this.GetWeightFormat_PS(THelperPort.GGarnoVioPort.ReadPort);

                                                    break;

                                                case "PS":

                                                    while (true)
                                                    {
                                                        this.GetWeightFormat_SC(THelperPort.GGarnoVioPort.ReadPort);

                                                        if (intTotalSecondes >= 10)
                                                        {
                                                            break;
                                                        }

                                                        intTotalSecondes = intTotalSecondes + 1;

                                                        // A loop also stops as soon as the port reports any
                                                        // TypeOpcPort other than OK, keeping whatever the
                                                        // last pass stored.
                                                        if (THelperPort.GGarnoVioPort.TypeOpcPort != TTypeOpcPort.OK)
                                                        {
                                                            break;
                                                        }

                                                    };

                                                    break;

                                                default:

                                                    while (true)
                                                    {
                                                        this.GetWeightFormat_NPT(THelperPort.GGarnoVioPort.ReadPort);

                                                        if (intTotalSecondes >= 10)
                                                        {
                                                            break;
                                                        }

                                                        intTotalSecondes = intTotalSecondes + 1;

                                                        if (THelperPort.GGarnoVioPort.TypeOpcPort != TTypeOpcPort.OK)
                                                        {
                                                            break;
                                                        }

                                                    };

                                                    break;
                                            }

                                            // Reached only when the command was answered and the
                                            // port reported no error, after formatting is done.
                                            THelperPort.GGarnoVioPort.InitializeReadPort();
                                        }
                                    }
                                    else
                                    {
                                        _oResp.InternalServerError_EN("Please... The scale is not responding");
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.WriteTrace("error GetWeight: " + ex.Message);
                            _oResp.InternalServerError_EN("TSacle_BLL: Failed to get the weight scale");
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.WriteTrace("error GetWeight: " + ex.Message);
                    _oResp.InternalServerError_EN("TSacle_BLL: Failed get GetWeight");
                }

                return _oResp;

            });

            task.Start();

            return task;
        }

        #region Weight Format

        /// <summary>
        /// Inputs shorter than 9 characters after trimming give "0.00". Longer text split on
        /// character code 2 (ASCII STX) into two or more segments is read as a whole part plus
        /// decimals. A single unsplit number is scaled down so that one digit stays before the
        /// point.
        /// </summary>
        private void GetWeightFormat_PS(string PortConnection)
        {
            this.WriteTrace(PortConnection);
            if (PortConnection.Trim().Length >= 9)
            {
                // RemoveEmptyEntries drops the empty piece produced by a leading STX, so Money[0]
                // is the first non-empty segment.
                string[] Money = PortConnection.Split(new char[] { (char)(2) }, StringSplitOptions.RemoveEmptyEntries);
                if (Money.Length >= 2)
                {
                    // The characters at positions 1 and 2 of the second segment become the two
                    // decimals: segments "0012" and "A45B" give "0012.45". A second segment
                    // shorter than three characters makes Substring throw, and GetWeight's inner
                    // catch turns that into an error response.
                    PortConnection = Money[0] + "." + Money[1].Substring(1, 2);

                }
                else
                {
                    int Mult = 0;

                    try
                    {
                        // This first conversion only checks that the text is an integer.
                        // Non-numeric or oversized text throws, which leaves Mult at 0 and the
                        // result at "0.00".
                        Mult = Convert.ToInt32(PortConnection);

                        // Builds a power of ten with as many digits as the trimmed text. For
                        // "123456789", "1" padded with '0' to nine characters gives 100000000.
                        Mult = Convert.ToInt32("1".PadRight(PortConnection.Trim().Length, (char)(48)));
                    }
                    catch
                    {
                    }
                    if (Mult != 0)
                    {
                        // Continuing the example, 123456789 / 100000000 gives 1.23456789. The
                        // comma replacement covers cultures whose ToString writes a decimal comma.
                        PortConnection = (Convert.ToDouble(PortConnection) / Convert.ToDouble(Mult)).ToString();
                        PortConnection = PortConnection.Replace(",", ".");
                    }
                    else
                    {
                        PortConnection = "0.00";
                    }
                }
            }
            else
            {
                PortConnection = "0.00";
            }

            // Data is replaced on every call, so in GetWeight's loops only the last pass's value
            // is returned.
            _oResp.Data = new
            {
                CurrentWeight = PortConnection
            };

            return;
        }

        /// <summary>
        /// Uses the same nine-character minimum and STX split as GetWeightFormat_PS. Text without
        /// at least two segments gives "0.00" instead of being scaled.
        /// </summary>
        private void GetWeightFormat_NPT(string PortConnection)
        {
            WriteTrace(PortConnection);
            if (PortConnection.Trim().Length >= 9)
            {
                string[] Money = PortConnection.Split(new char[] { (char)(2) }, StringSplitOptions.RemoveEmptyEntries);
                if (Money.Length >= 2)
                {
                    PortConnection = Money[0] + "." + Money[1].Substring(1, 2);

                }
                else
                {
                    PortConnection = "0.00";
                }
            }
            else
            {
                PortConnection = "0.00";
            }

            _oResp.Data = new
            {
                CurrentWeight = PortConnection
            };

            return;
        }

        /// <summary>
        /// Same as GetWeightFormat_NPT, except the minimum trimmed length is 7 characters, so
        /// shorter STX-framed readings are still parsed.
        /// </summary>
        private void GetWeightFormat_SC(string PortConnection)
        {
            WriteTrace(PortConnection);
            if (PortConnection.Trim().Length >= 7)
            {
                string[] Money = PortConnection.Split(new char[] { (char)(2) }, StringSplitOptions.RemoveEmptyEntries);
                if (Money.Length >= 2)
                {
                    PortConnection = Money[0] + "." + Money[1].Substring(1, 2);

                }
                else
                {
                    PortConnection = "0.00";
                }
            }
            else
            {
                PortConnection = "0.00";
            }

            _oResp.Data = new
            {
                CurrentWeight = PortConnection
            };

            return;
        }

        #endregion

        /// <summary>
        /// Appends the message to _fileLog with the current local time on the following line, and
        /// skips empty messages. Every exception, including any from the log writer, is swallowed,
        /// so tracing never changes a method's result.
        /// </summary>
        private void WriteTrace(string Message)
        {
            try
            {
                if (!THelperValidate.TIsNullOrEmpty(_fileLog))
                {
                    if (!THelperValidate.TIsNullOrEmpty(Message))
                    {
                        Message = Message + Environment.NewLine + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        THelperLog.LogWrite(_fileLog, Message, false, true, "", "BLL_TAP");
                    }
                }
            }
            catch
            {
            }
        }

        ~TSacles_BLL()
        {
        }
    }
}
