/*
 * Brings the stored currency denomination rows in line with a fixed set of nine denominations and
 * divides large stored values by 100. Post_Exec reads every denomination row joined to its country
 * and converts the rows to models. For each fixed entry, the local CompareUpdate inserts a row
 * when no row has that exact name, or rewrites the row when its value differs. It then walks the
 * rows as first read, rescaling values of 100 or more and rewriting some active BSS-named rows.
 * Every write fills placeholders in an SQL template with the model serialized to JSON and
 * encrypted. The outcome is reported only through _oResp, which Post_ExecAsync returns from a
 * started task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.Package.DAL;

namespace GarnoVio.Project.BLL
{
	public class TDenominationVE_BLL : TBase_GarnoVioProject
	{
		/// <summary>The queries of this BLL skip the first-table check and run inside the SQL template.</summary>
		private const bool BD_SCHEMA_OFF = false;
		/// <summary>
		/// Passed as the logging flag to every read and write in this class.
		/// </summary>
		private const bool BD_LOG_ON = true;

		/// <summary>
		/// The constructors only pass their arguments to the base class, which holds the connection
		/// (BD) and the read status (IsOK, Mensaje, MensajeDev).
		/// </summary>
		public TDenominationVE_BLL() : base()
		{
				}
				
		public TDenominationVE_BLL(string sKey) : base(sKey)
		{
				}
		
		public TDenominationVE_BLL(string sKey,string sLang):base( sKey,  sLang)
		{
				}
		
		~TDenominationVE_BLL()
		{
		}
		
		//[TInfo_Anonymous_DTO]
		public Task <TInfo_Anonymous_DTO> Post_ExecAsync()
		{
		   	// The task is created cold and started at once on the default scheduler, so Post_Exec
		   	// runs on the thread pool and the caller awaits its response.
		   	var task = new Task<TInfo_Anonymous_DTO>(() => Post_Exec());
		  	task.Start();
		   	return task;
		}

		//[TInfo_Anonymous_DTO]
		public TInfo_Anonymous_DTO Post_Exec()
		{
			// The response is reset on each call, so one instance reports only its latest run.
			_oResp = new TInfo_Anonymous_DTO();

			OnTraza("Post_Exec");

			try
			{
				string script = "SELECT COUNTRY.ID as idCountry,DEN.ID,DEN.NAME,DEN.VALUE,DEN.ACTIVE,DEN.IDCorrelativo as idCorrelativo,"+
							   " DEN.IDGeneration as idGeneration,DEN.COINTYPE as coinType "+
							   " FROM TB_SP_CURRENCY_DENOMINATION DEN"+
							   " INNER JOIN TB_SP_COUNTRY COUNTRY"+
							   " on DEN.IDCOUNTRY = COUNTRY.ID";

				// BD_ROW_ID and BD_ROW_JSON are placeholder tokens; Replace substitutes every
				// occurrence of them before each execution.
				string insertScript = "INSERT INTO TB_SP_CURRENCY_DENOMINATION (ROW_ID, ROW_JSON) VALUES (" + TConstant.BD_ROW_ID + ", '" + TConstant.BD_ROW_JSON + "')";

				string updateScript = "UPDATE TB_SP_CURRENCY_DENOMINATION SET ROW_ID = " + TConstant.BD_ROW_ID + ", ROW_JSON = '" + TConstant.BD_ROW_JSON + "'" +
									  " WHERE ID = " + TConstant.BD_ROW_ID_VALUE;

				string insertCurrencyDenomination = "";
				string currencyDenomination = "";

				try
				{
					// IsOK, Mensaje and MensajeDev describe this read and are set by the base
					// class.
					DataSet data = Get_DataSet_SqlServer(BD,script,BD_SCHEMA_OFF,BD_LOG_ON);

					if(!IsOK){
						_oResp.InternalServerError_EN("Error reading the venezuelan denominations:\r\n "+ Mensaje +" \r\n"+ MensajeDev);
					}
					else if (data == null || data.Tables[0].Rows.Count == 0)
					{
						_oResp.NotFound_EN("table not updated");
					}
					else
					{
						// An empty converted list is treated as a conversion error rather than as
						// "not found".
						List<TTaSpCurrencyDenomination_Model> denominations = THelperConvert.TDataTableToListOrDefault<TTaSpCurrencyDenomination_Model>(data.Tables[0]);

						if (!THelperValidate.TIsNullOrEmpty(denominations))
						{
							var denomination = new TDenominationVE_Model();

							denomination = new TDenominationVE_Model();
							denomination.id = 1;
							denomination.idCountry = 5;
							denomination.name = "PAGO MOVIL";
							denomination.value = 0.01m;
							denomination.active = true;
							// The last argument becomes ROW_ID on insert or update. For example, a
							// stored "2 BSS" row with value 200 differs from 2, so CompareUpdate
							// rewrites it with ROW_ID 3.
							CompareUpdate(denominations,"PAGO MOVIL","PAGO MOVIL",denomination,1);

							denomination = new TDenominationVE_Model();
							denomination.id = 2;
							denomination.idCountry = 5;
							denomination.name = "PUNTO DE VENTA";
							denomination.value = 0.01m;
							denomination.active = true;
							CompareUpdate(denominations,"PUNTO DE VENTA","PUNTO DE VENTA",denomination,1);

							denomination = new TDenominationVE_Model();
							denomination.id = 3;
							denomination.idCountry = 5;
							denomination.name = "EFECTIVO EN BSS";
							denomination.value = 1m;
							denomination.active = true;
							CompareUpdate(denominations,"EFECTIVO EN BSS","EFECTIVO EN BSS",denomination,1);

							denomination = new TDenominationVE_Model();
							denomination.id = 4;
							denomination.idCountry = 5;
							denomination.name = "TRANSFERENCIA BSS";
							denomination.value = 1m;
							denomination.active = true;
							CompareUpdate(denominations,"TRANSFERENCIA BSS","TRANSFERENCIA BSS",denomination,1);

							denomination = new TDenominationVE_Model();
							denomination.id = 7;
							denomination.idCountry = 5;
							denomination.name = "2 BSS";
							denomination.value = 2m;
							denomination.active = true;
							CompareUpdate(denominations,"2 BSS","2 BSS",denomination,3);

							denomination = new TDenominationVE_Model();
							denomination.id = 8;
							denomination.idCountry = 5;
							denomination.name = "5 BSS";
							denomination.value = 5m;
							denomination.active = true;
							CompareUpdate(denominations,"5 BSS","5 BSS",denomination,4);

							denomination = new TDenominationVE_Model();
							denomination.id = 9;
							denomination.idCountry = 5;
							denomination.name = "10 BSS";
							denomination.value = 10m;
							denomination.active = true;
							CompareUpdate(denominations,"10 BSS","10 BSS",denomination,5);

							denomination = new TDenominationVE_Model();
							denomination.id = 10;
							denomination.idCountry = 5;
							denomination.name = "20 BSS";
							denomination.value = 20m;
							denomination.active = true;
							CompareUpdate(denominations,"20 BSS","20 BSS",denomination,6);

							denomination = new TDenominationVE_Model();
							denomination.id = 11;
							denomination.idCountry = 5;
							denomination.name = "50 BSS";
							denomination.value = 50m;
							denomination.active = true;
							CompareUpdate(denominations,"50 BSS","50 BSS",denomination,7);

							// The loop uses the rows as first read, so CompareUpdate's writes are
							// not visible here. The "2 BSS" row stored at 200 still reads as 200
							// and is written again below with value 2 and ROW_ID 1.
							foreach (TTaSpCurrencyDenomination_Model den in denominations)
							{
								currencyDenomination = "";

								// A value of 100 or more is divided by 100. For example, 500
								// becomes 5 and exactly 100 becomes 1, and the row is rewritten
								// with ROW_ID 1.
								if (den.Obj.value >= 100)
								{
									denomination = new TDenominationVE_Model();
									denomination = den.Obj;
									denomination.value = denomination.value/100;

									currencyDenomination = updateScript.Replace(TConstant.BD_ROW_ID, "1");
									currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_JSON, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(denomination, "")));
									currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_ID_VALUE, den.Id.ToString());

									var result = Tran_Exec_SqlServer(BD,currencyDenomination,BD_LOG_ON);
								}
								else if (den.Obj.value < 100)
								{
									if (den.Obj.name.Contains("BSS"))
									{
										if (den.Active)
										{
											// Only active rows whose name contains "BSS", whose
											// value is under 100 and whose name is not in this
											// list are rewritten unchanged with ROW_ID 0.
											// "TRANSFERENCIA BSS" is not in the list, so it is
											// rewritten when it is active.
											if (!THelper.TIn(den.Obj.name, new string[] { "0.50 BSS", "1 BSS", "100 BSS", "PAGO MOVIL", "PUNTO DE VENTA", "EFECTIVO EN BSS" }))
											{
												currencyDenomination = updateScript.Replace(TConstant.BD_ROW_ID, "0");
												currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_JSON, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(den.Obj, "")));
												currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_ID_VALUE, den.Id.ToString());

												var result = Tran_Exec_SqlServer(BD,currencyDenomination,BD_LOG_ON);
											}
										}
									}
								}
							}
							// Once the read succeeds, none of the writes in the calls above record
							// a failure on _oResp, so this reports OK whatever the writes
							// returned.
							if (_oResp.IsOK)
							{
								_oResp.OK_EN("Denomination updated for venezuela.");
							}
						}
						else
						{
							_oResp.InternalServerError_EN("Error converting the venezuelan denominations");
						}
					}
				}
				catch (Exception)
				{
					// Catches failures from the read, the conversion and the loop's writes.
					// Exceptions inside CompareUpdate are caught there and never reach this
					// handler.
					_oResp.InternalServerError_EN("Error reading denominations.");
				}

				// This local function is called above its declaration, which C# allows. It shares
				// the script templates and the two script strings with Post_Exec, and it clears
				// those strings before each use.
				void CompareUpdate(List<TTaSpCurrencyDenomination_Model> denominationList, string denominationFilter, string containsFilter, TDenominationVE_Model denominationToUpdate, short row)
				{
					try
					{
						insertCurrencyDenomination = "";
						currencyDenomination = "";
						// The name must equal a filter exactly, and the first matching row wins.
						// Both filters are passed the same string, so the second test adds nothing.
						var element = denominationList.Where(x => x.Obj.name == denominationFilter || x.Obj.name == containsFilter).FirstOrDefault();

						// An Id of 0 counts as missing, so the fixed entry is inserted as a new
						// row.
						if (element == null || element.Id == 0)
						{
							insertCurrencyDenomination = insertScript.Replace(TConstant.BD_ROW_ID, row.ToString());
							insertCurrencyDenomination = insertCurrencyDenomination.Replace(TConstant.BD_ROW_JSON, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(denominationToUpdate, "")));

							var result = Tran_Exec_SqlServer(BD,insertCurrencyDenomination,BD_LOG_ON);
						}
						else
						{
							if (element.Obj.name.Contains(denominationFilter))
							{
								// Only the value is compared, so a row with a matching name and
								// value keeps its other stored fields.
								if (element.Obj.value != denominationToUpdate.value)
								{
									currencyDenomination = updateScript.Replace(TConstant.BD_ROW_ID, row.ToString());
									currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_JSON, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(denominationToUpdate, "")));
									currencyDenomination = currencyDenomination.Replace(TConstant.BD_ROW_ID_VALUE, element.Id.ToString());

									var result = Tran_Exec_SqlServer(BD,currencyDenomination,BD_LOG_ON);
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
				// Handles anything that escapes the inner try and logs its message through
				// OnTraza.
				_oResp.InternalServerError_EN("Error counting records.");
				OnTraza("Post_Exec Exception:"+ex.Message);
			}
			finally
			{
				// Runs on every path, so each call ends with the same trace entry.
				OnTraza("Post_Exec Finally");
			}
			return _oResp;
		}
	}
}
