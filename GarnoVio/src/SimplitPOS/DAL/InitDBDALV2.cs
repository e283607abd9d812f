/*
 * Builds ordered lists of SQL scripts that set up and upgrade the database, then runs them one at
 * a time. List_QueryInitAssemblies queues the assembly scripts, choosing a version string from the
 * ProductVersion of a DLL on disk, and then adds the scripts that TAdd_Field_GarnoVio_FechaAct
 * returns for a fixed set of table names. List_QueryInit queues the much longer set of schema and
 * data scripts, part of it joined into one batch. ExecListInitAssemblies and ExecListInit pass
 * each list to ExecListOfQUery, which runs the scripts in list order against sBD, logs each id
 * first, and stops at the first failure, recording that script's id in the returned
 * TInfoEstatus_DTO. Because execution halts on a failure, list position is execution order, and
 * any script can count on every earlier one in the same list having succeeded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Project;
using GarnoVio.Project.Sql;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Holds no fields, so calls share no state: every list is rebuilt from scratch on each call,
    /// and the assembly version is read from disk again each time.
    /// </summary>
    public static class InitDBDALV2
    {
        /// <summary>
        /// Builds the assembly list in a fixed order: 10501, then 10502 with the DLL path and
        /// mapped version, then 10503, then the 10504 group. If one entry fails during execution,
        /// none of the later ones run.
        /// </summary>
        public static List<ModelQuery> List_QueryInitAssemblies()
        {         
            // A new list per call, so each caller gets its own copy and can append to it or
            // reorder it freely.
            var listQuery = new List<ModelQuery>();

            // Queued first; nothing in this method reads this script's result, but it runs before
            // the assembly script built below.
            listQuery.Add(new ModelQuery() { id = 10501, sqlquery = GarnoVio.Project.Sql.Assembly.GarnoVio_TGR_Config } );
                                                                        
            // Plain string concatenation: no separator is inserted, so the _sBAssemb prefix must
            // already end with one for the path to name the DLL. The same path is both read for
            // its version and passed into TAss_GarnoVio below.
            string assembly = TFuncSP._sBAssemb + @"GarnoVioSIP.dll";
            // Stays empty if GetVersionInfo throws; it is only read inside the try block.
            string versionTag = "";
            // Fallback value passed to TAss_GarnoVio when the file's ProductVersion is missing,
            // empty, not one of the cases below, or cannot be read at all.
            string version = "0.0.299";
            // Any exception from reading the file, such as a missing DLL, lands in the empty catch
            // below and leaves version at its fallback, so building the list never fails here.
            try
            {
                // FileVersionInfo.GetVersionInfo throws FileNotFoundException when the file does
                // not exist. ProductVersion can come back null when the file carries no version
                // resource.
                versionTag = FileVersionInfo.GetVersionInfo(assembly).ProductVersion;
                // Guards the switch so a null or empty ProductVersion skips the lookup and keeps
                // the fallback value.
                if (!THelperValidate.TIsNullOrEmpty(versionTag))
                {
                    // Maps the DLL product version to the value passed to TAss_GarnoVio. The
                    // numbers do not run in one series: for example "130" gives "0.20.309" while
                    // "131" gives "0.1.310", so each new product version needs its own case rather
                    // than a computed value.
                    switch (versionTag)
                    {                        
                        // Keys are compared as exact strings, so a ProductVersion such as "102.0"
                        // or " 102" matches no case and leaves the fallback in place.
                        case "102": { version = "0.0.301"; break; }
                        case "103": { version = "0.1.301"; break; }
                        case "105": { version = "0.2.301"; break; }

                        case "106": { version = "0.2.302"; break; }
                        case "107": { version = "0.3.302"; break; }
                        case "108": { version = "0.4.302"; break; }

                        case "109": { version = "0.4.303"; break; }
                        case "110": { version = "0.5.303"; break; }
                        case "111": { version = "0.6.303"; break; }

                        case "112": { version = "0.6.304"; break; }
                        case "113": { version = "0.8.304"; break; }
                        case "114": { version = "0.9.304"; break; }

                        case "115": { version = "0.9.305"; break; }
                        case "116": { version = "0.10.305"; break; }
                        case "117": { version = "0.11.305"; break; }

                        case "118": { version = "0.11.306"; break; }
                        case "119": { version = "0.12.306"; break; }
                        case "120": { version = "0.13.306"; break; }
                        case "121": { version = "0.14.306"; break; }


                        case "122": { version = "0.14.307"; break; }
                        case "123": { version = "0.15.307"; break; }
                        case "124": { version = "0.16.307"; break; }

                        case "125": { version = "0.16.308"; break; }
                        case "126": { version = "0.17.308"; break; }
                        case "127": { version = "0.18.308"; break; }

                        case "128": { version = "0.18.309"; break; }
                        case "129": { version = "0.19.309"; break; }
                        case "130": { version = "0.20.309"; break; }

                        // Note the middle number restarts here: "130" maps to "0.20.309", but
                        // "131" maps to "0.1.310", so neighbouring keys cannot be used to infer a
                        // new entry.
                        case "131": { version = "0.1.310"; break; }
                        case "132": { version = "0.2.310"; break; }                     
                        case "133": { version = "0.3.310"; break; }

                        case "134": { version = "0.3.311"; break; }
                        case "135": { version = "0.5.311"; break; }
                        case "136": { version = "0.6.311"; break; }

                        case "137": { version = "0.7.311"; break; }
                        case "138": { version = "0.8.311"; break; }
                        case "139": { version = "0.9.311"; break; }

                        case "140": { version = "0.9.312"; break; }
                        case "141": { version = "0.10.312"; break; }
                        case "142": { version = "0.11.312"; break; }
                        case "143": { version = "0.12.312"; break; }                      

                        case "144": { version = "0.13.313"; break; }
                        case "145": { version = "0.14.313"; break; }
                        case "146": { version = "0.15.313"; break; }

                        case "147": { version = "0.16.314"; break; }
                        case "148": { version = "0.17.314"; break; }

                        // The last key; any ProductVersion beyond it falls through without a match
                        // and keeps the fallback.
                        case "149": { version = "0.17.316"; break; }
                    }
                }
            }
            catch
            {

            }


            // The script text is built from the DLL path and the version chosen above, so it
            // changes with whatever DLL sits on disk when the list is built. It comes after 10501
            // and before 10503 in execution order.
            listQuery.Add(new ModelQuery() { id = 10502, sqlquery = GarnoVio.Project.Sql.Assembly.TAss_GarnoVio(assembly, version) });
                                                                       


            // Runs only if 10501 and 10502 both succeeded, because ExecListOfQUery halts at the
            // first failing script.
            listQuery.Add(new ModelQuery() { id = 10503, sqlquery = GarnoVio.Project.Sql.Assembly.GarnoVio_Querys });

                                                                        

            // Each name yields its own set of scripts from TAdd_Field_GarnoVio_FechaAct; all of
            // them share id 10504, so an error report for any of these points only to the group,
            // not to one table.
            var et = GarnoVio.Project.Sql.InitTables.TAdd_Field_GarnoVio_FechaAct( 
              "SAFACT"
            , "SAFACT_DET"
            , "SAFACT_PAGOS"
            , "SACOMP"
            , "SACOMP_DET"
            , "SACOMP_PAGOS"
            , "SAHFAC"
            , "SAHFAC_DET"
            , "SAHFAC_PAGOS"
            , "SAHCOMP"
            , "SAHCOMP_DET"
            , "SAHCOMP_PAGOS"
            , "SAEVTA"
            , "itemfac"
            , "TaSpCashBoxIncomes"            
            );

            // One entry per script returned. If TAdd_Field_GarnoVio_FechaAct returns an empty
            // collection, the assembly list ends at 10503.
            foreach (string queryTmp in et)
            {
                listQuery.Add(new ModelQuery() { id = 10504, sqlquery = queryTmp } );
            }

                      
            // The caller gets the list unexecuted; nothing has touched the database at this point.
            return listQuery;
        }

        /// <summary>
        /// Use for origin user setup , later we add more setting.
        /// </summary>
        public static List<ModelQuery> List_QueryInit()
        {
            // Fresh list per call, just as in List_QueryInitAssemblies.
            var listQuery = new List<ModelQuery>();

            // The create script is queued ahead of the insert at 10506, so the insert runs only
            // after the create has succeeded.
            listQuery.Add(new ModelQuery() { id = 10505, sqlquery = InitCountry.TranCreate_TaSpCountry });
            listQuery.Add(new ModelQuery() { id = 10506, sqlquery = InitCountry.TranInsert_TaSpCountry });


            // Array elements are joined in this order into the single 10507 script, so any
            // dependency between them must follow the array order. A failure anywhere in the
            // joined text is reported only as 10507.
            var s = new string[] {
                  InitStation.TranCreate_TaSpStation //Table for station's config
                , InitStation.TranCreate_TaSpConfigurationType
                , InitStation.TranCreate_TaSpConfStation //No se usa (Viene Columnas vacias)
                , InitStation.TranCreate_TaSpStationType //Table for Type Station -- Es de CRM no pero se uso en Simplit 
                , InitStation.TranCreate_TaspStationItemConfig //Uso en Layout de boton que se puede modificar
                , InitStation.TranCreate_TaspStationCategoryConfig //Uso en Layout de boton que se puede modificar

                
                , InitPermisson.TranCreate_TaSpUserLevel //No hay boton en el aplicativo
                , InitPermisson.TranCreate_TaSpPermissonSP

                , InitImage.TranCreate_TaSpImageItem //Edition modal boton
                , InitImage.TranCreate_TaSpImageCat  //Edition modal boton Category
                , InitImage.TranCreate_TaSpImagePM   //Edition modal boton Paymenthod

                
                , InitCashBox.TranCreate_TaSpCashBox //Cash Boxing History
                , InitCashBox.TranCreate_TaSpCashBoxDet //No se escribia en tabla (TaspincomeDAL)
                , InitCashBox.TranCreate_TaSpCashBoxDenom
                , InitCashBox.TranCreate_TaSpCashBoxCons
                , InitCashBox.TranCreate_TaSpCashBoxAudit
                , InitCashBox.TranCreate_TaspCashBoxExtracts
                , InitCashBox.TranCreate_index_TaSpCashBoxDate 

                , InitCashBox.TranCreate_TaSpTurnCasher
                , InitConfigUser.TranCreateConfigUser // Configuration of cahier for see titles in password or login, lator change configuration


                //Table for print (Reporting cash bull , one header)
                , InitCashBox.TranCreate_RptSpCashBoxHead 
                , InitCashBox.TranCreate_RptSpConsolPayInst //Payment Instruments Consolidated
                , InitCashBox.TranCreate_RptSpConsolDenominationDet //Denomination consolidated
                , InitCashBox.TranCreate_RptSpPayInstUser //Payment Instruments Cashier
                , InitCashBox.TranCreate_RptSpDenominationDetUser //Exchange Denomination cashier
                , InitCashBox.TranCreate_RptSpConsolExtracts //Outputs consolidated
                , InitCashBox.TranCreate_RptSpExtractsUser //Cashier Extracts

                , InitCountry.TranCreate_TaSpCompanyDetail
                , InitCountry.TranCreate_TaSpCurrencyDenomination

                , InitAux.TranCreate_TaSpItemfac  //spInsertItemfac
                , InitAux.TranCreate_TaspFac //spInsertFac
                , InitAux.TranCreate_TaSPConfigSP
                , InitAux.TranCreate_TaspItemFav
                , InitAux.TranCreate_TaSpIPaVta
                , InitAux.TranModifyAutSRIReten 

                , InitAux.TranModifyFillCorrel 

                , InitSitef.TranIninitConfigSitef
                , InitSitef.TranCreateTCorrelSitef
                , InitSitef.TranCreateTaspSitef


                , InitSales.Tran_Delete_SpExists
            };

            // String.Concat adds no separator between elements, so each piece must end in a way
            // that keeps the joined text a valid batch. Null elements are treated as empty
            // strings.
            var sx = String.Concat(s);        
            // The whole joined batch travels as one ModelQuery. In the log it appears under the
            // single entry "Id_Script_10507".
            listQuery.Add(new ModelQuery() { id = 10507, sqlquery = sx } );
                        
            // Queued after the batch, so it runs only once every piece of 10507 has succeeded.
            listQuery.Add(new ModelQuery() { id = 10508, sqlquery = InitCashBox.ResetReportTables } );
            listQuery.Add(new ModelQuery() { id = 10509, sqlquery = InitSales.Tran_Alter_Safact_Onumero } );
            // The ids jump from 10510 to 10512. Ids are only labels for logs and errors; order
            // comes from list position, not from id value.
            listQuery.Add(new ModelQuery() { id = 10510, sqlquery = InitSales.CodSucuConstraint } );


            listQuery.Add(new ModelQuery() { id = 10512, sqlquery = InitSales.Constraint_SAEVTA } );

            listQuery.Add(new ModelQuery() { id = 10513, sqlquery = InitSales.Index_Itemfac_EsServ } );
            listQuery.Add(new ModelQuery() { id = 10514, sqlquery = InitSales.TranCreate_ColumnMtoTaxO } );
            listQuery.Add(new ModelQuery() { id = 10515, sqlquery = InitSales.TranCreate_ColumnTIPOPVP} );


            listQuery.Add(new ModelQuery() { id = 10516, sqlquery = InitAux.TranDeleteDuplicateFormat } );
            // The same script as 10516 is queued again under its own id, so it executes twice in a
            // row. A failure in either run is reported with its own id.
            listQuery.Add(new ModelQuery() { id = 10517, sqlquery = InitAux.TranDeleteDuplicateFormat } );
            listQuery.Add(new ModelQuery() { id = 10518, sqlquery = InitImage.InsertImageCash } );
            
         
            listQuery.Add(new ModelQuery() { id = 10520, sqlquery = InitPermisson.fixTablePermissonSpBoffice } );
            listQuery.Add(new ModelQuery() { id = 10521, sqlquery = InitPermisson.fixTablePermissonSpPhase } );

            // Queued after the two fixes at 10520 and 10521, so it sees the table as those scripts
            // leave it.
            listQuery.Add(new ModelQuery() { id = 10522, sqlquery = InitPermisson.TranInserPermisonDefault } );
            
            // The three Tran_Delete_ scripts at 10523 to 10525 are queued ahead of the TranCreate_
            // scripts at 10528 to 10530. Swapping these groups would change the order in which the
            // database sees them.
            listQuery.Add(new ModelQuery() { id = 10523, sqlquery = InitSales.Tran_Delete_spAtaPartialDevs } );
            listQuery.Add(new ModelQuery() { id = 10524, sqlquery = InitSales.Tran_Delete_spAta_BackOrders } );
            listQuery.Add(new ModelQuery() { id = 10525, sqlquery = InitSales.Tran_Delete_spAta_DescompExisten } );
            
            // Paired with 10527: the delete script is queued first and the create script runs
            // immediately after it.
            listQuery.Add(new ModelQuery() { id = 10526, sqlquery = InitSales.Tran_Delete_SpCompExist} );
            listQuery.Add(new ModelQuery() { id = 10527, sqlquery = InitSales.TranCreate_spATACompExists } );

            listQuery.Add(new ModelQuery() { id = 10528, sqlquery = InitSales.TranCreate_spAtaPartialDevs } );
            listQuery.Add(new ModelQuery() { id = 10529, sqlquery = InitSales.TranCreate_spAta_BackOrders } );
            listQuery.Add(new ModelQuery() { id = 10530, sqlquery = InitSales.TranCreate_spAtaDescompExisten } );
            
            listQuery.Add(new ModelQuery() { id = 10531, sqlquery = InitAux.TranAlterTaspFac});
            listQuery.Add(new ModelQuery() { id = 10532, sqlquery = InitAux.TranAlterTaspFacTurnId } );

            listQuery.Add(new ModelQuery() { id = 10533, sqlquery = InitAux.TranAlterTaspTaControl } );
            // Taken from SPV107 rather than the Init classes; it runs in sequence like the rest.
            listQuery.Add(new ModelQuery() { id = 10534, sqlquery = SPV107.Alter_TaspStation_Status } );

            // Tran_Delete_SpExists is the last piece of the 10507 batch, so this create runs well
            // after that batch completes.
            listQuery.Add(new ModelQuery() { id = 10535, sqlquery = InitSales.TranCreate_SpExists} );

            listQuery.Add(new ModelQuery() { id = 10536, sqlquery = InitClient.Alter_IsRettenSaclie } );
            
            //mejora de requisitos fiscales año 20-21 y paraltizar estaciones
            listQuery.Add(new ModelQuery() { id = 10537, sqlquery = InitSales.Alter_NroLote });
            listQuery.Add(new ModelQuery() { id = 10538, sqlquery = InitSales.TranCreate_GarnoVio_Correlativo });
                       
            // Alter_NroLote and TranCreate_GarnoVio_Correlativo are queued a second time here,
            // after 10537 and 10538, under new ids. Each therefore executes twice per run.
            listQuery.Add(new ModelQuery() { id = 10540, sqlquery = InitSales.Alter_NroLote});
            listQuery.Add(new ModelQuery() { id = 10541, sqlquery = InitSales.TranCreate_GarnoVio_Correlativo  }); 

            // Follows both copies of TranCreate_GarnoVio_Correlativo, so it runs only after both
            // have succeeded.
            listQuery.Add(new ModelQuery() { id = 10542, sqlquery = InitSales.TranCreate_spPutGarnoVioCorrelativo });
            listQuery.Add(new ModelQuery() { id = 10543, sqlquery = InitSales.GetAppFn } );

            listQuery.Add(new ModelQuery() { id = 10544, sqlquery = InitSales.fixSacorrelsis } );
            
            //vpos
            listQuery.Add(new ModelQuery() { id = 10545, sqlquery = Vpos.TranCreateTableTaspVpos } );
            //multicurrency
            listQuery.Add(new ModelQuery() { id = 10546, sqlquery = InitCountry.TranCreateTable_TaSpPayInstCurrency });
            // Both MultiCurrency scripts follow the 10546 currency script in order, so they run
            // only after it succeeds.
            listQuery.Add(new ModelQuery() { id = 10547, sqlquery = MultiCurrency.TaspCreateMultiCurrency });
            listQuery.Add(new ModelQuery() { id = 10548, sqlquery = MultiCurrency.TaspCreateMultiCurrencyKey });

            //Delivery
            listQuery.Add(new ModelQuery() { id = 10549, sqlquery = InitAux.AlterGarnoVioCorrel });
            listQuery.Add(new ModelQuery() { id = 10550, sqlquery = InitAux.TaspAdicTable });
            listQuery.Add(new ModelQuery() { id = 10551, sqlquery = InitAux.AlterFactETaspFac });

            // Runs after 10549 to 10551 in the Delivery group.
            listQuery.Add(new ModelQuery() { id = 10552, sqlquery = InitAux.CreateInfexTaspfac_UnicNumber } );

            //Exchange Cash config-Dispatch
            listQuery.Add(new ModelQuery() { id = 10553, sqlquery = InitAux.AlterAddStationId } );


            listQuery.Add(new ModelQuery() { id = 10554, sqlquery = InitSpSheet.TranCreate_TaSpSheet } );
            //Advancement
            listQuery.Add(new ModelQuery() { id = 10555, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TaspAdvacement } );
            // Advancement scripts 10555 to 10557 run in sequence, so the detail script runs only
            // after the header script at 10555 succeeds.
            listQuery.Add(new ModelQuery() { id = 10556, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TaspAdvacementDet } );
            listQuery.Add(new ModelQuery() { id = 10557, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TASPIPACXC } );

            listQuery.Add(new ModelQuery() { id = 10558, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranAlter_TaspItemFacDispatch } );
            
            // The four command scripts 10559 to 10562 run in list order: main, detail, history,
            // detail history.
            listQuery.Add(new ModelQuery() { id = 10559, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.TranCreate_TaspCommand } );
            listQuery.Add(new ModelQuery() { id= 10560, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.TranCreate_TaspCommandDet } );
            listQuery.Add(new ModelQuery() { id = 10561, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.TranCreate_TaspCommand_Hist } );
            listQuery.Add(new ModelQuery() { id = 10562, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.TranCreate_TaspCommandDet_Hist } );
            
            listQuery.Add(new ModelQuery() { id = 10563, sqlquery = GarnoVio.SimplitPOS.Query.InitCountry.Update100InUsd } );
                        
            // These two assembly scripts also run in this list, apart from the assembly list, so
            // ExecListInit does not depend on ExecListInitAssemblies having run for them.
            listQuery.Add(new ModelQuery() { id = 10564, sqlquery = GarnoVio.Project.Sql.Assembly.GarnoVio_TGR_CREATE } );
            listQuery.Add(new ModelQuery() { id = 10565, sqlquery = GarnoVio.Project.Sql.Assembly.GarnoVio_TGR_Historico_Lote } );

            // The same helper used for the 10504 group, here for one table. Every script it
            // returns shares id 10566.
            var et = GarnoVio.Project.Sql.InitTables.TAdd_Field_GarnoVio_FechaAct( "safact_det_impuesto");
            foreach (string queryTmp in et)
            {
                listQuery.Add(new ModelQuery() { id = 10566, sqlquery = queryTmp });
            }

            // The same script as 10558 is queued again here and executes a second time.
            listQuery.Add(new ModelQuery() { id = 10567, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranAlter_TaspItemFacDispatch } );
            listQuery.Add(new ModelQuery() { id = 10568, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.FixTurn } );


            listQuery.Add( new ModelQuery() { id = 10569, sqlquery = GarnoVio.SimplitPOS.Query.FreeFormQuery.CreateTableTaspAccountCutV2 } );
            // The same script as 10562 is queued again after 10569 and executes a second time.
            listQuery.Add( new ModelQuery() { id = 10570, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.TranCreate_TaspCommandDet_Hist });
            // Queued right after the repeat at 10570, so it runs once that script has completed
            // successfully.
            listQuery.Add(new ModelQuery() { id = 10571, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.AlterTableStationTaspCommandHist});


            listQuery.Add(new ModelQuery() { id = 10572, sqlquery = GarnoVio.SimplitPOS.Query.InitAuthTran.TranCreateTaspAuthTran});

            //Evitar Problema Guardar Almacen Default
            listQuery.Add(new ModelQuery() { id = 10573, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.validate_TaSPConfigSP } );

            listQuery.Add(new ModelQuery() { id = 10574, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TaspDepo } );
            listQuery.Add(new ModelQuery() { id = 10575, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TaspUserPolitics} );
            listQuery.Add(new ModelQuery(){id = 10576, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranImageAdvancement } );
            // The same script as 10575 is queued again after 10576 and executes a second time.
            listQuery.Add(new ModelQuery() { id = 10577, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranCreate_TaspUserPolitics } );

            // The three hot-key table scripts 10578 to 10580 precede the three default inserts
            // 10581 to 10583, so the inserts run only after all three table scripts succeed.
            listQuery.Add(new ModelQuery() { id = 10578, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranCreate_TASPHKFunct } );
            listQuery.Add(new ModelQuery() { id = 10579, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranCreate_TaspTASPHKModule } );
            listQuery.Add(new ModelQuery() { id = 10580, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranCreate_Tasp_TASPHKConfig } );
            listQuery.Add(new ModelQuery() { id = 10581, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranInsertDefault_Funct} );
            listQuery.Add(new ModelQuery() { id = 10582, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranInsertDefault_Module} );
            listQuery.Add(new ModelQuery() { id = 10583, sqlquery = GarnoVio.SimplitPOS.Query.InitHotKey.TranInsertDefault_Config});

            listQuery.Add(new ModelQuery() { id= 10584, sqlquery = InitSales.TranCreate_TASPMOVEMENT } );

            //ORDER'S REPORT
            listQuery.Add(new ModelQuery() { id = 10585, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.TranCreate_RptSpConsolIncome} );
            listQuery.Add(new ModelQuery() { id = 10586, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.AddIncome} );
            listQuery.Add(new ModelQuery() { id = 10587, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.AddIncomeUser} );
            listQuery.Add(new ModelQuery() { id = 10588, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.TranCreate_RptSpIncomeUser} );
            listQuery.Add(new ModelQuery() { id = 10589, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.Comment_RptSpCashBoxHead} );


            listQuery.Add(new ModelQuery() { id = 10590, sqlquery = GarnoVio.SimplitPOS.Query.InitCashBox.AddIncomeUserPay} );
            listQuery.Add(new ModelQuery() { id = 10591, sqlquery = GarnoVio.SimplitPOS.Query.InitSales.TranAlterOgMonto} );
            listQuery.Add(new ModelQuery() { id = 10592, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranAlterTaspItemfac_} );

            listQuery.Add(new ModelQuery() { id = 10593, sqlquery = GarnoVio.SimplitPOS.Query.InitSales.TranAlterPriceCurrency} );


            // The three Mini scripts 10594 to 10596 run consecutively in this order.
            listQuery.Add(new ModelQuery() { id = 10594, sqlquery = GarnoVio.SimplitPOS.Query.InitSales.TranCreateMini} );
            listQuery.Add(new ModelQuery() { id = 10595, sqlquery = GarnoVio.SimplitPOS.Query.InitSales.TranCreateMinidetail} );
            listQuery.Add(new ModelQuery() { id = 10596, sqlquery = GarnoVio.SimplitPOS.Query.InitSales.TranCreateMiniPayment} );


            listQuery.Add(new ModelQuery() { id = 10597, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TranOrderLogistic} );

            // Comes from THelperApp in GarnoVio.Project rather than the SimplitPOS Query classes.
            // It is still treated like any other entry.
            listQuery.Add(new ModelQuery() { id = 10598, sqlquery = GarnoVio.Project.THelperApp.TCreateTablesVPOSAdmin} );

            // The six scripts 10599 to 10604 run one after another; a failure in any of them halts
            // the list at that id.
            listQuery.Add(new ModelQuery() { id = 10599, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateCheckedTaspFac} );
            listQuery.Add(new ModelQuery() { id = 10600, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateCheckedDateTaspItemfFac} );
            listQuery.Add(new ModelQuery() { id = 10601, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateCheckedUserTaspItemfFac} );
            listQuery.Add(new ModelQuery() { id = 10602, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateCommentTaspItemfFac} );
            listQuery.Add(new ModelQuery() { id = 10603, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateCheckedTaspItemfFac} );
            listQuery.Add(new ModelQuery() { id = 10604, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.tranCreateDecimalTaspItemfFac} );


            // 10605 and 10606 are queued as a pair, so the constraint script runs only after 10605
            // succeeds.
            listQuery.Add(new ModelQuery() { id = 10605, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.AlterTableTaSpFacUniqueSpId} );
            listQuery.Add(new ModelQuery() { id = 10606, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.AlterTableTaSpFacUniqueSpIdConstraint} );


            listQuery.Add(new ModelQuery() { id = 10607, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.AlterTableSaconfNewReportDLL} );



            listQuery.Add(new ModelQuery() { id = 10608, sqlquery = GarnoVio.SimplitPOS.Query.InitCommand.AddTaCheckRound} );

            listQuery.Add(new ModelQuery() { id = 10609, sqlquery = GarnoVio.SimplitPOS.Query.InitPaymentInstruments.TranInitPaymentInstruments} );

                
            listQuery.Add(new ModelQuery() {id=10610, sqlquery = GarnoVio.SimplitPOS.Query.InitAux.TaSpIPaVtaEdit} );


            // The V2 report scripts form three runs in list order: the base set 10611 to 10618,
            // the AC set 10619 to 10624 and the CD set 10625 to 10633.
            listQuery.Add(new ModelQuery() { id= 10611, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_ArqueoCaja });
            listQuery.Add(new ModelQuery() { id = 10612, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_ConteoSistema });
            listQuery.Add(new ModelQuery() { id = 10613, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_DetalleDenom });
            listQuery.Add(new ModelQuery() { id = 10614, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_FondoEgresoIngreso });
            listQuery.Add(new ModelQuery() { id = 10615, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaEgreso });
            listQuery.Add(new ModelQuery() { id = 10616, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaIngreso });
            listQuery.Add(new ModelQuery() { id = 10617, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_TotalIngreso });
            listQuery.Add(new ModelQuery() { id = 10618, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_AuditoriaCajero });




            listQuery.Add(new ModelQuery() { id = 10619, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_ConteoSistemaAC  });
            listQuery.Add(new ModelQuery() { id = 10620, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_DetalleDenomAC });
            listQuery.Add(new ModelQuery() { id = 10621, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_FondoEgresoIngresoAC });
            listQuery.Add(new ModelQuery() { id = 10622, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaEgresoAC });
            listQuery.Add(new ModelQuery() { id = 10623, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaIngresoAC });
            listQuery.Add(new ModelQuery() { id = 10624, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_TotalIngresoAC });


            listQuery.Add(new ModelQuery() { id = 10625, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_CierreDiario });
            listQuery.Add(new ModelQuery() { id = 10626, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_FondoEgresoIngresoCD });
            listQuery.Add(new ModelQuery() { id = 10627, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_ConteoSistemaCD });
            listQuery.Add(new ModelQuery() { id = 10628, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_TotalIngresoCD });
            listQuery.Add(new ModelQuery() { id = 10629, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_DetalleCajeroCD });
            listQuery.Add(new ModelQuery() { id = 10630, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_DetalleDenomCD });
            listQuery.Add(new ModelQuery() { id = 10631, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaEgresoCD });
            listQuery.Add(new ModelQuery() { id = 10632, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_MovimientoCajaIngresoCD });
            listQuery.Add(new ModelQuery() { id = 10633, sqlquery = GarnoVio.SimplitPOS.Query.InitReportV2.TranCreate_RPTV2_ReversoCD });

            // The last script in the list; it runs only if every earlier entry succeeded.
            listQuery.Add(new ModelQuery() { id= 10634, sqlquery = GarnoVio.SimplitPOS.Query.InitCommandHistV2.TranAlterRTPPRINTERCOMMANDV2 } );



            // The caller receives the list unexecuted; entries run only when it is passed to
            // ExecListOfQUery.
            return listQuery;
        }

        /// <summary>
        /// A thin wrapper that builds the assembly list and runs it at once. Neither wrapper calls
        /// the other, so callers needing both lists must call both, in the order they want.
        /// </summary>
        public static TInfoEstatus_DTO ExecListInitAssemblies(string sBD)
        {           
            return ExecListOfQUery(sBD, List_QueryInitAssemblies());
        }

        /// <summary>
        /// Builds the full init list and runs it. The result reports at most one failed id, because
        /// execution stops there.
        /// </summary>
        public static TInfoEstatus_DTO ExecListInit(string sBD)
        {
            return ExecListOfQUery(sBD, List_QueryInit());
        }

        /// <summary>
        /// Writes one timestamped line per call to a log file whose name changes each day.
        /// </summary>
        private static void LogWriteInitDBV2(string msg, string fileName = "InitDBDALV2_ExecListOfQUery")
        {
            // Any logging exception lands in the empty catch below, so a logging problem never
            // interrupts script execution.
            try
            {
                var lastNamePage = "ipossimplit_exe_";
                // The date format string begins with an underscore, so the name has a double
                // underscore before the day, month and two-digit year. Every call made on the same
                // day writes to the same file.
                var fileNameTmp = lastNamePage + DateTime.Now.ToString("_ddMMyy");
                // Appends the local time in brackets; days, months and time parts are all
                // separated by colons.
                var msgInit = msg + " [" + DateTime.Now.ToString("dd:MM:yyyy HH:mm:ss") + "]";
                THelperLog.LogWrite(fileNameTmp, msgInit, true, true, "", "Init");
            }
            catch
            {

            }

        }


        /// <summary>
        /// Iniciando la BD con datos basicos (tanto el origen como con las actualizaciones del sistema)
        /// </summary>    
        public static TInfoEstatus_DTO ExecListOfQUery(string sBD, List<ModelQuery> lQuerys)
        {
            // Starts untouched. InternalServerError is called on it only on a failure, and at most
            // once, since each failure path breaks out of the loop.
            var info = new TInfoEstatus_DTO();

            try
            {
                // Runs scripts strictly in list order. With an empty list nothing executes and
                // info is returned as constructed.
                foreach (var _query in lQuerys)
                {
                    // A new executor per script, so IsOK and MensajeDev reflect only the current
                    // script.
                    TBase_ExecScript_DAL getCs = new TBase_ExecScript_DAL();
                    try
                    {
                        // Two lines precede every script, so after a crash the last "Id_Script_"
                        // entry in the log names the script being attempted.
                        LogWriteInitDBV2("Preparing-Script", THelper_conf.Logger_use ? "True" : "False");
                        LogWriteInitDBV2("Id_Script_" + _query.id.ToString(), THelper_conf.Logger_use ? "True" : "False");

                        // Runs the script text against sBD. Success is judged by getCs.IsOK below,
                        // not by the returned count.
                        int iResult = getCs.Tran_Exec_SqlServer(sBD, _query.sqlquery, THelper_conf.Logger_use );
                        // When the executor reports failure without throwing, the id and its
                        // MensajeDev are recorded, the error and script are logged, and the loop
                        // ends.
                        if (!getCs.IsOK)
                        {
                            // Stores the failing script's id together with the executor's own
                            // message. For the 10504 group the id names only the group, not the
                            // table.
                            info.InternalServerError(_query.id, getCs.MensajeDev, TTypeError.Programador, "");
                            LogWriteInitDBV2("Error exec script . Error is : " + getCs.MensajeDev , THelper_conf.Logger_use ? "True" : "False");
                            // The script text is passed through TEncrypt before it is written, so
                            // the log does not hold the plain SQL.
                            LogWriteInitDBV2("Script failed  . Script is : " + THelper_Encrypt_Compress.TEncrypt(_query.sqlquery), THelper_conf.Logger_use ? "True" : "False");
                            break;   //Terminar que se equivoco
                        }
                    }
                    catch (Exception ed)
                    {
                        // Exceptions from logging setup or execution land here. The error text
                        // joins MensajeDev and the exception message with "->": an empty
                        // MensajeDev and message "Timeout" give "->Timeout".
                        info.InternalServerError(_query.id, getCs.MensajeDev + "->" + ed.Message, TTypeError.Programador, "");
                        break;   //Terminar que se equivoco
                    }
                                       
                    // Reached only after a successful script, so the executor is released before
                    // the next one is created.
                    getCs.Dispose();
                    getCs = null;
                }
            }
            catch (Exception)
            {

            } 

            // Returned whether or not every script ran. Callers must check info to learn if
            // execution halted and at which id.
            return info;
        }
    }
}
