/*
 * Sends named actions to a web service and turns each reply into readable state. Every public
 * operation builds an anonymous object holding an Accion name and its arguments. VPOS serializes
 * that object to JSON and posts it with basic authorization. DeserializarValoresRespuesta then
 * parses the reply into TVPOS_Response when the base class reports success, and ProcesarVoucher
 * reads the receipt file that reply names and splits it into lines. Results stay in instance
 * properties for the caller to read after the operation returns, and exceptions inside an
 * operation are caught and passed to InternalServerError rather than propagated.
 */
namespace GarnoVio.Spooler
{
	using global::System;
	using global::System.Globalization;
	using global::System.Text;
	using global::System.Threading;
	using global::GarnoVio.Package;
	using global::GarnoVio.Package.Api;
	using global::GarnoVio.Package.DTO;
	using global::GarnoVio.Package.UTIL;
	using global::GarnoVio.Project;
	using static global::GarnoVio.Package.THelperValidate;

using GarnoVio.SimplitPOS.Model;
	public abstract class TVPOS_Base : TInvokeWS_45
	{
		/// <summary>
		/// The keyed constructor replaces this with a new instance, so each keyed object starts
		/// with an empty response object.
		/// </summary>
		public TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();

		private string? _Key;

		private string? _BD;

		private string? _License;

		private string? _BOffice;

		private string? _StationId;

		/// <summary>
		/// Set only after a call for which the base class reports IsOK; a failed call leaves the
		/// value from the previous operation in place.
		/// </summary>
		private TVPOS_Response_DTO? _TVPOS_Response;

		private bool _IsVoucher;

		private string? _TVPOS_Voucher;

		private string[]? _TVPOS_ArrayTicket;

		private int _Id;

		public string? Key
		{
			get
			{
				return _Key;
			}
			set
			{
				_Key = value;
			}
		}

		public string? BD
		{
			get
			{
				return _BD;
			}
			set
			{
				_BD = value;
			}
		}

		public string? License
		{
			get
			{
				return _License;
			}
			set
			{
				_License = value;
			}
		}

		public string? BOffice
		{
			get
			{
				return _BOffice;
			}
			set
			{
				_BOffice = value;
			}
		}

		public string? StationId
		{
			get
			{
				return _StationId;
			}
			set
			{
				_StationId = value;
			}
		}

		public virtual TVPOS_Response_DTO? TVPOS_Response
		{
			get
			{
				return _TVPOS_Response;
			}
			set
			{
				_TVPOS_Response = value;
			}
		}

		public virtual bool IsVoucher
		{
			get
			{
				return _IsVoucher;
			}
			set
			{
				_IsVoucher = value;
			}
		}

		public virtual string? TVPOS_Voucher
		{
			get
			{
				return _TVPOS_Voucher;
			}
			set
			{
				_TVPOS_Voucher = value;
			}
		}

		public virtual string[]? TVPOS_ArrayTicket
		{
			get
			{
				return _TVPOS_ArrayTicket;
			}
			set
			{
				_TVPOS_ArrayTicket = value;
			}
		}

