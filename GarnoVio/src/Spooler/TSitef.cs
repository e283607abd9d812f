/*
 * Runs an interactive card-terminal dialogue through THelperSitef and turns its numeric codes into
 * TInfoEstatus_DTO results. Each public operation starts a terminal function with
 * THelperSitef.IniciaFuncaoSiTefInterativo and then loops on ContinuaFuncaoSiTef. Each pass
 * answers prompts, identified by a command code and a field code, with values from the caller or
 * with fixed replies such as "-1", "0" or "|". The loop runs until STReturn stops being
 * ESITEF_CONTINUA or a branch breaks out. STReturn is shared instance state: every terminal call
 * overwrites it, and CalcularSTReturn maps its final value to an error status. Displayable
 * terminal messages are kept per station in SQLite, receipts are parsed into ticket fields, and
 * tracing goes to the log file given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.SimplitPOS;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Spooler
{
	/// <summary>
	/// TSitef inherits TInfoEstatus_DTO, but each operation builds and returns its own status
	/// object rather than reporting through this instance.
	/// </summary>
	public class TSitef: TInfoEstatus_DTO
	{
		/// <summary>
		/// Path of the log file used by Traza; when it is null or empty, nothing is logged at all.
		/// </summary>
		string _sFileName;
		/// <summary>The stored card transactions of one lot ({Lote} is replaced with the quoted lot).</summary>
		public static string Get_Sitef_Data = "SELECT * FROM TSitefDataV2 WHERE LotSitef = '{Lote}'";

		/// <summary>
		/// Station code under which ContinuaFuncaoSiTef stores terminal messages through
		/// SaveMessageDB; while it is empty, no message is stored.
		/// </summary>
		public string CodEsta { get; set; }
		/// <summary>
		/// CuponFisCal, DateFiscal and Horario copy the fiscal coupon, date and time of the last
		/// IniciaFuncaoSiTefInterativo call; they are set before validation, so they also hold
		/// rejected input.
		/// </summary>
		public string CuponFisCal { get; set; }
		public string DateFiscal { get; set; }
		public string Horario { get; set; }

		/// <summary>
		/// Receipt lines from the marker line onward; filled by the receipt parsers together with
		/// TicketImp and the Nro* fields below, each of which keeps its earlier value when its line
		/// is missing or too short.
		/// </summary>
		public string[] ArrayTicket { get; private set; }
		/// <summary>
		/// Raw return code of the latest THelperSitef call, or a value an operation forced. Every
		/// operation reads and overwrites it, so it carries over between calls on the same
		/// instance; it is null until the first call.
		/// </summary>
		public int? STReturn { get; private set; }
		public string TicketImp { get; private set; }
		public string NroPos { get; private set; }
		public string NroAutor { get; private set; }
		public string NroOper { get; private set; }
		public string NroLote { get; private set; }
		public string NroTicket { get; private set; }
		/// <summary>
		/// Menu entries built by Menu or, for the report-type choice, by CierreLote; null until one
		/// of them has built it.
		/// </summary>
		public List<TMenuSitef> MenuSitef { get; private set; }

		/// <summary>
		/// Encoder for everything sent to the terminal: ASCII bytes plus a trailing NUL terminator,
		/// so "12" becomes three bytes.
		/// </summary>
		Func<string, byte[]> FGetBArray;
		/// <summary>
		/// Decoder for terminal replies: UTF-8 text cut at the first NUL.
		/// </summary>
		Func<byte[], string> FGetOutPut; 

		/// <summary>
		/// Without a file name tracing is off, and without a station code no terminal message is
		/// saved.
		/// </summary>
		public TSitef()
		{
			// A null string still yields a one-byte buffer, because concatenating null with the
			// NUL character gives just that character.
			FGetBArray = x => System.Text.Encoding.ASCII.GetBytes(x + '\0');
			FGetOutPut = x => {
				var lR = System.Text.Encoding.UTF8.GetString(x);
				try
				{
					// With no NUL in the reply, IndexOf returns -1, Substring throws, and the
					// catch keeps the whole decoded text.
					lR = lR.Substring(0, lR.IndexOf('\0'));
				}
				catch { }
				return lR;
			};
		}

		/// <summary>
		/// Constructor con arhcivo de LOG ERROR. 
		/// El log se esribe en c:\Simplitpos\BD en caso que el generador del LOG no exista
		/// </summary>
		/// <param name="sFileName"></param>
		public TSitef(string sFileName)
		{
			// Same encoder and decoder as the parameterless constructor; the file name turns
			// tracing on.
			FGetBArray = x => System.Text.Encoding.ASCII.GetBytes(x + '\0');
			FGetOutPut = x => {
				var lR = System.Text.Encoding.UTF8.GetString(x);
				try
				{
					lR = lR.Substring(0, lR.IndexOf('\0'));
				}
				catch { }
				return lR;
			};
			_sFileName = sFileName;
		}
		/// <summary>
		/// Also sets CodEsta, which lets ContinuaFuncaoSiTef save terminal messages for this
		/// station.
		/// </summary>
		public TSitef(string sCodEsta, string sFileName)
		{
			FGetBArray = x => System.Text.Encoding.ASCII.GetBytes(x + '\0');
			FGetOutPut = x => {
				var lR = System.Text.Encoding.UTF8.GetString(x);
				try
				{
					lR = lR.Substring(0, lR.IndexOf('\0'));
				}
				catch { }
				return lR;
			};
			_sFileName = sFileName;
			CodEsta = sCodEsta;
		}

		/// <summary>
		/// Turns STReturn into a status. A given non-null status is reused so errors recorded in
		/// the dialogue loop can survive; otherwise a fresh one is built. The result depends on
		/// STReturn: a pending confirmation, a code above ESITEF_SAIDA_INVALIDA, or one of the
		/// listed error codes.
		/// </summary>
		TInfoEstatus_DTO CalcularSTReturn(TInfoEstatus_DTO _info = null)
		{
			var _R = new TInfoEstatus_DTO();
			if (!_info.TIsNull())
			{
				_R = _info;
			}
			// A pending confirmation is not an error: a clean status is replaced by a fresh one,
			// while a status that already carries an error is returned untouched.
			if (STReturn == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
			{
				if (_R.Error == 0) // cuando quiere decir es OK pero no resetee los valores del objeto.
				{
					_R = new TInfoEstatus_DTO();
				}
				else
				{
					return _R;
				}
			}
			else if (STReturn > (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA)
			{
				// Codes above ESITEF_SAIDA_INVALIDA are recorded with their own value as error
				// code, unless the status is already flagged as awaiting confirmation, which is
				// then returned as it is.
				if (_R.Error != (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
				{
					_R.InternalServerError(STReturn??(int)ESitefSTReturn.ESITEF_UNKNOW_ERROR, nameof(ESitefSTReturn.ESITEF_SAIDA_INVALIDA), (TTypeError)(byte)ESitefSTReturn.ESITEF_UNKNOW_ERROR, "");
				}
				else
				{
					return _R; // cuando quiere decir es OK pero no resetee los valores del objeto.
				}
			}
			else
			{
				// Each listed code is reported under its own enum name; a null STReturn or any
				// unlisted value lands in default and becomes an unknown error.
				switch (STReturn)
				{
					case (int)ESitefSTReturn.ESITEF_BAD_PARM:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_BAD_PARM, nameof(ESitefSTReturn.ESITEF_BAD_PARM), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
						break;
					case (int)ESitefSTReturn.ESITEF_COM_PROBLEM:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_COM_PROBLEM, nameof(ESitefSTReturn.ESITEF_COM_PROBLEM), (TTypeError)(byte)ESitefSTReturn.ESITEF_COM_PROBLEM, "");
						break;
					case (int)ESitefSTReturn.ESITEF_CAP_NOT_CONF:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_CAP_NOT_CONF, nameof(ESitefSTReturn.ESITEF_CAP_NOT_CONF), (TTypeError)(byte)ESitefSTReturn.ESITEF_CAP_NOT_CONF, "");
						break;
					case (int)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE, nameof(ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE), (TTypeError)(byte)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE, "");
						break;
					case (int)ESitefSTReturn.ESITEF_SIGN_ERROR:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_SIGN_ERROR, nameof(ESitefSTReturn.ESITEF_SIGN_ERROR), (TTypeError)(byte)ESitefSTReturn.ESITEF_SIGN_ERROR, "");
						break;
					default:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_UNKNOW_ERROR, nameof(ESitefSTReturn.ESITEF_UNKNOW_ERROR), (TTypeError)(byte)ESitefSTReturn.ESITEF_UNKNOW_ERROR, "");
						break;
				}
			}
			return _R;
		}

		/// <summary>
		/// Esta función es la responsable de efectuar la configuración inicial del Pinpad y es primera función que debe 
		/// ser invocada por la Aplicación Externa.
		/// Realiza la validación de las parámetros de Pinpad de de las transacciones interactivas.
		/// </summary>
		/// <param name="sEndSiTef"></param>
		/// <param name="sIdLoja"></param>
		/// <param name="sIdTerminal"></param>
		/// <param name="nReservado"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO ConfiguraIntSiTefInterativo(string sEndSiTef, string sIdLoja, string sIdTerminal, short nReservado)
		{
			// Each of the three identifiers must be non-empty; the first one missing returns
			// ESITEF_BAD_PARM without calling the terminal.
			Traza("ConfiguraIntSiTefInterativo");
			var _R = new TInfoEstatus_DTO();

			try
			{
				if (sEndSiTef.TIsNullOrEmpty())
				{
					_R.InternalServerError((int)ESitefSTReturn.ESITEF_BAD_PARM, nameof(ESitefSTReturn.ESITEF_BAD_PARM), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
					return _R;
				}
				if (sIdLoja.TIsNullOrEmpty())
				{
					_R.InternalServerError((int)ESitefSTReturn.ESITEF_BAD_PARM, nameof(ESitefSTReturn.ESITEF_BAD_PARM), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
					return _R;
				}
				if (sIdTerminal.TIsNullOrEmpty())
				{
					_R.InternalServerError((int)ESitefSTReturn.ESITEF_BAD_PARM, nameof(ESitefSTReturn.ESITEF_BAD_PARM), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
					return _R;
				}

				Traza("sEndSiTef: " + sEndSiTef);
				Traza("sIdLoja: " + sIdLoja);
				Traza("sIdTerminal: " + sIdTerminal);
				Traza("ConfiguraIntSiTefInterativo - Fin Envio");
				// The three identifiers are sent as NUL-terminated ASCII; nReservado is passed
				// through unchanged.
				STReturn = THelperSitef.ConfiguraIntSiTefInterativo(FGetBArray(sEndSiTef), FGetBArray(sIdLoja), FGetBArray(sIdTerminal), nReservado);
				Traza("ConfiguraIntSiTefInterativo - Resultado");
				Traza("STReturn: " + STReturn);
				Traza("ConfiguraIntSiTefInterativo - Fin Resultado");

				// Only a return of zero gives a fresh, error-free status. Codes 1, 2, 3, 6 and 7
				// map to the enum errors written beside them, while 8 and any other value become
				// an unknown error.
				switch (STReturn)
				{
					case 0:
						_R = new TInfoEstatus_DTO();
						break;
					case 1:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_BAD_PARM, nameof(ESitefSTReturn.ESITEF_BAD_PARM), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
						break;
					case 2:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_COM_PROBLEM, nameof(ESitefSTReturn.ESITEF_COM_PROBLEM), (TTypeError)(byte)ESitefSTReturn.ESITEF_COM_PROBLEM, "");
						break;
					case 3:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_CAP_NOT_CONF, nameof(ESitefSTReturn.ESITEF_CAP_NOT_CONF), (TTypeError)(byte)ESitefSTReturn.ESITEF_CAP_NOT_CONF, "");
						break;
					case 6:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE, nameof(ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE), (TTypeError)(byte)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE, "");
						break;
					case 7:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_SIGN_ERROR, nameof(ESitefSTReturn.ESITEF_SIGN_ERROR), (TTypeError)(byte)ESitefSTReturn.ESITEF_SIGN_ERROR, "");
						break;
					case 8:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_UNKNOW_ERROR, nameof(ESitefSTReturn.ESITEF_UNKNOW_ERROR), (TTypeError)(byte)ESitefSTReturn.ESITEF_UNKNOW_ERROR, "");
						break;
					default:
						_R.InternalServerError((int)ESitefSTReturn.ESITEF_UNKNOW_ERROR, nameof(ESitefSTReturn.ESITEF_UNKNOW_ERROR), (TTypeError)(byte)ESitefSTReturn.ESITEF_UNKNOW_ERROR, "");
						break;
				}
			}
			catch (Exception eEx)
			{
				// An exception becomes an unknown error; here STReturn keeps whatever the call
				// set, unlike the other operations, which force it.
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
			}
			finally
			{
				Traza("Fin ConfiguraIntSiTefInterativo");
			}
			return _R;
		}
		/// <summary>
		/// Esta función dispara el procesamiento de una función interactiva de la CliSiTef. 
		/// Ésta función debe ser invocada después de la invocación de la función de ConfiguraSiTefInterativo.
		/// </summary>
		/// <param name="nFuncao"></param>
		/// <param name="sValor"></param>
		/// <param name="sCuponFiscal"></param>
		/// <param name="sDataFiscal"></param>
		/// <param name="sHorario"></param>
		/// <param name="sOperador"></param>
		/// <param name="sRestricoes"></param>
		/// <param name="sCedula"></param>
		/// <param name="sTipoCta"></param>
		/// <param name="sCodEsta"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO IniciaFuncaoSiTefInterativo(int nFuncao, string sValor, string sCuponFiscal, string sDataFiscal, string sHorario, string sOperador, string sRestricoes, string sCedula, string sTipoCta, string sCodEsta)
		{
			// Sale mode: ContinuaFuncaoSiTef uses it to pick which terminal messages are saved and
			// to detect "CANCELADA".
			short pmCampo = (short)ESitefCampo.Transaccion;
			// Counts answers sent to confirmation, identity-number and account-type prompts; used
			// to stop a repeated identity-number request.
			int StepTransaccion = 0;

			CuponFisCal = sCuponFiscal;
			DateFiscal = sDataFiscal;
			Horario = sHorario;

			Traza("IniciaFuncaoSiTefInterativo");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("Enviando");
				Traza("nFuncao: " + nFuncao);
				Traza("sValor: " + sValor);
				// Commas are dropped before sending, so "1,250.00" becomes "1250.00"; a null
				// sValor throws here and ends as an unknown error.
				sValor = sValor.Replace(",", "");
				Traza("sValor Modificado: " + sValor);
				Traza("sCuponFiscal: " + sCuponFiscal);
				Traza("sDataFiscal: " + sDataFiscal);
				Traza("sHorario: " + sHorario);
				Traza("sOperador: " + sOperador);
				Traza("sRestricoes: " + sRestricoes);
				Traza("sCedula: " + sCedula);
				Traza("sTipoCta: " + sTipoCta);

				// Inputs are checked in this order and only the first failure is recorded, with
				// the parameter name as message. sRestricoes is passed without any check, and
				// sCedula and sTipoCta are needed only later, to answer prompts.
				if (sValor.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sValor), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sCuponFiscal.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sCuponFiscal), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sDataFiscal.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sDataFiscal), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (!sDataFiscal.TIsDate_yyyyMMdd())
				{
					_R.InternalServerError(nameof(sDataFiscal), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sHorario.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sHorario), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (!sHorario.TIsHour_hhmmss())
				{
					_R.InternalServerError(nameof(sHorario), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sOperador.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sOperador), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sCedula.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sCedula), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else if (sTipoCta.TIsNullOrEmpty())
				{
					_R.InternalServerError(nameof(sTipoCta), (TTypeError)(byte)ESitefSTReturn.ESITEF_BAD_PARM, "");
				}
				else
				{
					Traza("");
					// The start call carries amount, coupon, date, time, operator and
					// restrictions; the identity number and account type are not sent here.
					STReturn = THelperSitef.IniciaFuncaoSiTefInterativo(nFuncao, FGetBArray(sValor), FGetBArray(sCuponFiscal), FGetBArray(sDataFiscal), FGetBArray(sHorario), FGetBArray(sOperador), FGetBArray(sRestricoes));
					Traza("STReturn: " + STReturn);
					Traza("");
					if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
					{
						// Each pass asks the terminal for its next step. ContinuaFuncaoSiTef
						// overwrites STReturn, so the loop ends when the terminal stops returning
						// ESITEF_CONTINUA or a branch forces another value.
						while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
						{
							var sMsgtotem = "";
							var _Info = ContinuaFuncaoSiTef("", 0, 0, 0, 0, pmCampo);
							// nRetorno carries the command returned by the terminal and pmStep its
							// field type; command zero with the receipt field hands the receipt
							// text to ObtenerDatosComprobante.
							if (_Info.nRetorno == 0)
							{
								if (_Info.pmStep == (int)ESitefSTReturn.ESITEF_REQ_COMPROBANTE)
								{
									ObtenerDatosComprobante(_Info.pmTextoEspecial);
								}
							}
							else if (_Info.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER || _Info.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER_HIDDEN)
							{
								// Only three prompts get an answer: confirmation with "0",
								// identity number with sCedula and account type with sTipoCta. Any
								// other field requested from the user gets nothing on this pass.
								switch (_Info.pmStep)
								{
									case (int)ESitefSTReturn.ESITEF_REQ_CONFIRM: // CONFIRMAR LA OPERACION
										sMsgtotem = "0";
										break;
									case (int)ESitefSTReturn.ESITEF_REQ_CEDULA: // ENVIAR PARAMETRO CEDULA
										sMsgtotem = sCedula;
										break;
									case (int)ESitefSTReturn.ESITEF_REQ_TIPO_CUENTA: // ENVIAR PARAMETRO TIPO DE CUENTA
										sMsgtotem = sTipoCta;
										break;
								}
								if (_Info.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM || _Info.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CEDULA || _Info.pmStep == (int)ESitefSTReturn.ESITEF_REQ_TIPO_CUENTA)
								{
									// The reply is checked only for a repeated identity-number
									// request; the next pass starts again with an empty request.
									_Info = ContinuaFuncaoSiTef(sMsgtotem, _Info.nRetorno, _Info.pmStep, _Info.pmTamMin, _Info.pmTamMax, pmCampo);
									StepTransaccion += 1;
									// On exactly the fifteenth answer, if the terminal asks for
									// the identity number once more, the sale stops with a
									// critical message and STReturn is forced to
									// ESITEF_SAIDA_INVALIDA, which ends the loop.
									if (StepTransaccion == 15 && _Info.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CEDULA)
									{
										_R.InternalServerError((int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, "Cantidad de intentos superada", (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.CRITICAL, "");
										STReturn = (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA; // Este para el ciclo y la transacción, nunca debe enviar OK.
									}
								}
							}
							else if (_Info.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
							{
								var lMensajes = _Info.pmTextoEspecial?.TSplit(";");
								// A field equal to ESITEF_SAIDA_INVALIDA cancels with the terminal
								// text. Otherwise a text of exactly two ';'-separated parts
								// cancels with the second part stripped of NUL and control
								// characters, e.g. "A;Rechazada" gives "Rechazada". Any other
								// shape leaves STReturn as the terminal returned it.
								if (_Info.pmStep == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA)
								{
									STReturn = (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA;
									_R.InternalServerError((int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, _Info.pmTextoEspecial + " - Transaccion cancelada", (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.ALERT, "");
								}
								else if (lMensajes != null && lMensajes.Length == 2)
								{
									STReturn = (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA;
									_R.InternalServerError((int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, new string(lMensajes[1]?.TWhereIf(x => x != '\0' && x >= ' ').TToArray()), (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.ALERT, "");
								}
							}
						}
					}
					// Passes the final STReturn and any error recorded in the loop to
					// CalcularSTReturn, which decides which of them the caller sees.
					_R = CalcularSTReturn(_R);
				}

			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR;
			}
			finally
			{
				// For function codes from AnulacionPagoCredito to FinalizarAnulacionPagoCredito
				// the transaction is finalized even after an exception or a failed validation,
				// with status 1 only when STReturn is ESITEF_OK and 0 otherwise.
				if (nFuncao >= (int)ESitefFuncao.AnulacionPagoCredito && nFuncao <= (int)ESitefFuncao.FinalizarAnulacionPagoCredito)
				{
					short p_status = 0;
					// Coupon, date and time are sent NUL-terminated, and the last argument is
					// null.
					byte[] pstxIdTransacao = FGetBArray(sCuponFiscal);
					byte[] pstxDataHoraTransacaoComprovante = FGetBArray(sDataFiscal);
					byte[] pstxValorTransacao = FGetBArray(sHorario);
					byte[] pstxCodigoPraca = null;
					if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
					{
						p_status = 1;
					}

					Traza("FinalizaFuncaoSiTefInterativo");
					THelperSitef.FinalizaFuncaoSiTefInterativo(p_status, pstxIdTransacao, pstxDataHoraTransacaoComprovante, pstxValorTransacao, pstxCodigoPraca);
					Traza("Fin FinalizaFuncaoSiTefInterativo");
				}
				Traza("Fin IniciaFuncaoSiTefInterativo");
			}
			// Clears the station's stored terminal message, keyed by the sCodEsta argument rather
			// than the CodEsta property used by SaveMessageDB.
			DeleteMessage(sCodEsta);
			return _R;
		}

		/// <summary>
		/// Continúa la transacción interactiva de la CliSiTef enviando el buffer indicado y devuelve
		/// el comando, el tipo de campo, los tamaños y el texto recibidos.
		/// Los mensajes que se deben mostrar se guardan para la estación.
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <param name="pmComando"></param>
		/// <param name="pmTipoCampo"></param>
		/// <param name="pmTamMin"></param>
		/// <param name="pmTamMax"></param>
		/// <param name="pmCampo"></param>
		/// <returns></returns>
		(int nRetorno, int pmStep, short pmTamMin, short pmTamMax, string pmTextoEspecial) ContinuaFuncaoSiTef(string sBuffer, int pmComando, int pmTipoCampo, short pmTamMin, short pmTamMax, short pmCampo = 0)
		{
			// Request values are collected here so that one trace line holds both the request and
			// the reply.
			string msgtxt = "Envio: " + sBuffer + " | Comando: " + pmComando + " | TipoCampo: " + pmTipoCampo + " | TamMin: " + pmTamMin + " | TamMax: " + pmTamMax + "\n";
			byte[] lBuffer;
			// Values longer than three characters are sent as they are. Shorter ones such as "0",
			// "-1" or "|" are copied into a 512-byte buffer, which also gives the terminal room to
			// write its reply.
			if (sBuffer.Length > 3)
			{
				lBuffer = FGetBArray(sBuffer);
			}
			else
			{
				lBuffer = new byte[512];
				var lValor = FGetBArray(sBuffer);
				Array.Copy(lValor, lBuffer, lValor.Length);
			}

			// The terminal writes its reply into lBuffer and may change command, field type and
			// sizes through the ref arguments; the function result becomes STReturn, which drives
			// every caller's loop.
			int lR = THelperSitef.ContinuaFuncaoSiTefInterativo(ref pmComando, ref pmTipoCampo, ref pmTamMin, ref pmTamMax, lBuffer, lBuffer.Length, 0);
			STReturn = lR;
			// The reply is decoded as UTF-8 up to the first NUL; with no NUL the catch keeps the
			// whole buffer text.
			string s = System.Text.Encoding.UTF8.GetString(lBuffer);
			try
			{
				s = s.Substring(0, s.IndexOf((char)00));
			}
			catch { }

			msgtxt = msgtxt + "Respuesta: " + s + " | Texto: " + s + " | Comando: " + pmComando + " | TipoCampo: " + pmTipoCampo + " | TamMin: " + pmTamMin + " | TamMax: " + pmTamMax + " | Fin";
			Traza(msgtxt);

			bool IsSave = false;
			// Any of these four message commands counts as displayable text.
			bool IsMensaje = pmComando == (int)ESitefComando.MensajeOperador || pmComando == (int)ESitefComando.MensajeCliente || pmComando == (int)ESitefComando.MensajeAmbos || pmComando == (int)ESitefComando.MensajeEspecial;
			// The saved field types depend on the mode: a sale also keeps customer messages, an
			// annulment only the no-field and display cases; with any other pmCampo nothing is
			// saved.
			if (pmCampo == (short)ESitefCampo.Transaccion)
			{
				if (IsMensaje && (pmTipoCampo == (int)ESitefTipoCampo.Ninguno || pmTipoCampo == (int)ESitefTipoCampo.MensajeVisor || pmTipoCampo == (int)ESitefTipoCampo.MensajeCliente))
				{
					IsSave = true;
				}
			}
			else if (pmCampo == (short)ESitefCampo.Anulacion)
			{
				if (IsMensaje && (pmTipoCampo == (int)ESitefTipoCampo.Ninguno || pmTipoCampo == (int)ESitefTipoCampo.MensajeVisor))
				{
					IsSave = true;
				}
			}
			// In a sale, special messages aimed at the customer are still left out.
			if (IsSave && pmCampo == (short)ESitefCampo.Transaccion)
			{
				if (pmComando == (int)ESitefComando.MensajeEspecial && pmTipoCampo == (int)ESitefTipoCampo.MensajeCliente)
				{
					IsSave = false;
				}
			}
			// An operator message without a field that contains "CANCELADA" is reported back with
			// the Cancelada command; IsSave was decided before, so that message is still saved.
			if (pmCampo == (short)ESitefCampo.Transaccion && pmComando == (int)ESitefComando.MensajeOperador && pmTipoCampo == (int)ESitefTipoCampo.Ninguno)
			{
				if (s.Contains("CANCELADA"))
				{
					pmComando = (int)ESitefComando.Cancelada;
				}
			}
			if (IsSave)
			{
				SaveMessageDB(CodEsta, s);
			}
			// The tuple order matters: callers read the returned command as nRetorno and the field
			// type as pmStep.
			return (pmComando, pmTipoCampo, pmTamMin, pmTamMax, s);
		}

		/// <summary>
		/// Esta función dispara el visualización del manú interacivo de las funciones de la CliSiTef. Ésta función debe ser 
		/// invocada después de la invocación de la función de ConfiguraIntSiTefInterativo.
		/// </summary>
		/// <returns></returns>
		public TInfoEstatus_DTO Menu()
		{
			
			// Traza skips empty messages, so the empty calls in this and the following operations
			// write nothing.
			Traza("");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("");
				// The menu function is started with six arguments that are each a single NUL byte.
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.Menu, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn ==(int) ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						// Each pass sends an empty reply and waits until the terminal requests
						// confirmation.
						var _R2 = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						// On that request the menu is built from fixed names and routes, with
						// nothing copied from the reply, and STReturn is forced to ESITEF_OK to
						// end the loop. It has seven top-level entries; two of them carry two-item
						// submenus.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
						{
							MenuSitef = new List<TMenuSitef>();

							var msubMenuDatos = new List<TMenuSitef>();
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eTarjetaDeCreditos, name = "PAGO CON TARJETA DE CREDITOS", method = "POST", url = "SitefPagTarCre" });
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eTarjetaDebitos, name = "PAGO CON TARJETA DE DEBITOS", method = "POST", url = "SitefPagTarDeb" });
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eEfectuarAnulacionRevisionTarCre, name = "REVERSO DE TARJETA DE CREDITO", method = "POST", url = "SitefAnuTarCre" });
							
							// Datos o Cheques
							msubMenuDatos = new List<TMenuSitef>();
							msubMenuDatos.Add(new TMenuSitef(){ id = (int)ESitefMenus.eCreditoConta, name = "PAGO CON CREDITO CONTABLE", method = "POST", url = "SitefPagCheCon" });
							msubMenuDatos.Add(new TMenuSitef(){ id = (int)ESitefMenus.eCreditoConsu, name = "PAGO CON CREDITO AL CONSUMIDOR", method = "POST", url = "SitefPagCheCon" });
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eDatos, name = "CHEQUES", method = "POST", url = "SitefPagCheCon", subMenu = msubMenuDatos });

							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eChequesDevueltos, name = "CHEQUES DEVUELTOS", method = "POST", url = "SitefPagCheDev" });
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eConsultaChequesDevueltos, name = "CONSULTA DE CHEQUES DEV.", method = "POST", url = "SitefPagConChe" });

							var msubMenuOtros = new List<TMenuSitef>();
							msubMenuOtros.Add(new TMenuSitef(){ id = (int)ESitefMenus.eCarteraPropia, name = "CARTERA PROPIA", method = "POST", url = "SitefOtrCarPro" });
							msubMenuOtros.Add(new TMenuSitef(){ id = (int)ESitefMenus.eCarteroTerceros, name = "CARTERA DE TERCEROS", method = "POST", url = "SitefOtrCarPro" });
							MenuSitef.Add(new TMenuSitef(){ id = (int)ESitefMenus.eOtras, name = "OPCIONES VARIAS", method = "POST", url = "SitefOtrCarPro", subMenu = msubMenuOtros });
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
						}
					}
				}
				// The status is derived from STReturn alone, not from anything recorded in the
				// loop.
				_R = CalcularSTReturn();
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función comprueba la comunicación del sistema con la CliSiTef. Ésta función debe ser
		/// invocada después de la invocación de la función de ConfiguraIntSiTefInterativo.
		/// Esta función es responsable de efectuar la comprobación de la comunicación con el servidor de la CliSiTef.
		/// </summary>
		/// <returns></returns>
		public TInfoEstatus_DTO TestDeComunicacion(string sBuffer)
		{
			Traza("");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("");
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.TestComunicacionSiTef, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					// Counts passes; because the check runs after each pass's requests and before
					// the increment, a sixteenth pass still talks to the terminal and then stops
					// with a communication error.
					var StepTransaccion = 0;
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var _R2 = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						// A cancel-or-back command is answered with sBuffer.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							_R2 = ContinuaFuncaoSiTef(sBuffer, _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
						}
						// This pair is answered with "|", and the reply text must read "ERROR" in
						// any case to count as success; any other text, or none, records a
						// communication problem and leaves the loop.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_OK && _R2.pmStep == (int)ESitefSTReturn.ESITEF_COM_CRYPT_ERROR)
						{
							_R2 = ContinuaFuncaoSiTef("|", _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
							if (_R2.pmTextoEspecial?.ToUpper() != "ERROR")
							{
								_R.InternalServerError((int)ESitefSTReturn.ESITEF_COM_PROBLEM, nameof(ESitefSTReturn.ESITEF_SAIDA_INVALIDA), (TTypeError)(byte)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, "");
								break;
							}
							_R.OK((int)ESitefSTReturn.ESITEF_OK, "Sitef Funcionando y conectado por sockets" + _R2.pmTextoEspecial);
						}
						// This pair ends the test as successful by forcing STReturn to ESITEF_OK.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_BAD_PARM && _R2.pmStep == (int)ESitefSTReturn.ESITEF_OK)
						{
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
							break;
						}
						if (StepTransaccion >= 15)
						{
							_R.InternalServerError((int)ESitefSTReturn.ESITEF_COM_PROBLEM, nameof(ESitefSTReturn.ESITEF_SAIDA_INVALIDA), (TTypeError)(byte)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, "");
							break;
						}
						StepTransaccion += 1;
					}
				}
				// A status already marked OK with STReturn at ESITEF_OK is returned as built in
				// the loop; otherwise CalcularSTReturn merges the code into it.
				if (!_R.IsOK || STReturn != (int)ESitefSTReturn.ESITEF_OK)
				{
					_R = CalcularSTReturn(_R);
				}				
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la reimpresión del comprobante de la CliSiTef. Ésta función debe ser 
		/// invocada después de la invocación de la función de ConfiguraIntSiTefInterativo.
		/// </summary>
		/// <returns></returns>
		public TInfoEstatus_DTO ReimprimirComprobante(string sBuffer)
		{
			Traza("");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("");
				// Starts the receipt reprint function with six empty arguments.
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.ReimpCupomSiTef, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var _R2 = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						// Cancel-or-back is answered with sBuffer and the next pair with "|"; both
						// checks run in the same pass, each on the reply of the one before.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							_R2 = ContinuaFuncaoSiTef(sBuffer, _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
						}
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_OK && _R2.pmStep == (int)ESitefSTReturn.ESITEF_COM_CRYPT_ERROR)
						{
							_R2 = ContinuaFuncaoSiTef("|", _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
						}
						// Command zero with field ESITEF_OK carries the receipt, stored whole in
						// TicketImp without parsing it into fields.
						if (_R2.nRetorno == 0 && _R2.pmStep == (int)ESitefSTReturn.ESITEF_OK)
						{
							TicketImp = _R2.pmTextoEspecial;
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
							break;
						}
					}
				}
				// The status comes from STReturn alone.
				_R = CalcularSTReturn();
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la función de Anulación de una Transaccion TEF interactiva de la CliSiTef.
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <param name="sTipoAnul"></param>
		/// <param name="sMonto"></param>
		/// <param name="sFecha"></param>
		/// <param name="sNroOper"></param>
		/// <param name="sCuponFiscal"></param>
		/// <param name="sDataFiscal"></param>
		/// <param name="sHorario"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO AnulacionTrans(string sBuffer, string sTipoAnul, string sMonto, string sFecha, string sNroOper, string sCuponFiscal, string sDataFiscal, string sHorario)
		{
			// Annulment mode: ContinuaFuncaoSiTef saves only messages without a field or meant for
			// the display.
			short pmCampo = (short)ESitefCampo.Anulacion;
			var _R = new TInfoEstatus_DTO();
			int StepTransaccion = 0;
			try
			{
				Traza("");
				Traza("sBuffer: " + sBuffer);
				Traza("sTipoAnul: " + sTipoAnul?.ToString());
				Traza("sMonto: " + sMonto);
				// Commas are removed from the amount as in a sale; a null amount throws and
				// becomes an unknown error.
				sMonto = sMonto.Replace(",", "");
				Traza("sMonto Modificado: " + sMonto);
				Traza("sFecha: " + sFecha);
				Traza("sNroOper: " + sNroOper);
				Traza("sCuponFiscal: " + sCuponFiscal);
				Traza("sDataFiscal: " + sDataFiscal);
				Traza("sHorario: " + sHorario);

				Traza("");
				// The operator is sent as "-1" and the restrictions as "|".
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.AnulacionPagoCredito, FGetBArray(sMonto), 
					FGetBArray(sCuponFiscal), FGetBArray(sDataFiscal), FGetBArray(sHorario),FGetBArray("-1"), FGetBArray("|"));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var lR = ContinuaFuncaoSiTef("", 0, 0, 0, 0, pmCampo);
						// Cancel-or-back prompts are answered by their count: first sBuffer,
						// second sTipoAnul, third the AnulacionPagoCredito code as text. Later
						// ones get no answer, and the fifteenth records an error and leaves the
						// loop.
						if(lR.nRetorno== (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && lR.pmStep== (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
                        {							
							StepTransaccion +=1;

							if(StepTransaccion == 1)
                            {
								lR = ContinuaFuncaoSiTef(sBuffer, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
                            }
							else if (StepTransaccion == 2)
							{
								lR = ContinuaFuncaoSiTef(sTipoAnul, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
							}
							else if (StepTransaccion == 3)
							{
								lR = ContinuaFuncaoSiTef(((int)ESitefFuncao.AnulacionPagoCredito).ToString(), lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
							}
							if(StepTransaccion==15)
                            {
								_R.InternalServerError((int)ESitefSTReturn.ESITEF_UNKNOW_ERROR, nameof(ESitefSTReturn.ESITEF_SAIDA_INVALIDA), (TTypeError)(byte)ESitefSTReturn.ESITEF_SAIDA_INVALIDA, "");
								break;
							}
						}
						// The checks below run in sequence on whatever reply the previous one
						// produced, so one pass can answer amount, date and operation number in
						// turn.
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_MONTO)
						{
							lR = ContinuaFuncaoSiTef(sMonto, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
						}
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_FECHA)
						{
							lR = ContinuaFuncaoSiTef(sFecha, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
						}
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_NRO_OPER)
						{
							lR = ContinuaFuncaoSiTef(sNroOper, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax, pmCampo);
						}
						if (lR.nRetorno == 0 && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_COMPROBANTE)
						{
							// Annulment receipts go to the annulment parser, which fills the same
							// ticket fields.
							ObtenerDatosComprobanteAnulacion(lR.pmTextoEspecial);
						}
					}
				}
				// The status object is rebuilt from STReturn only when no error was recorded in
				// it.
				if (_R.Error == (int)ESitefSTReturn.ESITEF_OK)
				{
					_R = CalcularSTReturn();
				}
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				// Finalization is skipped after a communication problem or an unavailable service.
				// Otherwise it runs only when sTipoAnul holds the credit or debit annulment code,
				// with status 1 only when STReturn is ESITEF_OK.
				if (_R.Error != (int)ESitefSTReturn.ESITEF_COM_PROBLEM && _R.Error != (int)ESitefSTReturn.ESITEF_SERV_NOT_AVAILABLE)
				{
					if ((sTipoAnul == ((int)ESitefFuncao.AnulacionPagoCredito).ToString() || sTipoAnul == ((int)ESitefFuncao.AnulacionPagoDebito).ToString()))
					{
						short p_status = 0;
						byte[] pstxIdTransacao = FGetBArray(sCuponFiscal);
						byte[] pstxDataHoraTransacaoComprovante = FGetBArray(sDataFiscal);
						byte[] pstxValorTransacao = FGetBArray(sHorario);
						byte[] pstxCodigoPraca = null;
						if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
						{
							p_status = 1;
						}
						THelperSitef.FinalizaFuncaoSiTefInterativo(p_status, pstxIdTransacao, pstxDataHoraTransacaoComprovante, pstxValorTransacao, pstxCodigoPraca);
					}
				}
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la función de inicialización forzada que se utiliza en transacciones que necesitan 
		/// información sobre la aplicación siendo utilizada por el operador de transacciones.
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO Ini_Forzada(string sBuffer)
		{
			Traza("");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("");
				// Starts the forced initialization with six empty arguments; cancel-or-back
				// prompts are answered with sBuffer.
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.eIni_Forzada, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var lR = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							lR = ContinuaFuncaoSiTef(sBuffer, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
						}
						// A confirmation prompt gets "-1". ContinuaFuncaoSiTef copies it into a
						// 512-byte buffer because it is under four characters.
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
						{
							lR = ContinuaFuncaoSiTef("-1", lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
						}
					}
				}
				// The status comes from STReturn alone.
				_R = CalcularSTReturn();
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la función de consulta de la última venta realizada en SiTef
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO ConsulUltVenta(string sBuffer)
		{
			Traza("");
			var _R = new TInfoEstatus_DTO();
			try
			{
				Traza("");
				// Asks for the last sale; the text that arrives with command zero and field
				// ESITEF_OK is stored in TicketImp and ends the loop.
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.eTxApiGetLastSale, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var _R2 = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							_R2 = ContinuaFuncaoSiTef(sBuffer, _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
						}
						if (_R2.nRetorno == 0 && _R2.pmStep == (int)ESitefSTReturn.ESITEF_OK)
						{
							TicketImp = _R2.pmTextoEspecial;
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
							break;
						}
					}
				}
				_R = CalcularSTReturn();
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la función de Cierre de Lote TEF. Ésta función puede ser invocada después de la invocación 
		/// de la función ConfiguraIntSiTefInterativo.
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <param name="sTipoDeCierre"></param>
		/// <param name="sConfir"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO CierreLote(string sBuffer, string sTipoDeCierre, string sConfir = "-1")
		{
			// sConfir, "-1" by default, decides whether the report type is asked of the caller or
			// sent to the terminal, and which label is returned.
			Traza("Inicio");
			var _R = new TInfoEstatus_DTO();
			// Counts cancel-or-back prompts: the first is answered with sBuffer, the second with
			// sTipoDeCierre, and later ones get nothing.
			var StepTransaccion = 0;
			try
			{
				Traza("");
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.FecharLote, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var lR = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							StepTransaccion += 1;

							if (StepTransaccion == 1)
							{
								lR = ContinuaFuncaoSiTef(sBuffer, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
							}
							else if (StepTransaccion == 2)
							{
								lR = ContinuaFuncaoSiTef(sTipoDeCierre, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
							}
						}
						// Confirmation requested from the user is always answered with "-1" here,
						// whatever sConfir holds.
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
						{
							lR = ContinuaFuncaoSiTef("-1", lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
						}
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_OK && lR.pmStep == (int)ESitefSTReturn.ESITEF_COM_CRYPT_ERROR)
						{
							lR = ContinuaFuncaoSiTef("|", lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
						}
						// This confirmation branch acts only when closing the lot, that is, when
						// sTipoDeCierre equals the FecharLote code as text.
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_OK && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
						{
							if (sTipoDeCierre == ((int)ESitefFuncao.FecharLote).ToString())
							{
								// Any sConfir other than the ESITEF_COM_PROBLEM code text is sent
								// as the choice. A label is picked by matching sConfir against
								// three code texts, and no match leaves it empty. The call then
								// ends as OK with a CONFIRM-type message.
								if (sConfir != ((int)ESitefSTReturn.ESITEF_COM_PROBLEM).ToString())
								{
									lR = ContinuaFuncaoSiTef(sConfir, lR.nRetorno, lR.pmStep, lR.pmTamMin, lR.pmTamMax);
									OnTraza("Inicio");
									OnTraza("_Info.ticket " + lR.nRetorno.ToString());
									OnTraza("_Info.CAMPO " + lR.pmStep.ToString());
									OnTraza("_Info.TAMMIN " + lR.pmTamMin.ToString());
									OnTraza("_Info.TAMMAX " + lR.pmTamMax.ToString());
									OnTraza("_Info.MsgTotem " + STReturn);
									OnTraza("_Info.Fin" + lR.pmTextoEspecial);
									var s = "";
									// ESPERANDO RESPUESTA SOBRE TIPO DE INFORME DESEADO
									if (sConfir == ((int)ESitefSTReturn.ESITEF_OK).ToString())
									{
										s = "0: (Un único producto)";
									}
									else if (sConfir == ((int)ESitefSTReturn.ESITEF_UNKNOW_ERROR).ToString())
									{
										s = "1: (detallado por Producto)";
									}
									else if (sConfir == ((int)ESitefSTReturn.ESITEF_CAP_NOT_CONF).ToString())
									{
										s = "2: (Detallado por Cuotas)";
									}
									_R.OK((int)GarnoVio.DTO.TTypeMsg_DTO.CONFIRM, s);
									STReturn = (int)ESitefSTReturn.ESITEF_OK;
									break;
								}
								// When sConfir equals that code, the three report types are put
								// into MenuSitef and the call stops with ESITEF_REQ_CONFIRM and an
								// alert, without sending any choice to the terminal.
								MenuSitef = new List<TMenuSitef>();
								MenuSitef.Add(new TMenuSitef() { id = (int)ESitefMenus.eGeneral, name = "General", method = "POST", url = "SitefPagCheCon" });
								MenuSitef.Add(new TMenuSitef() { id = (int)ESitefMenus.ePorProducto, name = "Por Producto", method = "POST", url = "SitefPagCheCon" });
								MenuSitef.Add(new TMenuSitef() { id = (int)ESitefMenus.ePorCuotas, name = "Por Cuotas", method = "POST", url = "SitefPagCheCon" });
								STReturn = (int)ESitefSTReturn.ESITEF_REQ_CONFIRM;
								_R.InternalServerError((int)ESitefSTReturn.ESITEF_REQ_CONFIRM, "Esperando Salida del Sitef", (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.ALERT, "");
								break;
							}
						}
						// This pair means the terminal wants input from the user; its text is
						// returned as an alert and STReturn becomes ESITEF_REQ_CONFIRM.
						if (lR.nRetorno == (int)ESitefSTReturn.ESITEF_OK && lR.pmStep == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER)
						{
							_R.InternalServerError(lR.nRetorno, lR.pmTextoEspecial, (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.ALERT, "");
							STReturn = (int)ESitefSTReturn.ESITEF_REQ_CONFIRM;
							break;
						}
						if (lR.nRetorno == 0 && lR.pmStep == (int)ESitefSTReturn.ESITEF_OK)
						{
							// The closing receipt is stored whole in TicketImp.
							TicketImp = lR.pmTextoEspecial;
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
							break;
						}
					}
				}
				// A pending confirmation keeps _R exactly as the loop left it; any other outcome
				// is merged through CalcularSTReturn.
				if (STReturn != (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
				{
					_R = CalcularSTReturn(_R);
				}
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Esta función dispara la función de Reportes TEF. Ésta función puede ser invocada después de la invocación 
		/// de la función ConfiguraIntSiTefInterativo.
		/// </summary>
		/// <param name="sBuffer"></param>
		/// <param name="sTipoDeReporte"></param>
		/// <returns></returns>
		public TInfoEstatus_DTO Reportes(string sBuffer, string sTipoDeReporte)
		{
			Traza("");
			var _R = new TInfoEstatus_DTO();
			int StepTransaccion = 0;
			try
			{
				Traza("");
				// Starts the report function with six empty arguments; prompt handling follows
				// CierreLote without the lot-close choice.
				STReturn = THelperSitef.IniciaFuncaoSiTefInterativo((int)ESitefFuncao.ReImpReporte, FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""), FGetBArray(""));
				Traza("STReturn: " + STReturn);
				Traza("");
				if (STReturn == (int)ESitefSTReturn.ESITEF_OK)
				{
					while (STReturn == (int)ESitefSTReturn.ESITEF_CONTINUA)
					{
						var _R2 = ContinuaFuncaoSiTef("", 0, 0, 0, 0);
						// The first cancel-or-back prompt is answered with sBuffer, the second
						// with sTipoDeReporte.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_SAIDA_INVALIDA && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CANCEL_OR_BACK)
						{
							StepTransaccion += 1;

							if (StepTransaccion == 1)
							{
								_R2 = ContinuaFuncaoSiTef(sBuffer, _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
							}
							else if (StepTransaccion == 2)
							{
								_R2 = ContinuaFuncaoSiTef(sTipoDeReporte, _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
							}
						}
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
						{
							_R2 = ContinuaFuncaoSiTef("-1", _R2.nRetorno, _R2.pmStep, _R2.pmTamMin, _R2.pmTamMax);
						}
						if (_R2.nRetorno == 0 && _R2.pmStep == (int)ESitefSTReturn.ESITEF_OK)
						{
							TicketImp = _R2.pmTextoEspecial;
							STReturn = (int)ESitefSTReturn.ESITEF_OK;
							break;
						}
						// A request for user input returns the terminal text as an alert and
						// leaves STReturn at ESITEF_REQ_CONFIRM.
						if (_R2.nRetorno == (int)ESitefSTReturn.ESITEF_OK && _R2.pmStep == (int)ESitefSTReturn.ESITEF_REQ_DATA_FROM_USER)
						{
							_R.InternalServerError(_R2.nRetorno, _R2.pmTextoEspecial, (TTypeError)(byte)GarnoVio.DTO.TTypeMsg_DTO.ALERT, "");
							STReturn = (int)ESitefSTReturn.ESITEF_REQ_CONFIRM;
							break;
						}
					}
				}
				// Unlike CierreLote, any other outcome takes a fresh status from STReturn and
				// drops what the loop recorded.
				if (STReturn != (int)ESitefSTReturn.ESITEF_REQ_CONFIRM)
				{
					_R = CalcularSTReturn();
				}
			}
			catch (Exception eEx)
			{
				_R.InternalServerError(eEx, (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR);
				STReturn = (int)ESitefSTReturn.ESITEF_UNKNOW_ERROR; // Si esto pasa la conf está mal
			}
			finally
			{
				Traza("Fin");
			}
			return _R;
		}

		/// <summary>
		/// Appends a local timestamp to each non-empty message and writes it to _sFileName. An
		/// empty message or file name writes nothing, and logging errors are swallowed so they
		/// never break a terminal dialogue.
		/// </summary>
		private void Traza(string msgtxt)
		{
			try
			{
				if (!_sFileName.TIsNullOrEmpty())
				{
					if (!msgtxt.TIsNullOrEmpty())
					{
						msgtxt += "- InfoAdd " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.ms");
						THelperLog.LogWrite(_sFileName, msgtxt, false, true);
					}
				}
			}
			catch { }
		}


		/// <summary>
		/// Stores a station's latest terminal message in TblMessageTran in the TFuncSP._sBD
		/// database. CreateTable is called first, then older rows are deleted and the new row is
		/// inserted with the text and its TToAlgoritInt64 value. Empty station or message stores
		/// nothing, and database errors are swallowed so a failed save does not stop the dialogue.
		/// </summary>
		private void SaveMessageDB(string pmCodEsta, string pmMessage)
		{
			TDBMSQLite ldb = new TDBMSQLite();
			TblMessageTran lReg = new TblMessageTran();
			try
			{
				if (!pmCodEsta.TIsNullOrEmpty())
				{
					if (!pmMessage.TIsNullOrEmpty())
					{
						var lB = ldb.CreateTable<TblMessageTran>(TFuncSP._sBD, false, ExtBDSqlite.TDBGeneral_Id);
						lReg.CodEsta = pmCodEsta;
						lReg.Message = pmMessage;
						lReg.IMessage = pmMessage.TToAlgoritInt64();

						// Deleting first keeps one row per station among the rows written here.
						DeleteMessage(pmCodEsta);

						var li = ldb.Insert(TFuncSP._sBD, lReg, false, ExtBDSqlite.TDBGeneral_Id);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				ldb = null;
			}
		}

		/// <summary>
		/// Deletes every stored message of a station. Single quotes in the code are doubled, so
		/// "A'1" becomes "A''1" inside the quoted literal. An empty code does nothing, and errors
		/// are swallowed.
		/// </summary>
		private void DeleteMessage(string pmCodEsta)
		{
			TDBMSQLite ldb = new TDBMSQLite();
			try
			{
				if (!pmCodEsta.TIsNullOrEmpty())
				{
					var lQuery = "DELETE FROM TblMessageTran WHERE CodEsta = \'" + pmCodEsta.Replace("'", "''") + "\'";
					var li = ldb.ExecuteTran(TFuncSP._sBD, lQuery, false, ExtBDSqlite.TDBGeneral_Id);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				ldb = null;
			}
		}
		/// <summary>
		/// Maps prompt text to display text. "sField" is removed case-sensitively, then the text is
		/// upper-cased. For "ES", listed prompts map to a phrase, most of them to themselves.
		/// Anything else, or any other lang, comes back upper-cased, e.g. "sFieldDesea el
		/// documento." becomes "DESEA EL DOCUMENTO." and then "¿Imprime tu posnet?". A null sText
		/// throws.
		/// </summary>
		public string DiccionarioPlatco(string sText, string lang = "ES")
		{
			sText = sText.Replace("sField", "").ToUpper();
			if (lang == "ES")
			{
				// Several cases catch cut-off or variant spellings of one prompt and map them to a
				// single phrase, e.g. "DIGITE EL CÓDIGO DEL PR" gives the full product-code
				// prompt.
				switch (sText)
				{
					case "NUMERO DE CUOTAS":
						return "NUMERO DE CUOTAS";
					case "INGRESE EL NUMEROS DE LAS CUOTAS":
						return "INGRESE EL NUMEROS DE LAS CUOTAS";
					case "INGRESE EL NUMERO DE LAS CUOTAS":
						return "INGRESE EL NUMERO DE LAS CUOTAS";
					case "INGRESE EL NRO DE CUOTAS":
						return "INGRESE EL NRO DE CUOTAS";
					case "INSERT COD OF CARD":
						return "INSERT COD OF CARD";
					case "INGRESE CUENTA":
						return "INGRESE CUENTA";
					case "INGRESE NRO CEDUL":
						return "INGRESE NRO CEDUL";
					case "INGRESE NRO CEDUL A":
						return "INGRESE NRO CEDUL A";
					case "C.I.:":
						return "C.I.:";
					case "QUIERES EL DOCUMENTO.":
						return "¿Imprime tu posnet?";
					case "INGRESE EL CODIGO DE TARJETA":
						return "INGRESE EL CODIGO DE TARJETA";
					case "':.;':—,(.,;":
						return "INGRESE EL CODIGO DE TARJETA";
					case "C1RG4RJETA":
						return "C1RG4RJETA";
					case "USTED QUIERE EL DOCUMENTO.":
						return "¿Imprime tu posnet?";
					case "DESEA EL DOCUMENTO.":
						return "¿Imprime tu posnet?";
					case "INGRESE NRO CEDUL A':":
						return "INGRESE NRO CEDULA";
					case "DESEA EL DOCUME":
						return "¿Desea el comprobante?";
					case "INGRESE EL CODIGO DE SEGURIDAD":
						return "INGRESE EL CODIGO DE SEGURIDAD";
					case "DIGITE EL CÓDIGO DEL PRODUCTO":
						return "DIGITE EL CÓDIGO DEL PRODUCTO";
					case "DIGITE EL CÓDIGO DEL PR":
						return "DIGITE EL CÓDIGO DEL PRODUCTO";
					case "DIGITE EL CÓDIGO DEL P":
						return "DIGITE EL CÓDIGO DEL PRODUCTO";
					case "INGRESE EL CODIGO DEL PRODUCTO":
						return "DIGITE EL CÓDIGO DEL PRODUCTO";
					case "DIGITE EL CODIGO DEL PRODUCTO":
						return "DIGITE EL CÓDIGO DEL PRODUCTO";
				}
			}
			return sText;
		}
		/// <summary>
		/// Parses a sale receipt: the full text goes to TicketImp, its lines from the marker line
		/// onward go to ArrayTicket, and fixed positions give NroPos, NroAutor, NroOper, NroLote
		/// and NroTicket.
		/// </summary>
		void ObtenerDatosComprobante(string sComprobante)
		{
			var iInicio = 0;
			TicketImp = sComprobante;
			ArrayTicket = sComprobante.Split(new string[] { "\n", "\r\n", "\r"  }, StringSplitOptions.None);
			var iLinea = 0;
			// Finds the index of the first line starting with "REIMPRESAO"; once iInicio is
			// non-zero, counting stops. With no marker iInicio stays 0 and nothing is skipped.
			ArrayTicket.TForEach(x => {
				if (iInicio == 0)
				{
					if (x.StartsWith("REIMPRESAO", StringComparison.Ordinal))
					{
						iInicio = iLinea;
					}
					iLinea++;
				}
			});
			// The lines before the marker are dropped, so the fixed offsets below are counted from
			// the start of the shortened array.
			ArrayTicket = ArrayTicket.TSkip(iInicio).TToArray();
			iInicio = 0;

			try
			{
				// Each field sits in its own try, so a missing or too-short line leaves that
				// property with its earlier value; Substring(23, 36) needs a line of at least 59
				// characters.
				NroPos = ArrayTicket[iInicio + 2].Substring(23, 36).Trim();
			}
			catch { }
			try
			{
				NroAutor = ArrayTicket[iInicio + 3].Substring(23, 36).Trim();
			}
			catch { }
			try
			{
				// The operation number starts one column earlier and spans 37 characters, so it
				// ends at the same column as the two fields above.
				NroOper = ArrayTicket[iInicio + 5].Substring(22, 37).Trim();
			}
			catch { }
			try
			{
				// Lot and ticket share the line at index 7. The 20-character window from "LOTE:"
				// leaves up to 15 characters after the label, and the 24-character window from
				// "TICKET #" leaves up to 16. If the line ends sooner, Substring throws and the
				// field is kept.
				var idx = ArrayTicket[iInicio + 7].IndexOf("LOTE:");
				if (idx != -1)
				{
					NroLote = ArrayTicket[iInicio + 7].Substring(idx, 20);
					NroLote = NroLote.Replace("LOTE:", "").Trim();
				}
			}
			catch { }
			try
			{
				var idx = ArrayTicket[iInicio + 7].IndexOf("TICKET #");
				if (idx != -1)
				{
					NroTicket = ArrayTicket[iInicio + 7].Substring(idx, 24);
					NroTicket = NroTicket.Replace("TICKET #", "").Trim();
				}
			}
			catch { }
		}
		/// <summary>
		/// Same parsing as ObtenerDatosComprobante, used by AnulacionTrans for annulment receipts
		/// and writing the same properties.
		/// </summary>
		void ObtenerDatosComprobanteAnulacion(string sComprobante)
		{
			var iInicio = 0;
			TicketImp = sComprobante;
			ArrayTicket = sComprobante.Split(new string[] { "\n", "\r\n", "\r" }, StringSplitOptions.None);
			var iLinea = 0;
			ArrayTicket.TForEach(x => {
				if (iInicio == 0)
				{
					if (x.StartsWith("REIMPRESAO", StringComparison.Ordinal))
					{
						iInicio = iLinea;
					}
					iLinea++;
				}
			});
			ArrayTicket = ArrayTicket.TSkip(iInicio).TToArray();
			iInicio = 0;

			try
			{
				NroPos = ArrayTicket[iInicio + 2].Substring(23, 36).Trim();
			}
			catch { }
			try
			{
				NroAutor = ArrayTicket[iInicio + 3].Substring(23, 36).Trim();
			}
			catch { }
			try
			{
				NroOper = ArrayTicket[iInicio + 5].Substring(22, 37).Trim();
			}
			catch { }
			try
			{
				var idx = ArrayTicket[iInicio + 7].IndexOf("LOTE:");
				if (idx != -1)
				{
					NroLote = ArrayTicket[iInicio + 7].Substring(idx, 20);
					NroLote = NroLote.Replace("LOTE:", "").Trim();
				}
			}
			catch { }
			try
			{
				var idx = ArrayTicket[iInicio + 7].IndexOf("TICKET #");
				if (idx != -1)
				{
					NroTicket = ArrayTicket[iInicio + 7].Substring(idx, 24);
					NroTicket = NroTicket.Replace("TICKET #", "").Trim();
				}
			}
			catch { }
		}

		~TSitef()
		{
		}
	}
}
