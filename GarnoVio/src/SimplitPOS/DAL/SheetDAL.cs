/*
 * Handles sheets and the orders assigned to them on SQL Server: loading a sheet's order and
 * posting the sheet to a station, resetting a sheet's order, checking the sheet password and
 * deleting sheets. Each public method wraps its work in a Task that it starts before returning.
 * The work fills placeholders in query templates, runs them through base-class helpers against BD
 * and judges each call by IsOK. Results and errors go back in a TInfo_Anonymous_DTO; exceptions
 * are caught inside the task. GetDocBySheet and ValidatePWD both read the sheet configuration
 * through ConfigSpDAL and block until it arrives.
 */
using System;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using System.Data;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.LINQ;
using GarnoVio.Package;
using static GarnoVio.SimplitPOS.Model.DocumentDetail;
using System.Collections.Generic;
using System.Threading.Tasks;
using static GarnoVio.SimplitPOS.Model.ConfigModel;

namespace GarnoVio.SimplitPOS.DAL {
	public class SheetDAL : TBaseProyectDAL {

		public SheetDAL() : base() { }
		// Configuration record read for sheets (GetConfigSP reads the whole configuration) and the
		// tables of a sheet document: header first, then detail.
		private static class TipoConfig {
			internal const int SheetServer = 0;
		}

		private static class TInfoDetailTextDAL {
			internal const int QUERY_HEADER_TYPE = 0;
			internal const int QUERY_DETAIL_TYPE = 1;
		}

		public SheetDAL(string sKey) : base(sKey) { }