		public virtual int Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id = value;
			}
		}

		/// <summary>
		/// Only the culture is set here; Key, BD, License and BOffice stay null until assigned
		/// through their properties.
		/// </summary>
		public TVPOS_Base()
		{
			// CurrentCulture is per thread, so only formatting and parsing done on the
			// constructing thread follows es-VE; an object used from another thread gets that
			// thread's culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");
		}

		/// <summary>
		/// The key is split by THelperApp.GetValuesKey. The first three tuple elements fill BD,
		/// License and BOffice, the fourth is not used, and StationId is left for the caller to
		/// set.
		/// </summary>
		public TVPOS_Base(string sKey)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");
			Key = sKey;
			(string?, string?, string?, string?) valuesKey = THelperApp.GetValuesKey(sKey);
			BD = valuesKey.Item1;
			License = valuesKey.Item2;
			BOffice = valuesKey.Item3;
			_oResp = new TInfo_Anonymous_DTO();
		}

		/// <summary>
		/// The order matters: the post fills StrResponse and the base IsOK state, which the parse
		/// step then reads.
		/// </summary>
		private void DeserializarValoresObjeto(object? objeto)
		{
			VPOS(objeto);
			DeserializarValoresRespuesta();
		}

		private void DeserializarValoresRespuesta()
		{
			OnTraza("DeserializarValoresRespuesta");
			try
			{
				if (base.IsOK)
				{
					TVPOS_Response = new TVPOS_Response_DTO();
					TVPOS_Response = StrResponse.TDeserializeObjectOrDefault<TVPOS_Response_DTO>();
				}
			}
			catch (Exception Exception)
			{
				InternalServerError("DeserializarValoresRespuesta", Exception, TTypeError.SISTEMA.Convertir<byte>());
			}
			finally
			{
				OnTraza("DeserializarValoresRespuesta");
			}
		}

		private void ProcesarVoucher()
		{
			OnTraza("ProcesarVoucher");
			try
			{
				// After a failed call the voucher fields keep the values from the last successful
				// operation, because the clearing below is skipped.
				if (!base.IsOK)
				{
					return;
				}
				// A voucher is read only when the call succeeded, a response was parsed and it
				// names a voucher file; after a successful call IsVoucher, TVPOS_Voucher and
				// TVPOS_ArrayTicket are cleared first so earlier receipts do not carry over.
				IsVoucher = false;
				TVPOS_Voucher = null;
				TVPOS_ArrayTicket = null;
				// A null response leaves all three voucher fields in their cleared state.
				if (!TIsNull(TVPOS_Response))
				{
					if (!TIsNullOrEmpty(TVPOS_Response!.nombreVoucher))
					{
						using TFile tFile = new TFile();
						// The file path comes from the service reply and is read locally; the
						// TFile is disposed when the enclosing block ends.
						TVPOS_Voucher = tFile.FileRead(TVPOS_Response!.nombreVoucher);
						if (!TIsNullOrEmpty(TVPOS_Voucher))
						{
							IsVoucher = true;
							// The receipt text is split into lines for printing; IsVoucher is set
							// true only when the file had content.
							TVPOS_ArrayTicket = THelper.TSplitEnter(TVPOS_Voucher)!;
						}
					}
				}
			}
			catch (Exception Exception)
			{
				InternalServerError("ProcesarVoucher", Exception, TTypeError.SISTEMA.Convertir<byte>());
			}
			finally
			{
				OnTraza("ProcesarVoucher");
			}
		}

		/// <summary>
		/// Monto and Cedula are sent as the strings given, with no formatting or validation here.
		/// Callers read the outcome afterwards from IsOK, TVPOS_Response, IsVoucher and
		/// TVPOS_ArrayTicket.
		/// </summary>
		public virtual void Tarj(string sCedula, string sMonto)
		{
			OnTraza("Tarj");
			try
			{
				// The anonymous object's property names become the JSON field names in VPOS, so
				// renaming a property changes the request the service receives.
				DeserializarValoresObjeto(new
				{
					Accion = "Tarj",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		public virtual void SelectPag(string sCedula, string sMonto)
		{
			OnTraza("Tarj");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "Tarj",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		/// <summary>
		/// Same request shape as Tarj; only the Accion value differs.
		/// </summary>
		public virtual void TecladoAbierto(string sCedula, string sMonto)
		{
			OnTraza("TecladoAbierto");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "TecladoAbierto",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("TecladoAbierto");
			}
		}

		/// <summary>
		/// The property is written as sNumSeq, so the JSON field name is the parameter's own name
		/// rather than a shortened form.
		/// </summary>
		public virtual void Anulacion(string sNumSeq)
		{
			OnTraza("Anulacion");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "Anulacion",
					sNumSeq
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Anulacion");
			}
		}

		/// <summary>
		/// Carries no arguments, so the request body holds only the Accion field.
		/// </summary>
		public virtual void CierreCaja()
		{
			OnTraza("CierreCaja");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "CierreCaja"
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("CierreCaja");
			}
		}

		/// <summary>
		/// Like CierreCaja, the body holds only Accion, and any receipt comes back through the
		/// voucher file named in the reply.
		/// </summary>
		public virtual void UltTrans_Aprob()
		{
			OnTraza("UltTrans_Aprob");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "UltTrans_Aprob"
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("UltTrans_Aprob");
			}
		}

		public virtual void UltTrans_Proces()
		{
			OnTraza("UltTrans_Proces");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "UltTrans_Proces"
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("UltTrans_Proces");
			}
		}

		public virtual void PreCierre()
		{
			OnTraza("PreCierre");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "PreCierre"
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("PreCierre");
			}
		}

		public virtual void UltCierre()
		{
			OnTraza("UltCierre");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "UltCierre"
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("UltCierre");
			}
		}

		/// <summary>
		/// The parameter names differ from the field names: sMontoCompra is sent as NuevoMonto and
		/// sMontoRetiro as MontoRetiro, alongside Cedula.
		/// </summary>
		public virtual void AvanceEfectivo(string sCedula, string sMontoCompra, string sMontoRetiro)
		{
			OnTraza("Tarj");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "AvanceEfectivo",
					NuevoMonto = sMontoCompra,
					MontoRetiro = sMontoRetiro,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		public virtual void ConsumoAjuste(string sCedula, string sMonto)
		{
			OnTraza("Tarj");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "ConsumoAjuste",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		public virtual void CompraServicio(string sCedula, string sMonto)
		{
			OnTraza("Tarj");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "CompraServicio",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		public virtual void Servicio(string sCedula, string sMonto)
		{
			OnTraza("Tarj");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "Servicio",
					Monto = sMonto,
					Cedula = sCedula
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("Tarj");
			}
		}

		/// <summary>
		/// Fields are named sMonto, sCedula and sTipoDeMoneda, unlike the Monto and Cedula fields
		/// sent by Tarj, so the service sees different keys for this action.
		/// </summary>
		public virtual void SelectChange(string sCedula, string sMonto, string sTipoDeMoneda)
		{
			OnTraza("SelectChange");
			try
			{
				DeserializarValoresObjeto(new
				{
					Accion = "SelectChange",
					sMonto,
					sCedula,
					sTipoDeMoneda
				});
				ProcesarVoucher();
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("SelectChange");
			}
		}

		/// <summary>
		/// Virtual, so a derived class can replace the transport while every public operation still
		/// routes through it. Each call resets the base-class request settings before Post, so
		/// values left by an earlier call on the same object do not carry into the next request.
		/// </summary>
		public virtual void VPOS(object? obj)
		{
			OnTraza("VPOS");
			try
			{
				if (!TIsNull(obj))
				{
					ContentType = GarnoVioContentType.CONTENTTYPE_JSON;
					TypeAuthorizationWS = TypeAuthorizationWS.USERNAMEPASSWORD;
					string UserName = "";
					string Password = "<VPOS_PASSWORD>";
					TimeOut = 200000;
					// The header value is the Base64 encoding of the UTF-8 bytes of user name,
					// colon and password; for example, user a and password b give "a:b", which
					// encodes to "YTpi".
					AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password)).ToString();
					// The whole anonymous object, Accion included, is serialized as the request
					// body.
					StrRequest = obj?.TSerializeObjectOrDefault();
					TypeRequestDataWS = TypeRequestDataWS.BODY;
					TypeResponseDataWS = TypeResponseDataWS.STRING;
					Post();
				}
				else
				{
					InternalServerError("BaseWS_Call obj == null", TTypeError.SISTEMA, "");
					OnTraza("BaseWS_Call obj == null");
				}
			}
			catch (Exception Exception)
			{
				InternalServerError("Tarj", Exception, (byte)TTypeError.SISTEMA);
				OnTraza("Tarj" + MensajeDev);
			}
			finally
			{
				OnTraza("BaseWS_Call");
			}
		}

		~TVPOS_Base()
		{
		}
	}
}
