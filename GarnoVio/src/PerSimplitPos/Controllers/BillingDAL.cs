/*
 * Saves an incoming invoice to a local SQLite database and then reads spooler settings, reporting
 * each outcome as a TInfoEstatus_DTO. PostBilling runs the work on a task it starts itself. It
 * checks availability, makes sure the billing table exists, converts the invoice into a TblBilling
 * row and inserts it. Send is called only after a clean insert. Print runs an external executable,
 * passes it the serialized payload as one Base64 argument, and waits for it to exit.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Util;
using System.Threading.Tasks;
using GarnoVio.Spooler.DTO;
using GarnoVio.PerSimplitPos.Controllers;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using System.Diagnostics;

namespace GarnoVio.PerSimplitPos.Controllers
{
    public class BillingDAL : TBase_ExecScript_DAL
    {
        public BillingDAL() : base()
        { }

        public Task<TInfoEstatus_DTO> PostBilling(string Key, SAFACT oDTO)
        {
            Task<TInfoEstatus_DTO> oTask1;
            // The task is built unstarted and runs only once Start is called below.
            oTask1 = new Task<TInfoEstatus_DTO>(() =>
            {
                base.OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    // When the base reports it is unavailable, SQLite is never touched and a
                    // server error status is returned.
                    if (this.IsOK == false) { oInfo.InternalServerError(nameof(PostBilling), "Base de Datos no disponible", TTypeError.Error); }
                    else
                    {
                        TIDBMSQLite oSQLite = new TDBMSQLite();
                        try
                        {
                            // CreateTable runs on every call, and its bool result is not read.
                            // Only the Error property decides whether to continue.
                            bool bTest = oSQLite.CreateTable<TblBilling>(TFuncSP._sBD);
                            if (oSQLite.Error != 0)
                                oInfo.InternalServerError(nameof(PostBilling), "Error al registrar en la Base de Datos.", TTypeError.Error);
                            else
                            {
                                // The invoice is flattened into a row before the insert. The Error
                                // check after it, not the returned count, decides success.
                                int affected = oSQLite.Insert<TblBilling>(TFuncSP._sBD, this.TDeserializeObjectOrDefault(oDTO), true);
                                if (oSQLite.Error != 0)
                                {
                                    oInfo.InternalServerError(nameof(PostBilling), "Error al registrar en la Base de Datos.", TTypeError.Error);
                                }
                                else
                                {
                                    oInfo.OK(nameof(PostBilling), "PostTablePrecioMsterCasasSQLite");
                                    // Send's result replaces the OK status set just above, so the
                                    // caller sees the outcome of the spooler lookup.
                                    oInfo = this.Send(Key, oDTO);

                                }
                                oDTO = null;
                            }
                        }
                        catch (Exception)
                        {
                            // Exceptions from conversion or the SQLite calls end here as a generic
                            // save-failure status.
                            oInfo.InternalServerError(nameof(PostBilling), "Error al guardar la factura.", TTypeError.Error);
                        }
                        finally
                        {
                            oSQLite = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    oInfo.InternalServerError(ex, nameof(PostBilling), "");
                }
                return oInfo;
            });
            oTask1.Start();
            return oTask1;
        }

        /// <summary>
        /// Reads the spooler configuration list from the same database. A nonzero Error turns the
        /// fresh status into an internal server error; otherwise that status is returned unchanged.
        /// </summary>
        private TInfoEstatus_DTO Send(string Key, SAFACT oDTO)
        {
            TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
            try
            {
                PrintJson oPrintJson = new PrintJson();
                TIDBMSQLite oSQLite = new TDBMSQLite();
                List<TblConfigSpooler> spoolerConfigs = oSQLite.GetList<TblConfigSpooler>(TFuncSP._sBD);



                if (oSQLite.Error != 0)
                {
                    oInfo.InfoEstatus(TTypeEstatus.InternalServerError, "Error en Tabla de Base de Datos.", TTypeError.Error);
                }
                oSQLite = null;

            }
            catch (Exception ex)
            {
                oInfo = THelperInfoEstatus.TException(ex, nameof(Send));
            }
            return oInfo;
        }


        private TInfoEstatus_DTO Print(PrintJson oPrintJson)
        {
            string sJsonClient = this.TSerializeObjectOrDefault(oPrintJson);
            TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
            try
            {
                // The path is built from the application root, so this folder layout must exist
                // under that directory.
                string sNameExe = THelper.DirectorioRaiz + "/MyBin/eqnetfractemporal_mayorel_pos/billthimpresa.exe";

                Process p = new Process();
                p.StartInfo.FileName = sNameExe;
                p.StartInfo.UseShellExecute = false;
                // Sending the JSON as one Base64 argument keeps its quotes and spaces from
                // splitting it into several arguments.
                p.StartInfo.Arguments = THelperBase64.TBase64EncodeOrDefault(this.TSerializeObjectOrDefault(oPrintJson));
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                bool bRes = p.Start();
                // This blocks until the process exits, and the status is set to OK whatever its
                // exit code.
                p.WaitForExit();

                oInfo.InfoEstatus(TTypeEstatus.OK, "", TTypeError.Ok);
            }
            catch (Exception ex)
            {
                oInfo = THelperInfoEstatus.TException(ex, nameof(Print));
            }
            return oInfo;
        }

        private string TSerializeObjectOrDefault(object oObj) { return THelperJson.TSerializeObjectOrDefault(oObj); }
        private T TDeserializeObjectOrDefault<T>(string sJson) where T : class { return THelperJson.TDeserializeObjectOrDefault<T>(sJson); }

        /// <summary>
        /// Copies the invoice's same-named properties onto the row by a JSON round trip. It then
        /// overwrites sIPAVTA and sITEMFAC with the JSON text of the nested IPAVTA and ITEMFAC
        /// values.
        /// </summary>
        private TblBilling TDeserializeObjectOrDefault(SAFACT oDTO)
        {
            // --Serializamos el DTO->Json
            TblBilling oTableDeserialize = this.TDeserializeObjectOrDefault<TblBilling>(this.TSerializeObjectOrDefault(oDTO));
            oTableDeserialize.sIPAVTA = (this.TSerializeObjectOrDefault(oDTO.IPAVTA));
            oTableDeserialize.sITEMFAC = (this.TSerializeObjectOrDefault(oDTO.ITEMFAC));
            return oTableDeserialize;

        }

        ~BillingDAL()
        {
        }
    }
}
