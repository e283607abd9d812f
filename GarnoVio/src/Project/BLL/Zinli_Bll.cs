/*
 * Loads Zinli payment settings and the bank list, generates payment codes and records Zinli
 * payment requests. GetBankConfig reads the point-of-sale configuration from an encrypted local
 * SQLite file or through ConfigSpDAL, and keeps only its Zinli section. ZinliPost runs on an
 * already started task. It either stores a sync record directly, or looks up an existing record by
 * uniqueSpId in SQLite or SQL Server and reuses its code. Only when no record is found does it
 * call GetBanks, create a code with GenerateToken and insert a new row. Results travel as (code,
 * message, value) tuples or through the _oResp response field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using static GarnoVio.Project.Model.Zinli_DTO;
using DTO = GarnoVio.Package.DTO;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using static GarnoVio.Project.Model.Zinli_Sqlite;
using System.IO;
using GarnoVio.Project.Sql;
using GarnoVio.Package;
using GarnoVio.SimplitPOS;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package.SQLite;
using GarnoVio.PelvavexPOS.Model;

namespace GarnoVio.Project.BLL
{
    public class Zinli_BLL : TBase_GarnoVioProject
    {
        #region Constructors

        public Zinli_BLL()
            : base()
        {
        }

        public Zinli_BLL(string sKey)
            : base(sKey)
        {
        }

        public Zinli_BLL(string sKey, string sLang)
            : base(sKey, sLang)
        {
        }
        #endregion

        #region Public
        /// <summary>
        /// Obtiene la configuracion de bancos de SP
        /// </summary>
        public (int, string, ConfigZinli) GetBankConfig(bool bIsOffline)
        {
            // Returned even on failure, so callers get an empty ConfigZinli rather than null and
            // must check the result code first.
            ConfigZinli configBanks = new ConfigZinli();
            TDBMSQLite sqlite = new TDBMSQLite();
            // Result codes here are 1 for success, 0 for a handled failure (empty offline table,
            // DAL error, missing Zinli section) and 2 for an exception, with sOut holding the
            // message.
            int nResult = 1;
            string sOut = "";
            try
            {
                Conf config = new Conf();

                if (bIsOffline)
                {
                    // Offline mode reads the configuration row from the encrypted SQLite file
                    // under the key's offline path, opened with ExtBDSqlite.SQLiteCipher.
                    string path = TFuncSP.PathOfflineDB(Key, Keys.DBNAME + Keys.EXT, TParam.IsDebug ? true : false);
                    List<TblConfigSP> listConfig = sqlite.GetList<TblConfigSP>(path, (TParam.IsDebug) ? true : false, ExtBDSqlite.SQLiteCipher);

                    if (!THelperValidate.TIsNullOrEmpty(listConfig))
                    {
                        // Only the first row is used; its ConfigSP column is decrypted first and
                        // then deserialized as JSON into Conf.
                        config = THelperJson.TDeserializeObjectOrDefault<Conf>(THelper_Encrypt_Compress.TDecrypting(listConfig.First().ConfigSP));
                    }
                    else
                    {
                        nResult = 0;
                        sOut = Res_SP.T_ERROR_OFFLINE_DB;
                    }
                }
                else
                {
                    using (ConfigSpDAL oConfigSpDAL = new ConfigSpDAL(Key))
                    {
                        // The DAL signals success with 0, the opposite of this method's
                        // convention, so its result is translated rather than passed through.
                        var(nResult1, sOut1, oConfigSP) = oConfigSpDAL.GetConfigSPV2();

                        if (nResult1 == 0)
                        {
                            config = oConfigSP;
                        }
                        else
                        {
                            nResult = 0;
                            sOut = sOut1;
                        }
                    }
                }

                // The Zinli section is checked only when loading succeeded, so an earlier error
                // message in sOut is not overwritten.
                if (nResult == 1)
                {
                    if (!THelperValidate.TIsNull(config.configZinli))
                    {
                        configBanks = config.configZinli;
                    }
                    else
                    {
                        nResult = 0;
                        sOut = Res_SP.T_ERROR_CONFIG_ZINLI;
                    }
                }
            }
            catch (Exception e)
            {
                sOut = e.Message;
                nResult = 2;
            }

            return (nResult, sOut, configBanks);
        }

        /// <summary>
        /// Obtiene los bancos de zinli
        /// </summary>
        public (int, string, List<ZinliBank>) GetBanks()
        {
            // The bank list is read from Return/Banks.json under the application's base directory,
            // not from the database.
            var sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Return", "Banks.json");

            int nResult;
            string sOut;
            List<ZinliBank> banks = new List<ZinliBank>();

            // Stays 1 when the file exists but is empty, so callers then get success with an empty
            // list.
            nResult = 1;
            sOut = "";
            try
            {
                if (File.Exists(sPath))
                {
                    var result = THelperFile.FileRead(sPath);
                    if (!THelperValidate.TIsNullOrEmpty(result))
                    {
                        // The file holds a JSON wrapper whose data field is an encrypted string;
                        // it is decrypted and deserialized a second time into the bank list.
                        var res = THelperJson.TDeserializeObjectOrDefault<ListBank>(result);
                        banks = THelperJson.TDeserializeListObjectOrDefault<ZinliBank>(THelper_Encrypt_Compress.TDecrypting(res.data));
                    }
                }
                else
                {
                    // A missing file is reported with the T_ERROR_DESERIALIZE code, which
                    // ZinliPost treats as failure because it only accepts 1.
                    TOutResult(Res_SP.T_ERROR_DESERIALIZE, Res_SP.T_ERROR_FILE_JSON, out nResult, out sOut);
                }
            }
            catch (Exception e)
            {
                TOutResult(Res_SP.T_ERROR_CATCH, Res_SP.T_ERROR_FILE_JSON + e.Message, out nResult, out sOut);
            }

            return (nResult, sOut, banks);
        }

        /// <summary>
        /// Genera un token para pagos con zinli
        /// </summary>
        public string GenerateToken(int nLenght)
        {
            string sSalida = "";
            try
            {
                // Characters are drawn from a cryptographic random generator, not System.Random,
                // so codes are not predictable from earlier ones.
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                {
                    // Repeat yields nLenght copies of Keys.CHARS and each copy picks one character
                    // at a random index. A negative length makes Repeat throw, and zero gives an
                    // empty body.
                    sSalida = new string(Enumerable.Repeat(Keys.CHARS, nLenght).Select(s => s[TNextIndex(random, s.Length)]).ToArray());
                }
            }
            catch
            {
                throw;
            }

            // The fixed "T" prefix makes the code one character longer than requested, so
            // GenerateToken(6) returns 7 characters.
            return "T" + sSalida;
        }

        /// <summary>
        /// Guarda la info para sincronizacion
        /// </summary>
        public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> ZinliPost(TZinliPost_Model obj)
        {
            // The work is wrapped in a cold Task and started below, so callers get a task that is
            // already running on the default scheduler.
            Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> oTask = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
            {
                // The response object is the shared _oResp field, reset at the start of each run
                // and returned at the end.
                _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN(Res_SP.T_NULL);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.uniqueSpId))
                    {
                        _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO);
                    }

                    // Validation failures above mark the response as not OK, which skips all
                    // storage work.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            string sCodeCrypt;
                            var offline = false;
                            // The sync path inserts the whole serialized request, including its
                            // isAuto and status values, and does not set any response data.
                            if (obj.isSync)
                            {
                                sCodeCrypt = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));

                                // The uniqueSpId is quote-escaped by TSqlText, and the amount uses
                                // invariant culture so 12.5 is written as "12.5" and never "12,5"
                                // inside the query.
                                string sQuery = Zinli_SQL.TInsertPayCodeZinliSync.Replace("<#uniquespid>", TSqlText(obj.uniqueSpId.ToString())).Replace("<#amounts#>", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)).Replace("<#key#>", sCodeCrypt).Replace("<#auto#>", obj.isAuto.ToString()).Replace("<#stats#>", obj.status.ToString());
                                var result = Get_Scalar_SqlServer(BD, sQuery, TParam.IsDebug ? true : false);
                                // This checks the instance's IsOK flag right after the scalar call
                                // to decide whether the insert failed.
                                if (!IsOK)
                                {
                                    _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO);
                                }
                            }
                            else
                            {
                                sCodeCrypt = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
                                // When a record already exists for this uniqueSpId, its stored
                                // code is reused and only the amount is replaced, so repeated
                                // posts for the same sale keep one code.
                                if (obj.isOffline)
                                {
                                    var result = TSqliteZinli.TGetCodeZinli(Convert.ToString(obj.uniqueSpId));
                                    try
                                    {
                                        // Item1 equal to 1 means a row was found; Item3 carries
                                        // the row's Id and its encrypted Key holding the earlier
                                        // request.
                                        if (result.Item1 == 1)
                                        {
                                            long nId = Convert.ToInt64(result.Item3.Id);
                                            TZinliPost_Model objSql = THelperJson.TDeserializeObjectOrDefault<TZinliPost_Model>(THelper_Encrypt_Compress.TDecrypting(Convert.ToString(result.Item3.Key)));
                                            _oResp.Data = new
                                            {
                                                codigo = objSql.code,
                                                IdZinli = nId
                                            };
                                            // Set whenever an existing record is reused; this
                                            // skips creating a new code below.
                                            offline = true;

                                            objSql.amount = obj.amount;
                                            sCodeCrypt = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(objSql));

                                            var(nResultu, sOutu) = TSqliteZinli.TUpdateKeyAmountZelle(nId, sCodeCrypt, objSql.amount);
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    DataSet result = Get_DataSet_SqlServer(BD, Zinli_SQL.TGetPayCodeZinliUniqueSp.Replace("<#uniquespid>", TSqlText(obj.uniqueSpId.ToString())), TParam.IsDebug ? true : false, TParam.IsDebug ? true : false);
                                    if (IsOK)
                                    {
                                        try
                                        {
                                            // The first column of the first row is the record id,
                                            // and the second column is the encrypted request.
                                            if (result.Tables[0].Rows.Count > 0)
                                            {
                                                long nId = Convert.ToInt64(result.Tables[0].Rows[0][0]);
                                                TZinliPost_Model objSql = THelperJson.TDeserializeObjectOrDefault<TZinliPost_Model>(THelper_Encrypt_Compress.TDecrypting((Convert.ToString(result.Tables[0].Rows[0][1]))));
                                                _oResp.Data = new
                                                {
                                                    codigo = objSql.code,
                                                    IdZinli = nId
                                                };
                                                offline = true;

                                                objSql.amount = obj.amount;
                                                sCodeCrypt = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(objSql));

                                                int nRows = Tran_Exec_SqlServer(BD, Zinli_SQL.TUpdateKeyAmountCodeZinli.Replace("<#key#>", sCodeCrypt).Replace("<#id#>", nId.ToString()).Replace("<#amounts#>", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)), TParam.IsDebug ? true : false);
                                            }
                                        }
                                        catch { }
                                    }
                                }

                                // Reached when no existing record was found in the store for this
                                // mode, or reading it failed.
                                if (!offline)
                                {
                                    var lsBanks = GetBanks();
                                    if (lsBanks.Item1 != 1)
                                    {
                                        _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO + lsBanks.Item2);
                                    }
                                    else
                                    {
                                        List<ZinliBank> bankData = lsBanks.Item3;
                                        // New records always get a fresh six-character code (seven
                                        // with the prefix) and status 6 before being encrypted.
                                        obj.code = GenerateToken(6);
                                        obj.status = 6;

                                        sCodeCrypt = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
                                        if (obj.isOffline)
                                        {
                                            var(nCode, sCatch, nId) = TSqliteZinli.TInsertCodeZinli(new TZinli_Model(sCodeCrypt, obj.status, obj.uniqueSpId, obj.amount));
                                            // Only codes above 1 count as an SQLite insert
                                            // failure; 0 and 1 both return the new code and id.
                                            if (nCode > 1)
                                            {
                                                _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO);
                                            }
                                            else
                                            {
                                                _oResp.Data = new
                                                {
                                                    codigo = obj.code,
                                                    IdZinli = nId
                                                };
                                            }
                                        }
                                        else
                                        {
                                            string sQuery = Zinli_SQL.TInsertPayCodeZinli.Replace("<#uniquespid>", TSqlText(obj.uniqueSpId.ToString())).Replace("<#amounts#>", obj.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)).Replace("<#key#>", sCodeCrypt);
                                            var result = Get_Scalar_SqlServer(BD, sQuery, TParam.IsDebug ? true : false);
                                            if (!IsOK)
                                            {
                                                _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO);
                                            }
                                            else
                                            {
                                                // The scalar returned by the insert query is passed
                                                // back as IdZinli.
                                                _oResp.Data = new
                                                {
                                                    codigo = obj.code,
                                                    IdZinli = result
                                                };
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The inner handler appends the exception message to the response; the
                            // outer one below reports only the generic error.
                            _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO + e.Message);
                        }
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN(Res_SP.T_ERROR_ZELLE_GUARDAR_INFO);
                }
                finally
                {
                }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }

        public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> VerificateZinli(TZinliPost_Model obj)
        {
            Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> oTask = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
            {
                return null;
            });
            oTask.Start();
            return oTask;
        }
        #endregion

        #region Private and protected

        ~Zinli_BLL()
        {
        }

        /// <summary>
        /// Sets both out parameters in one call so error branches stay one line.
        /// </summary>
        static void TOutResult(int nR, string sOutR, out int nResult, out string sOut)
        {
            nResult = nR;
            sOut = sOutR;
        }

        private static int TNextIndex(RandomNumberGenerator random, int nMax)
        {
            // Four random bytes become a uint, and the remainder by nMax gives an index in 0 to
            // nMax-1; for example 1000 with nMax 36 gives 28. An nMax of 0 would throw
            // DivideByZeroException.
            byte[] buffer = new byte[4];
            random.GetBytes(buffer);
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)nMax);
        }

        private static string TSqlText(string sValue)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil; a null input returns null.
            return sValue?.Replace("'", "''");
        }
        #endregion
    }
}
