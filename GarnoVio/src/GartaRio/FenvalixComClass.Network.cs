/*
 * Sends network commands to a device through the class's shared command helpers and returns a
 * 16-bit status for each. Every operation follows the same sequence. IniciarComando starts a
 * command, then AgregarDato and AgregarSeparador append a command character and any arguments, and
 * EnviarComando sends it. A status above a table threshold is returned at once; otherwise
 * LeerEstado is polled until it stops returning a wait value, and ObtenerRespuesta or LeerDatos
 * gives the final status. Reply fields read with LeerCampo go into the matching Retorno structure,
 * and the two URL operations first call ObtenerInfoVcom and branch on the model it reports. Any
 * exception is caught and replaced by a fixed status from TablaEnteros.
 */
using System;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
	public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
	{
		/// <summary>
		/// Fills RetornoObtenerInfoRed with three reply fields in order: IP address, SSID, then a
		/// signal label. Each field is read only after the previous one passed its length test, so
		/// a short reply leaves the later fields holding whatever they held before.
		/// </summary>
		public ushort ObtenerInfoRed()
		{
			byte[] buffer = new byte[TablaEnteros.Obtener(8396)];
			string valor = "";
			uint estado;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8400)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8404));
				estado = this.EnviarComando(TablaEnteros.Obtener(8408));
				// A status above this threshold is treated as final and returned without polling.
				// The checked cast is inside the try, so an out-of-range value turns into the
				// exception status instead of escaping as an overflow.
				if (estado > (uint)TablaEnteros.Obtener(8412))
				{
					return checked((ushort)estado);
				}
				else
				{
					// Polls with no iteration limit or delay, so the loop ends only when
					// LeerEstado returns something other than the wait value, or throws.
					do
					{
						estado = this.LeerEstado();
					}
					while (estado == (uint)TablaEnteros.Obtener(8416));
					estado = this.ObtenerRespuesta();
					if (estado == (uint)TablaEnteros.Obtener(8420))
					{
						uint longitud = (uint)TablaEnteros.Obtener(8424);
						// Decoding covers the whole fixed-size buffer rather than just the bytes
						// read, so the text is trimmed of a table-supplied character at both ends
						// before its length is checked. longitud is passed by ref and never reset,
						// so whatever LeerCampo leaves in it is the length used for the next read.
						this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8428));
						valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8432));
						if (valor.Trim().Length > TablaEnteros.Obtener(8436))
						{
							this.RetornoObtenerInfoRed.sIpAddress = valor;
							// A new array replaces the buffer before each later read, so no bytes
							// of the previous field remain in it.
							buffer = new byte[TablaEnteros.Obtener(8440)];
							this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8444));
							valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8448));
							if (valor.Length > TablaEnteros.Obtener(8452))
							{
								this.RetornoObtenerInfoRed.sSsid = valor;
								buffer = new byte[TablaEnteros.Obtener(8456)];
								this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8460));
								valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8464));
								if (valor.Trim().Length > TablaEnteros.Obtener(8468))
								{
									// Convert.ToInt16 throws on text that is not an integer or
									// lies outside -32768..32767. That exception lands in the
									// catch below and the method returns the exception status,
									// with the IP address and SSID already stored.
									int senal = Convert.ToInt16(valor);
									// Each else-if encodes a range test as a conditional. If senal
									// is at or below the first bound, the condition takes the
									// table value after it; otherwise it is 1 when (senal > second
									// bound) matches the third table value. Any nonzero result
									// selects that branch's label, the tests run in order so the
									// first match wins, and the final else takes the rest.
									if (senal > TablaEnteros.Obtener(8472))
									{
										this.RetornoObtenerInfoRed.sSignalQty = TablaCadenas.Obtener(18300);
									}
									else if ((senal <= TablaEnteros.Obtener(8476) ? TablaEnteros.Obtener(8488) : ((senal > TablaEnteros.Obtener(8480) ? 1 : 0) == TablaEnteros.Obtener(8484) ? 1 : 0)) != 0)
									{
										this.RetornoObtenerInfoRed.sSignalQty = TablaCadenas.Obtener(18317);
									}
									else if ((senal <= TablaEnteros.Obtener(8492) ? TablaEnteros.Obtener(8504) : ((senal > TablaEnteros.Obtener(8496) ? 1 : 0) == TablaEnteros.Obtener(8500) ? 1 : 0)) != 0)
									{
										this.RetornoObtenerInfoRed.sSignalQty = TablaCadenas.Obtener(18336);
									}
									else if ((senal <= TablaEnteros.Obtener(8508) ? TablaEnteros.Obtener(8520) : ((senal > TablaEnteros.Obtener(8512) ? 1 : 0) == TablaEnteros.Obtener(8516) ? 1 : 0)) != 0)
									{
										this.RetornoObtenerInfoRed.sSignalQty = TablaCadenas.Obtener(18345);
									}
									else
									{
										this.RetornoObtenerInfoRed.sSignalQty = TablaCadenas.Obtener(18362);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// SetProjectError and ClearProjectError record and then clear the exception in the
				// Visual Basic runtime's error state. The exception itself is discarded and only
				// the table status is reported.
				ProjectData.SetProjectError(ex);
				estado = (uint)TablaEnteros.Obtener(8524);
				ProjectData.ClearProjectError();
			}
			// This cast sits outside the try, so a status above 65535 here raises
			// OverflowException to the caller instead of being mapped.
			return checked((ushort)estado);
		}
		/// <summary>
		/// Explicit interface implementation that forwards to the public method, so callers through
		/// _FenvalixComClass and callers of the class get the same behavior and status codes.
		/// </summary>
		ushort _FenvalixComClass.ObtenerInfoRed()
		{
			return this.ObtenerInfoRed();
		}

		/// <summary>
		/// Sends a query with no arguments and sets RetornoObtenerEstadoConexion.sEstado to one of
		/// two table labels. The first is used when ObtenerRespuesta returns the expected value,
		/// the second for any other response status, and that status is also returned.
		/// </summary>
		public ushort ObtenerEstadoConexion()
		{
			uint estado;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8532)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8536));
				estado = this.EnviarComando(TablaEnteros.Obtener(8540));
				if (estado > (uint)TablaEnteros.Obtener(8544))
				{
					return checked((ushort)estado);
				}
				else
				{
					do
					{
						estado = this.LeerEstado();
					}
					while (estado == (uint)TablaEnteros.Obtener(8548));
					estado = this.ObtenerRespuesta();
					if (estado == (uint)TablaEnteros.Obtener(8552))
					{
						this.RetornoObtenerEstadoConexion.sEstado = TablaCadenas.Obtener(18369);
					}
					else
					{
						this.RetornoObtenerEstadoConexion.sEstado = TablaCadenas.Obtener(18388);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				estado = (uint)TablaEnteros.Obtener(8556);
				ProjectData.ClearProjectError();
			}
			return checked((ushort)estado);
		}
		ushort _FenvalixComClass.ObtenerEstadoConexion()
		{
			return this.ObtenerEstadoConexion();
		}

		/// <summary>
		/// Sends the command character, then the SSID and the password as separator-delimited
		/// fields, with character counts as the lengths. A null argument throws on .Length inside
		/// the try and yields the exception status.
		/// </summary>
		public ushort EstablecerRedInalambrica(string sSsid, string sPassw)
		{
			uint estado;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8564)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8568));
				this.AgregarSeparador();
				this.AgregarDato(ref sSsid, checked((uint)sSsid.Length));
				this.AgregarSeparador();
				this.AgregarDato(ref sPassw, checked((uint)sPassw.Length));
				estado = this.EnviarComando(TablaEnteros.Obtener(8572));
				if (estado > (uint)TablaEnteros.Obtener(8576))
				{
					return checked((ushort)estado);
				}
				else
				{
					do
					{
						estado = this.LeerEstado();
					}
					while (estado == (uint)TablaEnteros.Obtener(8580));
					estado = this.ObtenerRespuesta();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				estado = (uint)TablaEnteros.Obtener(8584);
				ProjectData.ClearProjectError();
			}
			return checked((ushort)estado);
		}
		ushort _FenvalixComClass.EstablecerRedInalambrica(string sSsid, string sPassw)
		{
			return this.EstablecerRedInalambrica(sSsid, sPassw);
		}

		public ushort ObtenerUrl()
		{
			byte[] buffer = new byte[TablaEnteros.Obtener(8588)];
			string valor = "";
			// ObtenerInfoVcom runs before the try, so an exception it throws is not caught here.
			// Its return value is ignored; only the model it leaves in RetornoObtenerInfoVcom is
			// used below.
			this.ObtenerInfoVcom();
			ushort result;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8592)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8596));
				ushort estado = checked((ushort)this.EnviarComando(TablaEnteros.Obtener(8600)));
				if (estado > (uint)TablaEnteros.Obtener(8604))
				{
					result = estado;
				}
				else
				{
					do
					{
						estado = checked((ushort)this.LeerEstado());
					}
					while (estado == TablaEnteros.Obtener(8608));
					estado = checked((ushort)this.ObtenerRespuesta());
					if (estado == TablaEnteros.Obtener(8612))
					{
						uint longitud = (uint)TablaEnteros.Obtener(8616);
						FenvalixComClass.stRetornoObtenerInfoVcom retornoObtenerInfoVcom = this.RetornoObtenerInfoVcom;
						// Both CompareString calls run because | does not short-circuit. When
						// either comparison gives its table-defined result, the URL is read as one
						// field; otherwise it is read as three parts and reassembled below.
						if (Operators.CompareString(retornoObtenerInfoVcom.sModelo, TablaCadenas.Obtener(18235), TablaEnteros.Obtener(8620) != 0) == TablaEnteros.Obtener(8624) | Operators.CompareString(this.RetornoObtenerInfoVcom.sModelo, TablaCadenas.Obtener(18250), TablaEnteros.Obtener(8628) != 0) == TablaEnteros.Obtener(8632))
						{
							this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8636));
							valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8640));
							if (valor.Trim().Length > TablaEnteros.Obtener(8644))
							{
								this.RetornoObtenerUrl.sUrl = valor;
							}
						}
						else
						{
							string tercerCampo = "";
							string segundoCampo = "";
							string primerCampo = "";
							// All three reads reuse the same buffer, which is cleared before each
							// later read so no bytes from an earlier field are left behind.
							this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8648));
							valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8652));
							if (valor.Trim().Length > TablaEnteros.Obtener(8656))
							{
								primerCampo = valor;
								Array.Clear(buffer, 0, buffer.Length);
								this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8660));
								valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8664));
								if (valor.Trim().Length > TablaEnteros.Obtener(8668))
								{
									segundoCampo = valor;
									Array.Clear(buffer, 0, buffer.Length);
									this.LeerCampo(buffer, ref longitud, (uint)TablaEnteros.Obtener(8672));
									valor = Encoding.ASCII.GetString(buffer).Trim((char)TablaEnteros.Obtener(8676));
									if (valor.Trim().Length > TablaEnteros.Obtener(8680))
									{
										tercerCampo = valor;
										// The URL is built as the first part, the joining string
										// from entry 17685, the third part, then the second part;
										// EstablecerUrl splits on the same entry. If the third
										// part fails its test, the first two are joined directly,
										// and if the second fails, sUrl keeps its previous value.
										this.RetornoObtenerUrl.sUrl = primerCampo + TablaCadenas.Obtener(17685) + tercerCampo + segundoCampo;
									}
									else
									{
										this.RetornoObtenerUrl.sUrl = primerCampo + segundoCampo;
									}
								}
							}
						}
					}
				}
				// Unlike the other methods, a high send status falls through to here instead of
				// returning early. Both paths yield the same value.
				result = estado;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ushort estado = (ushort)TablaEnteros.Obtener(8684);
				ProjectData.ClearProjectError();
				result = estado;
			}
			return result;
		}
		ushort _FenvalixComClass.ObtenerUrl()
		{
			return this.ObtenerUrl();
		}

		/// <summary>
		/// Reads the reply with LeerDatos instead of ObtenerRespuesta, so the returned status comes
		/// from LeerDatos. When the reported length exceeds the threshold, the list is decoded as
		/// UTF-8 with four table strings removed; otherwise it is reset to empty so an earlier list
		/// does not persist.
		/// </summary>
		public ushort ObtenerListaRedes()
		{
			byte[] buffer = new byte[TablaEnteros.Obtener(8688)];
			uint estado;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8692)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8696));
				estado = this.EnviarComando(TablaEnteros.Obtener(8700));
				if (estado > (uint)TablaEnteros.Obtener(8704))
				{
					return checked((ushort)estado);
				}
				else
				{
					do
					{
						estado = this.LeerEstado();
					}
					while (estado == (uint)TablaEnteros.Obtener(8708));
					uint longitud = (uint)TablaEnteros.Obtener(8712);
					estado = this.LeerDatos(buffer, ref longitud);
					if ((long)longitud > TablaEnteros.Obtener(8716))
					{
						this.RetornoObtenerListaRedes.sListaRedes = Encoding.UTF8.GetString(buffer).Replace(TablaCadenas.Obtener(18413), "").Replace(TablaCadenas.Obtener(18416), "").Replace(TablaCadenas.Obtener(18419), "").Replace(TablaCadenas.Obtener(18422), "");
					}
					else
					{
						this.RetornoObtenerListaRedes.sListaRedes = "";
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				estado = (uint)TablaEnteros.Obtener(8720);
				ProjectData.ClearProjectError();
			}
			return checked((ushort)estado);
		}
		ushort _FenvalixComClass.ObtenerListaRedes()
		{
			return this.ObtenerListaRedes();
		}

		/// <summary>
		/// The shape of the sent data depends on the model read by ObtenerInfoVcom, mirroring
		/// ObtenerUrl: either one field holding the whole URL, or three separator-delimited fields.
		/// </summary>
		public ushort EstablecerUrl(string sUrl)
		{
			this.ObtenerInfoVcom();
			ushort result;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8728)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8732));
				this.AgregarSeparador();
				FenvalixComClass.stRetornoObtenerInfoVcom retornoObtenerInfoVcom = this.RetornoObtenerInfoVcom;
				ushort estado;
				if (Operators.CompareString(retornoObtenerInfoVcom.sModelo, TablaCadenas.Obtener(18235), TablaEnteros.Obtener(8736) != 0) == TablaEnteros.Obtener(8740) | Operators.CompareString(this.RetornoObtenerInfoVcom.sModelo, TablaCadenas.Obtener(18250), TablaEnteros.Obtener(8744) != 0) == TablaEnteros.Obtener(8748))
				{
					this.AgregarDato(ref sUrl, checked((uint)sUrl.Length));
				}
				else
				{
					string campoFinal = "";
					string campoInicial = "";
					// Removes a table-defined span. A URL too short for that span makes Remove
					// throw, which the catch maps to the exception status.
					sUrl = sUrl.Remove(TablaEnteros.Obtener(8752), TablaEnteros.Obtener(8756));
					int posicion = sUrl.IndexOf(TablaCadenas.Obtener(17685));
					// When the joining string from entry 17685 is found past the bound, the text
					// before it becomes campoInicial with a table prefix. The remainder is then
					// cut at entry 18143: the text from that marker on becomes campoFinal, and
					// what stays in sUrl is sent as the middle field. IndexOf returns -1 for a
					// missing marker, and Substring(-1) then throws into the catch.
					if (posicion > TablaEnteros.Obtener(8760))
					{
						campoInicial = TablaCadenas.Obtener(18425) + sUrl.Substring(0, posicion);
						sUrl = sUrl.Remove(TablaEnteros.Obtener(8764), checked(posicion + TablaEnteros.Obtener(8768)));
						posicion = sUrl.IndexOf(TablaCadenas.Obtener(18143));
						campoFinal = sUrl.Substring(posicion);
						sUrl = sUrl.Remove(TablaEnteros.Obtener(8772), posicion);
					}
					else
					{
						// Without the joining string, campoInicial takes the text from entry 18143
						// onward with the table prefix, and campoFinal is sent empty.
						posicion = sUrl.IndexOf(TablaCadenas.Obtener(18143));
						campoInicial = TablaCadenas.Obtener(18425) + sUrl.Substring(posicion);
						sUrl = sUrl.Remove(TablaEnteros.Obtener(8776), posicion);
					}
					// This branch always sends three fields, even when some of them are empty.
					this.AgregarDato(ref campoInicial, checked((uint)campoInicial.Length));
					this.AgregarSeparador();
					this.AgregarDato(ref sUrl, checked((uint)sUrl.Length));
					this.AgregarSeparador();
					this.AgregarDato(ref campoFinal, checked((uint)campoFinal.Length));
				}
				estado = checked((ushort)this.EnviarComando(TablaEnteros.Obtener(8780)));
				if (estado > (uint)TablaEnteros.Obtener(8784))
				{
					result = estado;
				}
				else
				{
					do
					{
						estado = checked((ushort)this.LeerEstado());
					}
					while (estado == TablaEnteros.Obtener(8788));
					result = checked((ushort)this.ObtenerRespuesta());
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ushort estado = (ushort)TablaEnteros.Obtener(8792);
				ProjectData.ClearProjectError();
				result = estado;
			}
			return result;
		}
		ushort _FenvalixComClass.EstablecerUrl(string sUrl)
		{
			return this.EstablecerUrl(sUrl);
		}

		/// <summary>
		/// Sends sKey as a single field after the command character. The result is the early send
		/// status, ObtenerRespuesta's status, or the exception status when sKey is null or any step
		/// throws.
		/// </summary>
		public ushort EstablecerClave(string sKey)
		{
			ushort result;
			try
			{
				this.IniciarComando();
				string vKindField = Conversions.ToString(Convert.ToChar(TablaEnteros.Obtener(8800)));
				this.AgregarDato(ref vKindField, (uint)TablaEnteros.Obtener(8804));
				this.AgregarSeparador();
				this.AgregarDato(ref sKey, checked((uint)sKey.Length));
				ushort estado = checked((ushort)this.EnviarComando(TablaEnteros.Obtener(8808)));
				if (estado > (uint)TablaEnteros.Obtener(8812))
				{
					result = estado;
				}
				else
				{
					do
					{
						estado = checked((ushort)this.LeerEstado());
					}
					while (estado == TablaEnteros.Obtener(8816));
					result = checked((ushort)this.ObtenerRespuesta());
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ushort estado = (ushort)TablaEnteros.Obtener(8820);
				ProjectData.ClearProjectError();
				result = estado;
			}
			return result;
		}
		ushort _FenvalixComClass.EstablecerClave(string sKey)
		{
			return this.EstablecerClave(sKey);
		}
	}
}
