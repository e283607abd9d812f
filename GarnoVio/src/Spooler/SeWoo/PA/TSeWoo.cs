/*
 * Drives a fiscal printer through one DfiscalComClass object kept in the static THelperTF.ImpTF,
 * so every instance shares the same connection, the SeWooIsOpen flag and Count_Open_TheFactory.
 * Open creates that object, opens the port and reads the printer model, and Close releases the
 * port and resets the shared state. PrintNoFiscal, PrintReporteX and PrintReporteZ call Open
 * themselves, while PrintDoc and GetNumeroF work on whatever connection is already open. Each
 * device return code goes through THelperTF.TValidResp and then CheckAndTrazaError, which records
 * it and raises an internal error when it is not zero. Device calls use ?. on ImpTF, and
 * Convert.ToInt32 turns the resulting null into 0, the same code as success.
 */
using System;
using System.Linq;

using DfiscalCom;

using GarnoVio.Spooler.DTO;

using GarnoVio.Package;

namespace GarnoVio.Spooler.SeWoo.PA
{
	public class TSeWoo : TBase_SeWoo
	{
		/// <summary>
		/// Last device return code, shared by all methods; PrintNoFiscal returns it, so its value
		/// depends on the last step that ran.
		/// </summary>
		private int nRetorno;
		private int nRetornoInt;
		private string sRetornoString = "";

		/// <summary>
		/// Each constructor sets PaisInterno from the same text lookup, whatever sPais is passed to
		/// the base.
		/// </summary>
		public TSeWoo(string sPais)
			: base(sPais)
		{
			this.PaisInterno = Texto(3508573);
		}

		public TSeWoo(string sPais, TConf oConfig, SAFACT oFact)
			: base(sPais, oConfig, oFact)
		{
			this.PaisInterno = Texto(3508573);
		}

		public TSeWoo(string sPais, TConf oConfig)
			: base(sPais, oConfig)
		{
			this.PaisInterno = Texto(3508573);
		}

		/// <summary>
		/// Sends nothing to the device: sComando and sTraza are ignored and the result comes only
		/// from the Valor lookup.
		/// </summary>
		public override bool TFSendCM(string sComando, string sTraza = "")
		{
			return Valor(36959) != 0;
		}

