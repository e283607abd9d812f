/*
 * Manages Zelle payment codes: it reads bank settings from an offline SQLite store or through
 * ConfigSpDAL, loads the bank catalogue from an encrypted JSON file in the application folder, and
 * issues numeric codes prefixed with "PG_". ZellePost and VerificateZelle both rely on GetBanks
 * and GenerateToken. ZellePost also looks up an existing code by the caller's uniqueSpId, in
 * SQLite when offline or in SQL Server otherwise; it reuses and updates that code when one is
 * found and inserts a new encrypted record when none is. The public Task methods start their work
 * at once and report failures through the _oResp member instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using GarnoVio.Project.Sql;
using GarnoVio.Package;
using GarnoVio.PelvavexPOS.Model;
using static GarnoVio.Project.Model.Zelle_Sqlite;
using static GarnoVio.Project.Model.Zelle_DTO;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.BLL
{
    public class Zelle_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// The constructors only forward their arguments to the base class; the Key member used by
        /// GetBankConfig comes from there.
        /// </summary>
        public Zelle_BLL() : base() { }
        public Zelle_BLL(string sKey) : base(sKey) { }
        public Zelle_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        /// <summary>
        /// Returns a status code, a message and a zelleValidation that holds the settings for
        /// nBankId plus the shared authPassword, with bIsOffline choosing the source.
        /// </summary>
        public (int, string, zelleValidation) GetBankConfig(int nBankId, bool bIsOffline)
        {
            zelleValidation oZelle = new zelleValidation();
            var oDBMSQLite = new GarnoVio.Package.SQLite.TDBMSQLite();
            // The bank lookup further down runs only when a branch has set this to zero; in the
            // online branch a successful DAL call supplies that zero.
            var nCodeOk = DefaultInt.MinusTwentyThousand;
            var sMessage = "";
            try
            {
                var oConfig = new Conf();
                if (bIsOffline)
                {
                    // Reads the TblConfigSP rows from the offline database file whose path is
                    // built from Key.
                    var _lstConfig = oDBMSQLite.GetList<TblConfigSP>(GarnoVio.SimplitPOS.TFuncSP.PathOfflineDB(Key, "CalvoTia", false), false, GarnoVio.Package.THelper_BDSQLite.ExtDB);
                    if (!THelperValidate.TIsNullOrEmpty(_lstConfig))
                    {
                        // Only the first row is used: its ConfigSP column is decrypted and the
                        // text is parsed as a Conf.
                        oConfig = THelperJson.TDeserializeObjectOrDefault<Conf>(THelper_Encrypt_Compress.TDecrypting(_lstConfig.First().ConfigSP));
                    }
                    else
                    {
                        nCodeOk = -78;
                        sMessage = "No hay informacion de configuracion";
                    }
                }
                else
                {
                    using (var oConfigSP = new GarnoVio.SimplitPOS.DAL.ConfigSpDAL(Key))
                    {
                        var resp = oConfigSP.GetConfigSPV2();
                        if (resp.Item1 == DefaultInt.Zero)
                        {
                            oConfig = resp.Item3;
                        }
                        else
                        {
                            nCodeOk = resp.Item1;
                            sMessage = resp.Item2;
                        }
                    }
                }
                if (nCodeOk == DefaultInt.Zero)
                {
                    if (oConfig.configZelle.currentBanks.Count > DefaultInt.Zero)
                    {
                        // FirstOrDefault leaves currentConf null when no bank has this id, yet
                        // authPassword is still copied and the code stays zero, so callers must
                        // check currentConf.
                        oZelle.currentConf = oConfig.configZelle.currentBanks.Where(x => x.bankId == nBankId).FirstOrDefault();
                        oZelle.authPassword = oConfig.configZelle.authPassword;
                    }
                    else
                    {
                        nCodeOk = -98;
                        sMessage = "No hay informacion de bancos disponibles";
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                // Any exception, including a missing configZelle section, becomes Minus2000 with
                // the exception text.
                nCodeOk = DefaultInt.Minus2000;
            }
            return (nCodeOk, sMessage, oZelle);
        }
        public (int, string, List<ZelleBank>) GetBanks()
        {
            // The catalogue file is JsonZelle/Zelle.json under the application base directory.
            string sPath = AppDomain.CurrentDomain.BaseDirectory + "JsonZelle/Zelle.json";
            List<ZelleBank> lstBanks = new List<ZelleBank>();
            int nCodeOk = DefaultInt.MinusTwentyThousand;
            string sMessage = "";
            try
            {
                if (File.Exists(sPath))
                {
                    string sContent = GarnoVio.Package.UTIL.THelperFile.FileRead(sPath);
                    if (!THelperValidate.TIsNullOrEmpty(sContent))
                    {
                        var oListApi = THelperJson.TDeserializeObjectOrDefault<ListBank>(sContent);
                        if (!THelperValidate.TIsNullOrEmpty(oListApi.data))
                        {
                            // The file's data field is an encrypted string; after decryption it
                            // holds the JSON list of banks.
                            lstBanks = THelperJson.TDeserializeListObjectOrDefault<ZelleBank>(THelper_Encrypt_Compress.TDecrypting(oListApi.data));
                            // Zero is returned only when data is non-empty; an empty file or empty
                            // data returns MinusTwentyThousand, an empty message and an empty
                            // list.
                            nCodeOk = DefaultInt.Zero;
                        }
                    }
                }
                else
                {
                    throw new Exception("No hay informacion de bancos");
                }
            }
            catch (Exception ex)
            {
                // A missing file or a parse failure reaches callers as an exception whose message
                // carries this prefix, not as a status code.
                throw new Exception("Error consumiento bancos " + ex.Message);
            }
            return (nCodeOk, sMessage, lstBanks);
        }
        /// <summary>
        /// Builds nLenght random digits and prefixes them with "PG_"; for example, a length of 8
        /// gives an 11-character string of the form PG_ddddddd d without the space.
        /// </summary>
        public string GenerateToken(int nLenght)
        {
            string sResult = "";
            try
            {
                using (var oRng = RandomNumberGenerator.Create())
                {
                    // The digit string is repeated nLenght times, and each copy contributes one
                    // character, picked by NextIndex from the cryptographic generator.
                    sResult = new string(Enumerable.Repeat("1234567890", nLenght)
                      .Select(s => s[NextIndex(oRng, s.Length)]).ToArray());
                }
            }
            catch
            {
                throw;
            }
            return "PG_" + sResult;
        }
        private static int NextIndex(RandomNumberGenerator oRng, int nMax)
        {
            var aBytes = new byte[4];
            oRng.GetBytes(aBytes);
            // Reads four random bytes as an unsigned integer and reduces it modulo nMax; with nMax
            // 10, a value of 1234567 gives 7, which selects '8' in "1234567890".
            return (int)(BitConverter.ToUInt32(aBytes, 0) % (uint)nMax);
        }
        #region Task
        /// <summary>
        /// Returns a task that has already started and resolves to the bank list, or to an error
        /// response.
        /// </summary>
        public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> Bank()
        {
            var t = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    var resp = GetBanks();
                    if (resp.Item1 == DefaultInt.Zero)
                    {
                        _oResp.Data = resp.Item3;
                    }
                    else
                    {
                        // This branch is reached when the file or its data field is empty, so the
                        // appended message is empty.
                        _oResp.InternalServerError_EN("Error getting banks. " + resp.Item2);
                    }
                }
                catch (Exception)
                {
                    // Exceptions from GetBanks are replaced by a generic message; nameof yields
                    // the constant's identifier text, not its value.
                    _oResp.InternalServerError_EN((nameof(TConstants.MessageError.INTERNAL_SERVER_ERROR_EN)));
                }
                finally { }
                return _oResp;
            });
            t.Start();
            return t;
        }
        /// <summary>
        /// Issues or reuses a payment code for obj.uniqueSpId and returns code, tblId and bank type
        /// in _oResp.Data.
        /// </summary>
        public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> ZellePost(TZellePost_Model obj)
        {
            var t = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    if (THelperValidate.TIsNull(obj)) { _oResp.InternalServerError_EN("Object is null"); }
                    else if (THelperValidate.TIsNullOrEmpty(obj.uniqueSpId)) { _oResp.InternalServerError_EN("unique id sp is null or empty"); }
                    // Work continues only if neither validation above has marked the response as
                    // an error.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            var isInsert = true;
                            string data;
                            // A sync request only writes the encrypted model to SQL Server through
                            // the sync insert; it sets no Data, and it skips the lookup and insert
                            // steps below.
                            if (obj.isSync)
                            {
                                data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
                                // Values are placed into the SQL text by token replacement; only
                                // the key has its quotes doubled, and the amount uses invariant
                                // culture so that the decimal separator is a dot.
                                var sSql = Res_Sql.TInsertPayCodeZelleSync.Replace("@VALUE_CATALOGUE_ID", obj.bankId.ToString()).Replace("@VALUE_KEY", obj.uniqueSpId.ToString().Replace("'", "''")).Replace("@VALUE_AMOUNT", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)).Replace("@VALUE_JSON", data).Replace("@VALUE_IS_AUTO", obj.isAuto.ToString()).Replace("@VALUE_STATUS", obj.status.ToString());
                                var inserted = Get_Scalar_SqlServer(BD, sSql, true);
                                // This checks the class's own IsOK status, set by the data call,
                                // not _oResp.IsOK.
                                if (!IsOK)
                                {
                                    _oResp.InternalServerError_EN(Res_Constants.TMessageError.INTERNAL_SERVER_ERROR_QUERY_EN);
                                }
                            }
                            else
                            {
                                if (obj.isOffline)
                                {
                                    // When offline, an existing code for this uniqueSpId is
                                    // searched for in SQLite; its Key column holds the encrypted
                                    // model.
                                    var respSqlite = TSqliteZelle.TGetCodeZelle(obj.uniqueSpId.ToString());
                                    // Exceptions in this block are swallowed, so a failure before
                                    // isInsert is cleared leads to inserting a new code.
                                    try
                                    {
                                        if (respSqlite.Item1 == DefaultInt.Zero)
                                        {
                                            var TblId = Convert.ToInt64(respSqlite.Item3.Id);
                                            TZellePost_Model datatable = THelperJson.TDeserializeObjectOrDefault<TZellePost_Model>(THelper_Encrypt_Compress.TDecrypting(Convert.ToString(respSqlite.Item3.Key)));
                                            _oResp.Data = new
                                            {
                                                code = datatable.code,
                                                tblId = TblId,
                                                type = datatable.bankType
                                            };
                                            // Once a record has been found, no new code is
                                            // inserted: the stored code is returned and only its
                                            // amount is replaced with the new one. For example, a
                                            // stored amount of 10 and a request of 15 keep the
                                            // same code and store 15.
                                            isInsert = false;
                                            datatable.amount = obj.amount;
                                            data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(datatable));
                                            var resp = TSqliteZelle.TUpdateKeyAmountZelle(TblId, data, datatable.amount);
                                        }
                                    }
                                    catch { }

                                }
                                else
                                {
                                    // When online, the same lookup runs against SQL Server,
                                    // reading the Tbl_Id and json columns from the first row.
                                    var dtCodes = Get_DataSet_SqlServer(BD, Res_Sql.TGetPayCodeZelleUniqueSp.Replace("@VALUE_KEY", obj.uniqueSpId.ToString().Replace("'", "''")));
                                    if (IsOK)
                                    {
                                        try
                                        {
                                            if (dtCodes.Tables[DefaultInt.Zero].Rows.Count > DefaultInt.Zero)
                                            {
                                                var tblId = Convert.ToInt64(dtCodes.Tables[DefaultInt.Zero].Rows[DefaultInt.Zero]["Tbl_Id"]);
                                                TZellePost_Model datatable = THelperJson.TDeserializeObjectOrDefault<TZellePost_Model>(THelper_Encrypt_Compress.TDecrypting(Convert.ToString(dtCodes.Tables[DefaultInt.Zero].Rows[DefaultInt.Zero]["json"])));
                                                _oResp.Data = new
                                                {
                                                    code = datatable.code,
                                                    tblId = tblId,
                                                    type = datatable.bankType
                                                };
                                                isInsert = false;
                                                datatable.amount = obj.amount;
                                                data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(datatable));
                                                // The update stores the re-encrypted model and the
                                                // amount for that Tbl_Id, and its result code is not
                                                // checked.
                                                var nCode = Tran_Exec_SqlServer(BD, Res_Sql.TUpdateKeyAmountCodeZelle.Replace("@VALUE_JSON", data).Replace("@VALUE_TBL_ID", tblId.ToString()).Replace("@VALUE_AMOUNT", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)), true);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                // This point is reached when no record was found, when the lookup
                                // failed, or when reading the record threw before isInsert was
                                // cleared.
                                if (isInsert)
                                {
                                    var banksResp = GetBanks();
                                    if (banksResp.Item1 == DefaultInt.Zero)
                                    {
                                        // If no bank has this id, currentBank is null, and reading
                                        // currentBank.type throws; the inner catch then reports
                                        // the exception.
                                        var currentBank = banksResp.Item3.Where(x => x.bankId == obj.bankId).FirstOrDefault();
                                        // The code and a zero status are assigned before
                                        // serializing, so the stored encrypted JSON contains them.
                                        obj.code = GenerateToken(DefaultInt.Eight);
                                        obj.status = DefaultInt.Zero;
                                        data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
                                        if (obj.isOffline)
                                        {
                                            var respInsert = TSqliteZelle.TInsertCodeZelle(new TZelle_Model(data, obj.bankId, obj.status, obj.uniqueSpId, obj.amount));
                                            // A SQLite insert result of 0 or -1 counts as success,
                                            // and Item3 is returned as the row id.
                                            if (respInsert.Item1 != DefaultInt.Zero && respInsert.Item1 != DefaultInt.MinusOne)
                                            {
                                                _oResp.InternalServerError_EN("Failed insert code");
                                            }
                                            else
                                            {
                                                _oResp.Data = new
                                                {
                                                    code = obj.code,
                                                    tblId = respInsert.Item3,
                                                    type = currentBank.type
                                                };
                                            }
                                        }
                                        else
                                        {
                                            // The insert returns the new row's id as a scalar, and
                                            // that id is sent back as tblId.
                                            var sSql = Res_Sql.TInsertPayCodeZelle.Replace("@VALUE_CATALOGUE_ID", obj.bankId.ToString()).Replace("@VALUE_KEY", obj.uniqueSpId.ToString().Replace("'", "''")).Replace("@VALUE_AMOUNT", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)).Replace("@VALUE_JSON", data);
                                            object tblId = Get_Scalar_SqlServer(BD, sSql, true);
                                            if (!IsOK)
                                            {
                                                _oResp.InternalServerError_EN(Res_Constants.TMessageError.INTERNAL_SERVER_ERROR_QUERY_EN);
                                            }
                                            else
                                            {
                                                _oResp.Data = new
                                                {
                                                    code = obj.code,
                                                    tblId = tblId,
                                                    type = currentBank.type
                                                };
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors thrown inside the processing are reported with their message;
                            // the outer handler below covers the rest without the message.
                            _oResp.InternalServerError_EN($"Exception occured while placing order. Exception - {ex.Message}");
                        }
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN($"Exception occured while placing order");
                }
                finally { }
                return _oResp;
            });
            t.Start();
            return t;
        }
        /// <summary>
        /// Generates a code for obj.bankId without storing it; tblId is always 0 and status is set
        /// to zero on obj only.
        /// </summary>
        public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> VerificateZelle(TZellePost_Model obj)
        {
            var t = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    var banksResp = GetBanks();
                    if (banksResp.Item1 == DefaultInt.Zero)
                    {
                        // An unknown bankId leaves currentBank null, so reading type throws and
                        // the catch reports the exception text; a null obj fails the same way.
                        var currentBank = banksResp.Item3.Where(x => x.bankId == obj.bankId).FirstOrDefault();
                        obj.code = GenerateToken(DefaultInt.Eight);
                        obj.status = DefaultInt.Zero;
                        _oResp.Data = new
                        {
                            code = obj.code,
                            tblId = 0,
                            type = currentBank.type
                        };
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN($"Exception occured while placing order. Exception - {ex.Message}");
                }
                finally { }
                return _oResp;
            });
            t.Start();
            return t;
        }
        #endregion
        /// <summary>
        /// The finalizer has an empty body, so finalization releases nothing here.
        /// </summary>
        ~Zelle_BLL() { }
    }
}
