/*
 * Sends locally stored sales that are not yet synced to an offline sales service for one stage. It
 * reads the records through THelperApp and loads the station configuration for the service
 * address. Each sale whose decrypted JSON names stage numeroD gets its F, P and Z numbers and is
 * posted. A 200 or 201 reply marks its documents through TCheckDocsOffline. The returned object
 * starts as OK and is replaced by a server error if fetching fails or an exception is raised.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project.BLL;
using GarnoVio.Project;
using static GarnoVio.Project.Utilities;
using HttpCode = System.Net.HttpStatusCode;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        #region MockSync
        //FechAll y envia las ventas del mockup las transacciones online a fiscal
        public GarnoVio.Package.DTO.TInfo_Anonymous_DTO TPostMockSync(string tokenAuthorization, string unicoId, string numeroD)
        {
            GarnoVio.Package.DTO.TInfo_Anonymous_DTO oDto = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();

            try
            {
                // Success is set up front and only the error branches replace it, so a run that
                // posts nothing still reports OK.
                oDto.OK();

                (string owner_Table, string owner, string codSistema, string app_PosId) = THelperApp.GetValuesKey(tokenAuthorization);

                (int status, string mensaje, System.Collections.Generic.List<Project.Model.TSale_Model> saleModel) rs = THelperApp.TGetALLSaleNotSync();

                // Status 0 means the unsynced sales were read; any other value skips the whole
                // sync.
                if (rs.status == 0)
                {
                    ConfigStationDAL cvs = new ConfigStationDAL();
                   
                    try
                    {
                        // .Result blocks until the async configuration call finishes. The last
                        // argument is true only when the app setting is exactly OFFLINE.
                        var cfg = cvs.GetConfigStationDetailEncryptV2(tokenAuthorization, codSistema, numeroD, SettingsHost.Secret, (SettingsHost.bStringAppSetting == "OFFLINE") ? true : false).Result;
                        var lst = cfg.Data;
                        foreach (Project.Model.TSale_Model f in rs.saleModel)
                        {
                            // Each stored sale is decrypted and then deserialized; a null result
                            // is passed over by the check below.
                            Sales sale = THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(f.JsonSale));

                            // Both stage ids are lowercased before comparing, so STAGE1 matches
                            // stage1; sales for other stages are not sent.
                            if (sale != null && sale.stageId != null && sale.stageId.ToLower() == numeroD.ToLower())
                            {
                                //Numeros de Pos y Z y F
                                sale.numF = f.NumberF;
                                sale.numP = f.NumberP;
                                sale.numZ = f.NumberZ;
                                // Any setting value other than OFF, null included, turns document
                                // checking on.
                                sale.isCheckDocs = SettingsHost.bStringCheckingDocs != "OFF" ? true : false;
                               
                                if (!THelperValidate.TIsNull(lst) && (THelperValidate.TIsNullOrEmpty(lst.ipOfflineTransaction) || lst.ipOfflineTransaction == "127.0.0.1"))
                                {
                                    lst.ipOfflineTransaction = "http://localhost";
                                }

                                if (!THelperValidate.TIsNull(lst))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(lst.ipOfflineTransaction))
                                    {
                                        sale.isOffline = 1;
                                        sale.printerType = SettingsHost.printerType;
                                        var invoke = new GarnoVio.Package.Api.TInvokeWS_45();
                                        // The sale is posted to the SalesOffline endpoint under
                                        // the configured address, with an empty idOffline and
                                        // bReg=1.
                                        invoke.Url = lst.ipOfflineTransaction + "/api/v1/SalesOffline/Post?idOffline=&bReg=1";

                                        invoke.ContentType = (GarnoVioContentType)Settings.cContentType_HttpInvoke;
                                        invoke.TypeAuthorizationWS = (TypeAuthorizationWS)Settings.cTypeAuthorizationWS_HttpInvoke;
                                        // The token plus a colon is base64-encoded, the
                                        // user:password form of Basic authentication with an empty
                                        // password.
                                        invoke.AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(tokenAuthorization + ":"));
                                        invoke.StrRequest = THelperJson.TSerializeObjectOrDefault(sale);
                                        invoke.ServerCertificateCustomValidation = (Settings.bCertificateCustomValidation) ? true : false;
                                        invoke.Post();

                                        if (invoke.IsOK)
                                        {
                                            // Only a completed call answered with HTTP 200 or 201
                                            // marks the sale's documents; other replies leave them
                                            // unmarked.
                                            if (invoke.HttpCode == HttpCode.OK || invoke.HttpCode == HttpCode.Created)
                                            {
                                                (int status, string mensaje) rowsAffected2 = THelperApp.TCheckDocsOffline(sale.uniqueSpId);
                                            }
                                        }
                                        // The half-second pause follows every post attempt,
                                        // whatever its result.
                                        System.Threading.Thread.Sleep(500);
                                    }

                                }

                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception here ends the loop, so sales after the failing one are not
                        // sent in this run.
                        oDto.InternalServerError_EN("Error MockSync" + e.Message);
                    }
                }
                else
                {
                    oDto.InternalServerError_EN("Error al recibir InoviceOnline.Data");
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner block, such as decoding the token or reading
                // the unsynced sales.
                oDto.InternalServerError_EN("Error IO.File" + ex.Message);
            }
            return oDto;
        }
        #endregion
    }
}
