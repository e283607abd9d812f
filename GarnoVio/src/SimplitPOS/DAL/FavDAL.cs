/*
 * Writes favourite-item settings to SQL Server. Each method returns a task that has already been
 * started, and it runs one batch of text statements on a connection resolved from the caller's
 * key. PosItemFav adds or removes one item for one station. PosItemFavV2 rebuilds the
 * configuration for several stations and items in a single call. Values are put into the FavQuery
 * templates by replacing placeholders as text. Success is read from the instance's IsOK flag after
 * the execute call. Outcomes come back as localized OK or error responses, not as exceptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.FavModel;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    public class FavDAL : TBaseProyectDAL
    {
        #region Constructors and Destructors

        public FavDAL() : base()
        {

        }
        ~FavDAL()
        {
        }
        #endregion

        public Task<TInfo_Anonymous_DTO> PosItemFav(PostFavItem oBody,string  sKey, string lang = "ES")
        {
            // The task is created cold and then started on the current task scheduler. The
            // response object is local to each task, but trace output and the IsOK flag belong to
            // the shared instance.
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                var oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("ItemFav Inicia");
                try
                {
                    var sCnx = TFuncSP.GetCnx(sKey);

                    string query = "";
                    var message = "";
                    // isFav selects both the statement template and the word that goes into the
                    // success message: add when true, remove when false.
                    if (oBody.isFav)
                    {
                        query = FavQuery.AddFavorite;
                        message = Message.Fav_Added(lang);
                    }
                    else
                    {
                        query = FavQuery.RemoveFavorite;
                        message =  Message.Fav_Removed(lang);
                    }

                    query = query.Replace("@type", "1");
                    query = query.Replace("@itemId", EscapeSql(oBody.itemId));
                    query = query.Replace("@stationId", EscapeSql(oBody.stationId));
                    // The enum-like type is written as its ToString() text without escaping, while
                    // the two id values pass through EscapeSql.
                    query = query.Replace("@opType", oBody.type.ToString());

                    this.Tran_Exec_SqlServer(sCnx, query, false);

                    if (this.IsOK)
                    {
                        // The message is built by joining localized fragments around the item id
                        // and the added or removed word.
                        oResp.OK_EN(String.Concat(new string[] { Message.Fav_TheItem(lang),oBody.itemId ,Message.Fav_hasbeen(lang), message , Message.Fav_favorite(lang) }));
                    }
                    else
                    {
                        oResp.InternalServerError_EN("Error", Message.Fav_ErrorAddFavorite(lang));
                    }

                }
                catch (Exception e)
                {
                    oResp.InternalServerError_EN(Message.ErrorMessage(lang));
                    this.OnTraza("(Error) => " + e.Message);
                }
                finally
                {
                    this.OnTraza("ItemFav Termina");
                }

                return oResp;
            });
            oTask.Start();
            return oTask;
        }

        public Task<TInfo_Anonymous_DTO> PosItemFavV2(CofigFavItem oBody, string sKey, string lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                var oResp = new TInfo_Anonymous_DTO();
                // The connection is resolved outside the try block, so an exception here faults
                // the task instead of producing an error response.
                var sCnx = TFuncSP.GetCnx(sKey);
                this.OnTraza("ItemFav Inicia");
                try
                {
                    string query = FavQuery.ConfigFavStationDeclare;
                    query = query.Replace("@type", "1");

                    var cleanQuery = "";
                    var update = "";
                    var insert = "";
                    // Builds every station's cleanup statement first and all the insert statements
                    // after it. With stations [A,B] and items [x,y], the result is clean(A)
                    // clean(B) then upd(A,x) upd(A,y) upd(B,x) upd(B,y).
                    THelperLinq.TForEach(oBody.stations, cb =>
                    {
                        cleanQuery += FavQuery.CleanConfigStatItem;
                        // Replace runs over the whole accumulated text, but earlier stations'
                        // placeholders have already been replaced, so only the newly appended one
                        // changes.
                        cleanQuery = cleanQuery.Replace("@stationId", EscapeSql(cb));
                        THelperLinq.TForEach(oBody.items, cb2 =>
                        {
                            update = FavQuery.ConfigItemStation;
                            update = update.Replace("@stationId", EscapeSql(cb));
                            update = update.Replace("@itemId", EscapeSql(cb2.id));
                            update = update.Replace("@opType", cb2.type.ToString());
                            insert = insert + update;
                        });
                    });

                    // With no stations, only the declare header is executed.
                    query = query + cleanQuery + insert;


                    this.Tran_Exec_SqlServer(sCnx, query, false);

                    if (this.IsOK)
                    {
                        oResp.OK_EN(Message.ConfigSucces(lang));
                    }
                    else
                    {
                        oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                    }
                }
                catch (Exception e)
                {
                    oResp.InternalServerError_EN(Message.ErrorMessage(lang));
                    this.OnTraza("(Error) => " + e.Message);
                }
                finally
                {
                    this.OnTraza("ItemFav Termina");
                }
                return oResp;
            });
            oTask.Start();
            return oTask;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote before the value is put into a quoted SQL literal; null
            // passes through unchanged.
            return value?.Replace("'", "''");
        }
    }
}
