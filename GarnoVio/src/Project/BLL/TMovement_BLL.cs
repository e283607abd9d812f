/*
 * Provides movement operations as tasks: reading a user's movements, optionally within a date
 * range, listing other users from the cash box data layer, inserting movements and confirming
 * them. Each public method builds an unstarted Task, starts it on the default scheduler and
 * returns it, so the work runs off the caller's thread. Inside, the task resets _oResp, traces
 * entry and exit, fills a THelperApp SQL template by replacing placeholder tokens, passing text
 * values through EscapeSql, and runs it with the inherited SQL helpers. Exceptions raised inside
 * the try blocks are caught and turned into an internal-server-error response rather than
 * rethrown.
 */
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.Movement;
using static GarnoVio.Project.BLL.Layer7End;
using static GarnoVio.Project.BLL.Layer8End;


namespace GarnoVio.Project.BLL
{
    public class TMovement_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// All three constructors only forward their arguments to the base class; nothing else is
        /// set up here.
        /// </summary>
        public TMovement_BLL() : base() { }

        public TMovement_BLL(string sKey) : base(sKey) { }

        public TMovement_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetMovement(string codUser)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh response is assigned to the instance field at the start of each call,
                // and the task returns whatever that field holds when the lambda finishes.
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Layer8End98End5201End14);
                try
                {
                    string sSql = THelperApp.Get_Movement;
                    // Replace swaps every occurrence of the token, so the template may use the
                    // user code in several places.
                    sSql = sSql.Replace(Layer8End24End66, EscapeSql(codUser));
                    _oResp.Data = Get_List_SqlServer<GetMovement>(BD, sSql, Layer7End22_Lang0End79 != Layer7End22_Lang0End18, Layer7End22_Lang0End79 != Layer7End22_Lang0End18);

                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Layer8End98End5202End3);
                    OnTraza(Layer8End98End5202End81 + ex.Message);
                }
                finally { OnTraza(Layer8End98End5203End16); }

                return _oResp;
            });
            // The task is created cold, so this Start call is required; without it the returned
            // task would never run and an awaiting caller would wait forever.
            oTask.Start();
            return oTask;
        }

        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetMovement_ByDate(string codUser, string iDate, string fDate)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Layer8End98End5201End14);
                try
                {
                    string sSql = THelperApp.Get_Movement_Date;
                    sSql = sSql.Replace(Layer8End24End66, EscapeSql(codUser));
                    // The dates are inserted exactly as the caller passed them, with only quotes
                    // doubled, so their text must already match what the query template expects.
                    sSql = sSql.Replace(Layer8End98End5205End28, EscapeSql(iDate));
                    sSql = sSql.Replace(Layer8End98End5205End51, EscapeSql(fDate));
                    _oResp.Data = Get_List_SqlServer<GetMovement>(BD, sSql, Layer7End22_Lang0End82 != Layer7End22_Lang0End18, Layer7End22_Lang0End82 != Layer7End22_Lang0End18);

                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Layer8End98End5202End3);
                    OnTraza(Layer8End98End5202End81 + ex.Message);
                }
                finally { OnTraza(Layer8End98End5203End16); }

                return _oResp;
            });
            oTask.Start();
            return oTask;

        }

        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetUserMovement(string codUser)
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Layer8End98End5201End14);
                try
                {
                    using (CashBoxDAL oData = new CashBoxDAL())
                    {
                        // Reads users through CashBoxDAL for the current key, the current time
                        // formatted with a fixed pattern, and BOffice, then drops the entry whose
                        // id equals codUser by exact, case-sensitive comparison. The using block
                        // disposes the data object even when GetUser throws.
                        _oResp.Data = oData.GetUser(Key, System.DateTime.Now.ToString(Layer8End98End5210End99), BOffice).Data.Where(x => x.id != codUser).ToList();
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Layer8End98End5202End3);
                    OnTraza(Layer8End98End5202End81 + ex.Message);
                }
                finally { OnTraza(Layer8End98End5203End16); }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }


        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PostMovement(System.Collections.Generic.List<PostMovement> oDto, string lang = "ES")
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Layer8End98End5201End14);
                try
                {
                    // Starts from a preset value and is shared by every item of the loop, so if a
                    // later scalar lookup returns null, the update reuses the id from an earlier
                    // item or this initial value.
                    string idmov = Layer8End98End5213End15;
                    oDto.ForEach(x =>
                    {
                        string sSql;
                        // Items of every type except one get a single insert. For one specific
                        // type the amount is negated first, so 50 is stored as -50. This also
                        // changes the caller's DTO, because x is the list element itself.
                        if (x.type != Layer7End22_Lang0End30)
                        {
                            if (x.type == Layer7End22_Lang0End37)
                            {
                                x.amount = -1 * x.amount;
                            }

                            sSql = THelperApp.TranInsert_Movement;
                            sSql = sSql.Replace(Layer8End24End66, EscapeSql(x.user));
                            sSql = sSql.Replace(Layer8End3End86, EscapeSql(x.codPag));
                            sSql = sSql.Replace(Layer8End24End31, x.currency.ToString());
                            sSql = sSql.Replace(Layer8End24End63, x.amount.ToString());
                            sSql = sSql.Replace(Layer8End24End53, EscapeSql(x.descrip));
                            sSql = sSql.Replace(Layer8End24End56, x.type.ToString());
                            sSql = sSql.Replace(Layer8End24End59, Layer8End98End5213End88);
                            sSql = sSql.Replace(Layer8End24End72, Layer8End98End5214End5);

                            // The affected-row count is not checked; a failing statement throws
                            // and ends the whole loop, so items after it are skipped.
                            int del = Tran_Exec_SqlServer(BD, sSql, Layer7End22_Lang0End33 != Layer7End22_Lang0End18);
                        }
                        else
                        {
                            //Transaccion Emisor 
                            sSql = THelperApp.TranInsert_Movement;
                            sSql = sSql.Replace(Layer8End24End66, EscapeSql(x.user));
                            sSql = sSql.Replace(Layer8End3End86, EscapeSql(x.codPag));
                            sSql = sSql.Replace(Layer8End24End31, x.currency.ToString());
                            // The remaining type writes two rows: the sender row with the amount
                            // negated and the receiver row with it unchanged, so an amount of 50
                            // gives -50 for x.user and 50 for x.userReceive.
                            sSql = sSql.Replace(Layer8End24End63, (-1 * x.amount).ToString());
                            sSql = sSql.Replace(Layer8End24End53, EscapeSql(x.descrip));
                            sSql = sSql.Replace(Layer8End24End56, Layer8End98End5214End20);
                            sSql = sSql.Replace(Layer8End24End59, Layer8End98End5215End26);
                            sSql = sSql.Replace(Layer8End24End72, Layer8End98End5213End88);

                            //Transaccion Receptor
                            string sSql1 = THelperApp.TranInsert_Movement;
                            sSql1 = sSql1.Replace(Layer8End24End66, EscapeSql(x.userReceive));
                            sSql1 = sSql1.Replace(Layer8End3End86, EscapeSql(x.codPag));
                            sSql1 = sSql1.Replace(Layer8End24End31, x.currency.ToString());
                            sSql1 = sSql1.Replace(Layer8End24End63, (x.amount).ToString());
                            sSql1 = sSql1.Replace(Layer8End24End53, EscapeSql(x.descrip));
                            sSql1 = sSql1.Replace(Layer8End24End56, Layer8End98End5214End23);
                            sSql1 = sSql1.Replace(Layer8End24End59, Layer8End98End5215End26);
                            sSql1 = sSql1.Replace(Layer8End24End72, Layer8End98End5215End85);

                            // Order matters: the sender row is inserted first, then the scalar
                            // query reads a movement id, then the receiver row is inserted, and
                            // finally UpdateId runs with that id.
                            int del = Tran_Exec_SqlServer(BD, sSql, Layer7End22_Lang0End39 != Layer7End22_Lang0End18);
                            object oMovementId = Get_Scalar_SqlServer(BD, Layer8End98End5215End51, Layer7End22_Lang0End41 != Layer7End22_Lang0End18);
                            if (oMovementId != null) idmov = oMovementId.ToString();
                            int del1 = Tran_Exec_SqlServer(BD, sSql1, Layer7End22_Lang0End43 != Layer7End22_Lang0End18);
                            int upd = Tran_Exec_SqlServer(BD, THelperApp.UpdateId.Replace(Layer8End98End5215End119, EscapeSql(idmov)), Layer7End22_Lang0End45 != Layer7End22_Lang0End18);
                        }

                    });

                    // Success is reported only after every item has been processed; an empty list
                    // still reports Created.
                    _oResp.Created_EN(Message.RegisterSucces(lang));
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Layer8End98End5202End3);
                    OnTraza(Layer8End98End5202End81 + ex.Message);
                }
                finally { OnTraza(Layer8End98End5203End16); }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }

        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> ConffirmMovement(System.Collections.Generic.List<PostMovement> oDto, string lang = "ES")
        {
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(Layer8End98End5201End14);
                try
                {
                    // Each item runs the confirm template with its own id, one statement per item,
                    // in list order; an exception stops the remaining items.
                    oDto.ForEach(x =>
                    {

                        string sSql = THelperApp.Conffirm_Movement;
                        sSql = sSql.Replace(Layer8End98End5239End36, EscapeSql(x.id));
                        int del = Tran_Exec_SqlServer(BD, sSql, Layer7End22_Lang0End47 != Layer7End22_Lang0End18);

                    });

                    _oResp.Created_EN(Message.RegisterSucces(lang));
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Layer8End98End5202End3);
                    OnTraza(Layer8End98End5202End81 + ex.Message);
                }
                finally { OnTraza(Layer8End98End5203End16); }

                return _oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Doubles every single quote so the value fits inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null input returns null.
        /// </summary>
        private static string EscapeSql(string sValue)
        {
            return sValue?.Replace("'", "''");
        }

        /// <summary>
        /// The finalizer has an empty body, but declaring it still makes the runtime queue every
        /// instance for finalization before its memory is reclaimed.
        /// </summary>
        ~TMovement_BLL()
        {
        }
    }
}
