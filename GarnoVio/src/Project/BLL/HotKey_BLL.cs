/*
 * Reads hotkey rows from SQL Server and returns them grouped by module, and applies hotkey changes
 * as one batch of UPDATE statements after checking each key against the database. Both public
 * methods wrap their work in a Task that is created and started by hand. Both report failures
 * through a TInfo_Anonymous_DTO marked as an internal server error instead of throwing. GetHotKey
 * writes into the inherited _oResp field, while PutHoKeys builds its own local response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static GarnoVio.Project.Model.HotKey;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using Newtonsoft.Json;
using System.Linq;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Bussines logic layer for hotKeys
    /// </summary>
    public class HotKey_BLL : TBase_GarnoVioProject
    {
        #region Constructor

        /// <summary>
        /// Constructo BLL
        /// </summary>
        public HotKey_BLL() : base() { }

        /// <summary>
        /// parametric Constructor
        /// </summary>
        /// <param name="sKey">Api Key</param>
        public HotKey_BLL(string sKey) : base(sKey) { }

        /// <summary>
        /// Parametric constructor language
        /// </summary>
        /// <param name="sKey">Api key</param>
        /// <param name="sLang">Language</param>
        public HotKey_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        ~HotKey_BLL() { }
        #endregion

        #region Methods async
        /// <summary>
        /// Get list hotkeys
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetHotKey()
        {
            Task<TInfo_Anonymous_DTO> tTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("HotKey_BLL GetHotKey");
                try
                {

                    // One query returns every hotkey row flat; the grouping below rebuilds the
                    // per-module structure in memory.
                    List<HotKeyAll> listData = Get_List_SqlServer<HotKeyAll>(BD, THelperApp.GetHotKeys);

                    List<HotKeyGroup> listhotKeysGroups = new List<HotKeyGroup>();

                    //Iteración por cada tipo de módulo
                    listData.GroupBy(e => e.Module).ToList().ForEach(e =>
                    {
                        HotKeyGroup tmpListHotKeys = new HotKeyGroup();
                        tmpListHotKeys.module = e.Key;
                        // GroupBy never yields an empty group, so index 0 always exists and the
                        // first row's name becomes the module's name, e.g. two rows (module 1,
                        // "Sales") give one group named "Sales".
                        tmpListHotKeys.moduleName = e.ToList()[0].moduleName;
                        tmpListHotKeys.detail = THelperJson.TDeserializeListObjectOrDefault<HotKeyGroupDet>(e.ToList());

                        listhotKeysGroups.Add(tmpListHotKeys);

                    });
                    // With no rows, Data is an empty list rather than null.
                    _oResp.Data = listhotKeysGroups;

                }
                catch (Exception)
                {
                    // On failure Data is left unset.
                    _oResp.InternalServerError_EN("HotKey_BLL GetHotKey");
                }
                finally
                {
                    OnTraza("HotKey_BLL GetHotKey");
                }
                return _oResp;
            });
            tTask.Start();
            return tTask;
        }

        /// <summary>
        /// Put Hot key 
        /// </summary>
        /// <param name="listHotKeys">list hot key</param>
        /// <param name="lang">language messages</param>
        /// <returns>Response error</returns>
        public Task<TInfo_Anonymous_DTO> PutHoKeys(List<HotKeyGroup> listHotKeys, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> tTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();
                // Counts keys whose check query returns a nonzero value; a single hit blocks the
                // whole update.
                int count = 0;
                OnTraza("HotKey_BLL PutHoKeys");
                try
                {
                    string strSQLCheck = "";
                    string strSQL = "";

                    listHotKeys.ForEach(det =>
                    {
                        det.detail.ForEach(e =>
                        {
                            // Verificar si existe la tecla rapida
                            strSQLCheck = THelperApp.CheckExistKey;
                            // These placeholders are plain text replacements, and only the key
                            // value is quote-escaped.
                            strSQLCheck = strSQLCheck.Replace("[__idFunct]", e.idFunct.ToString());
                            strSQLCheck = strSQLCheck.Replace("[__module]", det.module.ToString());
                            strSQLCheck = strSQLCheck.Replace("[__idkey]", EscapeSql(e.idKey.ToString()));

                            object o = Get_Scalar_SqlServer(BD, strSQLCheck);

                            // Convert.ToInt16 turns a null scalar into 0, so a check with no
                            // result counts as no conflict.
                            if (System.Convert.ToInt16(o) != 0)
                            {
                                count = count + 1;
                            }

                            string strUpdate = THelperApp.UpdateKey;
                            strUpdate = strUpdate.Replace("[__idkey]", EscapeSql(e.idKey));
                            strUpdate = strUpdate.Replace("[__id]", e.id.ToString());

                            // Each UPDATE is appended to one script, so all edits run in a single
                            // call.
                            strSQL = strSQL + strUpdate;

                        });

                    });

                    // Example: three keys whose checks return 0, 2 and 0 give count 1, so no
                    // UPDATE runs and HotKeyError is returned.
                    if (count == 0){

                        Tran_Exec_SqlServer(BD, strSQL);

                        // IsOK is read right after the call to choose the message.
                        if (IsOK)
                        {
                            oResp.OK_EN(Message.UpdateSucces(lang));
                        }
                        else
                        {
                            oResp.InternalServerError_EN(Message.ErrorInUpdate(lang));
                        }
                    }else{
                        oResp.InternalServerError_EN(Message.HotKeyError(lang));
                    }

                }
                catch (Exception ex)
                {
                    oResp.InternalServerError_EN("HotKey_BLL put hotKeys");
                    OnTraza("Error Inesperado: " + ex.Message);

                }
                finally
                {
                    OnTraza("HotKey_BLL put hotKeys");
                }
                return oResp;
            });
            tTask.Start();
            return tTask;
        }

        #endregion

        /// <summary>
        /// Escapes single quotes in a value pasted into a SQL literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so O'Key becomes O''Key; null stays null.
            return value?.Replace("'", "''");
        }
    }
}
