/*
 * Reads and confirms dispatch documents in SQL Server by filling placeholders in SQL text taken
 * from THelperApp and running it through the inherited data helpers. Each public method wraps its
 * work in a task that is started before it is returned. Each one also resets the shared _oResp,
 * traces entry and exit, and turns exceptions into an internal server error. Reading returns one
 * header together with its detail lines. Posting writes the header first and writes the detail
 * lines only when the header write succeeded.
 */
using System;
using System.Threading.Tasks;

using GarnoVio.Package;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.TDispatch;

namespace GarnoVio.Project.BLL
{
    public class TDispatch_BLL : TBase_GarnoVioProject
    {
        public TDispatch_BLL()
        {

        }

        public TDispatch_BLL(string sKey) : base(sKey)
        {

        }

        public TDispatch_BLL(string sKey, string sLang) : base(sKey, sLang)
        {

        }

        ~TDispatch_BLL()
        {

        }

        #region Métodos Públicos
        /// <summary>
        /// Returns the dispatch header for one sale from the first result table and its detail
        /// lines from the second; an empty first table or a failed query gives NotFound.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDispatch(string typeDoc, string saleId)
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("TDispatch_BLL.GetDispatch() Entró!");
                try
                {
                    string sSQL = THelperApp.GetDispatchConfirm;
                    // Single quotes in caller values are doubled before substitution, so a sale id
                    // of O'Neil enters the SQL as O''Neil; a null value makes Replace remove the
                    // placeholder instead of throwing.
                    sSQL = sSQL.Replace("@saleID", saleId?.Replace("'", "''"));
                    // BOffice comes from inherited state and is inserted without quote doubling.
                    sSQL = sSQL.Replace("@boffice", BOffice);
                    sSQL = sSQL.Replace("@tipoDispatch", typeDoc?.Replace("'", "''"));

                    var dataSet = Get_DataSet_SqlServer(BD, sSQL);
                    if (this.IsOK)
                    {
                        if (dataSet.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row of the first table is used as the header, and any
                            // further rows are ignored.
                            DispatchDoc data = GarnoVio.Package.THelperJson.TDeserializeListObjectOrDefault<DispatchDoc>(dataSet.Tables[0])[0];
                            // The query must return the detail lines as its second result set,
                            // because they are read from Tables[1].
                            data.details = GarnoVio.Package.THelperJson.TDeserializeListObjectOrDefault<DocDetailDispatch>(dataSet.Tables[1]);

                            if (_oResp.IsOK)
                            {
                                try
                                {
                                    if (!GarnoVio.Package.THelperValidate.TIsNull(data))
                                        _oResp.Data = data;
                                    else
                                        _oResp.NotFound_EN("Error: No hay datos!");
                                }
                                catch (Exception)
                                {
                                    _oResp.InternalServerError_EN("Error");
                                }
                            }
                        }
                        else
                            _oResp.NotFound_EN("Error: No hay datos!");
                    }
                    else
                        _oResp.NotFound_EN("Error: No hay datos!");
                }
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN("Error!");
                    OnTraza($"ERROR: {e.Message}");
                }
                finally
                {
                    OnTraza("TDispatch_BLL.GetDispatch() Salió!");
                }

                return _oResp;
            });
            // Start schedules the body on the current task scheduler, so the caller receives a
            // task that is already running and can await it.
            task.Start();
            return task;
        }

        /// <summary>
        /// Saves the confirmation of a dispatch as one header statement followed by one detail
        /// statement for each entry in obj.detail, all run through Tran_Exec_SqlServer.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostDispatch(PostHeaderDispatchDoc obj)
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("TDispatch_BLL.PostDispatch() Entró!");
                try
                {   
                    string sSQL = THelperApp.PostDispatchConfirm;
                    sSQL = sSQL.Replace("@numeroDocu", obj.numeroD?.Replace("'", "''"));
                    sSQL = sSQL.Replace("@boffice", BOffice);
                    sSQL = sSQL.Replace("@usuario", obj.user?.Replace("'", "''"));
                    sSQL = sSQL.Replace("@tipoDispatch", obj.tipofac?.Replace("'", "''"));

                    int nAftReg = Tran_Exec_SqlServer(sSQL);

                    // Detail lines are written only when the header statement leaves IsOK true.
                    if (!(IsOK))
                    {
                        _oResp.InternalServerError_EN("Error: Al guardar header!");
                    }
                    else
                    {
                        obj.detail.ForEach(item =>
                        {
                            // The template is reloaded for every item, because replacing on the
                            // previous item's text would find no placeholders left to fill.
                            sSQL = THelperApp.PostDispatchConfirmDet;
                            sSQL = sSQL.Replace("@numeroDocu", obj.numeroD?.Replace("'", "''"));
                            sSQL = sSQL.Replace("@boffice", BOffice);
                            sSQL = sSQL.Replace("@tipoDispatch", obj.tipofac?.Replace("'", "''"));
                            sSQL = sSQL.Replace("@nLinea", item.nroLinea.ToString());
                            sSQL = sSQL.Replace("@comments", item.comment?.Replace("'", "''"));
                            sSQL = sSQL.Replace("@existen", item.existen.ToString());
                            // The check flag is written as 1 or 0, so true becomes "1".
                            sSQL = sSQL.Replace("@check", (item.check) ? "1" : "0");
                            Tran_Exec_SqlServer(sSQL);
                        });
                    }

                    // The value of IsOK after the loop decides between the success message and the
                    // detail error.
                    if (IsOK)
                        _oResp.OK_EN("Guardado Exitoso!");
                    else
                        _oResp.InternalServerError_EN("Error: Al guardar detalle!");
                }
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN("Error!");
                    OnTraza($"ERROR: {e.Message}");
                }
                finally
                {
                    OnTraza("TDispatch_BLL.PostDispatch() Salió!");
                }
                return _oResp;
            });
            task.Start();
            return task;
        }
        #endregion Métodos Públicos
    }
}
