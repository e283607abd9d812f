/*
 * Builds and runs the SQL batches behind the digital command printer screens, working on the
 * shared _oResp response field that each public method resets at its start and returns at its end.
 * GetCommandsDigitalPrinter assembles a read query from CommandQuery fragments plus optional
 * filters, then joins the returned head, history and detail tables into CommandPrinter items.
 * PutStatusCommand fills placeholder tokens in update templates, adds one detail statement per id
 * and a closing verification statement, and runs them as one batch. Both methods call a private
 * exec wrapper first and then ConnectionStatus, which reads the base IsOK flag.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;
using System.Data;
using static GarnoVio.SimplitPOS.Util.TIStrings;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Filters are optional: 0 for idEnvironment or idSectoPointSale, 1900-01-01 for upDate,
        /// and null or empty id strings each leave their clause out. A status of 7 returns items of
        /// every status.
        /// </summary>
        public TInfo_Anonymous_DTO GetCommandsDigitalPrinter(int idEnvironment, int idSectoPointSale, DateTime upDate, string idsHeadLocals, string idsHeadPaginations, short status)
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(TIStr("TYNCL06OA=="));
            try
            {
                // Acts as the "no date" marker: it decides whether a date clause is added and
                // which not-found message is used.
                var dateBase = new DateTime(1900, 1, 1);
                var strQueryLoad = CommandQuery.HeadQueryCommandDigital;
                var listTemporalPrinters = new List<CommandPrinter>();
                var listIdTemporal = new List<int>();
                // The sector clause is only added inside the environment branch, so a sector id is
                // ignored when idEnvironment is 0.
                if (idEnvironment != 0)
                {
                    strQueryLoad += CommandQuery.GetCommandDigitalPrinterWithEnvironment + string.Format(TIStr("TYNCL07OA=="), idEnvironment);
                    if(idSectoPointSale!=0)
                    {
                        strQueryLoad += string.Format(TIStr("TYNCL04OC4yOA=="), idSectoPointSale);
                    }
                }
                else
                {
                    strQueryLoad += CommandQuery.GetCommandDigitalPrinter;
                }
                if (upDate != dateBase) { strQueryLoad += string.Format(TIStr("TYNCL06OC4yOA=="), upDate); }
                if (!THelperValidate.TIsNullOrEmpty(idsHeadLocals))
                {
                    // Trims each comma-separated entry and keeps only those that parse as long, so
                    // "12, abc, 7 " becomes "12,7" before it is put into the query.
                    var safeIdsHeadLocals = string.Join(",", idsHeadLocals.Split(',').Select(s => s.Trim()).Where(s => long.TryParse(s, out _)));
                    strQueryLoad += (TIStr("TYNCL031LTg4OA==") + safeIdsHeadLocals + TIStr("TYNCL26OC4"));
                }
                if (!THelperValidate.TIsNullOrEmpty(idsHeadPaginations))
                {
                    // The parameter is Base64 text holding a serialized CommandList whose id list
                    // supplies the ids.
                    if (THelperBase64.TBase64DecodeOrDefault(idsHeadPaginations).TDeserializeObjectOrDefault<CommandList>().id.Count > 0)                       
                    {
                        var values = THelperBase64.TBase64DecodeOrDefault(idsHeadPaginations).TDeserializeObjectOrDefault<CommandList>().id.Any(a => true);
                        if (values)
                        {
                            var arrIds = THelperBase64.TBase64DecodeOrDefault(idsHeadPaginations).TDeserializeObjectOrDefault<CommandList>().id.Select(s => s.ToString()).ToArray();
                            if (arrIds.Length > 0)
                            {
                                // The ids are joined with the middle separator string and placed
                                // between the two outer fragments.
                                strQueryLoad += string.Concat(TIStr("TYNCL053MTAwMA=="), string.Join(TIStr("TYNCL1ZA=="), arrIds), TIStr("TYNCL17OCk7"));
                            }
                        }
                    }
                }
                
                // The detail and main select fragments go last, after every filter, so the single
                // batch returns several result tables that are read below by key.
                strQueryLoad += string.Concat(CommandQuery.GetCommandDigital_Det, CommandQuery.GetCommandDigital);
                var rs = execSelectStoreProcedure(BD, strQueryLoad, true, true);
                if (ConnectionStatus())
                {
                    if (THelperValidate.TIsNullOrEmptyTable(rs.Tables[TIStr("TYNCL0Y0VhYmxlMA==")]))
                    {
                        if(upDate == dateBase)
                        {
                            _oResp.NotFound_EN(TIStr("TYNCL0M29tbWFuZA_KKK"));
                        }
                        else
                        {
                            _oResp.NotFound_EN(TIStr("TYNCL0M29tbWFuZA_KKK2"));
                        }
                    }
                    else
                    {
                        // Each table is turned into a typed list, and each nested step needs the
                        // table it checks to have rows before the next list is built.
                        var listHead = THelperConvert.TDataTableToListOrDefault<CommandPrinter>(rs.Tables[TIStr("TYNCL0Y0VhYmxlMw==")]);
                        if (!THelperValidate.TIsNullOrEmptyTable(rs.Tables[TIStr("TYNCL0Y0VhYmxlNA==")]))
                        {
                            var listDetHist = THelperConvert.TDataTableToListOrDefault<GetDigitalCommandDetHist>(rs.Tables[TIStr("TYNCL0Y0VhYmxlNQ==")]);
                            if (!THelperValidate.TIsNullOrEmptyTable(rs.Tables[TIStr("TYNCL0Y0VhYmxlNg==")]))
                            {
                                var listHist = THelperConvert.TDataTableToListOrDefault<GetDigitalCommandHist>(rs.Tables[TIStr("TYNCL0Y0VhYmxlNw==")]);
                                if (listHist.Count > 0)
                                {
                                    if (listDetHist.Count > 0)
                                    {
                                        try
                                        {
                                            // Each distinct command number is paired with each
                                            // history head; for every pair, the first head row
                                            // matching both the command and the head id gets that
                                            // history row and its matching detail rows.
                                            listIdTemporal = listHead.Select(s => s.command).Distinct().ToList();
                                            CommandPrinter dataDigital;
                                            if (listIdTemporal.Count > 0)
                                            {
                                                foreach (var idCom in listIdTemporal)
                                                {
                                                    foreach (var head in listHist)
                                                    {
                                                        dataDigital = listHead.Where(w => w.command == idCom && w.idHead == head.id).FirstOrDefault();
                                                        if (!THelperValidate.TIsNull(dataDigital))
                                                        {
                                                            dataDigital.detailInfo = head;
                                                            dataDigital.detail = listDetHist.Where(w => w.idHead == head.id && w.command == dataDigital.command).ToList();
                                                            // A command is 5 if any of its detail rows is 5,
                                                            // otherwise 3: details {3, 5} give 5, {3, 3} give 3,
                                                            // and no details also give 3.
                                                            dataDigital.status = dataDigital.detail.Any(a => a.status == 5) ? (short)5 : (short)3;
                                                            listTemporalPrinters.Add(dataDigital);
                                                        }
                                                    }

                                                }

                                                // With status 5, only items whose derived status is
                                                // 5 are kept; status 7 skips this filter.
                                                if (status != 7)
                                                {
                                                    listTemporalPrinters = listTemporalPrinters.Where(w => w.status == status).ToList();
                                                }
                                                _oResp.Data = listTemporalPrinters;
                                            }
                                            else
                                            {
                                                _oResp.NotFound_EN(TIStr("TYNCL0M29tbWFuZA=="));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Errors while joining the lists are reported with the
                                            // exception message added to the response text, unlike
                                            // the outer catch, which puts fixed text in the
                                            // response and sends the message only to the trace.
                                            _oResp.InternalServerError_EN(TIStr("TYNCL0FbSW50ZXJuYWxFcnJvcl0gPT4gQ2F0Y2guIA==") + ex.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    _oResp.InternalServerError_EN(cErrorNotCreateCon);
                }


            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(TIStr("FbSW50ZXJuYWxTZXJ2ZXJFcnJvcl0gPT4gQ2F0Y2guIA=="));
                OnTraza(TIStr("TYNCL05FcnJvcg==") + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so every call ends with the same trace entry.
                OnTraza(TIStr("TYNCL05SZXN1bHQ="));
            }
            return _oResp;
        }

        /// <summary>
        /// The update runs only if the body is present and idHead is not 0; either failure sets an
        /// error, which makes the IsOK check below skip the database work.
        /// </summary>
        public TInfo_Anonymous_DTO PutStatusCommand(PutCommandDetailHist obj)
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(TIStr("TYNCL0RChlamVjdXRhbmRvIE1ldG9kbyBQb3N0IERpZ2l0YWwgQ29tbWFuZC4="));
            try
            {
                if (THelperValidate.TIsNull(obj))
                {
                    _oResp.InternalServerError_EN(TIStr("[InternalError] => Body has to be sent"));
                }
                else if (obj.idHead == 0)
                {
                    _oResp.InternalServerError_EN(TIStr("TYNCL0ludmFsaWQgSWQgSGlzdG9yaWNl"));
                }
                if (_oResp.IsOK)
                {
                    try
                    {
                        // PutHead holds placeholder tokens that are replaced with the command id
                        // and head id as text.
                        string strQueryLoad = CommandQuery.PutHead.Replace(TIStr("TYNCL0NJRENPTU1BTkRfVEVTVA=="), obj.idCommand.ToString());
                        strQueryLoad = strQueryLoad.Replace(TIStr("TYNCL0lEX1RFU1Q"), obj.idHead.ToString());
                        string strQueryDet = string.Empty;
                        foreach (var item in obj.listId)
                        {
                            // The detail template is copied again for each id in listId, so each
                            // id adds its own statement; an empty listId adds none and leaves only
                            // the head update and the verification.
                            strQueryDet = CommandQuery.PutCommandHist_Det.Replace(TIStr("TYNCL0lEX1RFU1QxMjM="), item.ToString());
                            strQueryLoad += strQueryDet;
                        }
                        // The verification statement comes last so it runs after all head and
                        // detail updates in the same batch, and its scalar becomes the result.
                        strQueryLoad += CommandQuery.VerificateCommandHist;
                        var rs = execInsUpdDltStoreProcedure(BD, strQueryLoad, true);
                        if (ConnectionStatus())
                        {
                            // A scalar of 1 gives result true and any other number gives false; a
                            // value Convert.ToInt16 cannot convert throws and is handled by the
                            // inner catch.
                            _oResp.Data = new { result = (Convert.ToInt16(rs) == 1 ? true : false) };
                        }
                        else {
                            _oResp.InternalServerError_EN(cErrorNotCreateCon);
                        }
                    }
                    catch (Exception)
                    {
                        _oResp.InternalServerError_EN(TIStr("TYNCL0luc2VydCBNYWluIEVycm9yIFVwZGF0ZQ=="));
                    }
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(TIStr("TYNCL0luc2VydCBFcnJvciBVcGRhdGU="));
                OnTraza(TIStr("TYNCL05FcnJvcg==") + ex.Message);
            }
            finally
            {
                OnTraza(TIStr("TYNCL05SZXN1bHQ="));
            }
            return _oResp;
        }

        // Execution helpers of the digital command screens over the base class: ConnectionStatus
        // tells whether the last batch ran.
        private const string cErrorNotCreateCon = "No se pudo conectar con la base de datos";

        /// <summary>
        /// Forwards to the base class reader; the two flags are passed through unchanged.
        /// </summary>
        private DataSet execSelectStoreProcedure(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla) => Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);

        /// <summary>
        /// Forwards to the base scalar call and returns the first value of the batch result as an
        /// object.
        /// </summary>
        private object execInsUpdDltStoreProcedure(string sCnx, string sSql, bool bIsUsarPlantilla) => Get_Scalar_SqlServer(sCnx, sSql, bIsUsarPlantilla);

        private bool ConnectionStatus() => IsOK;
    }
}
