/*
 * Resends pending invoices to the fiscal printer, keeps a local SQLite queue of invoices waiting
 * to print, and runs X reports on the configured printer model. PostImpPend and PostImpPendV2
 * fetch pending records, send each through TPostInvoicesAsync and turn the success count into one
 * status. FactQueue works on two tables in the printer database: TFact_Temp marks the invoice in
 * progress and FACT_EN_COLA holds queued invoices keyed by number, type and branch. GetFactQueue
 * and LimpiarCola return tasks that are already started. The X report methods reload configuration
 * and country on each call before choosing a driver.
 */
using System;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler.VE;
using GarnoVio.Spooler;
using static GarnoVio.Spooler.THelperSpooler;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using CalvoTia.Config;

namespace GarnoVio.Spooler
{
	public partial class TPublic : TBase_ExecScript_DAL
	{
		/// <summary>
		/// If GetImpPend reports failure, an untouched default status is returned, because
		/// InfoEstatus is only replaced inside the IsOK branch. Each record's Json goes to
		/// TPostInvoicesAsync as stored.
		/// </summary>
		public TInfoEstatus_DTO PostImpPend(short nOpcion = 0)
		{
			var InfoEstatus = new TInfoEstatus_DTO();
			try
			{
				var oList = this.GetImpPend(nOpcion);
				if (oList.Info.IsOK)
				{
					if (!THelperValidate.TIsNullOrEmpty(oList.Data))
					{
						var nCantReg = oList.Data.Count;
						var nCantIfiscalOK = 0;
						foreach (var item in oList.Data)
						{
							var Info = TPostInvoicesAsync(item.Json);
							if (Info.IsOK) nCantIfiscalOK++;
						}
						// Example: with 5 records and 3 successes the message reads 3/5 and the
						// status is built from the count 3. 0 successes gives CONS_ERROR_CODE_001,
						// and 5 of 5 gives CONS_TODOOK.
						var Mensaje = $"Facturas Pendientes que se enviaron a Impresora Fiscal: {nCantIfiscalOK}/{nCantReg}";
						if (nCantIfiscalOK == 0)
							InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_ERROR_CODE_001, $"No se envio ningun Facturas a Impresora Fiscal.");
						else
							if (nCantIfiscalOK == nCantReg)
								InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_TODOOK, Mensaje);
						else
							InfoEstatus = new TInfoEstatus_DTO(nCantIfiscalOK, Mensaje);
					}
					else
					{
						// A null or empty list has its own code, distinct from the case where
						// every send failed.
						InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_ERROR_CODE_002, $"No hay {CSimplitPos_Constantes.TRecursos.FacturasPendientes}");
					}
				}
			}
			catch (Exception ex)
			{
				// An exception anywhere, including mid-loop, discards the partial count and
				// becomes an internal server error.
				InfoEstatus.InternalServerError(ex);
			}

			return InfoEstatus;
		}
		/// <summary>
		/// Same flow and result rules as PostImpPend, but the records come from GetImpPendV2.
		/// </summary>
		public TInfoEstatus_DTO PostImpPendV2(short nOpcion = 0)
		{
			var InfoEstatus = new TInfoEstatus_DTO();
			try
			{
				var oList = this.GetImpPendV2(nOpcion);
				if (oList.Info.IsOK)
				{
					if (!THelperValidate.TIsNullOrEmpty(oList.Data))
					{
						var nCantReg = oList.Data.Count;
						var nCantIfiscalOK = 0;
						foreach (var item in oList.Data)
						{
							// Order matters: the stored text is decrypted first, and only the
							// plain text is deserialized into a PrintJson before sending.
							var Info = TPostInvoicesAsync(THelperJson.TDeserializeObjectOrDefault<DTO.PrintJson>(THelper_Encrypt_Compress.TDecrypting(item.Json)));
							if (Info.IsOK) nCantIfiscalOK++;
						}
						var Mensaje = $"Facturas Pendientes que se enviaron a Impresora Fiscal: {nCantIfiscalOK}/{nCantReg}";
						if (nCantIfiscalOK == 0)
							InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_ERROR_CODE_001, $"No se envio ningun Facturas a Impresora Fiscal.");
						else
							if (nCantIfiscalOK == nCantReg)
								InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_TODOOK, Mensaje);
						else
							InfoEstatus = new TInfoEstatus_DTO(nCantIfiscalOK, Mensaje);
					}
					else
					{
						InfoEstatus = new TInfoEstatus_DTO(CSimplitPos_Constantes.TInfoEstatus.CONS_ERROR_CODE_002, $"No hay {CSimplitPos_Constantes.TRecursos.FacturasPendientes}");
					}
				}
			}
			catch (Exception ex)
			{
				InfoEstatus.InternalServerError(ex);
			}

			return InfoEstatus;
		}

		/// <summary>
		/// The task is started before it is returned, so callers must await it and not call Start
		/// again. It runs on the current task scheduler.
		/// </summary>
		public Task<TClassGeneric_DTO<TInfoEstatus_DTO, StatusPrintModel.GetStatus>> GetFactQueue(string numeroD, string saleType)
		{
			var task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, StatusPrintModel.GetStatus>>(() => FactQueue(numeroD, saleType));

			task.Start();

			return task;
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, and null
		/// stays null. Example: it's becomes it''s.
		/// </summary>
		private static string TSqlText(string value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Creates both tables if missing, then checks the temp table. If it is empty, the current
		/// invoice is recorded there. If its first row has the same number and type, the method
		/// returns OK without queueing. nOpcioatte is 0 on a first attempt and 1 on the single
		/// retry.
		/// </summary>
		private TInfoEstatus_DTO FactQueue(short nOpcioatte)
		{
			var Info = new TInfoEstatus_DTO();
			var SQL = "";

			var bd = new TDBMSQLite();

			try
			{
				Info.OK();

				var IsOK = bd.CreateTable<TFact_Temp>(_sBD, (byte)SQLite_BDPath.BD_Printer);

				if (bd.Error == 0)
				{
					IsOK = bd.CreateTable<TFact_En_Cola>(_sBD, (byte)SQLite_BDPath.BD_Printer);

					if (bd.Error == 0)
					{

						var aFactTemp = bd.GetList<TFact_Temp>(_sBD, (byte)SQLite_BDPath.BD_Printer);
						if (bd.Error == 0)
						{
							var nCantReg_Temp = aFactTemp.Count;
							//Se carga Objeto Fact_Temp
							if (nCantReg_Temp == 0)
							{
								var oFact = new TFact_Temp()
								{
									NumeroD = NumeroD,
									TipoFac = TipoFac,
									CodSucu = CodSucu,
									Json = JsonFact
								};

								bd.Insert<TFact_Temp>(_sBD, oFact, (byte)SQLite_BDPath.BD_Printer);
								oFact = null;
							}
							else
								if (aFactTemp[0].NumeroD.Trim().ToUpper() == NumeroD.Trim().ToUpper())
								if (aFactTemp[0].TipoFac.ToUpper() == TipoFac.ToUpper()) return Info; //No va a printer

							// The placeholders are plain text replaced by escaped values, not SQL
							// parameters. Number, type and branch together identify a queued
							// invoice.
							SQL = "SELECT * FROM FACT_EN_COLA ";
							SQL += "WHERE NumeroD = '@@NumeroD' AND TipoFac = '@@TipoFac' AND CodSucu = '@@CodSucu'";
							SQL = SQL.Replace("@@NumeroD", TSqlText(NumeroD));
							SQL = SQL.Replace("@@TipoFac", TSqlText(TipoFac));
							SQL = SQL.Replace("@@CodSucu", TSqlText(CodSucu));
							var aFactEnCola = bd.GetList<TFact_En_Cola>(_sBD, SQL, (byte)SQLite_BDPath.BD_Printer);

							if (bd.Error == 0)
							{
								var oFact = new TFact_En_Cola()
								{
									NumeroD = NumeroD,
									TipoFac = TipoFac,
									CodSucu = CodSucu,
									Json = JsonFact
								};

								// Insert or update: if a queued row with the same key already
								// exists, only its Json is replaced.
								if (aFactEnCola.Count == 0)
								{
									bd.Insert<TFact_En_Cola>(_sBD, oFact, (byte)SQLite_BDPath.BD_Printer);
								}
								else
								{
									SQL = "UPDATE FACT_EN_COLA ";
									SQL += "SET [Json] = '@@Json'";
									SQL += "WHERE NumeroD = '@@NumeroD' AND TipoFac = '@@TipoFac' AND CodSucu = '@@CodSucu'";

									SQL = SQL.Replace("@@Json", TSqlText(JsonFact));
									SQL = SQL.Replace("@@NumeroD", TSqlText(NumeroD));
									SQL = SQL.Replace("@@TipoFac", TSqlText(TipoFac));
									SQL = SQL.Replace("@@CodSucu", TSqlText(CodSucu));

									var nRes = bd.ExecuteTran(_sBD, SQL, (byte)SQLite_BDPath.BD_Printer);
								}
								oFact = null;


								// If the temp table was already occupied by another invoice, the
								// method waits 2000 ms and calls itself once with option 1. That
								// retry upserts the queue row again. If the table is still
								// occupied on the retry, the call reports that a billing process
								// is running. Example: the first call finds 1 row and sleeps; the
								// retry finds 1 row and returns that error.
								if (nCantReg_Temp > 0)
								{
									if (nOpcioatte == 0)
									{
										Thread.Sleep(2000);
										Info = FactQueue(1);
									}
									else
										Info.InternalServerError(@"Ya hay un proceso de facturacion en ejecucion. Espere a que termine el proceso e intente nuevamente.");
								}
								else
								{
									Info.OK();
								}
							}
							else
							{
								// The query text itself becomes the error message, so the caller
								// can see which statement failed.
								Info.InternalServerError(SQL);
							}
						}
						else
						{
							Info.InternalServerError("No se logro Gestionar Cola");
						}
					}
					else
					{
						Info.InternalServerError("No hay Cola");
					}
				}
				else
				{
					Info.InternalServerError("No hay Cola Factura Local");
				}
			}
			catch (Exception ex)
			{
				Info.InternalServerError(ex);

			}
			finally
			{
				bd = null;
			}

			return Info;
		}

		/// <summary>
		/// Returns an already started task that runs TLimpiarColaNcf_.
		/// </summary>
		public Task<TInfoEstatus_DTO> LimpiarCola()
		{
			var task = new Task<TInfoEstatus_DTO>(() => TLimpiarColaNcf_());

			task.Start();

			return task;
		}

		public TInfoEstatus_DTO PrintReporteX()
		{

			var InfoEstatus = new TInfoEstatus_DTO();

			try
			{
				InfoEstatus.OK();

				// Config is a shared field, so this reload also changes what the class's other
				// methods see afterwards.
				Config = GeneralConfig.GetConf();

				this.TObtenerPais();

				// A manufacturer that matches no case leaves the OK status set above unchanged.
				// For THKA_V2 the country picks the VE or DO factory, and any other country uses
				// the PA one.
				switch (Config.Fabricante)
				{
					case (byte)TModeloSpooler.THKA_V2:
						switch (Config.Pais)
						{
							case "VE":
								using (var oVe = new GarnoVio.Spooler.VE.TheFactory(this.Pais, Config))
								{
									oVe.PrintReporteX();
									// TGet_Error copies the driver's error, message, status code
									// and trace into the result inside the using block, before the
									// driver is disposed.
									TGet_Error(oVe.Error, oVe.Mensaje, oVe.StatusCode, oVe.Leer_Traza(), ref InfoEstatus);
								}
								break;
							case "DO":
								using (var oDO = new GarnoVio.Spooler.DO.TheFactory(this.Pais, Config))
								{
									oDO.PrintReporteX();
									TGet_Error(oDO.Error, oDO.Mensaje, oDO.StatusCode, oDO.Leer_Traza(), ref InfoEstatus);
								}
								break;
							default:
								using (var oPA = new GarnoVio.Spooler.PA.TheFactory(this.Pais, Config))
								{
									oPA.PrintReporteX();
									TGet_Error(oPA.Error, oPA.Mensaje, oPA.StatusCode, oPA.Leer_Traza(), ref InfoEstatus);
								}
								break;
						}

						break;

					case (byte)TModeloSpooler.BEMA_III:
						using (var oBE = new TBemaTECH(this.Pais, Config))
						{
							oBE.PrintReporteX();
							TGet_Error(oBE.Error, oBE.Mensaje, oBE.StatusCode, oBE.Leer_Traza(), ref InfoEstatus);
						}
						break;
					case (byte)TModeloSpooler.SE_WOO:
						using (var oBE = new GarnoVio.Spooler.SeWoo.PA.TSeWoo(this.Pais, Config))
						{
							oBE.PrintReporteX();
							TGet_Error(oBE.Error, oBE.Mensaje, oBE.StatusCode, oBE.Leer_Traza(), ref InfoEstatus);
						}
						break;
				}
			}
			catch (Exception ex)
			{
				InfoEstatus.InternalServerError(ex);
			}

			return InfoEstatus;
		}

		/// <summary>
		/// Only THKA_V2 printers run the second X report, always through the VE factory whatever
		/// the country. Every other model gets OK with an empty message and no printer call.
		/// </summary>
		public TInfoEstatus_DTO PrintReporteX2()
		{

			var InfoEstatus = new TInfoEstatus_DTO();

			try
			{
				InfoEstatus.OK();

				Config = GeneralConfig.GetConf();

				this.TObtenerPais();

				switch (Config.Fabricante)
				{
					case (byte)TModeloSpooler.THKA_V2:
						using (var oVe = new GarnoVio.Spooler.VE.TheFactory(this.Pais, Config))
						{
							oVe.PrintReporteX2();
							TGet_Error(oVe.Error, oVe.Mensaje, oVe.StatusCode, oVe.Leer_Traza(), ref InfoEstatus);
						}
						break;
					default:
						InfoEstatus.StatusCode = System.Net.HttpStatusCode.OK;
						InfoEstatus.Error = 0;
						InfoEstatus.Mensaje = "";
						break;

				}
			}
			catch (Exception ex)
			{
				InfoEstatus.InternalServerError(ex);
			}

			return InfoEstatus;
		}
		/// <summary>
		/// Adds the seven sale and tax amounts of the report into one total and pairs it with the
		/// number of the last Z report.
		/// </summary>
		private GetGenericInfoValue TGetCurrentFiscalNumbersXIVA10(TReportData reportData)
		{
			var retur = new GetGenericInfoValue();
			try { 

				var sum = reportData.FreeSalesTax + reportData.GeneralRate1Sale + reportData.GeneralRate1Tax + reportData.ReducedRate2Sale + reportData.ReducedRate2Tax + reportData.AdditionalRate3Sale +
				reportData.AdditionalRate3Tax;

				retur.numZ = reportData.NumberOfLastZReport;
				retur.amount = Convert.ToDecimal(sum, CultureInfo.CreateSpecificCulture("en-US"));
				
			}
			catch (Exception)
			{
				// On any failure a fresh default object is returned, so numZ is dropped even if it
				// was assigned before the error.
				retur = new GetGenericInfoValue() ;
			}

			return retur;
		}
	}
}
