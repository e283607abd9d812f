/*
 * Loads and saves promotions, each a header with a list of items, through SQL Server. PromotionGet
 * fills the Promotions_SQL query with the back office and an optional date filter, reads two
 * result tables and attaches to each header the items whose promoId matches its id. PromotionPost
 * fills a header template, builds one item fragment per line to replace #DETALLE#, appends the
 * footer, runs the batch and turns the first returned row into an OK or error response. Both do
 * their work inside a started Task and return the _oResp field, which each task reassigns at its
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Sql;
using GarnoVio.Project.Model;
using System.Threading.Tasks;
using System.Security.Cryptography;
using static GarnoVio.Project.Model.Promotions_DTO;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business layer for promotions; BD, BOffice, IsOK, the error fields and _oResp are not
    /// declared here and come from TBase_GarnoVioProject.
    /// </summary>
    public class Promotions_BLL : TBase_GarnoVioProject
    {
        #region Constructor
        public Promotions_BLL() : base()
        {
        }
        //--
        public Promotions_BLL(String sKey) : base(sKey)
        {
        }

        ~Promotions_BLL()
        {
        }
        #endregion Constructor

        #region Query
        public Task<TInfo_Anonymous_DTO> PromotionGet(String sDate)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    String sSql = Promotions_SQL.Promotions_GetSQL;
                    sSql = sSql.Replace("#BOFFICE#", this.BOffice.ToString());
                    // An empty sDate drops the date filter entirely; otherwise the filter fragment
                    // goes in with its #SDATA# slot holding the date with quotes doubled.
                    sSql = sSql.Replace("#SDATE#", sDate != "" ? Promotions_SQL.Promotions_GetFilterSDateSQL.Replace("#SDATA#", TStringQuery(sDate.ToString())) : "");

                    DataSet oDs = Get_DataSet_SqlServer(BD, sSql);
                    // IsOK reports the last database call; on failure the caller gets an empty
                    // list rather than an error.
                    if (IsOK == false)
                    {
                        _oResp.Data = new List<PromotionsPost_Model>();
                    }
                    else
                    {
                        List<PromotionsPost_Model> oListPromotions = new List<PromotionsPost_Model>();
                        List<PromotionsItems_Model> oListItems = new List<PromotionsItems_Model>();
                        // Table 0 must hold the promotion headers and table 1 their items, so the
                        // query has to return both tables.
                        oListPromotions = THelperJson.TDeserializeListObjectOrDefault<PromotionsPost_Model>(oDs.Tables[0]);
                        oListItems = THelperJson.TDeserializeListObjectOrDefault<PromotionsItems_Model>(oDs.Tables[1]);

                        // Each header gets the items whose promoId equals its id, e.g. promotion 5
                        // gets every item row with promoId 5; a header with no match gets an empty
                        // list.
                        oListPromotions.ForEach(cPromotionsPost_Model => cPromotionsPost_Model.itemList =
                            oListItems.FindAll(PromotionsItems_Model => PromotionsItems_Model.promoId == cPromotionsPost_Model.id));

                        _oResp.Data = oListPromotions;
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN(1, "PromotionGet:");
                }
                finally
                {
                }
                return _oResp;
            });
            // The task is created unstarted, so it must be started here or a caller awaiting it
            // would never complete.
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns null for null input and otherwise doubles each single quote, e.g. O'Neil becomes
        /// O''Neil, so the value can sit inside a quoted SQL literal.
        /// </summary>
        public String TStringQuery(String ogstr)
        {
            return ogstr?.Replace("'", "''");
        }
        #endregion Query

        #region Post
        public Task<TInfo_Anonymous_DTO> PromotionPost(PromotionsPost_Model oBody)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    #region Header
                    String detalleSQL = "";
                    String sSql = Promotions_SQL.Promotions_PostHeaderSQL;
                    sSql = sSql.Replace("#ID#", oBody.id.ToString());
                    sSql = sSql.Replace("#BOFFICE#", this.BOffice.ToString());
                    sSql = sSql.Replace("#PROMONAME#", TStringQuery(oBody.promoName.ToString()));
                    sSql = sSql.Replace("#INIDATE#", TStringQuery(oBody.iniDate.ToString()));
                    sSql = sSql.Replace("#ENDDATE#", TStringQuery(oBody.endDate.ToString()));
                    sSql = sSql.Replace("#PROMOTYPE#", oBody.promoType.ToString());
                    // InvariantCulture keeps a decimal point in the number, e.g. 12.5 stays "12.5"
                    // whatever the server culture.
                    sSql = sSql.Replace("#AMOUNT#", oBody.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sSql = sSql.Replace("#CURRENCYID#", oBody.currencyId.ToString());
                    sSql = sSql.Replace("#HEADERTEXT#", TStringQuery(oBody.headerText.ToString()));
                    sSql = sSql.Replace("#BODYTEXT#", TStringQuery(oBody.bodyText.ToString()));
                    sSql = sSql.Replace("#FOOTERTEXT#", TStringQuery(oBody.footerText.ToString()));
                    sSql = sSql.Replace("#CODUSER#", TStringQuery(oBody.codUser.ToString()));
                    #endregion


                    #region Detalle
                    // An empty itemList leaves detalleSQL empty, so #DETALLE# is replaced by
                    // nothing.
                    oBody.itemList.ToList().ForEach(oItem =>
                    {
                        String sDetalleSql = Promotions_SQL.Promotions_PostItemSQL;
                        sDetalleSql = sDetalleSql.Replace("#ITEMID#", oItem.itemId.ToString());
                        sDetalleSql = sDetalleSql.Replace("#QTY#", oItem.qty.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        // Every fragment, the last one included, is followed by &br, so two items
                        // give fragment1&brfragment2&br.
                        detalleSQL = detalleSQL + sDetalleSql + "&br";
                    });

                    sSql = sSql.Replace("#DETALLE#", detalleSQL.ToString());
                    #endregion



                    sSql += Promotions_SQL.Promotions_PostFooterSQL;

                    DataSet oDs = new DataSet();
                    oDs = Get_DataSet_SqlServer(BD, sSql);
                    if (IsOK == false)
                    {
                        // The error code and text come from the base class fields set by the
                        // failed database call.
                        _oResp.InternalServerError_EN(this.Error, this.Mensaje + " - " + this.MensajeDev);
                    }
                    else
                    {
                        // The batch must return a first row whose column 0 is a numeric code and
                        // column 1 a message; a nonzero code ends the task with that code and
                        // message.
                        int icod = Convert.ToInt32(oDs.Tables[0].Rows[0].ItemArray[0]);
                        String mens = oDs.Tables[0].Rows[0].ItemArray[1].ToString();

                        if (icod != 0)
                        {
                            _oResp.InternalServerError_EN(icod, mens);
                            return _oResp;
                        }
                        // An id of 0 marks a new promotion; any other id is reported as an update.
                        _oResp.OK_EN((oBody.id == 0 ? "Promotion Created " : "Promotion Updated"));
                    }
                }
                catch (Exception)
                {
                    // Any exception, such as a null body field or a missing result row, is
                    // reported with the fixed code 1.
                    _oResp.InternalServerError_EN(1, "PromotionPost:");
                }
                finally
                {
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        #endregion Post

        public void ImpTraza(String sMensaje)
        {
            try
            {
            }
            catch
            {
            }
        }

    }
}
