/*
 * Checks a supplied PIN against the text held in an auth seed file and returns the outcome in a
 * TInfo_Anonymous_DTO from a background task. It makes sure an "auth" folder exists, hands a fixed
 * value to THelperLog.LogWriteDirect when the seed file is missing, then reads, trims and compares
 * the text. A match gives OK, a mismatch gives "ajax_alert_error_pin", and empty content or any
 * exception gives separate error codes.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.DAL;

namespace GarnoVio.SimplitPOS.DAL
{
    public class PinDAL : TBase_ExecScript_DAL
    {
        public PinDAL() { }

        public Task<TInfo_Anonymous_DTO> PinValidate(string pin)
        {
            // The task is built unstarted and started just before it is returned, so the caller
            // gets a running task whose result is this dto.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO dto = new TInfo_Anonymous_DTO();

                try
                {
                    TFuncSP.CheckAndCreateIfNotExistPatth("auth", true);
                    if (dto.IsOK)
                    {
                        string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                        string filePath = path + "auth\\seed_auth_validate.txt";
                        try
                        {
                            if (!File.Exists(filePath))
                            {
                                THelperLog.LogWriteDirect(filePath, "6c0f407d-cf45-7315-400f-14d297b15c3dv7");
                            }

                            string conf = File.ReadAllText(path + "auth\\seed_auth_validate.txt");
                            if (!conf.TIsNullOrEmpty())
                            {
                                // Trimming lets a trailing newline in the file pass, but the pin
                                // is not trimmed and == compares ordinally and case-sensitively:
                                // file text "1234\r\n" matches pin "1234" but not " 1234".
                                conf = conf.TrimStart().TrimEnd();
                                if (conf == pin)
                                {
                                    dto.OK_EN("6c0f407d-cf45-8315-400f-14d297b15c3dv1");
                                }
                                else
                                {
                                    dto.InternalServerError_EN("ajax_alert_error_pin");
                                }
                            }
                            else
                            {
                                dto.InternalServerError_EN("6c0f407d-cf45-9315-400f-14d297b15c3dv0");
                            }

                        }
                        catch (Exception) { dto.InternalServerError_EN("6c0f407d-cf45-0315-400f-14d297b15c3dv5"); }

                    }
                }
                catch (Exception) { dto.InternalServerError_EN("6c0f407d-cf45-1315-400f-14d297b15c3dv1"); }
                return dto;

            });

            task.Start();
            return task;
        }
    }
}