		public int PrintNoFiscal(string sTicket)
		{
			// Opens and checks status first; the non-fiscal document is opened only if both leave
			// IsOK true and AbrirCNF returns 0.
			try
			{
				Open((short)Valor(36963));
				if (this.IsOK)
				{
					GetEstado();
					if (this.IsOK)
					{
						base.Traza(Texto(3516752), Valor(36967) != 0);
						this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.AbrirCNF());
						var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
						this.CheckAndTrazaError(value.Item1, value.Item2);
						if (this.nRetorno == 0)
						{
							base.Traza(Texto(3545802) + sTicket, Valor(36971) != 0);
							// Splits the ticket on three separators, so different line-break
							// styles still give one entry per printed line.
							string[] source = sTicket.Split(new string[]
							{
								Texto(57542),
								Texto(2685317),
								Texto(2685320)
							}, (StringSplitOptions)Valor(36991));
							// Drops lines whose trimmed length is not above the Valor(66865)
							// threshold, so blank lines are not sent.
							foreach (string sLinea in from p in source
							where p.Trim().Length > Valor(66865)
							select p)
							{
								base.Traza(Texto(3516802) + sLinea, Valor(36995) != 0);
								this.nRetorno = Convert.ToInt32(THelperTF.ImpTF?.LineaCNF(sLinea, (byte)Valor(36999), (byte)Valor(37003), (byte)Valor(37007), (byte)Valor(37011), Valor(37015) != 0));
								value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
								this.CheckAndTrazaError(value.Item1, value.Item2);
								// Pauses after every line before sending the next, and the first
								// nonzero code stops the loop.
								global::System.Threading.Thread.Sleep(Valor(37019));
								if (this.nRetorno != 0)
								{
									break;
								}
							}
							// CerrarCNF runs even when a line failed and broke the loop, so an
							// opened document is always closed.
							this.nRetorno = Convert.ToInt32(THelperTF.ImpTF?.CerrarCNF());
							value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
							this.CheckAndTrazaError(value.Item1, value.Item2);
							if (this.nRetorno == 0)
							{
								int nNumeroDocumento = Convert.ToInt32(THelperTF.ImpTF?.RetornoCerrarCNF.uiNumeroDocumento);
								// Left-pads the document number to a fixed width and fill
								// character taken from Valor.
								this.NumeroF = nNumeroDocumento.ToString().PadLeft(Valor(37023), (char)Valor(37027));
							}
						}
					}
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3516917) + ex.Message, Valor(37031) != 0);
				this.CheckAndTrazaError(Valor(37035), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3516978) + ex2.Message, Valor(37039) != 0);
				this.CheckAndTrazaError(Valor(37043), ex2.Message);
			}
			return this.nRetorno;
		}

		/// <summary>
		/// Closes the port only when a device object exists; a failure here is recorded but does
		/// not stop the reset below.
		/// </summary>
		public override void Close()
		{
			try
			{
				if (GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF != null)
				{
					this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.CerrarPuerto());
					var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(Valor(37047));
					this.CheckAndTrazaError(value.Item1, value.Item2);
				}
			}
			catch (Exception)
			{
				this.CheckAndTrazaError(Valor(37051), Texto(3545819));
			}
			// These resets run on every path, so the next Open starts over with a new device
			// object and a fresh retry loop.
			GarnoVio.Spooler.SeWoo.PA.THelperTF.SeWooIsOpen = (Valor(37055) != 0);
			GarnoVio.Spooler.SeWoo.PA.THelperTF.Count_Open_TheFactory = Valor(37059);
			GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF = null;
		}

		/// <summary>
		/// Stores the code and message in fields and always traces them; only a nonzero code is
		/// raised as an internal server error.
		/// </summary>
		private void CheckAndTrazaError(int code, string message)
		{
			this.sRetornoString = message;
			this.nRetornoInt = code;
			base.Traza(Texto(3545870) + code.ToString() + Texto(39277) + message, Valor(37063) != 0);
			if (code != 0)
			{
				base.InternalServerError(Texto(82425) + code.ToString() + Texto(39277) + message, (TTypeError)(byte)Valor(37067), "");
			}
		}

		public override void Open(short nOpc = 0)
		{
			// Resets the error state first, so a failure from an earlier call does not block this
			// open.
			base.OK();
			try
			{
				base.Traza(Texto(3517339), Valor(37071) != 0);
				// Registering the code-pages provider lets GetEncoding resolve legacy code-page
				// encodings on .NET Core; with exception fallbacks, a name that cannot be resolved
				// throws and ends in the catch below.
				System.Text.Encoding.RegisterProvider(global::System.Text.CodePagesEncodingProvider.Instance);
				System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(Texto(3524342), global::System.Text.EncoderFallback.ExceptionFallback, global::System.Text.DecoderFallback.ExceptionFallback);
				// Reuses an open connection: the port is opened only while SeWooIsOpen is false.
				if (!GarnoVio.Spooler.SeWoo.PA.THelperTF.SeWooIsOpen)
				{
					base.Traza(Texto(3517366), Valor(37087) != 0);
					for (int i = Valor(37091); i <= Valor(37111); i += Valor(37107))
					{
						base.Traza(Texto(3545885) + i.ToString(), Valor(37095) != 0);
						// Each attempt replaces ImpTF with a new device object before it tries the
						// port.
						GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF = new DfiscalComClass();
						// The port number is Config.Puerto with one text removed; any non-numeric
						// text left over makes Convert.ToInt16 throw, and the catch below records
						// it.
						ushort nPuerto = (ushort)Convert.ToInt16(base.Config.Puerto.ToString().Replace(Texto(2672650), ""));
						this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.AbrirPuerto(nPuerto, (uint)Valor(37099)));
						var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
						this.CheckAndTrazaError(value.Item1, value.Item2);
						if (this.nRetorno == 0)
						{
							GarnoVio.Spooler.SeWoo.PA.THelperTF.SeWooIsOpen = (Valor(37103) != 0);
							break;
						}
					}
				}
				// Checked again after the loop, so running out of attempts is reported as a port
				// error naming Config.Puerto.
				if (!GarnoVio.Spooler.SeWoo.PA.THelperTF.SeWooIsOpen)
				{
					base.Traza(Texto(3540303), Valor(37115) != 0);
					this.CheckAndTrazaError(Valor(37119), Texto(3545902) + base.Config.Puerto);
				}
				else
				{
					base.Traza(Texto(3545991), Valor(37123) != 0);
					this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ObtenerCaracteristicasPc());
					var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
					this.CheckAndTrazaError(value.Item1, value.Item2);
					if (this.nRetorno == 0)
					{
						base.Traza(Texto(3531019), Valor(37127) != 0);
						this.ModeloImp = GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoObtenerCaracteristicasPC.sModelo.ToString();
					}
					// A model that comes back empty counts as a failure even when the call
					// returned 0.
					if (this.nRetorno != 0 || THelperValidate.TIsNullOrEmpty(this.ModeloImp))
					{
						this.CheckAndTrazaError(Valor(37131), Texto(3546018));
					}
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3546103) + ex.Message, Valor(37135) != 0);
				this.CheckAndTrazaError(Valor(37139), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3517568) + ex2.Message, Valor(37143) != 0);
				this.CheckAndTrazaError(Valor(37147), ex2.Message);
			}
		}

		public override void GetSerial()
		{
			try
			{
				base.Traza(Texto(3516317), Valor(37540) != 0);
				if (this.IsOK)
				{
					this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ObtenerDatosSerializacion());
					var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
					this.CheckAndTrazaError(value.Item1, value.Item2);
					// Serial is set only when the validated code is 0; otherwise it keeps its
					// earlier value.
					if (value.Item1 == 0)
					{
						base.Traza(Texto(3523194), Valor(37544) != 0);
						this.Serial = GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoObtenerDatosSerializacion.sSerialFiscal;
					}
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3523440) + ex.Message, Valor(37548) != 0);
				this.CheckAndTrazaError(Valor(37552), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3516411) + ex2.Message, Valor(37556) != 0);
				this.CheckAndTrazaError(Valor(37560), ex2.Message);
			}
		}

		public override void GetNumeroZ()
		{
			try
			{
				base.Traza(Texto(3516521), Valor(37564) != 0);
				if (this.IsOK)
				{
					// Sets NumeroZ to a fixed text without asking the device; PrintReporteZ sets
					// the real number.
					this.NumeroZ = Texto(16033);
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3516621) + ex.Message, Valor(37568) != 0);
				this.CheckAndTrazaError(Valor(37572), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3516678) + ex2.Message, Valor(37576) != 0);
				this.CheckAndTrazaError(Valor(37580), ex2.Message);
			}
		}

		public override void GetNumeroF(string sTipoFact)
		{
			try
			{
				base.Traza(Texto(3523495), Valor(37584) != 0);
				if (this.IsOK)
				{
					// Reads the number from the last CerrarCF result, so it holds only after
					// PrintDoc has closed a document; ImpTF is used without ?., so a null device
					// throws and the catch records it.
					this.NumeroF = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF.RetornoCerrarCF.uiNumeroDocumento).ToString();
					base.Traza(Texto(3523534), Valor(37588) != 0);
					this.NumeroF = this.NumeroF.PadLeft(Valor(37592), (char)Valor(37596));
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3523612) + ex.Message, Valor(37600) != 0);
				this.CheckAndTrazaError(Valor(37604), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3523669) + ex2.Message, Valor(37608) != 0);
				this.CheckAndTrazaError(Valor(37612), ex2.Message);
			}
		}

		public override void GetAcumIF()
		{
		}

		public override void GetPagDoc()
		{
		}

		public override void GetEstado()
		{
			string sTexto = "";
			string sCodigo = "";
			// The three values start as defaults, and whatever they hold when the method leaves is
			// copied into Estado by the finally block.
			string sEstado = Texto(3517658);
			try
			{
				base.Traza(Texto(3517673), Valor(37616) != 0);
				if (GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF == null)
				{
					base.Traza(Texto(3547931), Valor(37620) != 0);
				}
				else
				{
					this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF.ObtenerEstado());
					var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
					this.CheckAndTrazaError(value.Item1, value.Item2);
					if (this.nRetorno == 0)
					{
						base.Traza(Texto(3539792), Valor(37624) != 0);
						// The status field is read as a string and parsed, so a null result
						// becomes 0 through Convert.ToInt32.
						this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoObtenerEstado.usCodigoRespuesta.ToString());
						// Only the code listed here counts as a good status; any other code is
						// reported as an error with its number kept in sCodigo.
						if (THelperValidate.TIn(this.nRetorno, new int[]
						{
							Valor(37636)
						}))
						{
							base.Traza(Texto(3539829), Valor(37640) != 0);
							sCodigo = Texto(3499575);
							sTexto = Texto(3518570);
							sEstado = Texto(3499575);
						}
						else
						{
							base.Traza(Texto(3539829), Valor(37644) != 0);
							sCodigo = this.nRetorno.ToString();
							sTexto = Texto(3547982);
							base.InternalServerError(sTexto, (TTypeError)(byte)Valor(37648), "");
						}
					}
				}
				return;
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3518812) + ex.Message, Valor(37652) != 0);
				this.CheckAndTrazaError(Valor(37656), ex.Message);
				return;
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3518867) + ex2.Message, Valor(37660) != 0);
				this.CheckAndTrazaError(Valor(37664), ex2.Message);
				return;
			}
			finally
			{
				try
				{
					// After a failure, a status code matching one of three accepted texts
					// (compared in upper case) restores OK; any other failure sets Error from
					// Valor.
					if (!base.IsOK)
					{
						string sCodigoUpper;
						if ((sCodigoUpper = sCodigo.ToUpper()) != null && (sCodigoUpper == Texto(3499575) || sCodigoUpper == Texto(16036) || sCodigoUpper == Texto(3515163)))
						{
							base.OK();
						}
						else
						{
							base.Error = Valor(37668);
						}
					}
				}
				catch
				{
				}
				// Runs on every exit, including the early returns in the catch blocks, so Estado
				// is always set.
				this.Estado = new string[]
				{
					sCodigo,
					sTexto,
					sEstado
				};
			}
		}

		public void PrintReporteX()
		{
			base.OK();
			try
			{
				base.Traza(Texto(3515615), Valor(37688) != 0);
				// PrintReporteX depends on Open to connect and read the model before ReporteX is
				// sent.
				Open((short)Valor(37692));
				if (this.IsOK)
				{
					base.Traza(Texto(3515660), Valor(37696) != 0);
					if (this.IsOK)
					{
						base.Traza(Texto(3548079), Valor(37700) != 0);
						this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ReporteX());
						var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
						this.CheckAndTrazaError(value.Item1, value.Item2);
						base.Traza(Texto(3548124), Valor(37704) != 0);
					}
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3548169) + ex.Message, Valor(37708) != 0);
				this.CheckAndTrazaError(Valor(37712), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3548232) + ex2.Message, Valor(37716) != 0);
				this.CheckAndTrazaError(Valor(37720), ex2.Message);
			}
		}

		public void PrintReporteZ()
		{
			base.OK();
			try
			{
				base.Traza(Texto(3515831), Valor(37724) != 0);
				Open((short)Valor(37728));
				if (this.IsOK)
				{
					base.Traza(Texto(3515876), Valor(37732) != 0);
					if (this.IsOK)
					{
						base.Traza(Texto(3548295), Valor(37736) != 0);
						if (GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF == null)
						{
							base.Traza(Texto(3548340), Valor(37740) != 0);
						}
						else
						{
							// Reads the serial before the Z report so NumeroP can be taken from
							// its leftmost characters.
							this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ObtenerDatosSerializacion());
							var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
							this.CheckAndTrazaError(value.Item1, value.Item2);
							if (value.Item1 == 0)
							{
								base.Traza(Texto(3523194), Valor(37744) != 0);
								this.Serial = GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoObtenerDatosSerializacion.sSerialFiscal;
								this.NumeroP = THelper.TLeft(this.Serial, Valor(37748));
								this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ReporteZ());
								value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(this.nRetorno);
								this.CheckAndTrazaError(value.Item1, value.Item2);
								base.Traza(Texto(3548385), Valor(37752) != 0);
								if (value.Item1 == 0)
								{
									// NumeroZ is set only after a successful Z report, and then
									// the method waits and closes the port.
									this.NumeroZ = GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoReporteZ.uiNumeroReporte.ToString();
									global::System.Threading.Thread.Sleep(Valor(37756));
									this.Close();
								}
							}
						}
					}
				}
			}
			catch (NullReferenceException ex)
			{
				base.Traza(Texto(3548430) + ex.Message, Valor(37760) != 0);
				this.CheckAndTrazaError(Valor(37764), ex.Message);
			}
			catch (Exception ex2)
			{
				base.Traza(Texto(3548493) + ex2.Message, Valor(37768) != 0);
				this.CheckAndTrazaError(Valor(37772), ex2.Message);
			}
		}

		/// <summary>
		/// Prints Fact as one fiscal document: opens it (a return names the invoice it returns),
		/// sells each item (quantity with 3 decimals, price with 2), comments the notes, pays each
		/// payment and closes. A refused step cancels the document (ValidarRespuesta).
		/// </summary>
		public override void PrintDoc()
		{
			// Clears the error state so that ValidarRespuesta's checks apply only to this
			// document.
			base.OK();
			try
			{
				// A "B" invoice is printed as a return: the open flag is 1 and NumeroR is passed
				// as the invoice it refers to.
				bool bDevol = this.Fact.TipoFac == "B";
				this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.AbrirCF((byte)(bDevol ? 1 : 0), this.Fact.CodSucu ?? "", this.Fact.CodEsta ?? "", this.Fact.Descrip ?? "", this.Fact.ID3 ?? "", 0, bDevol ? (this.Fact.NumeroR ?? "") : "", "", "", 0));
				this.ValidarRespuesta(this.nRetorno, "AbrirCF");
				foreach (var oItem in this.Fact.ITEMFAC)
				{
					// Quantity goes as thousandths and price as hundredths, using banker's
					// rounding: Cantidad 2.5 gives 2500, and Precio 12.345 gives 1234.5, which
					// rounds to 1234. A negative result makes Convert.ToUInt32 throw, and the
					// catch below handles it.
					uint nCantidad = Convert.ToUInt32(Math.Round(oItem.Cantidad * 1000m));
					uint nPrecio = Convert.ToUInt32(Math.Round(oItem.Precio * 100m));
					// Exempt items are sent with rate 0; otherwise TipoIVA is cast to byte as the
					// rate, and services go as item type 2.
					byte nTasa = (byte)(oItem.EsExento == 1 ? 0 : oItem.TipoIVA);
					this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ItemCF((ushort)(oItem.EsServ == 1 ? 2 : 1), oItem.Descrip1 ?? "", oItem.CodItem ?? "", nCantidad, "", nPrecio, nTasa, "3", "2"));
					this.ValidarRespuesta(this.nRetorno, "ItemCF " + oItem.CodItem);
				}
				this.InternalComentarioCF(this.Fact.Notas1);
				this.InternalComentarioCF(this.Fact.Notas2);
				this.InternalComentarioCF(this.Fact.Notas3);
				// Without payment entries, one payment of MtoTotal with form 1 is sent; a CodPago
				// that is not a number also falls back to form 1.
				if (this.Fact.IPAVTA != null && this.Fact.IPAVTA.Count > 0)
				{
					foreach (var oPago in this.Fact.IPAVTA)
					{
						ushort nFPago;
						this.InternalPagoCF(oPago.Monto, ushort.TryParse(oPago.CodPago, out nFPago) ? nFPago : (ushort)1, oPago.DescripPag ?? "");
					}
				}
				else
				{
					this.InternalPagoCF(this.Fact.MtoTotal, 1, "");
				}
				this.InternalCerrarCF();
				// Taken from the close result, so it holds only when CerrarCF passed
				// ValidarRespuesta.
				this.NumeroF = Convert.ToString(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.RetornoCerrarCF.uiNumeroDocumento);
			}
			catch (Exception ex)
			{
				// Reports the exception only while IsOK is still true.
				if (base.IsOK)
				{
					base.InternalServerError(ex.Message, TTypeError.IF, "");
				}
			}
		}

		~TSeWoo()
		{
		}

		/// <summary>
		/// Starts with OK(), so each step is judged only on its own code. On a nonzero code it
		/// traces the operation, raises the error, prints a comment line, cancels the open document
		/// and throws, which ends the calling sequence.
		/// </summary>
		private void ValidarRespuesta(int nCodigo, string sOperacion)
		{
			base.OK();
			var value = GarnoVio.Spooler.SeWoo.PA.THelperTF.TValidResp(nCodigo);
			this.CheckAndTrazaError(value.Item1, value.Item2);
			if (value.Item1 != 0)
			{
				base.Traza(string.Concat(new string[]
				{
					sOperacion,
					Texto(3548556),
					nCodigo.ToString(),
					Texto(56360),
					value.Item2
				}), Valor(37800) != 0);
				base.InternalServerError(value.Item2, (TTypeError)(byte)Valor(37804), "");
				GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ComentarioCF(Texto(3548577), (byte)Valor(37808), (byte)Valor(37812), (byte)Valor(37816), (byte)Valor(37820), Valor(37824) != 0);
				GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.CancelarCF();
				throw new Exception(value.Item2);
			}
		}

		private void InternalComentarioCF(string sComentario)
		{
			// Empty notes are skipped, so zero to three comment lines are printed.
			if (!THelperValidate.TIsNullOrEmpty(sComentario))
			{
				this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.ComentarioCF(sComentario, (byte)Valor(37828), (byte)Valor(37832), (byte)Valor(37836), (byte)Valor(37840), Valor(37844) != 0));
				this.ValidarRespuesta(this.nRetorno, Texto(3548612) + sComentario);
			}
		}

		private void InternalPagoCF(decimal nMonto, ushort nFPago, string description)
		{
			// Zero or negative amounts send no payment.
			if (nMonto > 0m)
			{
				// The amount is formatted with a lookup format, one text is stripped out, and the
				// digits left are parsed as an unsigned integer for PagoCF.
				uint monto = Convert.ToUInt32(nMonto.ToString(Texto(3514009)).Replace(Texto(69227), ""));
				this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.PagoCF((byte)Valor(37848), nFPago, description, monto));
				this.ValidarRespuesta(this.nRetorno, Texto(3548653) + nMonto.ToString());
			}
		}

		private void InternalCerrarCF()
		{
			// Waits before closing the fiscal document.
			global::System.Threading.Thread.Sleep(Valor(37852));
			this.nRetorno = Convert.ToInt32(GarnoVio.Spooler.SeWoo.PA.THelperTF.ImpTF?.CerrarCF());
			this.ValidarRespuesta(this.nRetorno, Texto(3548682));
		}

		/// <summary>
		/// Every text in this class comes from this lookup by id.
		/// </summary>
		private static string Texto(int nId)
		{
			return A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(nId);
		}

		/// <summary>
		/// Every number, flag and delay in this class comes from this lookup by id.
		/// </summary>
		private static int Valor(int nId)
		{
			return A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(nId);
		}
	}
}
