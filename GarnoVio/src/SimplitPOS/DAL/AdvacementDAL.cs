/*
 * Data access for customer advances (anticipos) against SQL Server through the TBaseProyectDAL
 * base class. Every public operation builds its SQL by copying a query template from
 * AdvacementQuery and replacing @-placeholders with request values as text. It then runs the SQL
 * with the base helpers and reads the base IsOK flag right after each call to pick the response.
 * Each operation runs inside a Task that is started before it is returned. Exceptions are caught
 * inside the task, so the task completes normally and any failure comes back as an error status in
 * the TInfo_Anonymous_DTO.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    public class AdvacementDAL : TBaseProyectDAL
    {
        private DataSet _ds;
        /// <summary>
        /// Trace file name for ImpTraza. It is fixed once at construction with the day as yyyyMMdd,
        /// so an instance alive past midnight keeps writing to the name of the day it was created.
        /// </summary>
        private string _sTrazaFile;

        public AdvacementDAL()
            : base()
        {
            _sTrazaFile = "TrazabilidadAdvacementLicenseDAL" + DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Same as the default constructor, but forwards sKey to the base, which is where Key comes
        /// from.
        /// </summary>
        public AdvacementDAL(string sKey)
            : base(sKey)
        {
            _sTrazaFile = "TrazabilidadAdvacementLicenseDAL" + DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Doubles each apostrophe so a value placed inside quotes in the SQL text stays one
        /// literal, e.g. O'Neil becomes O''Neil. Null is returned unchanged, and String.Replace
        /// with a null replacement removes the placeholder entirely.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Reads the ADVAC result for the current branch office. On success the ADVAC table goes
        /// through THelper.TValidateTable and is added to a fresh DataSet, which becomes oRet.Data.
        /// When IsOK is false, oRet is returned as constructed.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Advacement()
        {
            Task<TInfo_Anonymous_DTO> dataTask = new Task<TInfo_Anonymous_DTO>(() => {
                TInfo_Anonymous_DTO oRet = new TInfo_Anonymous_DTO();
                TClassGeneric_DTO<TInfoEstatus_DTO, DataSet> oEntReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, DataSet>();

                OnTraza("TipoLog:TRANSACCION ");

                try
                {
                    string sSql;

                    sSql = AdvacementQuery.GetAdvac;
                    sSql = sSql.Replace("@nBOffice", TFuncSP.GetBoffice(Key));

                    // The base records success in IsOK instead of throwing, so the flag must be
                    // checked before touching ds.
                    DataSet ds = base.Get_DataSet_SqlServer(BD, sSql);

                    if (base.IsOK)
                    {
                        // The table is looked up by the name "ADVAC", so the query template has to
                        // produce a table with that name in the DataSet.
                        oEntReturn.Data.Tables.Add(THelper.TValidateTable(ds.Tables["ADVAC"], "ADVAC"));

                        oRet.Data = oEntReturn.Data;
                    }
                }
                catch (Exception ex) { oRet.InternalServerError_EN("Falla al consultar informacion en Tbl de anulacion de facturas"); OnTraza("error "+ex.Message); }
                finally { OnTraza("finally"); }

                return oRet;
            });

            // The task is created cold, so without Start the caller would await a task that never
            // runs.
            dataTask.Start();
            return dataTask;
        }

        /// <summary>
        /// Registers an advance and its payment detail lines as one SQL batch run by
        /// Tran_Exec_SqlServer. The fs flag only matters when saleId is set: fs false adds an
        /// UpdateIpavta statement in front of the batch, and fs true skips it.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostAdvacement(PostAdvac oBody,string lang, bool fs=false)
        {

            // Runs on the caller's thread before the task starts, so the receipt is logged even if
            // the task later fails.
            THelperLog.LogWrite("Advacement", "Body recibido", false, false, "", "Request");

            var dataTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRet = new TInfo_Anonymous_DTO();
                TClassGeneric_DTO<TInfoEstatus_DTO, DataSet> oEntReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, DataSet>();

                OnTraza("TipoLog:TRANSACCION ");

                try
                {
                    string sSql;

                    sSql = AdvacementQuery.PostAdvancement;

                    sSql = sSql.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                    // Text values go through SqlText. Numeric values are inserted unquoted, as
                    // produced by ToString.
                    sSql = sSql.Replace("@ClientId", SqlText(oBody.clientId));
                    sSql = sSql.Replace("@stationId", SqlText(oBody.stationId));
                    sSql = sSql.Replace("@userId", SqlText(oBody.userId));
                    sSql = sSql.Replace("@OperId", SqlText(oBody.operId));
                    sSql = sSql.Replace("@cPagador", SqlText(oBody.seller));
                    // ToString follows the current culture, so a comma decimal separator is turned
                    // into a dot for SQL, e.g. 12,50 becomes 12.50. The default decimal format
                    // adds no group separators, so that comma can only be the decimal mark.
                    sSql = sSql.Replace("@amount", oBody.amount.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@netAmount", oBody.netAmount.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelE", oBody.cancelE.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelC", oBody.cancelC.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelT", oBody.cancelT.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelG", oBody.cancelG.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelP", oBody.cancelP.ToString().Replace(",", "."));
                    sSql = sSql.Replace("@cancelD", oBody.cancelD.ToString().Replace(",", "."));

                    // A sale id links the advance to an original document. Without one, the sale
                    // code and origin type are left blank and @AsocAmount becomes 0.
                    if (!THelperValidate.TIsNullOrEmpty(oBody.saleId))
                    {

                        // Only an exactly empty document gets a generated value, "VNT" plus the
                        // sale id, e.g. saleId 4521 gives VNT4521. A null document goes to the
                        // else branch, where SqlText returns null and the placeholder is simply
                        // removed.
                        if (oBody.document == "")
                        {
                            sSql = sSql.Replace("@documento", "VNT" + SqlText(oBody.saleId));//cDoc
                        }
                        else
                        {
                            sSql = sSql.Replace("@documento", SqlText(oBody.document));//cDoc
                        }
                        
                        sSql = sSql.Replace("@saleCod", SqlText(oBody.saleId));//cDocOrig
                        sSql = sSql.Replace("@cTipOrig", SqlText(oBody.salesType));//cTipOrig
                        sSql = sSql.Replace("@AsocAmount", oBody.asocAmount.ToString().Replace(",", "."));

                        if (!fs)
                        {
                            string nocaceq;

                            // The fixed values placed in this statement (S, DR, 0, A, N) come from
                            // the code itself, not from the request. Amount fills @amount, @NotaC
                            // and @MontoNota alike.
                            nocaceq = AdvacementQuery.UpdateIpavta;
                            nocaceq = nocaceq.Replace("@saleCod", SqlText(oBody.saleId));//cDocOrig
                            nocaceq = nocaceq.Replace("@cTipOrig", SqlText(oBody.salesType));//cTipOrig
                            nocaceq = nocaceq.Replace("@amount", oBody.amount.ToString().Replace(",", "."));
                            nocaceq = nocaceq.Replace("@NotCanc", "S");
                            nocaceq = nocaceq.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                            nocaceq = nocaceq.Replace("@DrOffice", "DR");
                            nocaceq = nocaceq.Replace("@ABNOTAS", "0");
                            nocaceq = nocaceq.Replace("@NotaC", oBody.amount.ToString().Replace(",", "."));
                            nocaceq = nocaceq.Replace("@MontoNota", oBody.amount.ToString().Replace(",", "."));
                            nocaceq = nocaceq.Replace("@CorAdap", "A");
                            nocaceq = nocaceq.Replace("@CorAdapN", "A");
                            nocaceq = nocaceq.Replace("@Estatus", "N");
                            // Placed before the advance statements, so it runs first in the same
                            // Tran_Exec_SqlServer batch.
                            sSql = nocaceq + "\n" + sSql;
                        }
                    }
                    else
                    {

                        sSql = sSql.Replace("@documento", SqlText(oBody.document));//cDoc
                        sSql = sSql.Replace("@saleCod", "");//cDocOrig
                        sSql = sSql.Replace("@cTipOrig", "");//cTipOrig
                        sSql = sSql.Replace("@AsocAmount", "0");
                    }

                    //Insert TASP
                    string sInserTasp = "";
                    string DetailQuery = "";

                    // One scalar lookup, made before the loop, decides @CodTarj for every detail
                    // line: a result of 0 gives NULL and any other value gives 1, e.g. 3 gives 1.
                    // A value above 32767 makes Convert.ToInt16 throw, and the catch turns that
                    // into the error result.
                    int codTarjeta = Convert.ToInt16(Get_Scalar_SqlServer(BD, AdvacementQuery.CodTarjExist));

                    //Recorriendo lista detallada de CXC
                    foreach (DetItPagAdv detItPag in oBody.detPayAdv)
                    {
                        // Each detail line starts from a fresh copy of the template, because the
                        // previous copy already had its placeholders replaced.
                        DetailQuery = AdvacementQuery.InsertTaspIpaCXC;

                        // Written as the bare SQL keyword NULL, with no quotes.
                        if (codTarjeta == 0) DetailQuery = DetailQuery.Replace("@CodTarj", "NULL"); else DetailQuery = DetailQuery.Replace("@CodTarj", "1");

                        DetailQuery = DetailQuery.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                        DetailQuery = DetailQuery.Replace("@ipaCPago", SqlText(detItPag.payType.ToString()));
                        DetailQuery = DetailQuery.Replace("@cModalidad", SqlText(detItPag.id.ToString()));
                        DetailQuery = DetailQuery.Replace("@amount", detItPag.amount.ToString().Replace(",", "."));
                        DetailQuery = DetailQuery.Replace("@ipaNMtnMonOri", detItPag.originalAmount.ToString().Replace(",", "."));
                        DetailQuery = DetailQuery.Replace("@cBanco", SqlText(detItPag.name));
                        DetailQuery = DetailQuery.Replace("@cNMonPaisb", detItPag.tax.ToString().Replace(",", "."));
                        DetailQuery = DetailQuery.Replace("@cMonPaisb", detItPag.retenT.ToString().Replace(",", "."));
                        DetailQuery = DetailQuery.Replace("@ipaNTCambio", detItPag.factor.ToString().Replace(",", "."));
                        DetailQuery = DetailQuery.Replace("@IdMoneda", SqlText(detItPag.idCurrency.ToString()));

                        sInserTasp += DetailQuery;
                    }

                    // Order in the batch: main statements, then the InsertTaspIpaCXCDeclare text,
                    // then one insert per detail line. An empty detPayAdv leaves only the declare
                    // text after the main statements. A null detPayAdv throws in the foreach and
                    // ends up in the catch.
                    sSql = sSql + AdvacementQuery.InsertTaspIpaCXCDeclare + sInserTasp;
                    //EndInsertTasp

                    Tran_Exec_SqlServer(BD, sSql);

                    // Logged after execution, so the full generated batch is recorded whatever the
                    // outcome.
                    THelperLog.LogWrite("Advacement", sSql, false, false, "", "Request");

                    // IsOK now reflects Tran_Exec_SqlServer, which runs after the scalar lookup,
                    // so the earlier lookup's status does not decide the message.
                    if (IsOK)
                    {
                        oRet.OK_EN(Message.RegisterSucces(lang));
                    }
                    else
                    {
                        oRet.InternalServerError<string>(Message.ErrorInCreate(lang));
                    }
                }
                catch (Exception ex) { oRet.InternalServerError_EN("Falla al registrar anticipo"); OnTraza("error " + ex.Message); }
                finally { OnTraza("finally PostAdvacement"); }

                return oRet;
            });

            dataTask.Start();
            return dataTask;
        }

        /// <summary>
        /// Two branches. With saintMode set, an advance is registered from the PostAdvancement
        /// template. Otherwise the PostAnulldvac template records the annulment against
        /// affectedDoc. In both cases, and also after an exception, the finally block runs
        /// EnableTriggerInsertCXC through the Tran_Exec_SqlServer overload without BD.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostNullAdvacement(PostNullAdvacement oBody,string lang)
        {
            var dataTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRet = new TInfo_Anonymous_DTO();
                TClassGeneric_DTO<TInfoEstatus_DTO, DataSet> oEntReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, DataSet>();

                OnTraza("TipoLog:TRANSACCION ");

                try
                {
                    string sSql;

                    if (oBody.saintMode)
                    {
                        sSql = AdvacementQuery.PostAdvancement;

                        // Placeholders not present in the template are simply left as they are, so
                        // the same replacement list can serve several templates.
                        sSql = sSql.Replace("@boTraslado", "Temp");
                        sSql = sSql.Replace("@ClientId", SqlText(oBody.clientId));
                        sSql = sSql.Replace("@operId", "");
                        sSql = sSql.Replace("@userId", SqlText(oBody.userId));
                        sSql = sSql.Replace("@StationId", SqlText(oBody.stationId));
                        sSql = sSql.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                        sSql = sSql.Replace("@OperId", SqlText(oBody.operId));
                        sSql = sSql.Replace("@cPagador", SqlText(oBody.seller));
                        sSql = sSql.Replace("@documento", SqlText(oBody.document));
                        sSql = sSql.Replace("@amount", oBody.amount.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@netAmount", oBody.amount.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@saleCod", "");
                        sSql = sSql.Replace("@cTipOrig", "");
                        sSql = sSql.Replace("@cancelE", oBody.cancelE.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelA", oBody.cancelA.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelC", oBody.cancelC.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelT", oBody.cancelT.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelG", oBody.cancelG.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelP", oBody.cancelP.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@cancelD", oBody.cancelD.ToString().Replace(",", "."));
                        // @MontoAPagarEnDivisas is filled from cancelD, the same value that fills
                        // @cancelD.
                        sSql = sSql.Replace("@ComissondeLaArepa", oBody.comisson.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@nroUnico", SqlText(oBody.nroUnico));
                        sSql = sSql.Replace("@pagosmixtos3qsvendedor", SqlText(oBody.pagtype.ToString()));
                        sSql = sSql.Replace("@MontoAPagarEnDivisas", oBody.cancelD.ToString().Replace(",", "."));

                        // The @cancel values in this branch get the comma-to-dot step. The
                        // annulment branch below inserts them with plain ToString.
                        Tran_Exec_SqlServer(BD, sSql);

                        if (IsOK)
                        {
                            oRet.OK_EN(Message.RegisterSucces(lang));
                        }
                        else
                        {
                            oRet.InternalServerError_EN(Message.ErrorInCreate(lang));
                        }

                    }
                    else
                    {
                        // registro de nota de credito interna de sistema
                        sSql = AdvacementQuery.PostAnulldvac;

                        // Placeholders are case-sensitive, so @operId gets an empty string while
                        // @OperId gets the operator id.
                        sSql = sSql.Replace("@boTraslado", "Temp");
                        sSql = sSql.Replace("@ClientId", SqlText(oBody.clientId));
                        sSql = sSql.Replace("@operId", "");
                        sSql = sSql.Replace("@userId", SqlText(oBody.userId));
                        sSql = sSql.Replace("@StationId", SqlText(oBody.stationId));
                        sSql = sSql.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                        sSql = sSql.Replace("@OperId", SqlText(oBody.operId));
                        sSql = sSql.Replace("@cPagador", SqlText(oBody.seller));
                        sSql = sSql.Replace("@documento", SqlText(oBody.document));
                        sSql = sSql.Replace("@amount", oBody.amount.ToString().Replace(",", "."));
                        sSql = sSql.Replace("@netAmount", "");
                        sSql = sSql.Replace("@saleCod", "");
                        sSql = sSql.Replace("@cTipOrig", "");
                        sSql = sSql.Replace("@cancelE", oBody.cancelE.ToString());
                        sSql = sSql.Replace("@cancelA", oBody.cancelA.ToString());
                        sSql = sSql.Replace("@cancelC", oBody.cancelC.ToString());
                        sSql = sSql.Replace("@cancelT", oBody.cancelT.ToString());
                        sSql = sSql.Replace("@cancelG", oBody.cancelG.ToString());
                        sSql = sSql.Replace("@cancelP", oBody.cancelP.ToString());
                        sSql = sSql.Replace("@cancelD", oBody.cancelD.ToString());
                        // affectedDoc is the only value this branch reads that saintMode does not
                        // use.
                        sSql = sSql.Replace("@DocAfect", SqlText(oBody.affectedDoc.ToString()));
                        Tran_Exec_SqlServer(BD, sSql);

                        if (IsOK)
                        {
                            oRet.OK_EN(Message.RegisterSucces(lang));
                        }
                        else
                        {
                            oRet.InternalServerError_EN(Message.ErrorInCreate(lang));
                        }
                    }

                }
                catch (Exception ex) { oRet.InternalServerError_EN("Falla al consultar informacion en Tbl de anulacion de facturas"); OnTraza("error " + ex.Message); }
                finally { Tran_Exec_SqlServer(AdvacementQuery.EnableTriggerInsertCXC); OnTraza("finally"); }

                return oRet;
            });

            dataTask.Start();
            return dataTask;
        }

        /// <summary>
        /// Looks up a document by numeroD for the current branch office and returns its change
        /// amount with currency data from the first row. The three results are: found with a
        /// non-empty cVuelto (data), found with an empty cVuelto (ErrorInRequest), and no rows
        /// (NotFoundInfo). A failed query also gives ErrorInRequest. lang picks the message
        /// language and defaults to ES.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDebt(string numeroD, string lang="ES")
        {
            var dataTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRet = new TInfo_Anonymous_DTO();

                OnTraza("TipoLog:CONSULTA ");

                try
                {
                    string sSql;

                    sSql = AdvacementQuery.GetDebt;
                    sSql = sSql.Replace("@Desc", SqlText(numeroD));
                    sSql = sSql.Replace("@nBOffice", TFuncSP.GetBoffice(Key));
                    DataSet ds = Get_DataSet_SqlServer(BD, sSql);

                    if (IsOK)
                    {
                        // "Table" is the default DataSet name for the first unnamed result set, so
                        // the query is expected to return exactly that first set.
                        if (ds.Tables["Table"].Rows.Count > 0)
                        {
                            // A DBNull cVuelto converts to an empty string here, so a null change
                            // amount counts as an error rather than as zero.
                            if (!THelperValidate.TIsNullOrEmpty(ds.Tables["Table"].Rows[0]["cVuelto"].ToString()))
                            {
                                // Only cVuelto is converted to decimal. The currency columns are
                                // passed as raw cell objects, and cKey echoes the requested
                                // numeroD.
                                oRet.Data = new { vuelto = Convert.ToDecimal(ds.Tables["Table"].Rows[0]["cVuelto"]), cKey = numeroD, CurrencyD= ds.Tables["Table"].Rows[0]["CurrencyD"], CurrencyDName= ds.Tables["Table"].Rows[0]["CurrencyDName"], CurrencyDSB= ds.Tables["Table"].Rows[0]["CurrencyDSB"], CurrencyL = ds.Tables["Table"].Rows[0]["CurrencyL"], CurrencyLName= ds.Tables["Table"].Rows[0]["CurrencyLName"], CurrencyLSB= ds.Tables["Table"].Rows[0]["CurrencyLSB"] };
                            }
                            else
                            {
                                oRet.InternalServerError<string>(Message.ErrorInRequest(lang));
                            }
                        }
                        else
                        {
                            oRet.InternalServerError<string>(Message.NotFoundInfo(lang));
                        }

                    }
                    else
                    {
                        oRet.InternalServerError<string>(Message.ErrorInRequest(lang));
                    }
                }
                catch (Exception ex) { oRet.InternalServerError_EN("Falla al consultar informacion en Tbl de anulacion de facturas"); OnTraza("error " + ex.Message); }
                finally { OnTraza("finally"); }

                return oRet;
            });

            dataTask.Start();
            return dataTask;
        }

        #region funciones de apoyo traza de maguinarias de cuentas 
        /// <summary>
        /// Appends a timestamp and writes the message to the per-day trace file named in the
        /// constructor. The hh format is a 12-hour clock with no AM/PM marker, so 09:15 and 21:15
        /// print the same.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            sMensaje = sMensaje + "|| Fecha: " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");

            THelperLog.LogWrite(_sTrazaFile, sMensaje, false, false, "", "Request");
        }
        #endregion

        ~AdvacementDAL()
        {
        }
    }
}