		public Task<TInfo_Anonymous_DTO> GetDocBySheet(string bOffice, string sheetId, string stationId, string lang = "ES") {

			// The task is created cold and started at the end, so callers get a running task and
			// must not call Start on it.
			Task<TInfo_Anonymous_DTO> TTask = new Task<TInfo_Anonymous_DTO>(delegate {
				TInfo_Anonymous_DTO TAnonymous = new TInfo_Anonymous_DTO();
				OnTraza("SheetDAL GetDocBySheet");
				try {

					//Valida Sheet Existe
					String query = SheetQuery.CheckIfSheetExist;
					// Single quotes are doubled so the value stays inside its SQL literal, e.g.
					// sheet id A'1 becomes A''1; a null bOffice is replaced by an empty string
					// first.
					query = query.Replace("{sheetServer}", sheetId.Replace("'", "''"));
					query = query.Replace("{boffice}", (bOffice ?? "").Replace("'", "''"));
					query = query.Replace("{stationIdServer}", stationId.Replace("'", "''"));
					// The two flags follow cnfServer.ambiente: 0 sets the first, 1 sets the
					// second, and any other value leaves both false.
					DataSet dsAllData = Get_DataSet_SqlServer(BD, query, (cnfServer.ambiente == 0 ? true : false), (cnfServer.ambiente == 1 ? true : false));
					//InicioValida secccion
					if (!IsOK) {
						TAnonymous.InternalServerError();
						return TAnonymous;
					}

					//ExistDoc
					if (!THelperValidate.TIsNullOrEmptyTable(dsAllData.Tables[0]))
					{
						// A true scalar from ExistDoc selects the full detail query; otherwise the
						// light variant is used with the same placeholders.
						query = THelperValidate.TIsTrue(Get_Scalar_SqlServer(BD, SalesQuery.ExistDoc, (cnfServer.ambiente == 0 ? true : false))) ? DocumentLoadQuery.GetDocumentDetail : DocumentLoadQuery.GetDocumentDetailLight;
						query = query.Replace("{sheetServer}", sheetId.Replace("'", "''"));
						query = query.Replace("{boffice}", (bOffice ?? "").Replace("'", "''"));

						//Verifica TipoPvp
						int iTipoPvp = Convert.ToInt16(Get_Scalar_SqlServer(BD, SalesQuery.TipoPvpExist, (cnfServer.ambiente == 0 ? true : false)));
						if (iTipoPvp == 1) {
							query = query.Replace("{SalesTipoPvp}", "sales.tipoPvp");
						}
						else {
							query = query.Replace("{SalesTipoPvp}", "'P' as tipoPvp");
						}



						//Get config Sheet
						ConfigSpDAL TConfigSpDAL = new ConfigSpDAL(Key);
						// Result blocks this worker thread until the configuration task finishes;
						// its Data is deserialized into Conf.
						Conf confSheetServer = THelperJson.TDeserializeObjectOrDefault<Conf>(TConfigSpDAL.GetConfigSP(TipoConfig.SheetServer, lang, (cnfServer.ambiente == 0 ? true : false)).Result.Data);
						//Filtra las mesas de acuerdo **** FILTRO ****
						IEnumerable<String> sheetFilter = null;
						// Without client codes, the filter keeps only configured sheets equal to
						// sheetId, so an unlisted sheet gives an empty filter.
						if (!confSheetServer.useCodClieInSheet) {
							sheetFilter = confSheetServer.sheets.TWhereIf(c => c == sheetId);
						}
						else {
							// With client codes, the sheet is accepted only when this check
							// returns an empty first table. A non-empty table or a failed query
							// leaves sheetFilter null.
							String queryIfSheetCli = SheetQuery.CheckIfSheetExist_Client;
							queryIfSheetCli = queryIfSheetCli.Replace("{sheetServer}", sheetId.Replace("'", "''"));
							DataSet dsSheetFilter = Get_DataSet_SqlServer(BD, queryIfSheetCli, (cnfServer.ambiente == 0 ? true : false));
							//InicioValida secccion
							if (IsOK) {
								//ExistDoc
								if (THelperValidate.TIsNullOrEmptyTable(dsSheetFilter.Tables[0])) {
									//Add sheet
									List<String> lSheet = new List<String>();
									lSheet.Add(sheetId);
									sheetFilter = lSheet.TAsEnumerable();
								}
							}
						}
						//FIN Filtra las mesas de acuerdo **** FILTRO ****
						dsAllData = Get_DataSet_SqlServer(BD, query, (cnfServer.ambiente == 0 ? true : false));

						// Table 0 of the detail query holds the header and table 1 the lines.
						Sales TDocument = THelperJson.TDeserializeObjectOrDefault<Sales>(dsAllData.Tables[TInfoDetailTextDAL.QUERY_HEADER_TYPE]);
						List<SalesDetail> TListaOrderDetail = THelperJson.TDeserializeListObjectOrDefault<SalesDetail>(dsAllData.Tables[TInfoDetailTextDAL.QUERY_DETAIL_TYPE]);

						//SECCION POST Document a SheetLocal
						if (!sheetFilter.TIsNullOrEmpty()) {
							if (!TDocument.TIsNull()) {
								TDocument.saleDetail = new List<SalesDetail>();
								TDocument.saleDetail = TListaOrderDetail;
								TAnonymous.Data = TDocument;
							}
							else {
								TAnonymous.Set_Notif_EN(TNetError.NotData, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoData(lang));
							}

							query = SheetQuery.PostSheet;
							query = query.Replace("{sheetServer}", sheetId.Replace("'", "''"));
							query = query.Replace("{stationIdServer}", stationId.Replace("'", "''"));
							query = query.Replace("{boffice}", (bOffice ?? "").Replace("'", "''"));
							DataSet dsInsSheetLocal = Get_DataSet_SqlServer(BD, query, (cnfServer.ambiente == 0 ? true : false));
						}
						else if (!TDocument.TIsNull()) {
							TAnonymous.InternalServerError();
							TAnonymous.Set_Notif_EN(TNetError.InternalServerError, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoConfigWithSale(lang));
						}
						else {
							TAnonymous.InternalServerError();
							TAnonymous.Set_Notif_EN(TNetError.InternalServerError, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoConfig(lang));
						}

					}//ELSE NOT EXIST DOC
					else {
						// Reached when CheckIfSheetExist returns an empty first table, meaning no
						// order holds this sheet.
						TAnonymous.NotFound_EN(TNetError.NotFound, "An order was not found with the identifier: " + sheetId + " in which the sheet is assigned" + ".");
					}
				}//Fin processs try 
				catch (Exception) {
					// Any exception in the steps above, including failed deserialization or
					// conversion, produces the same ErrorInCreate message.
					TAnonymous.InternalServerError_EN(TNetError.InternalServerError, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
				}
				finally {
					OnTraza("Fin.-SheetDAL GetDocBySheet");
				}

				return TAnonymous;
			});
			TTask.Start();
			return TTask;
		}

		public Task<TInfo_Anonymous_DTO> CleanSheets(string bOffice, string sheetId, string lang = "ES") {

			Task<TInfo_Anonymous_DTO> TTask = new Task<TInfo_Anonymous_DTO>(delegate {
				TInfo_Anonymous_DTO TAnonymous = new TInfo_Anonymous_DTO();
				OnTraza("SheetDAL RevertSheets");
				try {

					// A null or empty sheetId runs no query and returns the DTO untouched, with no
					// notice.
					if (!THelperValidate.TIsNullOrEmpty(sheetId)) {
						String query = SalesQuery.ResetSheetOrder;
						query = query.Replace("{boffice}", (bOffice ?? "").Replace("'", "''"));
						query = query.Replace("{sheetServer}", sheetId.Replace("'", "''"));
						// The reset runs through the transactional executor; success is judged by
						// IsOK, not by the affected-row count.
						int iRowAffected = Tran_Exec_SqlServer(BD, query, (cnfServer.ambiente == 0 ? true : false));
						if (IsOK) {
							TAnonymous.Set_Notif_EN(TNetError.NO_ERROR, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_CleanDataSucces(lang));
						}
						else {
							TAnonymous.InternalServerError_EN(TNetError.InternalServerError, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_CleanDataError(lang));
						}

					}
				}//Fin processs try 
				catch (Exception TEx) {
					TAnonymous.InternalServerError_EN("An error occurred while reverting the sheet.");
					OnTraza("Error.-SheetDAL RevertSheets - Message:" + TEx.Message);
				}
				finally {
					OnTraza("Fin.-SheetDAL RevertSheets");
				}
				return TAnonymous;
			});
			TTask.Start();
			return TTask;
		}

		public Task<TInfo_Anonymous_DTO> ValidatePWD(String pwd, String lang) {

			Task<TInfo_Anonymous_DTO> TTask = new Task<TInfo_Anonymous_DTO>(delegate {
				TInfo_Anonymous_DTO TAnonymous = new TInfo_Anonymous_DTO();
				TInfoEstatus_DTO TEstatus = new TInfoEstatus_DTO();
				OnTraza("SheetDAL RevertSheets");
				try {
					//Get pwd sheetconfig
					ConfigSpDAL TConfigSpDAL = new ConfigSpDAL(Key);
					// The password is read from the same SheetServer configuration record that
					// GetDocBySheet filters sheets with.
					Conf confSheetLocal = THelperJson.TDeserializeObjectOrDefault<Conf>(TConfigSpDAL.GetConfigSP(TipoConfig.SheetServer, lang, (cnfServer.ambiente == 0 ? true : false)).Result.Data);
					// An ordinal string comparison, so case and surrounding spaces must match
					// exactly.
					if (confSheetLocal.sheetPwd == pwd)//PWD OK
					{
						TEstatus.OK(TNetError.NO_ERROR, "");
						TAnonymous.Set_Notif_Error_Message(TEstatus);
					}
					else {
						// A wrong password is reported as an InternalServerError status with the
						// IncorrectPass notification text.
						TEstatus.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.IncorrectPass(lang), TTypeError.Notification, "");
					}
				}//Fin processs try 
				catch (Exception TEx) {
					TEstatus.InternalServerError("Error al restaurar la mesa.", TTypeError.Notification, "");
					OnTraza("Error.-SheetDAL RevertSheets - Message:" + TEx.Message);
				}
				finally {
					OnTraza("Fin.-SheetDAL RevertSheets");
				}

				// The status is copied into the DTO for every outcome, including the exception
				// path.
				TAnonymous.Set_Notif_Error_Message(TEstatus);
				return TAnonymous;
			});
			TTask.Start();
			return TTask;
		}

