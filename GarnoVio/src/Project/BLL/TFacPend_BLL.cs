/*
 * Sets the Eliminada flag on a sale and its detail rows. PostDeleteIF validates the request, finds
 * the sales named by the detail items' numberD values through THelperApp, deletes them by Id, and
 * then runs one batched update through Tran_Exec_SqlServer. Every step writes into the shared
 * _oResp response. Each later step runs only if the earlier one succeeded: OK == 0 from the
 * helpers, and IsOK from the response and the executor. TSqlValue supplies the quoted literals the
 * queries are built from.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Project.Model;
using GarnoVio.Project.BLL;
using System.Net.NetworkInformation;
using GarnoVio.Package.DTO;
using System.Threading.Tasks;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Project.BLL
{
    public class TFacPend_BLL : TBase_GarnoVioProject
    {
        public TFacPend_BLL() : base() { }

        public TFacPend_BLL(string sKey) : base(sKey) { }

        public TFacPend_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>
        /// Turns a value into a SQL literal: null gives the bare word NULL, and anything else is
        /// wrapped in single quotes with each embedded quote doubled, so O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string TSqlValue(string sValue)
        {
            return sValue == null ? "NULL" : "'" + sValue.Replace("'", "''") + "'";
        }

        /// <summary>
        /// The task is created cold and started just before it is returned, so the caller gets it
        /// already running; its result is the _oResp object the body fills in.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostDeleteIF(DeleteFact_Model obj)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() => 
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza("FenneDex: Ingreso" + "\n\r");

                try
                {
                    // A null request fails with an empty message, and the comment, which later
                    // serves as numberSale, must not be empty.
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN("" + "\n\r");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.comment))
                    {
                        _oResp.InternalServerError_EN("FenneDex: Comment se encuentra vacio" + "\n\r");
                    }
                    else
                    {
                        if (obj.comment.Length < 1)
                        {
                            _oResp.InternalServerError_EN("FenneDex: Comment requiere mínimo 1 caracteres" + "\n\r");
                        }
                    }

                    // Any failure above leaves _oResp not OK, which skips all database work.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            string QueryResult = "FenneDex: Update SaleRemision  set Eliminada = 1" + "\n\r" +
                                                " From ADN_" + BOffice + ".dbo.saleRemi (nolock)" + "\n\r" +
                                                " Where userId = " + TSqlValue(obj.userId) + "" + "\n\r" +
                                                " and numberSale = " + TSqlValue(obj.comment) + "" + "\n\r" +
                                                " " + "\n\r";

                            // Template for one detail update per item, filled by string.Format.
                            // Braces in the userId and comment literals are doubled so they
                            // survive formatting: a comment A{1} is stored as 'A{{1}}' and comes
                            // out as 'A{1}'.
                            var DataDetalle = " Update ADN_" + BOffice + ".dbo.saleRemiDetail  set Eliminada = 1" + "\n\r" +
                                              " from ADN_" + BOffice + ".dbo.saleRemiDetail (nolock)" + "\n\r" +
                                              " Where typeDoc = {0} and usuarioCreacion = {1}" + "\n\r" +
                                             " and userId = " + TSqlValue(obj.userId).Replace("{", "{{").Replace("}", "}}") + "\n\r" +
                                                " and numberSale = " + TSqlValue(obj.comment).Replace("{", "{{").Replace("}", "}}") + "\n\r" +
                                                " " + "\n\r";

                            var StringOrdenes = new List<string>();
                            // Builds a comma-separated list of quoted numberD values, so N1 and N2
                            // give 'N1','N2'. A null numberD yields '', and a null detail list
                            // throws into the inner catch.
                            foreach (var item in obj.detail)
                            {
                                StringOrdenes.Add(@"'" + item.numberD?.Replace("'", "''") + @"'");
                            }
                            var Sales = THelperApp.TGetALLSaleByNumberD(string.Join(",", StringOrdenes));
                            // The same list is reused for the sale Ids returned by the lookup.
                            StringOrdenes.Clear();

                            // An OK of 0 from the helpers counts as success; otherwise, or when
                            // the lookup yields no Ids, the response says no documents were found.
                            if (Sales.OK == 0)
                            {
                                foreach (var item in Sales.Val)
                                {
                                    StringOrdenes.Add(item.Id.ToString());
                                }
                                if (StringOrdenes.Count > 0)
                                {
                                    if (THelperApp.TDeleteSaleById(string.Join(",", StringOrdenes)).OK == 0)
                                    {
                                        var DetailInsert = "";
                                        var QuerySec = "";
                                        foreach (var item in obj.detail)
                                        {
                                            // Each item adds one copy of the detail update, with
                                            // its typeDoc as {0} and its quoted numberD as {1}.
                                            QuerySec = string.Format(DataDetalle, TSqlValue(item.typeDoc), $"'{item.numberD?.Replace("'", "''")}'");
                                            DetailInsert += QuerySec;
                                        }

                                        // The header update and all detail updates go to BD in one
                                        // call, and the outcome is read from IsOK, not from res.
                                        var res = Tran_Exec_SqlServer(BD, QueryResult + DetailInsert, true);
                                        if (IsOK)
                                        {
                                            _oResp.OK_EN("FenneDex: Todo se eliminó" + "" + "\n\r" +
                                                " ");
                                        }
                                        else
                                        {
                                            _oResp.InternalServerError_EN("FenneDex: No se eliminó" + "\n\r" +
                                                " ");
                                        }
                                    }
                                    else
                                    {
                                        _oResp.InternalServerError_EN("FenneDex: No se eliminó" + "\n\r" + " ");
                                    }
                                }
                                else
                                {
                                    _oResp.InternalServerError_EN("FenneDex: No se encontraron documentos" + "\n\r" + " ");
                                }
                            }
                            else
                            {
                                _oResp.InternalServerError_EN("FenneDex: No se encontraron documentos" + "\n\r" + " ");
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception in the lookup, delete or update becomes a generic
                            // format error and is not traced here.
                            _oResp.InternalServerError_EN("FenneDex: Formato incorrecto" + "\n\r" +
                                " ");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("FenneDex: Formato incorrecto" + "\n\r" +
                                " ");
                    OnTraza("Error:" + ex.Message);
                }
                finally
                {
                    // Runs on every path, so each call traces both entry and return.
                    OnTraza("FenneDex: Retorno" + "\n\r" +
                                " ");
                }
                return _oResp;
            });
            task.Start();
            return task;
        }
    }
}
