/*
 * Brings a SQL Server database up to the schema this point-of-sale layer needs, then upgrades it
 * one version at a time. CheckDataBase runs a long chain of configuration, assembly, table and
 * procedure scripts on a started task, with most steps gated on the inherited IsOK status, and
 * then calls CreateAssemblyObjects and ExecuteUpdates. CheckDataBaseV2 does the same job
 * synchronously: it checks the server role with ValidarIsServer, prunes old logs, runs
 * InitDBDALV2.ExecListInit, and then calls ExecuteUpdates and UpdateNewFormat. ExecuteUpdates
 * reads the stored version, runs the step for that version, writes back the number the step
 * returns, and repeats until it reaches the target. The methods share the base class's status (OK,
 * IsOK, Mensaje) and connection (BD), so the order of OK(), Inicializar and script calls decides
 * what each check sees.
 */
using static System.StringComparison;
using System;
using System.Collections.Generic;

using System.Threading.Tasks;

using System.IO;
using System.ServiceModel;

using GarnoVio.Package;
using GarnoVio.Package.DAL;
using Newtonsoft.Json.Linq;
using GarnoVio.Package.SQLite;
using Newtonsoft.Json;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Query.Assembly;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Project;
using GarnoVio.Package.DTO;

using MessageSP = CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Uses members inherited from TBaseProyectDAL: Tran_Exec_SqlServer, Get_DataSet_SqlServer,
    /// Get_Scalar_SqlServer, Inicializar, OK, IsOK, Mensaje, BD and OnTraza. The methods here reset
    /// and read that inherited state in sequence on one instance, so each IsOK test reflects the
    /// calls made just before it on the same object.
    /// </summary>
    public class InitDBDAL : TBaseProyectDAL
    {
        public InitDBDAL()
        {
        }

        private static object _object_tran = new object();

        /// <summary>
        /// Returns a task that has already been started, and the caller awaits it for the status
        /// DTO. sKey selects the connection string through TFuncSP.GetCnx. bOffice and lang are
        /// passed to ExecuteUpdates, and lang also picks the language of MessageSP.DB_ErrorInAsm.
        /// The result stays as constructed unless a step records an error, so callers read success
        /// or failure from the DTO rather than from an exception.
        /// </summary>
        public Task<TInfoEstatus_DTO> CheckDataBase(string sKey, string bOffice = "00000",
            string lang = "ES")
        {
            // The lambda captures this, so while the task runs it works on the inherited status
            // and connection state of the instance that created it.
            var task = new Task<TInfoEstatus_DTO>(() =>
            {
                // Resets the inherited status before the first script, so a failure left by an
                // earlier call on this instance cannot trip the first gate.
                OK();
                var result = new TInfoEstatus_DTO();
                try
                {
                    OnTraza("CheckDataBase: Start");
                    // cnx is the connection string for every script in this method. Here it is
                    // passed directly to each call, while the other methods go through
                    // Inicializar(sKey) and BD.
                    string cnx = TFuncSP.GetCnx(sKey);
                    ConfigStationDAL configStationDAL = new ConfigStationDAL();
                    OnTraza("CheckDataBase: Connection");
                    OnTraza("CheckDataBase: Config Advance");
                    // TranConfig_Advance is the first gate. If it fails, nothing else runs, and
                    // the message held in Mensaje is copied into the result.
                    Tran_Exec_SqlServer(cnx, InitAssembler.TranConfig_Advance);
                    if (!IsOK)
                    {
                        // The log entry records only the method and step names. The detailed text
                        // goes into the result through Mensaje.
                        THelperLog.LogWrite("CheckDataBase", "TranConfig");
                        result.InternalServerError(Mensaje, TTypeError._pSp, "");
                    }
                    else
                    {
                        OnTraza("CheckDataBase: Config Security");
                        // The status of the TranConfig_Security script is not tested. The OK()
                        // that follows resets it, so only TranConfig_Enabled decides the next
                        // gate.
                        Tran_Exec_SqlServer(cnx, InitAssembler.TranConfig_Security);
                        OnTraza("CheckDataBase: Config Security End");
                        OK();
                        OnTraza("CheckDataBase: Config Enabled");
                        Tran_Exec_SqlServer(cnx, InitAssembler.TranConfig_Enabled);
                        OnTraza("CheckDataBase: Config Enabled End");
                        if (!IsOK)
                        {
                            THelperLog.LogWrite("CheckDataBase", "TranConfig");
                            result.InternalServerError(Mensaje, TTypeError._pSp, "");
                        }
                        else
                        {
                            OnTraza("CheckDataBase: Assembly Create");
                            // The script text contains the placeholder
                            // ConstantAssemblyName._nameAssemb, which is replaced with
                            // TFuncSP._sBAssemb before it is sent. The function and test scripts
                            // below get the same replacement, so all three refer to one assembly
                            // name.
                            Tran_Exec_SqlServer(cnx, InitAssembler.TranConfig_AsseblyConditionCreate.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                            OnTraza("CheckDataBase: Assembly Create End");
                            if (IsOK)
                            {
                                OnTraza("CheckDataBase: Assembly Function");
                                Tran_Exec_SqlServer(cnx, InitAssembler.TranConfig_AsseblyConditionFunction.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                                OnTraza("CheckDataBase: Assembly Function End");
                                // The report script from InitCashBox runs right after the function
                                // script. The OK() on the next line resets the status again, so
                                // the IsOK test that follows reflects that reset and not these two
                                // scripts.
                                Tran_Exec_SqlServer(cnx, InitCashBox.TranFix_Rpt);
                                OK();
                                if (IsOK)
                                {
                                    // The test script is read as a data set only for its status,
                                    // and the returned rows are discarded. A failure here yields
                                    // the DB_ErrorInAsm result and stops the chain before any
                                    // tables are created.
                                    Get_DataSet_SqlServer(cnx, InitAssembler.TranConfig_AsseblyConditionTest.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                                    if (IsOK)
                                    {
                                        // All these creation scripts are joined into a single
                                        // batch and sent in one call, in the order written. A
                                        // failure anywhere in the batch fails this gate as a
                                        // whole. The batch ends with
                                        // InitSales.Tran_Delete_SpExists, and the matching
                                        // TranCreate_SpExists runs separately further down, only
                                        // after the intermediate steps pass.
                                        string sqlQuery =
                                            InitStation.TranCreate_TaSpStation +
                                            InitStation.TranCreate_TaSpConfigurationType +
                                            InitStation.TranCreate_TaSpConfStation +
                                            InitStation.TranCreate_TaSpStationType +
                                            InitStation.TranCreate_TaspStationItemConfig +
                                            InitStation.TranCreate_TaspStationCategoryConfig +
                                            InitPermisson.TranCreate_TaSpUserLevel +
                                            InitPermisson.TranCreate_TaSpPermissonSP +
                                            InitImage.TranCreate_TaSpImageItem +
                                            InitImage.TranCreate_TaSpImageCat +
                                            InitImage.TranCreate_TaSpImagePM +
                                            InitCashBox.TranCreate_TaSpCashBox +
                                            InitCashBox.TranCreate_TaSpCashBoxDet +
                                            InitCashBox.TranCreate_TaSpCashBoxDenom +
                                            InitCashBox.TranCreate_TaSpCashBoxCons +
                                            InitCashBox.TranCreate_TaSpCashBoxAudit +
                                            InitCashBox.TranCreate_TaspCashBoxExtracts +
                                            InitCashBox.TranCreate_index_TaSpCashBoxDate +
                                            InitCashBox.TranCreate_TaSpTurnCasher +
                                            InitConfigUser.TranCreateConfigUser +
                                            InitCashBox.TranCreate_RptSpCashBoxHead +
                                            InitCashBox.TranCreate_RptSpConsolPayInst +
                                            InitCashBox.TranCreate_RptSpConsolDenominationDet +
                                            InitCashBox.TranCreate_RptSpPayInstUser +
                                            InitCashBox.TranCreate_RptSpDenominationDetUser +
                                            InitCashBox.TranCreate_RptSpConsolExtracts +
                                            InitCashBox.TranCreate_RptSpExtractsUser +
                                            InitCountry.TranCreate_TaSpCompanyDetail +
                                            InitCountry.TranCreate_TaSpCountry +
                                            InitCountry.TranCreate_TaSpCurrencyDenomination +
                                            InitAux.TranCreate_TaSpItemfac +
                                            InitAux.TranCreate_TaspFac +
                                            InitAux.TranCreate_TaSPConfigSP +
                                            InitAux.TranCreate_TaspItemFav +
                                            InitAux.TranModifyAutSRIReten +
                                            InitAux.TranModifyFillCorrel +
                                            InitSitef.TranIninitConfigSitef +
                                            InitSitef.TranInitSitef +
                                            InitSitef.TranCreateTCorrelSitef +
                                            InitSitef.TranCreateTaspSitef +
                                            Vpos.TranCreateTaspVpos +
                                            InitSales.Tran_Delete_SpExists;

                                        // When this batch fails, none of the scripts after it run,
                                        // and the result gets DB_ErrorInAsm in the requested
                                        // language.
                                        Tran_Exec_SqlServer(cnx, sqlQuery);
                                        if (IsOK)
                                        {
                                            // This table script is sent on its own rather than
                                            // inside the batch. Its status is the last gate before
                                            // the group of scripts that are not checked one by
                                            // one.
                                            Tran_Exec_SqlServer(cnx, Vpos.TranCreateTableTaspVpos);
                                            if (IsOK)
                                            {
                                                // The scripts from here through
                                                // SPV107.Alter_TaspStation_Status are not checked
                                                // one at a time; the single IsOK test after the
                                                // report validations is the only gate for all of
                                                // them. The four Tran_Delete_* procedure scripts run
                                                // before the four matching TranCreate_* scripts.
                                                // Keep that pairing and order when adding a
                                                // procedure.
                                                Tran_Exec_SqlServer(cnx, InitSales.Tran_Alter_Safact_Onumero);
                                                Tran_Exec_SqlServer(cnx, InitSales.Constraint_SAEVTA);
                                                Tran_Exec_SqlServer(cnx, InitSales.Index_Itemfac_EsServ);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_ColumnMtoTaxO);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_ColumnTIPOPVP);
                                                Tran_Exec_SqlServer(cnx, InitAux.TranDeleteDuplicateFormat);
                                                Tran_Exec_SqlServer(cnx, InitImage.InsertImageCash);
                                                Tran_Exec_SqlServer(cnx, InitAux.TranImageAdvancement);
                                                Tran_Exec_SqlServer(cnx, InitPermisson.fixTablePermissonSpBoffice);
                                                Tran_Exec_SqlServer(cnx, InitPermisson.fixTablePermissonSpPhase);
                                                Tran_Exec_SqlServer(cnx, InitPermisson.TranInserPermisonDefault);
                                                Tran_Exec_SqlServer(cnx, InitSales.Tran_Delete_spAtaPartialDevs);
                                                Tran_Exec_SqlServer(cnx, InitSales.Tran_Delete_spAta_BackOrders);
                                                Tran_Exec_SqlServer(cnx, InitSales.Tran_Delete_spAta_DescompExisten);
                                                Tran_Exec_SqlServer(cnx, InitSales.Tran_Delete_SpCompExist);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_spATACompExists);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_spAtaPartialDevs);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_spAta_BackOrders);
                                                Tran_Exec_SqlServer(cnx, InitSales.TranCreate_spAtaDescompExisten);
                                                Tran_Exec_SqlServer(cnx, InitAux.TranAlterTaspFac);
                                                Tran_Exec_SqlServer(cnx, InitAux.TranAlterTaspFacTurnId);
                                                Tran_Exec_SqlServer(cnx, SPV107.Alter_TaspStation_Status);

                                                // Report formats for _sTaAviso and _sTaBoffice are
                                                // validated through the static TValidateReportsSAINT
                                                // with updateAll false. Their results are not read.
                                                // UpdateNewFormat validates these and many more
                                                // tables again, using its own flag.
                                                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaAviso, "", false);
                                                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaBoffice, "", false);

                                                // A failure here is reported as DB_ErrorInAsm, and
                                                // neither TranCreate_SpExists nor the upgrade steps
                                                // run.
                                                if (!IsOK)
                                                {
                                                    result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                                }
                                                else
                                                {
                                                    // The batch above ended by running
                                                    // Tran_Delete_SpExists, so this step is where that
                                                    // procedure is created again. It runs only after
                                                    // every earlier gate has passed.
                                                    sqlQuery = InitSales.TranCreate_SpExists;
                                                    Tran_Exec_SqlServer(cnx, sqlQuery);
                                                    if (!IsOK)
                                                    {
                                                        result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                                    }
                                                    else
                                                    {
                                                        // CreateAssemblyObjects returns its own DTO, and a
                                                        // failure there marks this result. ExecuteUpdates is
                                                        // still called afterwards, whatever that DTO says.
                                                        if (!CreateAssemblyObjects(cnx, lang).IsOK)
                                                        {
                                                            result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                                        }
                                                        // The DTO from ExecuteUpdates is held in sBResp and
                                                        // not copied into result. Upgrade errors therefore
                                                        // show only in that object and in the trace, not in
                                                        // what CheckDataBase returns.
                                                        TInfo_Anonymous_DTO sBResp = ExecuteUpdates(sKey, bOffice, lang);
                                                    }
                                                }
                                            }
                                            else
                                                result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                        }
                                        else
                                            result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                    }
                                    else
                                        result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                                }
                            }
                            else
                                result.InternalServerError(StatusRequest.Err, MessageSP.DB_ErrorInAsm(lang), TTypeError._pSp, "");
                        }
                    }
                }
                catch (Exception exc)
                {
                    // An exception from any step ends the chain at that point, and the exception
                    // itself is stored in the result.
                    result.InternalServerError(exc, StatusRequest.Err, "");
                }
                return result;
            });
            // The task is started before it is returned. Calling Start on it again would throw
            // InvalidOperationException, so callers only await it.
            task.Start();
            return task;
        }

        /// <summary>
        /// Installs the assembly-bound objects in a fixed order: the query script first, then
        /// seventeen per-table scripts with the placeholder replaced, then the lot-history objects.
        /// It does not reset the inherited status first; CheckDataBase calls it only after IsOK has
        /// passed. Most failures return at once with StatusRequest.SaveOk, Mensaje and
        /// TTypeError._pVcs, and the caller tests IsOK on that DTO. An exception is only traced,
        /// and the returned result does not record it.
        /// </summary>
        private TInfoEstatus_DTO CreateAssemblyObjects(string cnx, string lang = "ES")
        {
            var result = new TInfoEstatus_DTO();
            try
            {
                OnTraza("Start..." + DateTime.Now.ToLongTimeString());
                // The query script is sent as is, without the assembly-name replacement. If it
                // fails, none of the per-table scripts are tried.
                Tran_Exec_SqlServer(cnx, InitAssembler.TranCreate_GarnoVio_Querys);
                OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                if (!IsOK)
                {
                    // Every failure exit in this method uses this same pair, StatusRequest.SaveOk
                    // with TTypeError._pVcs, together with the current Mensaje.
                    result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                    return result;
                }

                {
                    // Each of the following blocks runs one script with
                    // ConstantAssemblyName._nameAssemb replaced by TFuncSP._sBAssemb, and returns
                    // on failure. The order is Insta, Clie, Prod, Serv, Ofer, Oper, Tarj, Vend,
                    // Depo, TaxPrd, SataxSrv, Conv, Part, CodBar, Seri, Lot, Exis. For example, if
                    // Prod fails, Serv through Exis are never sent.
                    OnTraza("Start..." + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaInsta.TranCreate_GarnoVio_TGR_Insta.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    // Each trace after a script marks the time that script finished, so the gap
                    // between two consecutive traces is roughly the time the later script took.
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaClie.TranCreate_GarnoVio_TGR_Clie.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaProd.TranCreate_GarnoVio_TGR_Prod.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaServ.TranCreate_GarnoVio_TGR_Serv.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaOfer.TranCreate_GarnoVio_TGR_Ofer.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaOper.TranCreate_GarnoVio_TGR_Oper.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaTarj.TranCreate_GarnoVio_TGR_Tarj.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaVend.TranCreate_GarnoVio_TGR_Vend.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaDepo.TranCreate_GarnoVio_TGR_Depo.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaTaxPrd.TranCreate_GarnoVio_TGR_TaxPrd.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaTaxSrv.TranCreate_GarnoVio_TGR_SataxSrv.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaConv.TranCreate_GarnoVio_TGR_Conv.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaPart.TranCreate_GarnoVio_TGR_Part.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaCodBar.TranCreate_GarnoVio_TGR_CodBar.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaSeri.TranCreate_GarnoVio_TGR_Seri.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaLot.TranCreate_GarnoVio_TGR_Lot.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    Tran_Exec_SqlServer(cnx, SaExis.TranCreate_GarnoVio_TGR_Exis.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));
                    if (!IsOK)
                    {
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        return result;
                    }
                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                    // The lot-history steps are nested rather than using early returns. Each one
                    // runs only if the one before passed. A failure records the error in result
                    // and then falls through to the closing trace.
                    Tran_Exec_SqlServer(cnx, InitLot.Tran_GarnoVio_Historico_Lote);
                    if (IsOK)
                    {
                        Tran_Exec_SqlServer(cnx, InitLot.TranDelete_spGarnoVio_Historico_Lote);

                        if (IsOK)
                        {
                            Tran_Exec_SqlServer(cnx, InitLot.Tran_spGarnoVio_Historico_Lote);

                            if (IsOK)
                            {
                                // Of the five lot-history scripts, this is the only one that needs
                                // the assembly placeholder replaced.
                                Tran_Exec_SqlServer(cnx, InitLot.Tran_Tgr_GarnoVio_SALOTEHIST.Replace(ConstantAssemblyName._nameAssemb, TFuncSP._sBAssemb));

                                if (IsOK)
                                {
                                    // This is the last script of the method. Its status is not
                                    // tested.
                                    Tran_Exec_SqlServer(cnx, InitLot.TranCreate_Tgr_GarnoVio_SALOTEHIST);
                                }
                                else
                                    result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                            }
                            else
                                result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                        }
                        else
                            result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");
                    }
                    else
                        result.InternalServerError(StatusRequest.SaveOk, Mensaje, TTypeError._pVcs, "");

                    OnTraza("End     :" + DateTime.Now.ToLongTimeString());
                }
            }
            catch (Exception exc)
            {
                // The exception message is traced with StatusRequest.Err, and result is left as it
                // was at the moment of the throw.
                OnTraza($"{StatusRequest.Err} {exc.Message}");
            }
            finally
            {
                // Runs on every path, including the early returns, so every call leaves a closing
                // timestamp in the trace.
                OnTraza("Finally ..." + DateTime.Now.ToLongTimeString());
            }
            return result;
        }

        /// <summary>
        /// Validates report formats again, for a fixed list of tables, through
        /// TValidateReportsSAINT.TMValidateFormat. After most validations it calls
        /// ExecuteDictionaryForFormat on the same table to add the CODIGO identity column. The
        /// results of these calls are never read, so the returned DTO always leaves this method
        /// unchanged from construction. Exceptions pass on to the caller. CheckDataBaseV2 calls it
        /// with updateAll true.
        /// </summary>
        public TInfoEstatus_DTO UpdateNewFormat(string sKey, bool updateAll = false)
        {
            var result = new TInfoEstatus_DTO();

            try
            {
                OnTrazaInit();

                // _sTaAviso is validated with the callee's default arguments, so updateAll does
                // not affect this table.
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaAviso);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaBoffice, "", updateAll);
                // The identity column is added right after the same table's format is validated.
                // If the table already has a CODIGO column, SQL Server rejects the ALTER, and that
                // outcome is not read here.
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaBoffice);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTapago, "", updateAll);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaAnticipo, "", updateAll);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaBanco, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaBanco);
              
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaTbcc, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaTbcc);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaAsiento, "", updateAll);


                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaContabde, "", updateAll);


                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaEntrcheq, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaEntrcheq);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaChqmvtos, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaChqmvtos);



                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaImpu, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaImpu);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaMpago, "", updateAll);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaDoccaja, "", updateAll);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTmParamsys, "", updateAll);

                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTAVendedor, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTAVendedor);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaPart, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaPart);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaClie, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaClie);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaItem, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaItem);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaItemLoc, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaItemLoc);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaInfItem, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaInfItem);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaInfCliDet, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaInfCliDet);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sSaSerie, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sSaSerie);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaInfMat, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaInfMat);
                // _sTaAPU, _sTaDepo, _sTabConv, _sTaHtDispacth, _sTaAta, _sTAAtdv, _sTaCxcn,
                // _sTaContr and _sTaRecibos get only the identity-column step, with no format
                // validation before it.
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaAPU);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sSadPcArt, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sSadPcArt);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaDepo);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTabConv);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaHtDispacth);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaSucursal, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaSucursal);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaOferta, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaOferta);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaAta);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTAAtdv);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTATarj, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTATarj);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaContabDetA, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaContabDetA);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaCondSit, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaBcoCue);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaCondSit, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaCondSit);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaCarg, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaCARG);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaBcoCue, "", updateAll);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaBcoCue);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaPrecio, "", updateAll);
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._STASERV, "", updateAll);



                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaCxcn);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaContr);

                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaItemLoc);
                ExecuteDictionaryForFormat(sKey, TValidateReportsSAINT._sTaRecibos);

                
                // _sTaPrecio is validated a second time as the last step, after all the
                // identity-column changes above.
                TValidateReportsSAINT.TMValidateFormat(sKey, TValidateReportsSAINT._sTaPrecio, "", updateAll);

                OnTrazaInit();
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Adds an identity column CODIGO, marked NOT FOR REPLICATION, to the table sTblaName, on
        /// the connection that Inicializar(sKey) prepares. It returns OK when the inherited status
        /// is fine afterwards; otherwise it returns an error carrying Mensaje and TTypeError._pSp.
        /// Exceptions pass on to the caller.
        /// </summary>
        public TInfoEstatus_DTO ExecuteDictionaryForFormat(string sKey, string sTblaName)
        {
            var result = new TInfoEstatus_DTO();
            try
            {
                // The name goes inside brackets with each ']' doubled, so a ']' in the name stays
                // part of the identifier. For example, a]b becomes [a]]b]. A null name gives an
                // empty string through the null-conditional, which produces [].
                string sqlQueryUpdadteColumn =
$@"
Alter table [{sTblaName?.Replace("]", "]]")}] 
	Add CODIGO INT IDENTITY  NOT FOR REPLICATION  
";



                // Inicializar(sKey) runs before BD is used, so the ALTER goes to the database
                // chosen by this key.
                Inicializar(sKey);

                Tran_Exec_SqlServer(BD, sqlQueryUpdadteColumn);

                if (IsOK)
                {
                    result.OK();
                    
                }
                else
                    result.InternalServerError(Mensaje, TTypeError._pSp, "");
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Synchronous counterpart of CheckDataBase. It initialises BD from sKey, checks the server
        /// role, prunes old logs, and runs InitDBDALV2.ExecListInit on BD. Only when that list
        /// succeeds does it run ExecuteUpdates and then UpdateNewFormat(sKey, true), and the DTOs
        /// from both are discarded. A failed role check copies its code and description into the
        /// result. An exception becomes a StatusRequest.Err result with TTypeError._pNonDefined.
        /// </summary>
        public TInfoEstatus_DTO CheckDataBaseV2(string sKey, string bOffice = "00000",string lang = "ES") 
        {
            var result = new TInfoEstatus_DTO();
            try
            {
                Inicializar(sKey);
                var isBD = ValidarIsServer();

                // Log pruning runs before the role check is tested, so old files are removed even
                // when this machine is not the main server. If the log folder is missing,
                // Directory.GetFiles throws, the remaining steps are skipped, and the catch
                // reports the error.
                MaintaneLogs();

                // ErrorValue 0 is the success code from ValidarIsServer. Any other value becomes
                // the returned error, with the description from that check.
                if (isBD.ErrorValue == 0)
                {

                    // result is replaced by the DTO from ExecListInit, so that DTO's status is
                    // what this method returns, whether the later steps run or not.
                    result = InitDBDALV2.ExecListInit(BD);
                    if (result.IsOK)
                    {
                        // Upgrade steps run first, then format validation with updateAll true.
                        // Neither result changes the returned DTO.
                        TInfo_Anonymous_DTO sBResp = ExecuteUpdates(sKey, bOffice, lang);    
                        TInfoEstatus_DTO _wifi =   UpdateNewFormat(sKey,true);    
                    }
                }
                else
                {
                    result.InternalServerError(isBD.ErrorValue, isBD.Description, TTypeError._pSp, "");
                }
            }
            catch (Exception exc)
            {
                result.InternalServerError(StatusRequest.Err, exc.Message, TTypeError._pNonDefined, "");
            }
            return result;
            
        }

        /// <summary>
        /// Decides whether this installation may continue, and returns 0 with a message when it
        /// may. It reads the TConexDB_DTO list from the SQLite store at TFuncSP._sBD. If the first
        /// entry is flagged isSQLServer, the assembly init list runs and its error becomes the
        /// answer. Otherwise the first row of TASPCONFIG must have CHK_SINCR equal to 'N' or null.
        /// Each outcome goes through the local SetError, which overwrites the pair, so the last
        /// call to it decides what is returned.
        /// </summary>
        public (int ErrorValue, string Description) ValidarIsServer()
        {
            int iErrorValue = StatusRequest.Conf;
            string sMessage = "";
            try
            {
                (int, string, List<TConexDB_DTO>) sBRespConfig =
                   THelperSQLite.GetList<TConexDB_DTO>(TFuncSP._sBD, false);

                // The SQLite read's code and message become the provisional answer. A nonzero code
                // skips both checks and is returned as it is.
                SetError(sBRespConfig.Item1, sBRespConfig.Item2);

                if (sBRespConfig.Item1 == 0)
                {

                    // When THelperValidate reports the list as null or empty, neither check runs,
                    // and the zero code from the SQLite read is returned.
                    if (!THelperValidate.TIsNullOrEmpty(sBRespConfig.Item3))
                    {


                        try
                        {
                            // Only the first configured entry is consulted. A null entry makes the
                            // comparison false, so it falls through to the TASPCONFIG query.
                            if (sBRespConfig.Item3[0]?.isSQLServer == true)
                            {
                                // ExecListInitAssemblies supplies its own Error and Mensaje, which
                                // replace the provisional answer. A zero Error there lets
                                // CheckDataBaseV2 go on to the init list.
                                var sBResp = InitDBDALV2.ExecListInitAssemblies(BD);
                                SetError(sBResp.Error, sBResp.Mensaje);
                            }
                            else
                            {
                                // The query yields 1 when CHK_SINCR is 'N' or NULL, and 0
                                // otherwise. TOP 1 without ORDER BY reads whichever row SQL Server
                                // returns first, which matters only when the table holds more than
                                // one row.
                                string sql = "SELECT top 1 CASE WHEN ( [CHK_SINCR] = 'N' or [CHK_SINCR] is null )THEN 1 else 0 end FROM [dbo].[TASPCONFIG]";

                                // The scalar is converted to an integer and compared with 1. If the
                                // table has no rows the result is 0. If the value cannot be
                                // converted, an exception is raised and handled by the catch below.
                                bool _flag = Convert.ToInt32(base.Get_Scalar_SqlServer(BD, sql)) == 1;

                                // Example: when CHK_SINCR holds any value other than 'N', such as
                                // 'Y', the scalar is 0, _flag is false, and the answer becomes
                                // ConnectionServerBD with its message. With 'N' or NULL the scalar
                                // is 1, and the zero from the SQLite read is kept.
                                if (!_flag)
                                    SetError(StatusRequest.ConnectionServerBD, "NO esta configurado como servidor Principal en [TaSpConfig]");
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failure in either check, such as a missing TASPCONFIG table or a
                            // failed connection, becomes StatusRequest.Err with the exception
                            // message.
                            SetError(StatusRequest.Err, exc.Message);
                        }


                    }

                }
            }
            catch (Exception exc)
            {
                SetError(StatusRequest.Err, exc.Message);
            }
            // The tuple returns the two locals that SetError writes through its closure. A local
            // function may be declared after the return statement and still be called anywhere in
            // the method.
            return (iErrorValue, sMessage);

            // This local function is the only place the pair is assigned after initialisation.
            // Every outcome above goes through it, so the most recent call wins.
            void SetError(int _iErrorValue, string _sMessage)
            {
                iErrorValue = _iErrorValue;
                sMessage = _sMessage;
            }
        }
        
        /// <summary>
        /// Walks the database forward one version per pass. On each pass it reads the stored
        /// version through VersionDAL, runs the step for that version, writes back the number the
        /// step returns with InitVersion, and reads again. It repeats while the stored version is
        /// below TUpdateConstant.VERSION_LAST_FILE_DB. The returned DTO carries an error only when
        /// an exception reaches this method. Failures that a step catches itself appear only in the
        /// trace.
        /// </summary>
        public TInfo_Anonymous_DTO ExecuteUpdates(string sKey, string bOffice = "00000",string lang = "ES")
        {
            OnTrazaInit();
            // _lastFileV is the target. The loop ends once the version read back from the database
            // reaches or passes it.
            int _lastFileV = TUpdateConstant.VERSION_LAST_FILE_DB;
            long _lastVersion = 0;

            var _vdal = new VersionDAL(sKey);
            TInfo_Anonymous_DTO error = new TInfo_Anonymous_DTO();
            OnTraza("TTraza.Json:Consultando Activarcion de la maquina");

            try            
            {
                (long, string) _confActvation = _vdal.GetVersionDataBase();
                long _currentVersion = _confActvation.Item1;

                while (_currentVersion < _lastFileV)
                {
                    // A stored version of 0 skips the switch and jumps straight to the target, so
                    // a fresh database is stamped with the last file version without running any
                    // step. Example: stored 0 gives one pass that writes _lastFileV, and the loop
                    // ends.
                    if (_currentVersion != 0)
                        switch (_currentVersion)
                        {
                            case 0:
                                _lastVersion = ExecuteUpdates106(sKey);
                                break;

                            case 1:
                                _lastVersion = ExecuteUpdates107(sKey, bOffice);
                                break;

                            case 2:
                                _lastVersion = ExecuteUpdates108(sKey);
                                break;

                            case 3:
                                // Arms that assign the next number directly only advance the
                                // stored version. No script runs for these versions.
                                _lastVersion = 4;
                                break;

                            case 4:
                                _lastVersion = 5;
                                break;

                            case 5:
                                _lastVersion = ExecuteUpdates111(sKey);
                                break;

                            case 6:
                                _lastVersion = ExecuteUpdates112(sKey);
                                break;

                            case 7:
                                _lastVersion = 8;
                                break;

                            case 8:
                                _lastVersion = 9;
                                break;

                            case 9:
                                _lastVersion = 10;
                                break;

                            case 10:
                                _lastVersion = ExecuteUpdates117(sKey);
                                break;

                            case 11:
                                _lastVersion = 12;
                                break;

                            case 12:
                                _lastVersion = ExecuteUpdates119(sKey);
                                break;

                            case 13:
                                _lastVersion = ExecuteUpdates120(sKey);
                                break;
                            case 14:
                                _lastVersion = 15;
                                break;

                            case 15:
                                _lastVersion = ExecuteUpdates122(sKey);
                                break;

                            case 16:
                                _lastVersion = ExecuteUpdates123(sKey);
                                break;

                            case 17:
                                _lastVersion = 18;
                                break;
                            case 18:
                                _lastVersion = 19;
                                break;
                            case 19:
                                _lastVersion = 20;
                                break;
                            case 20:
                                _lastVersion = 21;
                                break;
                            case 21:
                                _lastVersion = 22;
                                break;
                            case 22:
                                _lastVersion = 23;
                                break;
                            case 23:
                                _lastVersion = 24;
                                break;
                            case 24:
                                _lastVersion = 25;
                                break;
                            case 25:
                                _lastVersion = 26;
                                break;
                            case 26:
                            // Versions 26, 27 and 28 share this arm, and each goes straight to 29.
                            case 27:
                            case 28:
                                _lastVersion = 29;
                                break;

                            case 29:
                                _lastVersion = ExecuteUpdates136(sKey);
                                break;

                            case 30:
                                // Version 30 runs Migrates, and the value written back is
                                // TUpdateConstant.VERSION_130.
                                _lastVersion = Migrates(sKey);
                                break;
                            case 31:
                                _lastVersion = 32;
                                break;

                            case 32:
                                _lastVersion = ExecuteUpdates138(sKey);
                                break;

                            case 33:
                                _lastVersion = ExecuteUpdates139(sKey);
                                break;

                            case 34:
                                _lastVersion = 35;
                                break;

                            case 35:
                                _lastVersion = ExecuteUpdates141(sKey);
                                break;

                            case 36:
                                _lastVersion = 37;
                                break;
                            case 37:
                                _lastVersion = 38;
                                break;
                            case 38:
                                _lastVersion = 39;
                                break;
                            case 39:
                                _lastVersion = ExecuteUpdates145(sKey);
                                break;
                            case 40:
                                _lastVersion = ExecuteUpdates146(sKey);
                                break;
                            case 41:
                                _lastVersion = ExecuteUpdates147(sKey);
                                break;

                            case 42:
                                // Version 42 is the highest arm. A stored version with no matching
                                // arm leaves _lastVersion as the previous pass set it, or 0 on the
                                // first pass, and that value is written back. If a step returns a
                                // value not above its own case, the same arm runs again on the
                                // next pass.
                                _lastVersion = ExecuteUpdates148To149(sKey);
                                break;
                        }
                    else
                        _lastVersion = _lastFileV;

                    // Each pass saves the step's version before reading it back. If a run is
                    // interrupted, the next call resumes from the last version saved.
                    _vdal.InitVersion(_lastVersion);

                    (long, string) _versionAsync = _vdal.GetVersionDataBase();
                    // The next pass dispatches on the value just read back, not on _lastVersion.
                    // The database record is therefore what drives the walk.
                    _currentVersion = _versionAsync.Item1;
                }
            }
            catch (Exception exc)
            {
                // An exception ends the whole walk. Versions already written by InitVersion stay
                // in place, and the DTO gets the localized error message while the trace keeps the
                // exception text.
                error.InternalServerError_EN(MessageSP.ErrorMessage(lang));
                OnTraza(TMessageTempra.SuccessfulOperation + exc.Message);
            }
            finally
            {
                OnTraza("TTraza.Json:Actualizar de la Base de Datos FINALLY");
            }

            OnTrazaInit();
            return error;
        }

        /// <summary>
        /// Converts station status through the license query. The script has "CalvoTia"
        /// replaced with the configured assembly name before it runs.
        /// </summary>
        public long ExecuteUpdates106(string sKey)
        {
            // The version constant is returned whether or not Inicializar and the script succeed.
            // Exceptions are rethrown to ExecuteUpdates, which then stops the walk.
            var result = TUpdateConstant.VERSION_106;

            try
            {
                Inicializar(sKey);
                // The script is sent only when Inicializar left the inherited status as OK.
                // Otherwise the step returns its version without doing anything.
                if (IsOK)
                {
                    string sqlQueryAdd = GarnoVio.SimplitPOS.Query.LicenseV2Query.MigrateStationsStatus;

                    sqlQueryAdd = sqlQueryAdd.Replace("CalvoTia", TFuncSP._sBAssemb);
                    var _sBRes = Tran_Exec_SqlServer(BD, sqlQueryAdd);
                }

            }
            catch (Exception)
            {

                throw;
            }

            return result;
        }

        /// <summary>
        /// Calls SPV108.ClearLicenseSqlite. An exception is only traced, and VERSION_107 is still
        /// returned, so the walk moves on.
        /// </summary>
        public long ExecuteUpdates107(string sKey, string bOffice)
        {
            var result = TUpdateConstant.VERSION_107;
            try
            {
                SPV108 sPV108 = new SPV108();
                sPV108.ClearLicenseSqlite();
            }
            catch (Exception)
            {
                OnTraza("TTraza.Json:ExecuteUpdates107 error en ejecucion");
            }


            return result;
        }

        /// <summary>
        /// Runs no database work. It returns VERSION_108 only so that the stored version advances.
        /// </summary>
        public long ExecuteUpdates108(string sKey)
        {
            var result = TUpdateConstant.VERSION_108;

            return result;
        }

        /// <summary>
        /// Runs InitCountry.UpdateDenomVzla on the connection from Inicializar. The script's status
        /// is not tested and exceptions are only traced, so VERSION_111 is returned either way.
        /// </summary>
        public long ExecuteUpdates111(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_111;
            try
            {
                Inicializar(sKey);
                
                var _wifi = Tran_Exec_SqlServer(BD, InitCountry.UpdateDenomVzla);
            }
            catch (Exception exc)
            {
                OnTraza("TTraza.Json:ExecuteUpdates111 failed");
            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs InitCountry.AddSpain. As in the other steps, a failure is only traced, and
        /// VERSION_112 is returned.
        /// </summary>
        public long ExecuteUpdates112(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_112;
            try
            {
                Inicializar(sKey);

                Tran_Exec_SqlServer(BD, InitCountry.AddSpain);

            }
            catch (Exception exc)
            {
                OnTraza("TTraza.Json:ExecuteUpdates112 failed");
               
            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs InitSales.Deletespv117 before TranCreate_spPutGarnoVioCorrelativo, and
        /// InitCountry.CleanDenom before TranCreate_TaSpCurrencyDenomination. It then runs
        /// UpdateDenomVzla and AddSpain again, the same scripts as versions 111 and 112. An
        /// exception skips the remaining scripts, and VERSION_117 is still returned.
        /// </summary>
        public long ExecuteUpdates117(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_117;
            try
            {
                Inicializar(sKey);

                base.Tran_Exec_SqlServer(BD, InitSales.Deletespv117);

                base.Tran_Exec_SqlServer(BD, InitSales.TranCreate_spPutGarnoVioCorrelativo);

                base.Tran_Exec_SqlServer(BD, InitCountry.CleanDenom);

                base.Tran_Exec_SqlServer(BD, InitCountry.TranCreate_TaSpCurrencyDenomination);

                base.Tran_Exec_SqlServer(BD, InitCountry.UpdateDenomVzla);

                base.Tran_Exec_SqlServer(BD, InitCountry.AddSpain);

            }
            catch (Exception exc)
            {
                OnTraza("ExecuteUpdates117 failed");


            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs three migrations through other DAL objects, all keyed by sKey, and then runs
        /// DeleteSpPutCorrel followed by the correlativo create script on BD. This step does not
        /// call Inicializar, so those two scripts use whatever BD an earlier call on this instance
        /// prepared. An exception skips the remaining work, and VERSION_119 is returned in any
        /// case.
        /// </summary>
        public long ExecuteUpdates119(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_119;
            ConfigStationDAL configStationDAL=new ConfigStationDAL();
            CashBoxDAL cashBoxDAL = new CashBoxDAL();
            MultiCurrencyDAL multiCurrencyDAL = new MultiCurrencyDAL(sKey);
            try
            {
                var _wifi = configStationDAL.MigrateStationV2(sKey);

                cashBoxDAL.MigrateCashBox(sKey);

                multiCurrencyDAL.MigrateIpaVta();


                base.Tran_Exec_SqlServer(BD, InitSales.DeleteSpPutCorrel);
                base.Tran_Exec_SqlServer(BD, InitSales.TranCreate_spPutGarnoVioCorrelativo);

            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates119 failed");
               
            }
            finally
            {
                // configStationDAL is disposed on both the normal path and the exception path.
                configStationDAL.Dispose();
                configStationDAL = null;

            }

            return _LastVercion;
        }

        /// <summary>
        /// Runs Advacement.Delete_AdvacementSp and then Advacement.AdvacementSp, in that order.
        /// Failures are only traced.
        /// </summary>
        public long ExecuteUpdates120(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_120;

            try
            {
                Inicializar(sKey);
                var r1 = base.Tran_Exec_SqlServer(BD, Advacement.Delete_AdvacementSp);

                base.Tran_Exec_SqlServer(BD, Advacement.AdvacementSp);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates120 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs the same Delete_AdvacementSp and AdvacementSp pair as ExecuteUpdates120, this time
        /// for stored version 15, and returns VERSION_122.
        /// </summary>
        public long ExecuteUpdates122(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_122;

            try
            {
                Inicializar(sKey);
                var r1 = base.Tran_Exec_SqlServer(BD, Advacement.Delete_AdvacementSp);

                base.Tran_Exec_SqlServer(BD, Advacement.AdvacementSp);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates120 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs InitCountry.Update100InUsd once and returns VERSION_123 whatever the outcome.
        /// </summary>
        public long ExecuteUpdates123(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_123;

            try
            {
                Inicializar(sKey);

                var r1 = base.Tran_Exec_SqlServer(BD, InitCountry.Update100InUsd);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates123 failed");

            }


            return _LastVercion;
        }


        /// <summary>
        /// Runs InitSales.Alter_TaspItemFacDecimalQty and returns VERSION_136 whatever the outcome.
        /// </summary>
        public long ExecuteUpdates136(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_136;

            try
            {
                Inicializar(sKey);

                var r1 = base.Tran_Exec_SqlServer(BD, InitSales.Alter_TaspItemFacDecimalQty);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates136 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs seven InitSales scripts in order: CreateCodSucuTaspFac, NormalizeDataSpSale, then
        /// AddFactorQuery_1 through AddFactorQuery_5. Their return values are stored but never
        /// inspected, so only an exception cuts the sequence short. VERSION_138 is returned either
        /// way.
        /// </summary>
        public long ExecuteUpdates138(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_138;

            try
            {
                Inicializar(sKey);

                int _el = base.Tran_Exec_SqlServer(BD, Query.InitSales.CreateCodSucuTaspFac);


                var r1 = base.Tran_Exec_SqlServer(BD, Query.InitSales.NormalizeDataSpSale);

                var r2 = base.Tran_Exec_SqlServer(BD, Query.InitSales.AddFactorQuery_1);

                var r3 = base.Tran_Exec_SqlServer(BD, Query.InitSales.AddFactorQuery_2);

                var r4 = base.Tran_Exec_SqlServer(BD, Query.InitSales.AddFactorQuery_3);

                var r5 = base.Tran_Exec_SqlServer(BD, Query.InitSales.AddFactorQuery_4);

                var r6 = base.Tran_Exec_SqlServer(BD, Query.InitSales.AddFactorQuery_5);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates138 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs InitSales.QueryDuplicateTaspFac and returns VERSION_139 whatever the outcome.
        /// </summary>
        public long ExecuteUpdates139(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_139;

            try
            {
                Inicializar(sKey);

                var r1 = base.Tran_Exec_SqlServer(BD, Query.InitSales.QueryDuplicateTaspFac);


            }
            catch (Exception exc)
            {

                OnTraza("ExecuteUpdates138 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Runs Tran_Delete_SpExists before TranCreate_SpExists, the same pair CheckDataBase uses.
        /// It then runs the two lot homologation scripts and the GarnoVio_SAPROD_LOG script from
        /// GarnoVio.Project.Sql.Assembly. VERSION_141 is returned even if some of them fail.
        /// </summary>
        public long ExecuteUpdates141(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_141;
            try
            {
                Inicializar(sKey);


                var r1 = base.Tran_Exec_SqlServer(BD, Query.InitSales.Tran_Delete_SpExists);


                var r2 = base.Tran_Exec_SqlServer(BD, Query.InitSales.TranCreate_SpExists);


                var r3 = base.Tran_Exec_SqlServer(BD, Query.InitSales.HomologateLotsWithControl1);

                var r4 = base.Tran_Exec_SqlServer(BD, Query.InitSales.HomologateLotsWithControl2);

                var log_in_saprod = base.Tran_Exec_SqlServer(BD, GarnoVio.Project.Sql.Assembly.GarnoVio_SAPROD_LOG);


            }
            catch (Exception exc)
            {
                OnTraza("ExecuteUpdates138 failed");

            }


            return _LastVercion;
        }

        /// <summary>
        /// Delegates to ConfigStationDAL.MigrateStationDigital with sKey. No script runs on BD
        /// here, so Inicializar is not called. VERSION_145 is returned whatever the outcome.
        /// </summary>
        public long ExecuteUpdates145(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_145;
            try
            {
                ConfigStationDAL configStationDAL = new ConfigStationDAL();
                var _wifi = configStationDAL.MigrateStationDigital(sKey);
            }
            catch (Exception exc)
            {
                OnTraza("ExecuteUpdates145 failed");
            }
            return _LastVercion;
        }

        /// <summary>
        /// Runs MigrateStationToSaint, then MultiCurrency.TaspDeleteTPMSP, then
        /// InitAux.MigratePriceCurrency, in that order. An exception skips the rest, and
        /// VERSION_146 is returned regardless.
        /// </summary>
        public long ExecuteUpdates146(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_146;
            try
            {
                Inicializar(sKey);

                var _wifi = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitStationV2.MigrateStationToSaint);

                base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.MultiCurrency.TaspDeleteTPMSP);

                var migrate = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitAux.MigratePriceCurrency);

            }
            catch (Exception)
            {
                OnTraza("ExecuteUpdates146 failed");
            }

            return _LastVercion;
        }
		
		/// <summary>
		/// Installs the audit object. A failure is only traced, and this version is still
		/// returned.
		/// </summary>
		public long ExecuteUpdates147(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_147;
            try
            {
                // The error state is reset first, so IsOK below reflects only this step.
                OK();
                Inicializar(sKey);

                // The script is sent unchanged, without the assembly-name replacement that
                // CheckDataBase and CreateAssemblyObjects apply.
                string sqlQueryAdd = GarnoVio.Project.Sql.Assembly.GarnoVio_TaSpAuditoria__214;

                base.Tran_Exec_SqlServer(BD, sqlQueryAdd);

                if (!IsOK)
                {
                    OnTraza("ExecuteUpdates147 failed");
                }
				
            }
            catch (Exception exc)
            {
                OnTraza("ExecuteUpdates147 failed");
            }

            return _LastVercion;
        }

        /// <summary>
        /// Creates the restaurant, formula and command-history objects with a fixed sequence of
        /// scripts on BD, and does not call Inicializar first. Every script runs even after an
        /// earlier one fails. IsOKv collects the failures, and the method returns VERSION_148 only
        /// when every script passed; otherwise it returns VERSION_96.
        /// </summary>
        public long ExecuteUpdates148To149(string sKey)
        {
            long _LastVercion = TUpdateConstant.VERSION_148;
            // IsOKv starts from the status on entry. If an earlier call left IsOK false, the
            // method returns the fallback version even when all of its own scripts succeed.
            bool IsOKv = IsOK;

            try
            {
                // Resets the inherited status so that the first IsOK test sees the result of the
                // first script rather than leftovers from an earlier step.
                OK();

                string sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestEnvironment;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                 sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestTable;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestUser;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpTipoRestUser;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpInterfaceRestUser;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestTransaction;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestTableWaiter;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpConfigRest;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpPoliticsRest;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestTransferTable;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreate_TaSpRestTableCommand;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                // This script comes from InitRestaurant, while the similarly named table script
                // further down comes from InitFormula. Both run in this order.
                sqlquery = GarnoVio.SimplitPOS.Query.InitRestaurant.TranCreateTaSpFormulaItemHist;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpFormula;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpFormulaDetail;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpFormulaModifier;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpFormulaPrice;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpCustomDescrip;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpFormulaHistItem;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreateTable_TaSpFormulaItemHist;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpHistCostMonitoring;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitFormula.TranCreate_TaSpCustomFormula;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                // The four InitCommandHistV2 scripts close the sequence. A failure in any of them
                // also sends the method to the fallback return.
                sqlquery = GarnoVio.SimplitPOS.Query.InitCommandHistV2.TranCreateTaSpCommandHistV2;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitCommandHistV2.TranCreateTaSpCommandDetHistV2;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitCommandHistV2.TranCreateTaSpCommandDetHistPrinterV2;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }

                sqlquery = GarnoVio.SimplitPOS.Query.InitCommandHistV2.TranCreateRTPPRINTERCOMMANDV2;
                base.Tran_Exec_SqlServer(BD, sqlquery);

                if (!IsOK)
                {
                    IsOKv = false;
                }
            }
            catch (Exception exc)
            {
                // An exception stops the remaining scripts and forces the fallback version.
                IsOKv = false;
            }

            // Example: if only TranCreate_TaSpRestUser fails, every other script still runs and
            // VERSION_96 is returned. ExecuteUpdates writes that value, and its next pass
            // dispatches on whatever arm matches it.
            return IsOKv ? _LastVercion : TUpdateConstant.VERSION_96;
        }

        /// <summary>
        /// Runs seven InitSales scripts on BD in order. Before they run, MantainDocDevs and
        /// MantainDocDevsNotEn have InitSales.constBoffice replaced by TFuncSP.GetBoffice(sKey), so
        /// they act on this key's branch office. The results are not inspected. An exception skips
        /// the remaining scripts and is traced, and VERSION_130 is returned either way.
        /// </summary>
        public long Migrates(string sKey)
        {
            var result = TUpdateConstant.VERSION_130;

            try
            {
                Inicializar(sKey);
                var _w  = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.DeleteSaipavtaTacash);
                var _w2 = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.DeleteSaipavtaTacash2);
                base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.CleanDuplicatesDocs);
                base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.UpdateTaspCashboxDet);

                var _w3 = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.MigrateDocs);

                // GetBoffice is called separately for each of the two scripts, so both receive the
                // value for the same sKey.
                var _w4 = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.MantainDocDevs.Replace(GarnoVio.SimplitPOS.Query.InitSales.constBoffice, TFuncSP.GetBoffice(sKey)));
                var _wfix = base.Tran_Exec_SqlServer(BD, GarnoVio.SimplitPOS.Query.InitSales.MantainDocDevsNotEn.Replace(GarnoVio.SimplitPOS.Query.InitSales.constBoffice, TFuncSP.GetBoffice(sKey)));

            }
            catch (Exception exc)
            {
             
                OnTraza("Fallo result = TUpdateConstant.VERSION_130;");
            }


            return result;
        }


        /// <summary>
        /// Deletes each file directly inside TFuncSP._sGarnoVioLog whose last access time is more
        /// than 180 days before the current local time. Directory.GetFiles with only a path does
        /// not search subfolders. A missing folder, or a file that cannot be deleted, raises an
        /// exception to the caller.
        /// </summary>
        public void MaintaneLogs()
        {
            string[] filePaths = Directory.GetFiles(TFuncSP._sGarnoVioLog);

            foreach (string _file in filePaths)
            {
                var fileInfo = new FileInfo(_file);

                // Example: a file last accessed 200 days ago is removed, while one accessed 100
                // days ago is kept. The cutoff is computed again for each file from DateTime.Now.
                if (fileInfo.LastAccessTime < DateTime.Now.AddDays(-180))
                {
                    fileInfo.Delete();
                }
            }
        }

        private static void OnTrazaInit(string sStep = "", string sSource = "InitDBDALV2_ExecListOfQUery")
        {
        }

        ~InitDBDAL()
        {
        }

    }

}
