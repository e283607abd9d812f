/*
 * Reads, seeds, saves and caches permissions for each level, stored as encrypted JSON in SQL
 * Server under five sections: documents, loaded documents, cash box, home policies and printer
 * policies. InsertDefaultPermisson writes an empty default entry for every level and section in
 * one transaction, and GetPermisology and GetMIgratePermisology call it before they read.
 * GetPermisology then loads each section with one shared query template, decrypts and deserializes
 * each row's key, and pads some lists with extra entries in the returned model only. PutPermisson
 * writes edited keys back in one transaction. PostPermissionSync and GetPermissionSync copy the
 * whole model into a local SQLite table and read it back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Util;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using System.Management;
using Microsoft.AspNetCore.Http;
using GarnoVio.Package.LINQ;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Package.SQLite;

namespace GarnoVio.SimplitPOS.DAL
{
    public class PermissonDAL : TBaseProyectDAL
    {
        // Template of the default permissions written for every level: one entry per section with no
        // options; GetPermisology tops the loaded documents, policies and printers up on reading.
        private static class PermissonDefaults
        {
            /// <summary>
            /// Each section name must match a list property of PermissonModel, because
            /// InsertDefaultPermisson deserializes this text into PermissonModel and walks those
            /// five lists.
            /// </summary>
            internal const string loadDoc_json = "{\"Doc\":[{\"key\":[]}],\"LoadDoc\":[{\"key\":[]}],\"cashBox\":[{\"key\":[]}],\"homePolitics\":[{\"key\":[]}],\"printerPolitic\":[{\"key\":[]}]}";
        }

        // Message number of a saved permission and error number of a failed default seeding.
        private const int MSG_001 = 200;

        /// <summary>
        /// InsertDefaultPermisson passes this number with the error when its seeding transaction
        /// fails. MSG_001 appears only on PutPermisson's successful save.
        /// </summary>
        private static class TypeMessageId
        {
            internal const int Db_ErrorInQuery = 1;
        }

        #region Constructores

        public PermissonDAL(): base() { }

        /// <summary>
        /// PutPermisson's seeding and both offline sync methods read the inherited Key instead of
        /// taking a key argument.
        /// </summary>
        public PermissonDAL(string sKey) : base(sKey) { }

        ~PermissonDAL() { }

        #endregion

        #region Métodos públicos
        public Task<TInfo_Anonymous_DTO> Plantilla()
        {
            TInfo_Anonymous_DTO Func() { 
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Modo.Modo_Function_In);

                try
                {
                    if (!_oResp.IsOK)
                        return _oResp;


                }
                catch (Exception exc)
                {
                    _oResp.InternalServerError_EN($"{Message.Message.ExceptionNotControled}");
                    OnTraza($" Error: {exc.Message}");
                    return _oResp;
                }
                finally
                {
                    OnTraza(Modo.Modo_Function_Out);
                }

                return _oResp;
            }

            
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(Func);
            task.Start();
            return task;
        }

        /// <summary>
        /// Builds the full permission model for every level, section by section. Each of the five
        /// reads runs the same query template and differs only in the ArgCon token. Padding added
        /// here to loaded documents, home policies and printers exists only in the returned model
        /// and is never written back. Any exception becomes an internal server error, with the
        /// message localized by lang.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, PermissonModel> GetPermisology(string sKey, string lang = "ES")
        {
            var _oPermisson = new TClassGeneric_DTO<TInfoEstatus_DTO, PermissonModel>();

            var cnx = TFuncSP.GetCnx(sKey);

            OnTraza(Modo.Modo_Function_In);

            try
            {
                if (_oPermisson.IsOK)
                {

                    // Seeding runs on every read, and its returned status is not inspected.
                    // InsertDefaultPermisson rethrows its exceptions, so one thrown during seeding
                    // ends in this method's catch and the response carries no data.
                    var FillPermisson = InsertDefaultPermisson(sKey, lang);

                    var sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_Doc);


                    List<GenericInfoModel.GetGenericKeyName> data_Doc = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Level_Doc> data2 = new List<Level_Doc>();
                    data_Doc.ForEach(i=>
                    {
                        Level_Doc data = new Level_Doc();
                        data.id = i.id;
                        data.name = i.name;
                        // Keys are stored encrypted, so each one is decrypted before it is
                        // deserialized into a list of Doc.
                        data.key = THelperJson.TDeserializeListObjectOrDefault<Doc>(THelper_Encrypt_Compress.TDecrypting(i.key));
                        data2.Add(data);
                    });

                    sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_LoadDoc);
                    data_Doc = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Level_LoadDoc> data2_LoadDoc = new List<Level_LoadDoc>();
                    data_Doc.ForEach(_ =>
                    {
                        Level_LoadDoc data = new Level_LoadDoc();
                        data.id = _.id;
                        data.name = _.name;
                        data.key = THelperJson.TDeserializeListObjectOrDefault<LoadDoc>(THelper_Encrypt_Compress.TDecrypting(_.key));

                        // A null or empty key list is passed through untouched, so no default
                        // document is invented for it.
                        if (!data.key.TIsNullOrEmpty())
                        {
                            data.key.TForEach(keys =>
                            {
                                // Pads each loaded-document entry with fewer than seven documents
                                // by one inactive DocumentFourth entry named invoice, which can
                                // subtract no quantity and can add one. Example: six documents
                                // become seven, but four become only five, because one entry is
                                // added per read.
                                if (keys.documents.Count < 7) 
                            {
                                    keys.documents.Add(new documents{
                                        id = Argument.Argument.DocumentFourth,
                                        active = false,
                                        canLessQty = 0,
                                        canSumQty = 1,
                                        KeepPriceDoc = false,
                                        maxDays = 0,
                                        name = Argument.Argument.invoice
                                    });
                                }
                            });
                        }


                        data2_LoadDoc.Add(data);
                    });


                    sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_CashBox);
                    data_Doc = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Level_CashBox> data3 = new List<Level_CashBox>();
                    data_Doc.ForEach(o =>
                    {
                        Level_CashBox data4 = new Level_CashBox();
                        data4.id = o.id;
                        data4.name = o.name;
                        data4.key = THelperJson.TDeserializeListObjectOrDefault<CashBox>(THelper_Encrypt_Compress.TDecrypting(o.key));
                        data3.Add(data4);
                    });


                    sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Dashboard_PolitcKey);
                    List<GenericInfoModel.GetGenericKeyName> data_HomePolitics = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Politc> dataHomePolitics = new List<Politc>();

                    data_HomePolitics.ForEach(item =>
                    {
                        Politc c = new Politc();
                        c.id = item.id;
                        c.name = item.name;
                        c.key = THelperJson.TDeserializeListObjectOrDefault<PolitcKey>(THelper_Encrypt_Compress.TDecrypting(item.key));

                        // Closes over the current policy c. It adds a policy with an empty
                        // sub-policy list only when TWhereIf with a matching id yields no entries,
                        // so a repeated call for the same id adds nothing.
                        void InitAttributePolitc(string id, string name, bool active)
                        {
                            if (c.key.TWhereIf(k => k.id == id).ToList().Count == 0)
                            {
                                c.key.Add(new PolitcKey{
                                    id = id,
                                    name = name,
                                    active = active,
                                    subPolitics = new List<SubPolitc>()
                                });
                            }
                        }

                        // Default policies are added only to a non-empty list, so a level whose
                        // stored policies are empty is returned with an empty list.
                        if(!c.key.TIsNullOrEmpty())
                        {
                            InitAttributePolitc(Argument.Argument.Sale, Argument.Argument.Sale_Name, false);
                            InitAttributePolitc(Argument.Argument.AdminProduct, Argument.Argument.AdminProduct_Name, false);
                            // ByDay, Customer and Report use their id as their display name,
                            // unlike Sale and AdminProduct.
                            InitAttributePolitc(Argument.Argument.ByDay, Argument.Argument.ByDay, false);
                            InitAttributePolitc(Argument.Argument.Customer, Argument.Argument.Customer, false);
                            InitAttributePolitc(Argument.Argument.Report, Argument.Argument.Report, false);

                            // Only the Report policy gets sub-policies. InitSubAttributes adds
                            // nothing when its sub-policy list is empty, so a Report policy added
                            // just above keeps an empty list.
                            c.key.TForEach(x=>
                            {
                               if(x.id == Argument.Argument.Report) 
                               {
                                    InitSubAttributes(x, Argument.Argument.Report_SaleForProduct, Argument.Argument.Report_SaleForProduct, false);
                                    InitSubAttributes(x, Argument.Argument.Report_SaleForBranch, Argument.Argument.Report_SaleForBranch, false);
                                    InitSubAttributes(x, Argument.Argument.Report_SaleForUser, Argument.Argument.Report_SaleForUser, false);
                                    InitSubAttributes(x, Argument.Argument.Report_SaleByDate, Argument.Argument.Report_SaleByDate, false);
                               
                               } 
                            });
                        }



                        dataHomePolitics.Add(c);
                    });

                    sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Printer_Politc);
                    List<GenericInfoModel.GetGenericKeyName> data_printer = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Level_Printer> data5_printer =  new List<Level_Printer>();
                    data_printer.ForEach(p =>
                    {
                        Level_Printer data6 = new Level_Printer();
                        data6.id = p.id;
                        data6.name = p.name;
                        data6.key = THelperJson.TDeserializeListObjectOrDefault<Printer>(THelper_Encrypt_Compress.TDecrypting(p.key));

                        if(!data6.key.TIsNullOrEmpty())
                        {
                            // A non-empty printer list of one entry gets an inactive Printer_B as
                            // a second printer. Lists of two or more entries are left as stored.
                            if(data6.key.Count <= 1)
                            {
                                data6.key.Add(new Printer{
                                    id = Argument.Argument.Printer_B,
                                    name = Argument.Argument.Printer_Name,
                                    active = false
                                });
                            }
                        }

                        data5_printer.Add(data6);
                    });



                    _oPermisson.Data.LoadDoc = data2_LoadDoc;
                    _oPermisson.Data.Doc = data2;
                    _oPermisson.Data.cashBox = data3;
                    _oPermisson.Data.homePolitics = dataHomePolitics;
                    _oPermisson.Data.printerPolitic = data5_printer;
                }
            }
            #region ERRORES
            catch (Exception exc)
            {
                // Only this path localizes the error text with lang. The other catch blocks return
                // the fixed ExceptionNotControled message.
                _oPermisson.InternalServerError(Message.Message.GetError(lang, exc));
                OnTraza($" Error: {exc.Message}");
            }
            #endregion

            return _oPermisson;
        }

        /// <summary>
        /// Adds one sub-policy when the policy already has at least one sub-policy and none of them
        /// has this id. A null or empty sub-policy list is left as it is.
        /// </summary>
        private static void InitSubAttributes(PolitcKey politc, string id, string name, bool active)
        {
            if (!politc.subPolitics.TIsNullOrEmpty())
            {
                if (politc.subPolitics.TWhereIf(s => s.id == id).ToList().Count == 0)
                {
                    politc.subPolitics.Add(new SubPolitc{
                        id = id,
                        name = name,
                        active = active
                    });
                }
            }
        }

        /// <summary>
        /// Starts a task that saves the edited keys of one module as a single batch. Every item in
        /// oDto.data adds one PutPermissonSp statement after the DeclareInsertPermisson prefix, and
        /// the batch runs in one transaction. A null oDto returns an EmptyFields error, and
        /// exceptions inside the try become internal server errors.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutPermisson(string sKey, string module, PutPermissonSp oDto, string lang = "ES")
        {
            var cnx = TFuncSP.GetCnx(sKey);

            TInfoEstatus_DTO func()
            {
                OnTraza(Modo.Modo_Function_In);

                // This uses the instance Key, the request's key the controller builds the DAL with.
                InsertDefaultPermisson(Key);

                var _oResp = new TInfoEstatus_DTO();

                try
                {
                    var sql = PermissonQuery.DeclareInsertPermisson;

                    if (!oDto.TIsNull())
                    {
                        oDto.data.TForEach(item =>
                        {
                            sql += PermissonQuery.PutPermissonSp;
                            // Replace acts on the whole accumulated batch, but earlier statements
                            // no longer hold placeholders, so only the newly appended copy is
                            // filled. With two items, the second pass fills only the second
                            // statement. Id and module have quotes doubled, while the encrypted
                            // key is inserted as produced.
                            sql = sql.Replace(Argument.Argument.Id, SqlLiteral(item.id));
                            sql = sql.Replace(Argument.Argument.Module, SqlLiteral(module));
                            sql = sql.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(item.key)));
                        });

                        var execSP = Tran_Exec_SqlServer(cnx, sql);

                        // Tests the DAL's inherited IsOK flag, not the value returned in execSP.
                        if (IsOK)
                        {
                            _oResp.OK(MSG_001, Message.Message.Permisson_SuccesUpdate(lang));
                        }
                        else
                        {
                            _oResp.InternalServerError(Message.Message.ErrorInUpdate(lang), TTypeError.DataBaseError);
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError(Message.Message.EmptyFields(lang));
                    }
                }
                catch (Exception err)
                {
                    _oResp.InternalServerError(Message.Message.GetError(lang, err));
                }
                finally
                {
                    OnTraza(Modo.Modo_Function_Out);
                }

                return _oResp;
            }
            // The work is wrapped in a task that is started here, so callers only await the
            // returned task.
            var task = new Task<TInfoEstatus_DTO>(func);
            task.Start();
            return task;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string SqlLiteral(string value) => value?.Replace("'", "''");

        /// <summary>
        /// Builds and runs one transaction holding a default insert for every level in every
        /// section. Because the batch is grouped by section, three levels give three Doc inserts,
        /// then three LoadDoc inserts, and so on, fifteen in all. On failure it reports
        /// Db_ErrorInQuery with a localized message. Exceptions are rethrown, not turned into a
        /// response.
        /// </summary>
        public TInfoEstatus_DTO InsertDefaultPermisson(string sKey, string lang = "ES")
        {
            var _oResp = new TInfoEstatus_DTO();

            var sql_2 = "";
            var sql_0_Doc = "";
            var sql_0_LoadDoc = "";
            var sql_0_CashBox = "";
            var sql_0_HomePolitics = "";
            var sql_0_Printer = "";
            try
            {
                var cnx = TFuncSP.GetCnx(sKey);

                // Each returned level supplies the id and name written into every section's
                // default entry.
                var ObjectLevel = Get_List_SqlServer<GenericInfoModel.GetGenericInfo>(cnx, PermissonQuery.GetLevels);

                // The template is deserialized once and its entries are reused for every level.
                // Each level overwrites the entries' id and name, while the serialized key stays
                // the empty list from the template.
                PermissonModel Model_Loaded = THelperJson.TDeserializeObjectOrDefault<PermissonModel>(PermissonDefaults.loadDoc_json);

                #region SET
                void LevelModel(GenericInfoModel.GetGenericInfo infoElementLevel)
                {

                    Model_Loaded.Doc.TForEach(Model_Level_Doc =>
                    {
                        Model_Level_Doc.id = infoElementLevel.id;
                        Model_Level_Doc.name = infoElementLevel.name;
                        // Appends a fresh InsertPermisson copy and then fills its Id, key and
                        // section tokens. Earlier statements are already filled, so these Replace
                        // calls change only the new copy. The level id is inserted without quote
                        // doubling.
                        sql_0_Doc = sql_0_Doc + PermissonQuery.InsertPermisson;
                        sql_0_Doc = sql_0_Doc.Replace(Argument.Argument.Id, infoElementLevel.id);
                        sql_0_Doc = sql_0_Doc.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(Model_Level_Doc.key)));
                        sql_0_Doc = sql_0_Doc.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_Doc);
                    });



                    Model_Loaded.LoadDoc.TForEach(_level_doc =>
                    {
                        _level_doc.id = infoElementLevel.id;
                        _level_doc.name = infoElementLevel.name;
                        sql_0_LoadDoc = sql_0_LoadDoc + PermissonQuery.InsertPermisson;
                        sql_0_LoadDoc = sql_0_LoadDoc.Replace(Argument.Argument.Id, infoElementLevel.id);
                        sql_0_LoadDoc = sql_0_LoadDoc.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(_level_doc.key)));
                        sql_0_LoadDoc = sql_0_LoadDoc.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_LoadDoc);
                    });


                    Model_Loaded.cashBox.TForEach(lvlCashBox =>
                    {
                        lvlCashBox.id = infoElementLevel.id;
                        lvlCashBox.name = infoElementLevel.name;
                        sql_0_CashBox = sql_0_CashBox + PermissonQuery.InsertPermisson;
                        sql_0_CashBox = sql_0_CashBox.Replace(Argument.Argument.Id, infoElementLevel.id);
                        sql_0_CashBox = sql_0_CashBox.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(lvlCashBox.key)));
                        sql_0_CashBox = sql_0_CashBox.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_CashBox);
                    });

                    Model_Loaded.homePolitics.TForEach(lvlHomePolitc =>
                    {
                        lvlHomePolitc.id = infoElementLevel.id;
                        lvlHomePolitc.name = infoElementLevel.name;
                        sql_0_HomePolitics = sql_0_HomePolitics + PermissonQuery.InsertPermisson;
                        sql_0_HomePolitics = sql_0_HomePolitics.Replace(Argument.Argument.Id, infoElementLevel.id);
                        sql_0_HomePolitics = sql_0_HomePolitics.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(lvlHomePolitc.key)));
                        sql_0_HomePolitics = sql_0_HomePolitics.Replace(Argument.Argument.ArgCon, Argument.Argument.Dashboard_PolitcKey);
                    });


                    Model_Loaded.printerPolitic.TForEach(printerPolitc =>
                    {
                        printerPolitc.id = infoElementLevel.id;
                        printerPolitc.name = infoElementLevel.name;
                        sql_0_Printer = sql_0_Printer + PermissonQuery.InsertPermisson;
                        sql_0_Printer = sql_0_Printer.Replace(Argument.Argument.Id, infoElementLevel.id);
                        sql_0_Printer = sql_0_Printer.Replace(Argument.Argument.PermissonSP, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(printerPolitc.key)));
                        sql_0_Printer = sql_0_Printer.Replace(Argument.Argument.ArgCon, Argument.Argument.Printer_Politc);
                    });
                }
                #endregion

                // Runs LevelModel for each level, so the five section strings grow together before
                // they are joined.
                ObjectLevel.TForEach(LevelModel);

                // The declare prefix must come first because it sits ahead of every section's
                // statements in the single batch.
                sql_2 = PermissonQuery.DeclareInsertPermisson;
                sql_2 = sql_2 + sql_0_Doc + 
                sql_0_LoadDoc +
                sql_0_CashBox +
                sql_0_HomePolitics +
                sql_0_Printer;

                var execTranQuery = Tran_Exec_SqlServer(cnx, sql_2);
                // Reads the inherited IsOK flag after the transaction to choose between the
                // failure and success responses.
                if (!IsOK)
                {
                    _oResp.InternalServerError(TypeMessageId.Db_ErrorInQuery, Message.Message.Permisson_ErrorInDefault(lang), TTypeError.FormatV4, "");
                }
                else
                {
                    _oResp.OK("");
                }

            }

            #region ERRORES
            catch (Exception)
            {
                throw;
            }
            #endregion

            return _oResp;
        }


        /// <summary>
        /// Reads only the loaded-document section, after the same default seeding as
        /// GetPermisology, which uses lang ES. Other sections of the returned model are not filled.
        /// Any exception returns the fixed ExceptionNotControled message.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, PermissonModel> GetMIgratePermisology(string sKey)
        {
            var _oPermisson = new TClassGeneric_DTO<TInfoEstatus_DTO, PermissonModel>();

            var cnx = TFuncSP.GetCnx(sKey);

            OnTraza(Modo.Modo_Function_In);

            try
            {
                if (_oPermisson.IsOK)
                {

                    var FillPermisson = InsertDefaultPermisson(sKey);

                    var sql = PermissonQuery.GetPermissonV2;
                    sql = sql.Replace(Argument.Argument.ArgCon, Argument.Argument.Level_LoadDoc);


                    List<GenericInfoModel.GetGenericKeyName> data_LoadDoc = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(cnx, sql);
                    List<Level_LoadDoc> data2_LoadDoc = new List<Level_LoadDoc>();
                    data_LoadDoc.ForEach(loadDoc =>
                    {
                        Level_LoadDoc data = new Level_LoadDoc();
                        data.id = loadDoc.id;
                        data.name = loadDoc.name;
                        data.key = THelperJson.TDeserializeListObjectOrDefault<LoadDoc>(THelper_Encrypt_Compress.TDecrypting(loadDoc.key));
                        // The entry is added to the list before padding. The list holds the same
                        // object, so the padding below still appears in the result.
                        data2_LoadDoc.Add(data);

                        if (!data.key.TIsNullOrEmpty())
                        {
                            data.key.TForEach(keys =>
                            {
                                // Unlike GetPermisology, this pads only entries with fewer than
                                // six documents. Five documents become six, and an entry with six
                                // is left unchanged.
                                if (keys.documents.Count < 6) 
                                {
                                    keys.documents.Add(new documents{
                                        id = Argument.Argument.DocumentFourth,
                                        active = false,
                                        canLessQty = 0,
                                        canSumQty = 1,
                                        KeepPriceDoc = false,
                                        maxDays = 0,
                                        name = Argument.Argument.invoice
                                    });
                                }
                            });
                        }
                    });



                    _oPermisson.Data.LoadDoc = data2_LoadDoc;
                }
            }
            #region ERRORES
            catch (Exception exc)
            {
                _oPermisson.InternalServerError($"{Message.Message.ExceptionNotControled}");
                OnTraza($" Error: {exc.Message}");
            }
            #endregion

            return _oPermisson;
        }

        #endregion

        #region Offline
        /// <summary>
        /// Starts a task that snapshots the full permission model for the instance Key into the
        /// local SQLite file at PathOfflineDB. The table is rebuilt and one row is inserted only
        /// when all five sections are non-empty. Otherwise nothing is written, yet the result is
        /// still OK when the SQLite wrapper reports Error 0.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostPermissionSync(string lang = "ES")
        {
            TInfo_Anonymous_DTO func()
            {
                var _oResp = new TInfo_Anonymous_DTO();
                OnTraza(Modo.Modo_Function_In);
                try
                {
                    var oData = GetPermisology(Key, lang).Data;

                    var db = new TDBMSQLite();
                    var path = TFuncSP.PathOfflineDB(Key, "bd");

                    // Opens or creates the offline database file before any table work. Its result
                    // is not checked, and the db.Error test below decides the response.
                    var IsSuccesOpenBd = db.CreateBD(path, true, ExtBDSqlite.Sqlite);

                    if (!oData.TIsNull())
                    {
                        if (oData.Doc.Count > 0 && 
                            oData.cashBox.Count > 0 && 
                            oData.homePolitics.Count > 0 &&
                            oData.printerPolitic.Count > 0 &&
                            oData.LoadDoc.Count > 0)
                        {
                            var tblPermissonSp = new TblPermission(); 
                            // The whole model, not one section, is serialized and encrypted into a
                            // single column value.
                            tblPermissonSp.PermissionSP = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oData));

                            if (tblPermissonSp.PermissionSP.Count() > 0)
                            {
                                // Dropping and recreating the table first leaves exactly one
                                // permission row after the insert.
                                var resp = db.DropTableAndCreateTable<TblPermission>(path, false);

                                db.Insert<TblPermission>(path, tblPermissonSp);
                            }
                        }
                    }

                    // A non-zero db.Error from any SQLite step returns the wrapper's own Mensaje
                    // text as the error.
                    if (db.Error == 0)
                    {
                        _oResp.OK_EN(Message.Message.Succes(lang));
                    }
                    else
                    {
                        _oResp.InternalServerError($"{db.Mensaje}");
                    }
                }
                catch (Exception exc)
                {
                    _oResp.InternalServerError($"{Message.Message.ExceptionNotControled}");
                    OnTraza($" Error: {exc.Message}");
                }
                finally
                {
                    OnTraza(Modo.Modo_Function_Out + "<-- funciono");
                }
                return _oResp;
            }
            var task = new Task<TInfo_Anonymous_DTO>(func);
            task.Start();
            return task;
        }


        /// <summary>
        /// Starts a task that reads the cached permission model back from the local SQLite file for
        /// the instance Key. It returns NotFound when the table has no rows, and the wrapper's
        /// message when db.Error is non-zero.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetPermissionSync(string lang = "ES")
        {
            TInfo_Anonymous_DTO func()
            {
                var _oResp = new TInfo_Anonymous_DTO();
                OnTraza(Modo.Modo_Function_In);
                try
                {
                    var oData = GetPermisology(Key, lang).Data;

                    var db = new TDBMSQLite();
                    var path = TFuncSP.PathOfflineDB(Key, "bd");

                    var oDb = db.GetList<TblPermission>(path);

                    if (db.Error == 0)
                    {
                        if (!oDb.TIsNullOrEmpty())
                        {
                            // Only the first row is used, matching the single row
                            // PostPermissionSync writes. It is decrypted and deserialized back
                            // into a PermissonModel.
                            _oResp.Data = oDb[0].PermissionSP.TDecrypting().TDeserializeObjectOrDefault<PermissonModel>();
                        }
                        else
                        {
                            _oResp.NotFound_EN("No hay informacion en la configuracion de la aplicacion.");
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError($"{db.Mensaje}");
                    }
                }
                catch (Exception exc)
                {
                    _oResp.InternalServerError($"{Message.Message.ExceptionNotControled}");
                    OnTraza($" Error: {exc.Message}");
                }
                finally
                {
                    OnTraza(Modo.Modo_Function_Out + "<-- funciono");
                }
                return _oResp;
            }
            var task = new Task<TInfo_Anonymous_DTO>(func);
            task.Start();
            return task;
        }


        #endregion
    }
}
