/*
 * Packs contingency data into encrypted, compressed payloads, writes them as download files, and
 * reads uploaded files back into per-method records and direct sales. GetMaster and GetSales query
 * the data, wrap it with a function name, an Id of 1 and an expiry twelve hours ahead, and write
 * it under the Download folder. TPost_Load and TPost_LoadSucu reverse that packing, check the
 * function name and age, and pass each entry on to Save or to SalesDAL.DirectPrint. Save and
 * GetContingency_OffLine store and fetch one record per method through THelperApp. Every public
 * method returning a Task builds a cold task and starts it before returning, and each one replaces
 * the inherited _oResp field that its helpers fill in.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Controllers;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.PelvavexPOS.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business layer for contingency files; the key, language, database and response members it
    /// uses (Key, BD, BOffice, IsOK, _oResp, Get_DataSet_SqlServer) come from
    /// TBase_GarnoVioProject.
    /// </summary>
    public class TContingeny_BLL : TBase_GarnoVioProject
    {
        public TContingeny_BLL() : base()
        {
        }
        /// <summary>
        /// The key is handed to the base class; this class reads it back as Key when it calls
        /// SalesDAL.DirectPrint and ExecProcess.
        /// </summary>
        public TContingeny_BLL(string sKey) : base(sKey)
        {
        }
        public TContingeny_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        ~TContingeny_BLL()
        {
        }

        /// <summary>
        /// Holds the raw upload text while TPost_Load or TPost_LoadSucu decode it, because both
        /// blank obj.json before going on; foreach variables named json in those methods are locals
        /// that hide this property.
        /// </summary>
        public string json { get; set; }

        /// <summary>
        /// Serializes oData to JSON, compresses and encrypts it, and inserts it through
        /// THelperApp.TInsertContingency under sMethod; returns the insert's code and message, 500
        /// with the exception text when anything throws, or code 0 with a fixed success text built
        /// from sMethod.
        /// </summary>
        public (int, string) Save(string sMethod, DataSet oData)
        {
            int nCodError = 0;
            string cMensaje = "";

            // Only records the code and message for the return value; unlike the helpers of the
            // same name in the task methods, it does not touch _oResp.
            void ValidateNotFoundOrInternalServerError(int nCode, string cMessage)
            {
                nCodError = nCode;
                cMensaje = cMessage;
            }

            try
            {
                #region Validate


                #endregion Validate

                (int nError, string cMessage) = THelperApp.TInsertContingency(new TContingency_OffLine_Model
                {
                    Method = sMethod,
                    Json = THelper_Encrypt_Compress.TCompress_Encrypt(THelperJson.TSerializeObjectOrDefault(oData))
                });

                // The insert's own code and message pass straight through, so a nonzero code from
                // TInsertContingency reaches the caller unchanged.
                ValidateNotFoundOrInternalServerError(nError, cMessage);
            }
            catch (Exception ex)
            {
                ValidateNotFoundOrInternalServerError(500, ex.Message);
            }
            finally
            {
                // Runs after the try or the catch, so on code 0 any message from the insert is
                // replaced; for example, Save("GetBank", ds) returns (0, "GetBank: Registrado
                // correctamente").
                if (nCodError == 0)
                {
                    cMensaje = sMethod + ": Registrado correctamente";
                }
            }

            return (nCodError, cMensaje);
        }

        #region GetDownload
        /// <summary>
        /// Fetches the stored record for sMethod and returns its payload as a DataSet in
        /// _oResp.Data; for "GetCurrency" it also copies the currency list into a local SQLite
        /// file.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetContingency_OffLine(string sMethod)
        {
            // Built cold and started at the end, so the body runs on the default scheduler and the
            // caller awaits the returned task.
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                // Maps a result code to the response: 0 leaves _oResp as it is, 404 sets
                // NotFound_EN, and any other code sets InternalServerError_EN.
                void ValidateNotFoundOrInternalServerError(int nCode, string cMessage)
                {
                    if (nCode != 0)
                    {
                        if (nCode == 404)
                        {
                            _oResp.NotFound_EN(cMessage);
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(cMessage);
                        }
                    }
                }

                DataSet oData = new DataSet();
                try
                {
                    #region Validate


                    #endregion Validate

                    (int nError, string cMesagge, TContingency_OffLine_Model oJobOff) = THelperApp.TGetContingency_OffLine(sMethod);
                    // A nonzero code has already set the error on _oResp here; the check below
                    // only stops the payload from being read.
                    ValidateNotFoundOrInternalServerError(nError, cMesagge);

                    if (nError == 0)
                    {
                        // TDesEncrypt_DeCompress unpacks what Save stored with TCompress_Encrypt,
                        // and the result is read back as the DataSet that Save serialized.
                        _oResp.Data = THelperJson.TDeserializeObjectOrDefault<DataSet>(THelper_Encrypt_Compress.TDesEncrypt_DeCompress(oJobOff.Json));


                        #region Currency
                        // This block has its own catch, so a failure while copying the currency
                        // list leaves the DataSet already placed in _oResp.Data and the response
                        // status unchanged.
                        try
                        {
                            if (sMethod == "GetCurrency")
                            {
                                TblCurrency tblCurrency = new TblCurrency();
                                // The same stored payload is read a second time, now as a
                                // TCurrencyOfflineModel, to reach its multiCurrency list.
                                TCurrencyOfflineModel oCurrency = THelperJson.TDeserializeObjectOrDefault<TCurrencyOfflineModel>(THelper_Encrypt_Compress.TDesEncrypt_DeCompress(oJobOff.Json));
                                // The SQLite copy runs only when the list has at least five
                                // entries; with four or fewer nothing is written.
                                if (oCurrency.multiCurrency.Count>4)
                                {
                                    // The list is converted to GetCurrency items, serialized and
                                    // encrypted without compression, and the resulting text
                                    // becomes the only field set on the TblCurrency row.
                                    tblCurrency.Currency = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(THelperJson.TDeserializeListObjectOrDefault<GetCurrency>((object)oCurrency.multiCurrency)));

                                    // When encryption returns null or empty text, no SQLite file
                                    // is written; the code returned by ExecProcess does not change
                                    // _oResp.
                                    if (THelperValidate.TIsNullOrEmpty(tblCurrency.Currency) == false)
                                    {
                                        #region SQLite
                                        (int nCodError, string cMensaje) = ExecProcess(Key, "uspCurrencyInsertOffline", tblCurrency);
                                        #endregion
                                    }
                                }
                            }



                        }
                        catch (Exception ex)
                        {
                            string cMensaje = ex.Message;
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    ValidateNotFoundOrInternalServerError(500, ex.Message);
                }
                finally
                {
                }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// Writes the contingency sales for sKey and sDate into an encrypted, compressed JSON file
        /// and returns the file's path relative to the executable's folder; TPost_LoadSucu reads
        /// files of this shape.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSales(string sKey, string sDate)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                void ValidateNotFoundOrInternalServerError(int nCode, string cMessage)
                {
                    if (nCode != 0)
                    {
                        if (nCode == 404)
                        {
                            _oResp.NotFound_EN(cMessage);
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(cMessage);
                        }
                    }
                }

                try
                {
                    #region Validate


                    #endregion Validate
                    // Starts as OK, so the response stays successful unless the helper below or
                    // the empty check sets an error.
                    _oResp.OK();
                    (int nError, string cMesagge, string cFecha, string cPath, TSync_File_Model oSync) = SalesDAL.GetSalesContingency(sKey, sDate);
                    ValidateNotFoundOrInternalServerError(nError, cMesagge);
                    if (nError == 0)
                    {
                        // A successful query with an empty Json list is reported as 404 and no
                        // file is written.
                        if(oSync.Json.Count == 0)
                        {
                            ValidateNotFoundOrInternalServerError(404, $"No se encontraron registros para los parmetros enviados.");
                        }
                        else
                        {
                            #region Generate Files
                           
                            // The Id is always 1, and the function name "GetSales" is the value
                            // TPost_LoadSucu requires before it will read the file.
                            long nId = 1;

                            oSync.Function = "GetSales";
                            oSync.Id = nId;
                            // Stamps the file to expire twelve hours after it is generated;
                            // TPost_LoadSucu checks this stamp against the current time.
                            oSync.ExpirationDate = DateTime.Now.AddHours(12);
                            // Makes sure the Download folder under the web files path exists
                            // before the file is written.
                            TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + @"\" + $"Download", false);
                            // cPath from the query becomes a subfolder of the name; the
                            // millisecond timestamp separates files written in different
                            // milliseconds, but two writes in the same millisecond get the same
                            // name.
                            string cFileName = $@"{cPath}\" + $"json-{DateTime.Now.ToString("yyyyMMddHHmmssfff")}" + (".json");
                            string cFileRuta = TFuncSP.spwebfilespath() + @"\" + $"Download\\" + cFileName;
                            // The whole TSync_File_Model, Json list included, is serialized and
                            // then packed with TEncrypt_Compress; TPost_LoadSucu unpacks it with
                            // TDeCompress_DeEncrypt.
                            THelperLog.LogWriteDirect(cFileRuta, THelper_Encrypt_Compress.TEncrypt_Compress(THelperJson.TSerializeObjectOrDefault(oSync)));
                            
                            // Removes the executable's folder from the path; for example, with the
                            // process in D:\svc and the file at
                            // D:\svc\files\Download\a\json-x.json, the client gets
                            // \files\Download\a\json-x.json, and a path outside that folder is
                            // returned whole.
                            cFileRuta = cFileRuta.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");
                            
                            // This anonymous object replaces Data, and it carries its own code 200
                            // next to the status already set on _oResp.
                            _oResp.Data = new { Code_Int = 200, Message_EN = $"El archivo {cFileName} se generó correctamente.", filename = cFileRuta };
                            #endregion


                        }
                    }
                }
                catch (Exception ex)
                {
                    ValidateNotFoundOrInternalServerError(500, ex.Message);
                }
                finally
                { }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// Runs the master-data query for BOffice, sDate and sCountry, regroups the result tables
        /// into jobs tagged with method names, and writes them to a two-layer encrypted .cte file
        /// that TPost_Load accepts.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetMaster(string sDate, string sCountry)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                void ValidateNotFoundOrInternalServerError(int nCode, string cMessage)
                {
                    if (nCode != 0)
                    {
                        if (nCode == 404)
                        {
                            _oResp.NotFound_EN(cMessage);
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(cMessage);
                        }
                    }
                }

                try
                {
                    #region Validate


                    #endregion Validate
                    DateTime dtDate = DateTime.Now;
                    // TryParseExact writes its out value even when it fails, so input not in
                    // yyyy-MM-dd form leaves dtDate as DateTime.MinValue rather than the current
                    // time.
                    if (DateTime.TryParseExact(sDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                    {
                    }

                    // Drops any time part and turns the date back into yyyy-MM-dd invariant text,
                    // so the query always receives this one date format.
                    dtDate = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, 0, 0, 0);
                    sDate = dtDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    string cSql = THelperApp.TGetMasterContingency(BOffice, sDate, sCountry);
                    // Runs the generated SQL against the BD database; the base class reports the
                    // outcome through IsOK, Mensaje and MensajeDev.
                    DataSet dsMaster = Get_DataSet_SqlServer(BD, cSql, false, false);

                    if (IsOK)
                    {
                        // Eight tables are the least that fills the first job; any later table
                        // that is absent is handled by the block that reads it.
                        if (dsMaster == null || dsMaster.Tables.Count < 8)
                        {
                            ValidateNotFoundOrInternalServerError(404, "No se encontró la información solicitada.");
                        }
                        else
                        {
                            #region FilesJson
                            // Holds twenty names, one per result table index; each copied table
                            // takes the name at the same index as its position in dsMaster.
                            string[] aTable = new string[]
                            {
                                "Correlatives"
                                , "Tables"
                                , "CreditDays"
                                , "States"
                                , "CreditCard"
                                , "HumanResources"
                                , "PaymentMethods"
                                , "DecimalConfig"
                                , "POSconfig"
                                , "Saturation"
                                , "Transactiontype"
                                , "ParkingLots"
                                , "MasterConfigSector"
                                , "Banks"
                                , "Cities"
                                , "ProductAlternativeWholesale"
                                , "ImagesPOS"
                                , "WorkingStation"
                                , "ModToken"
                                , "Currency"
                            };

                            List<TDataContingency_Model> aData = new List<TDataContingency_Model>();
                            TDataContingency_Model oJob = new TDataContingency_Model();
                            DataSet oDsMaster = new DataSet();
                            DataTable dtDataSet = new DataTable();

                            int i = 0;
                            // Tables 0 through 7 are copied into one DataSet sent under
                            // "UpdateMaster"; a table index that throws is skipped and the loop
                            // goes on.
                            for (i = 0; i <= 7; i++)
                            {
                                #region General
                                try
                                {
                                    dtDataSet = new DataTable();
                                    // A DataTable can belong to only one DataSet, so it is copied
                                    // before it is added to oDsMaster; adding the original would
                                    // throw.
                                    dtDataSet = dsMaster.Tables[i].Copy();
                                    dtDataSet.TableName = aTable[i];
                                    oDsMaster.Tables.Add(dtDataSet);
                                }
                                catch { }
                                #endregion
                            }
                            oJob = new TDataContingency_Model();
                            oJob.Method = "UpdateMaster";
                            oJob.Data = oDsMaster;
                            aData.Add(oJob);

                            oDsMaster = new DataSet();
                            // Tables 8 through 10 go into a second DataSet under "UpdateMaster2";
                            // this job is added even when none of the three tables exist, and then
                            // its DataSet is empty.
                            for (i = 8; i <= 10; i++)
                            {
                                #region General
                                try
                                {
                                    dtDataSet = new DataTable();
                                    dtDataSet = dsMaster.Tables[i].Copy();
                                    dtDataSet.TableName = aTable[i];
                                    oDsMaster.Tables.Add(dtDataSet);
                                }
                                catch { }
                                #endregion
                            }
                            oJob = new TDataContingency_Model();
                            oJob.Method = "UpdateMaster2";
                            oJob.Data = oDsMaster;
                            aData.Add(oJob);


                            #region ImagesPOS
                            // Each block from here on sends one table under its own method; when
                            // the index is absent, the exception comes before aData.Add, so that
                            // job is left out instead of being sent empty.
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[11].Copy();
                                dtDataSet.TableName = aTable[11];
                                oDsMaster.Tables.Add(dtDataSet);

                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetMerchantLogo";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region ProductAlternativeWholesale
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[12].Copy();
                                dtDataSet.TableName = aTable[12];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetProductAlternativeWholesale";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region Banks
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[13].Copy();
                                dtDataSet.TableName = aTable[13];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetBank";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region MultiCurrency
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[14].Copy();
                                dtDataSet.TableName = aTable[14];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "UpdateMultiCurrency";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region Cities
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[15].Copy();
                                dtDataSet.TableName = aTable[15];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetCity";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region ParkingLots
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[16].Copy();
                                dtDataSet.TableName = aTable[16];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetParkingLots";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region WorkingStation

                            // This block, for table 17, has no try of its own, so a result with
                            // fewer than 18 tables reaches the outer catch and the whole call
                            // returns 500.
                            oDsMaster = new DataSet();
                            dtDataSet = new DataTable();
                            dtDataSet = dsMaster.Tables[17].Copy();
                            dtDataSet.TableName = aTable[17];
                            oDsMaster.Tables.Add(dtDataSet);
                            oJob = new TDataContingency_Model();
                            oJob.Method = "UpdateStation";
                            oJob.Data = oDsMaster;
                            aData.Add(oJob);
                            #endregion

                            #region ModToken
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[18].Copy();
                                dtDataSet.TableName = aTable[18];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "TokenPOS";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion

                            #region Currency
                            try
                            {
                                oDsMaster = new DataSet();
                                dtDataSet = new DataTable();
                                dtDataSet = dsMaster.Tables[19].Copy();
                                dtDataSet.TableName = aTable[19];
                                oDsMaster.Tables.Add(dtDataSet);
                                oJob = new TDataContingency_Model();
                                oJob.Method = "GetCurrency";
                                oJob.Data = oDsMaster;
                                aData.Add(oJob);
                            }
                            catch { }
                            #endregion


                            #region Downlod FileZip

                            // The list of jobs is wrapped with the function name "UpdateMaster",
                            // Id 1 and an expiry twelve hours ahead, the three values TPost_Load
                            // checks.
                            TDowload_File_Model oZip = new TDowload_File_Model();
                            oZip.Function = "UpdateMaster";
                            oZip.Id = Convert.ToInt64(1);
                            oZip.ExpirationDate = DateTime.Now.AddHours(12);
                            // First layer: the whole job list is serialized, encrypted and
                            // compressed into one string, and that string becomes the single entry
                            // of oZip.Json.
                            oZip.Json.Add(THelper_Encrypt_Compress.TEncrypt_Compress(THelperJson.TSerializeObjectOrDefault(aData)));

                            TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + @"\" + $"Download", false);
                            string cFileDir = TFuncSP.spwebfilespath() + @"\" + $"Download\\";
                            // The name uses a millisecond timestamp and the .cte extension; the
                            // folder is the same Download folder that GetSales writes to.
                            string cFileName = $"Contingency-{DateTime.Now.ToString("yyyyMMddHHmmssfff")}" + (".cte");
                            string cFileRuta = cFileDir + cFileName;

                            // A file that already exists at this path is deleted first, and a
                            // failure to delete is ignored.
                            try
                            {
                                if (System.IO.File.Exists(cFileRuta))
                                    System.IO.File.Delete(cFileRuta);
                            }
                            catch
                            {
                            }

                            // Second layer: the wrapper holding the packed list is packed again,
                            // so a reader unpacks twice, as TPost_Load does.
                            THelperLog.LogWriteDirect(cFileRuta, THelper_Encrypt_Compress.TEncrypt_Compress(THelperJson.TSerializeObjectOrDefault(oZip)));

                            // Returns the path with the executable's folder removed, in the same
                            // way GetSales does.
                            cFileRuta = cFileRuta.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");

                            _oResp.Data = new { Code_Int = 200, Message_EN = $"El archivo {cFileName} se generó correctamente.", filename = cFileRuta };
                            #endregion

                            #endregion FilesJson
                        }
                    }
                    else
                    {
                        // When the query itself fails, the base class messages are joined as
                        // "Mensaje: MensajeDev" and sent as a 500.
                        ValidateNotFoundOrInternalServerError(500, $"{Mensaje}: {MensajeDev}");
                    }
                }
                catch (Exception ex)
                {
                    ValidateNotFoundOrInternalServerError(500, ex.Message);
                }
                finally
                { }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Accepts an uploaded master file from GetMaster, records the upload, unpacks it, and
        /// saves every job through Save, reporting one success or one error that joins all the
        /// messages.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> TPost_Load(TLoad_Model obj)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                int nError = 0;
                string cMessage = "";
                (int nError2, string cMensaje) Querreturn = (0, "");
                TDowload_File_Model oJob = new TDowload_File_Model();
                try
                {
                    #region Validate
                    // Only the first missing input is reported, because the checks are chained
                    // with else if; when obj is null, the finally block skips obj.fileName because
                    // _oResp is no longer OK.
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN(500, "Parmetros invlidos.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.codUser))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn cdigo de usuario final.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.stationId))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn cdigo de estacin de trabajo.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.fileName))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn nmero de factura.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.json))
                    {
                        _oResp.InternalServerError_EN(500, "No se enviaron los registros que se quieren insertar.");
                    }
                    #endregion Validate

                    if (_oResp.IsOK)
                    {
                        #region Insert
                        try
                        {
                            // The payload moves to the json property and obj.json is blanked, so
                            // TInsertLoadContingency stores the upload record without the file
                            // contents.
                            json = obj.json;
                            obj.json = "";

                            (int nCodError, string cMensaje) = THelperApp.TInsertLoadContingency(obj);
                            if (nCodError != 0)
                            {
                                _oResp.InternalServerError_EN(500, cMensaje);
                            }
                            else
                            {

                                // Unpacks the outer layer written by GetMaster; a null result is
                                // reported as an incorrect parameter.
                                oJob = THelperJson.TDeserializeObjectOrDefault<TDowload_File_Model>(THelper_Encrypt_Compress.TDeCompress_DeEncrypt(json.Trim()));
                                if (oJob == null)
                                {
                                    _oResp.InternalServerError_EN($"Parmetro incorrecto.");
                                }
                                else
                                {
                                    // Only files whose function name is "UpdateMaster" are
                                    // accepted; the next check turns down a file when TDateDiff
                                    // between now and its ExpirationDate is more than 12 hours.
                                    if (oJob.Function != "UpdateMaster")
                                    {
                                        _oResp.InternalServerError_EN($"El archivo debe contener una funccion spGetSales.");
                                    }
                                    else if (GarnoVio.Package.THelperDateTime.TDateDiff(DateTime.Now, oJob.ExpirationDate, TDateInterval.Hour) > 12)
                                    {
                                        _oResp.InternalServerError_EN($"El archivo tiene ms de 12 horas desde su modifiacion.");
                                    }
                                    else
                                    {
                                        // Clears the payload property before the loop; the json
                                        // inside the loop is the loop variable, one packed job
                                        // list per entry.
                                        json = "";
                                        foreach (string json in oJob.Json)
                                        {
                                            try
                                            {
                                                // Unpacks the inner layer of one entry into its job
                                                // list; a null or empty list adds no error.
                                                List<TDataContingency_Model> list = THelperJson.TDeserializeObjectOrDefault<List<TDataContingency_Model>>(THelper_Encrypt_Compress.TDeCompress_DeEncrypt(json));
                                                if (list.TIsNullOrEmpty() == false)
                                                {
                                                    foreach (TDataContingency_Model item in list)
                                                    {
                                                        // Each job is stored by Save under its method name,
                                                        // so the file adds one contingency record per job.
                                                        Querreturn = Save(item.Method, item.Data);
                                                        // Messages are joined with no separator, success
                                                        // texts included, and the result is shown only when
                                                        // something failed.
                                                        cMessage = cMessage + "" + Querreturn.cMensaje;
                                                        if (Querreturn.nError2 != 0)
                                                        {
                                                            // Each failed job or unreadable entry adds 4 and the
                                                            // loop goes on; for example, two failures out of
                                                            // five jobs give 8, and only whether the total is
                                                            // zero matters.
                                                            nError += 4;
                                                        }
                                                    }
                                                }
                                                list = null;
                                            }
                                            catch (Exception EInt)
                                            {
                                                cMessage = cMessage + "" + EInt.Message;
                                                nError += 4;
                                            }
                                        }
                                        // Any nonzero total turns the whole upload into a 500 that
                                        // carries the joined messages, even when some jobs were
                                        // saved.
                                        if (nError != 0)
                                        {
                                            _oResp.InternalServerError_EN(500, cMessage);
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN(500, $"Parmetro incorrecto");
                        }
                        #endregion
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN(500, $"Parmetro incorrecto");
                }
                finally
                {
                    // The filename success message is set only when no step recorded an error.
                    if (_oResp.IsOK)
                        _oResp.OK_EN($"El archivo {obj.fileName} se guard correctamente.");

                    oJob = null;
                }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// Accepts an uploaded sales file from GetSales, unpacks it and sends each sale that has no
        /// url to SalesDAL.DirectPrint, adding up failures into a single error.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> TPost_LoadSucu(TLoad_Model obj)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                int nError = 0;
                string cMessage = "";
                (int nError2, string cMensaje) Querreturn = (0, "");
                TSync_File_Model oJob = new TSync_File_Model();
                try
                {
                    #region Validate
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN(500, "Parmetros invlidos.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.codUser))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn cdigo de usuario final.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.stationId))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn cdigo de estacin de trabajo.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.fileName))
                    {
                        _oResp.InternalServerError_EN(500, "No se envi ningn nmero de factura.");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.json))
                    {
                        _oResp.InternalServerError_EN(500, "No se enviaron los registros que se quieren insertar.");
                    }
                    #endregion Validate

                    // Validation is the same as in TPost_Load; a failed check leaves _oResp in
                    // error and skips the processing below.
                    if (_oResp.IsOK)
                    {
                        #region Insert
                        try
                        {
                            json = obj.json;
                            obj.json = "";


                            (int nCodError, string cMensaje) = (0, "");
                            if (nCodError != 0)
                            {
                                _oResp.InternalServerError_EN(500, cMensaje);
                            }
                            else
                            {

                                // Unpacks the whole file in one step; unlike master files, the
                                // entries of Json are plain JSON strings, not packed again.
                                oJob = THelperJson.TDeserializeObjectOrDefault<TSync_File_Model>(THelper_Encrypt_Compress.TDeCompress_DeEncrypt(json.Trim()));
                                if (oJob == null)
                                {
                                    _oResp.InternalServerError_EN($"Parmetro incorrecto.");
                                }
                                else
                                {
                                    // Only files whose function name is "GetSales" are accepted,
                                    // and the same 12-hour check as in TPost_Load follows.
                                    if (oJob.Function != "GetSales")
                                    {
                                        _oResp.InternalServerError_EN($"El archivo debe contener una funccion spGetSales.");
                                    }
                                    else if (GarnoVio.Package.THelperDateTime.TDateDiff(DateTime.Now, oJob.ExpirationDate, TDateInterval.Hour) > 12)
                                    {
                                        _oResp.InternalServerError_EN($"El archivo tiene ms de 12 horas desde su modifiacion.");
                                    }
                                    else
                                    {

                                        foreach (string json in oJob.Json)
                                        {
                                            try
                                            {
                                                // Each entry is read as a
                                                // TJsonSucuContingency_Model, whose json field holds
                                                // one serialized Sales object.
                                                TJsonSucuContingency_Model oSales = THelperJson.TDeserializeObjectOrDefault<TJsonSucuContingency_Model>(json);
                                                // Only entries with an empty url are sent for
                                                // printing; entries that have a url are skipped and
                                                // do not count as errors.
                                                if(THelperValidate.TIsNullOrEmpty(oSales.url))
                                                {
                                                    SalesDAL oSucu = new SalesDAL();
                                                    try { 
                                                        // Prints the sale under this instance's Key; a
                                                        // response that is not OK, or an exception from the
                                                        // call, adds 8.
                                                        TInfoEstatus_DTO oResponde = oSucu.DirectPrint(Key, THelperJson.TDeserializeObjectOrDefault<Sales>( oSales.json));
                                                        if (!oResponde.IsOK) nError += 8;
                                                    }
                                                    catch { nError += 8; }
                                                    oSucu = null;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // An exception while reading an entry adds 8 and
                                                // stops the loop, so the entries after it are not
                                                // processed.
                                                nError += 8;
                                                break;
                                            }
                                        }
                                        // A nonzero total is reported with a single generic
                                        // message and no detail about each sale.
                                        if (nError != 0)
                                        {
                                            _oResp.InternalServerError_EN(500, "No se pudieron procesar todas las ventas del archivo.");
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN(500, $"Parmetro incorrecto");
                        }
                        #endregion
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN(500, $"Parmetro incorrecto");
                }
                finally
                {
                    if (_oResp.IsOK)
                        _oResp.OK_EN($"El archivo {obj.fileName} se guard correctamente.");

                    oJob = null;
                }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        #endregion

        #region BDSQLite
        /// <summary>
        /// Writes obj into the local SQLite file named from sKey and sProcess: it creates the
        /// database, drops and recreates the table for T, then inserts obj, and checks the helper's
        /// Error after each step.
        /// </summary>
        public (int, string) ExecProcess<T>(string sKey, string sProcess, T obj) where T : class
        {
            int nRes = 0;
            string cMensaje = "";

            TIDBMSQLite dbSQliteLocal = new TDBMSQLite();
            try
            {
                // The database file path is built from the key and the process name, so each
                // process name has its own file for a given key.
                string cFilePath = TFuncSP.PathOfflineDB(sKey, sProcess, true);
                dbSQliteLocal.CreateBD(cFilePath, false, ExtBDSqlite.sqlite);
                if (dbSQliteLocal.Error == 0)
                {
                    // Runs only when the database was created without error; each failing step
                    // returns 500 with the helper's Mensaje, and the later steps are skipped.
                    dbSQliteLocal.DropTableAndCreateTable<T>(cFilePath, false, ExtBDSqlite.sqlite);

                    if (dbSQliteLocal.Error == 0)
                    {
                        dbSQliteLocal.Insert<T>(cFilePath, obj, false, ExtBDSqlite.sqlite);
                        if (dbSQliteLocal.Error != 0)
                        {
                            nRes = 500;
                            cMensaje = dbSQliteLocal.Mensaje;
                        }
                    }
                    else
                    {
                        nRes = 500;
                        cMensaje = dbSQliteLocal.Mensaje;
                    }
                }
                else
                {
                    nRes = 500;
                    // A failed database creation is the one case whose message gets a prefix,
                    // "Error" joined straight to the helper's text.
                    cMensaje = "Error" + dbSQliteLocal.Mensaje;
                }

            }
            catch (Exception ex)
            {
                nRes = 500;
                cMensaje = ex.Message;
            }
            finally
            {
                dbSQliteLocal = null;
            }
            return (nRes, cMensaje);
        }

        /// <summary>
        /// Appends the current time to sMessage and writes it through THelperLog with the "Traza_"
        /// prefix and a yyyyMMdd pattern; any failure is swallowed, so tracing never throws to the
        /// caller.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            try
            {
                // The time text follows directly after the message with no separator, and its
                // format depends on the current culture.
                sMensaje = sMensaje + "" + DateTime.Now.ToString();
                THelperLog.LogWrite("Traza_", sMensaje, true, true, "", @"yyyyMMdd");
            }
            catch
            {
            }
        }
        #endregion
    }
}
