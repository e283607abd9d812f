/*
 * Reads lookup data from SQL Server through the base class's query helpers and returns it wrapped
 * in a TInfo_Anonymous_DTO, with localized error text from Message when a call throws. GetFactE
 * maps one query to a list of FEModel. GetCountryFe first loads a stored configuration to learn
 * the country, then reads a states table and a cities table for it. Each read replaces the shared
 * _oResp field, so the returned object is the one that call built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
namespace GarnoVio.SimplitPOS.DAL
{
    public class FEDAL : TBaseProyectDAL
    {
        DataSet _List;
        /// <summary>
        /// Log file name built once in the constructor from the construction day's yyyyMMdd stamp,
        /// so an instance that is kept past midnight goes on writing to the earlier day's file.
        /// </summary>
        string sNameFile;
        #region Constructors and Destructors
        public FEDAL() : base()
        {
            this.sNameFile = "_ConfigSimplitPos" + DateTime.Now.ToString("yyyyMMdd");
        }
        public FEDAL(string sKey) : base(sKey)
        {
            this.sNameFile = "_ConfigSimplitPos" + DateTime.Now.ToString("yyyyMMdd");
        }
        ~FEDAL()
        {
        }
        #endregion
        #region public
        public TInfo_Anonymous_DTO GetFactE(string lang = "ES")
        {
            var lst = new List<FEModel>();
            this._oResp = new TInfo_Anonymous_DTO();
            this.OnTraza("Main() Inicia");
            try
            {
                var query =  FEQuery.GetAdicTable;
                lst = base.Get_List_SqlServer<FEModel>(BD, query, false, false);
                // On a failed read Data is left unset and no error is recorded, so the caller gets
                // a response built only by the constructor.
                if (base.IsOK)
                {
                    _oResp.Data= lst;
                }
                
            }
            catch (Exception e)
            {
                this._oResp.InternalServerError_EN(Message.ErrorMessage(lang));
                this.OnTraza("(Error) => " + e.Message);
            }
            finally
            {
                this.OnTraza("Main() Termina");
            }
            return this._oResp;
        }

        public TInfo_Anonymous_DTO GetCountryFe(string lang = "ES")
        {

            var data = new DataSet();
            var lst = new ListCountryFE();
            this._oResp = new TInfo_Anonymous_DTO();
            this.OnTraza("Main() Inicia");
            try
            {
                ConfigSpDAL _configSP = new ConfigSpDAL(Key);
                Conf config = new Conf();
                // Blocks on the async config read. If it fails, config stays a default-constructed
                // Conf and the query runs with whatever country that holds.
                var respuestaC = _configSP.GetConfigSP("DataBase", "KeyTotal", false).Result;
                if (respuestaC.IsOK)
                {
                    config = THelperJson.TDeserializeObjectOrDefault<Conf>(respuestaC.Data, false);
                }

                var query = FEQuery.GetCountryStateAndCity;
                // If country is null, EscapeSql returns null and string.Replace removes the
                // placeholder entirely.
                query = query.Replace("@country" , EscapeSql(config.country));              
                data = base.Get_DataSet_SqlServer(BD, query, false, false);
                if (base.IsOK)
                {
                    // Table names must match the names the query's DataSet gives its result
                    // tables; the query must produce both cityList and statesList.
                    var cityL = THelperConvert.TDataTableToListOrDefault<cityListFE>(data.Tables["cityList"]);
                    var stateL = THelperConvert.TDataTableToListOrDefault<GetGenericInfoI>(data.Tables["statesList"]);
                    lst.cityList = cityL;
                    lst.stateList = stateL;
                    _oResp.Data= lst;
                }
                else
                    this._oResp.InternalServerError_EN("Datos no encontrados",Message.ErrorMessage(lang));

            }
            catch (Exception e)
            {
                this._oResp.InternalServerError_EN("Error Exeption",Message.ErrorMessage(lang));
                this.OnTraza("(Error) => " + e.Message);
            }
            finally
            {
                this.OnTraza("Main() Termina");
            }
            return this._oResp;
        }
        public void ImpTraza(string sMensaje)
        {
            // Appends the time with milliseconds after a pipe, e.g. "msg|05.03.2024 14:07:09.123".
            sMensaje += "|" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff");
            THelperLog.LogWrite(this.sNameFile, sMensaje, true, true, String.Empty, "false");
        }
        #endregion

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // stays null.
            return value?.Replace("'", "''");
        }
    }
}
