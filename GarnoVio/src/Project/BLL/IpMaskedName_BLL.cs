/*
 * Keeps a SQL Server table of printer IP addresses and names, and caches that list in a local
 * SQLite file for offline use. GetName and CreateName first make sure the table exists, then read
 * it or write a batch of inserts built from a text template. MigrateConectionIps fills the table
 * from the print settings stored encrypted per station, handing the rows it collects to
 * InsertDefaultMigratesIp. GetConectionSync serializes what GetName returns, encrypts it and
 * writes it as the single row of TblConnection. GetConnectionOffline reads that row back as a list
 * of GetStationIpName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.EstationIpName;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.DAL;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;

namespace GarnoVio.Project.BLL
{
    public class IpMaskedName_BLL : TBase_GarnoVioProject
    {
        public IpMaskedName_BLL()
        {
        }
        public IpMaskedName_BLL(string sKey) : base(sKey)
        {
        }

        public IpMaskedName_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        #region Métodos Asincrónicos
        /// <summary>
        /// Returns a task that is already started on the thread pool, so callers only await it. The
        /// response is built in the instance field _oResp rather than a local variable.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetName()
        {
            Task<TInfo_Anonymous_DTO> oResultTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Ipn.GetName: ");
                try
                {
                    // The table check and the local insert check run before every read or write of
                    // the name table, so the later queries can assume the table exists.
                    Tran_Exec_SqlServer(BD, THelperApp.TCheckTable_TaSpIpName);
                    Tran_Exec_SqlServer(BD, THelperApp.CheckLocalInsert);
                    // The migration task is started here, but GetName does not wait for it. The
                    // query below can run before the migrated rows are inserted.
                    Task<TInfo_Anonymous_DTO> oTask = MigrateConectionIps();

                    string Query = THelperApp.TaSpIpName;
                    DataSet ds = Get_DataSet_SqlServer(BD, Query);

                    // An empty or missing result table becomes an empty list, so callers see Data
                    // as a collection and not as null.
                    if (!THelperValidate.TIsNullOrEmptyTable(ds.Tables[THelperDatabase.TableQuery]))
                    {
                        _oResp.Data = ds.Tables[THelperDatabase.TableQuery];
                    }
                    else
                    {
                        _oResp.Data = new List<object>();
                    }

                    
                }
                catch (Exception)
                {
                    // The exception detail is dropped here. The caller only gets the generic
                    // database error with a fixed trace text.
                    _oResp.InternalServerError_EN(THelperApp.ErrorInDB_EN, "Ipn.GetName: excepción");
                }
                finally
                {
                    OnTraza("Ipn.GetName: finalizando... " + _oResp.Message);
                }
                return _oResp;

            });
            oResultTask.Start();
            return oResultTask;
        }

        

        /// <summary>
        /// Every entry becomes one copy of the insert template, and all copies are joined into one
        /// batch that runs in a single call. A null or empty list runs no insert, but the table
        /// checks still run and the IsOK branch still picks the reply.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CreateName(List<GetStationIpName> oList, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oResultTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Ipn.CreateName: " );
                try
                {
                    Tran_Exec_SqlServer(BD, THelperApp.TCheckTable_TaSpIpName);
                    Tran_Exec_SqlServer(BD, THelperApp.CheckLocalInsert);
                    string sQuery = "";

                    if (!THelperValidate.TIsNullOrEmpty(oList))
                    {

                        oList.ForEach(ip =>
                        {
                            string sInsert = THelperApp.TaspInsert_IpName;
                            // SqlText doubles single quotes before the value goes into the SQL
                            // text. For example, a name of O'Neil is written as O''Neil, so the
                            // quote stays inside the literal.
                            sInsert = sInsert.Replace("@pIp", SqlText(ip.ip));
                            sInsert = sInsert.Replace("@pName", SqlText(ip.name));
                            sInsert = sInsert.Replace("@id", ip.id.ToString());
                            // The bool becomes the literal 1 or 0 in the template, so active=false
                            // gives "0".
                            sInsert = sInsert.Replace("@Active", ((!ip.active) ? "0" : "1"));
                            sQuery += sInsert;
                        });
                        Tran_Exec_SqlServer(BD, sQuery);
                    }

                    

                    // The reply is chosen from the IsOK state left by the earlier calls, and the
                    // message is localized with lang, which defaults to "ES".
                    if (IsOK)
                    {
                        _oResp.OK_EN(Message.RegisterSucces(lang));
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                    }


                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperApp.ErrorInDB_EN);
                    OnTraza("Ipn.CreateName:" + ex.Message);
                }
                finally
                {
                    OnTraza("Ipn.CreateName: finalizando... ");
                }
                return _oResp;

            });
            oResultTask.Start();
            return oResultTask;
        }

        /// <summary>
        /// Builds one GetStationIpName for each IP found in the print configuration of each
        /// station, then inserts them through InsertDefaultMigratesIp. Any exception inside the try
        /// ends up as an error in the returned DTO.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> MigrateConectionIps()
        {
            Task<TInfo_Anonymous_DTO> oResultTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // These two checks sit outside the try. An exception here faults the returned task
                // instead of becoming an error reply.
                Tran_Exec_SqlServer(BD, THelperApp.TCheckTable_TaSpIpName);
                Tran_Exec_SqlServer(BD, THelperApp.CheckLocalInsert);
                TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
                List<GetStationIpName> oList = new List<GetStationIpName>();
                OnTraza("Ipn.MigrateConectionIps: ");
                try
                {
                    ConfigSpDAL oConfigDal = new ConfigSpDAL(Key);
                    ConfigModel.Conf conf = new ConfigModel.Conf();
                    TInfo_Anonymous_DTO _respConfigSP = oConfigDal.GetConfigSP(THelperApp.ProgConf).Result;
                    if (_respConfigSP.IsOK)
                    {
                        // If the config read fails, conf keeps its default instance.
                        conf = THelperJson.TDeserializeObjectOrDefault<ConfigModel.Conf>(_respConfigSP.Data);
                    }
                    // Each row holds an encrypted key. It is decrypted and deserialized into
                    // StationDetailV2, and rows that give null are skipped.
                    List<GetStationListEncrypt> oStationList = Get_List_SqlServer<GetStationListEncrypt>(BD, THelperApp.Migrate_GetStationList);
                    if (!THelperValidate.TIsNullOrEmpty(oStationList))
                    {
                        oStationList.ForEach(c =>
                        {
                            StationDetailV2 oStationDetail = THelperJson.TDeserializeObjectOrDefault<StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(c.key));
                            if (!THelperValidate.TIsNull(oStationDetail))
                            {
                                // The id records which print list an IP came from: Factura 0,
                                // Devolucion 1, NotaDeEntrega 2, DevNotaDeEntrega 3, Pedido 4 and
                                // Presupuesto 5. The name starts out equal to the IP.
                                oStationDetail.configPrint.Factura.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 0;
                                    m.active = true;
                                    oList.Add(m);
                                });
                                oStationDetail.configPrint.Devolucion.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 1;
                                    m.active = true;
                                    oList.Add(m);
                                });
                                oStationDetail.configPrint.NotaDeEntrega.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 2;
                                    m.active = true;
                                    oList.Add(m);
                                });
                                oStationDetail.configPrint.DevNotaDeEntrega.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 3;
                                    m.active = true;
                                    oList.Add(m);
                                });
                                oStationDetail.configPrint.Pedido.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 4;
                                    m.active = true;
                                    oList.Add(m);
                                });
                                oStationDetail.configPrint.Presupuesto.ForEach(c1 =>
                                {
                                    GetStationIpName m = new GetStationIpName();
                                    m.ip = c1.ip;
                                    m.name = c1.ip;
                                    m.id = 5;
                                    m.active = true;
                                    oList.Add(m);
                                });
                            }
                        });
                    }

                    // Grouping by ip keeps the first entry for each address, so the list order
                    // decides the id. An IP listed under both Factura and Pedido stays with id 0,
                    // and one seen in several stations is kept once.
                    oList = oList.GroupBy(c => c.ip).Select(c => c.First()).ToList();
                    // Entries with either of these two fixed addresses are removed before the
                    // insert.
                    oList.RemoveAll((s) => s.ip == "192.168.99.217");
                    oList.RemoveAll((s) => s.ip == "192.168.99.218");


                    InsertDefaultMigratesIp(oList);
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Ipn.MigrateConectionIps ex: " + ex.Message);
                    OnTraza("Ipn.MigrateConectionIps:" + ex.Message);
                }
                finally
                {
                    OnTraza("Ipn.MigrateConectionIps: finalizando... ");
                }
                return _oResp;

            });
            oResultTask.Start();
            return oResultTask;
        }


        public void InsertDefaultMigratesIp(List<GetStationIpName> oList)
        {
            try
            {
                int id = Tran_Exec_SqlServer(BD, THelperApp.CheckLocalInsert, THelperApp.TLocalHost() != 0);
                string sQuery = "";

                if (!THelperValidate.TIsNullOrEmpty(oList))
                {
                    oList.ForEach(ip =>
                    {
                        string sInsert = THelperApp.TaspInsert_IpName_Migrate;
                        sInsert = sInsert.Replace("@pIp", SqlText(ip.ip));
                        sInsert = sInsert.Replace("@pName", SqlText(ip.name));
                        sQuery += sInsert;
                    });

                    // As in CreateName, all inserts are joined into one batch that runs once. A
                    // null or empty list sends nothing.
                    Tran_Exec_SqlServer(BD, sQuery, THelperApp.TLocalHost() != 0);
                }


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                OnTraza("Ipn.InsertDefaultMigratesIp: finalizando... ");
            }
        }


        /// <summary>
        /// Método para obtener el ip de conexión
        /// </summary>
        /// <returns></returns>
        public TInfo_Anonymous_DTO GetConectionSync()
        {
            // Copies the current IP/name list into the offline SQLite file at the path derived
            // from Key.
            TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
            TDBMSQLite oBd = new TDBMSQLite();
            TblConnection oCon = new TblConnection();
            // The anonymous object only gives the shape and the defaults for the error check
            // below. error starts at 0, so data without an error field is accepted.
            var oJsonTemp = new
            {
                error = 0,
                description="",
            };
            

            try
            {
                string Path = TFuncSP.PathOfflineDB(Key);
                bool bCreated = oBd.CreateBD(Path, false, ExtBDSqlite.User);
                // Blocks on GetName until the SQL Server read has finished.
                object oObjectResult = GetName().Result.Data;
                if (!THelperValidate.TIsNull(oObjectResult))
                {
                    try
                    {
                        // Any failure to map the data into this shape is swallowed, which leaves
                        // error at 0, so the data is still cached.
                        oJsonTemp = THelperJson.TDeserializeObjectAnonymousOrDefault(oObjectResult, oJsonTemp,false);
                    }
                    catch { }
                    if (oJsonTemp.error == 0)
                    {
                        // The original object is serialized and encrypted, not the parsed
                        // anonymous shape.
                        oCon.data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oObjectResult));
                        // Only an encrypted string longer than 3 characters is stored. Dropping
                        // and re-creating the table first leaves TblConnection with exactly this
                        // one row.
                        if (oCon.data.Count() > 3)
                        {
                            bool eliminar = oBd.DropTableAndCreateTable<TblConnection>(Path, false, ExtBDSqlite.User);
                            int i = oBd.Insert<TblConnection>(Path, oCon, false, ExtBDSqlite.User);
                        }
                    }

                    
                   
                }
                
                // Success depends on the SQLite error state, even when nothing was written. An
                // empty GetName result still returns OK if the database was created without error.
                if (oBd.Error == 0)
                {
                    _oResp.OK_EN("");
                }
                else
                {
                    _oResp.InternalServerError_EN(oBd.Mensaje);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return _oResp;
        }

        /// <summary>
        /// Reads the row written by GetConectionSync from the file located through the instance
        /// Key. Only the first row is used. It is decrypted and deserialized into a list of
        /// GetStationIpName. If the table is empty, Data is left unset and the reply carries no
        /// error.
        /// </summary>
        public TInfo_Anonymous_DTO GetConnectionOffline(string sKey)
        {
            TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
            TDBMSQLite oBd = new TDBMSQLite();
            TblStation tblStation = new TblStation();

            try
            {
                string Path = TFuncSP.PathOfflineDB(Key);
                
                bool bCreated = oBd.CreateBD(Path, false, ExtBDSqlite.User);
                List<TblConnection> resultado = oBd.GetList<TblConnection>(Path, false, ExtBDSqlite.User);
                if (!THelperValidate.TIsNullOrEmpty(resultado))
                {
                    _oResp.Data = THelperJson.TDeserializeListObjectOrDefault<GetStationIpName>(THelper_Encrypt_Compress.TDecrypting(resultado[0].data));

                }



            }
            catch (Exception ex)
            {
                _oResp.InternalServerError<string>(ex.Message);
            }
            return _oResp;
        }


        #endregion

        /// <summary>
        /// Returns null for null. The string.Replace calls above then remove the placeholder from
        /// the template instead of inserting text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        ~IpMaskedName_BLL()
        {
        }

    }
}