		public Task<TInfo_Anonymous_DTO> DeleteSheet(SheetId sheet, String lang = "ES") {
			Task<TInfo_Anonymous_DTO> TTask = new Task<TInfo_Anonymous_DTO>(delegate {
				TInfo_Anonymous_DTO TAnonymous = new TInfo_Anonymous_DTO();
				TInfoEstatus_DTO TEstatus = new TInfoEstatus_DTO();
				OnTraza("SheetDAL RevertSheets");
				try {
					String query = SheetQuery.DeleteSheet;
					// The office comes from TFuncSP.GetBoffice(Key) rather than from a caller
					// argument; a null sheet id becomes an empty string.
					query = query.Replace("{boffice}", TFuncSP.GetBoffice(Key));
					query = query.Replace("{sheetServer}", (sheet.id ?? "").Replace("'", "''"));
					int iRowAffected = Tran_Exec_SqlServer(BD, query, (cnfServer.ambiente == 0 ? true : false));
					//InicioValida secccion
					if (IsOK) {
						// The special SHEET_REGISTERTERMINAL id picks the delete-all message; any
						// other id gets the single-sheet message.
						TEstatus.OK((sheet.id == SheetId.SHEET_REGISTERTERMINAL ? CalvoTia.GarnoVio.SimplitPOS.Message.Message.DeleteSheetAll(lang) : CalvoTia.GarnoVio.SimplitPOS.Message.Message.DeleteSheet(lang)));
					}
					else {
						// The failure text appends the base-class Mensaje to give the database
						// error detail.
						TEstatus.InternalServerError("Delete document is wrong." + Mensaje, TTypeError.Notification, "");
					}
					//Fin valida secccion
				}//Fin processs try 
				catch (Exception TEx) {
					TEstatus.InternalServerError("Error al restaurar la mesa.", TTypeError.Notification, "");
					OnTraza("Error.-SheetDAL RevertSheets - Message:" + TEx.Message);
				}
				finally {
					OnTraza("Fin.-SheetDAL RevertSheets");
				}

				TAnonymous.Set_Notif_Error_Message(TEstatus);
				return TAnonymous;
			});
			TTask.Start();
			return TTask;
		}

		~SheetDAL() {
		}
	}
}
