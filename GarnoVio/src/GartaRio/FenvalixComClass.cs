/*
 * Drives a fiscal printer through a native serial library, turning each request into a message the
 * printer answers. Every public method follows the same cycle: NewMessage, one or more
 * AddMessageField calls, SendSerialMessage, polling GetCommunicationState, then GetLastCommError.
 * Responses are read field by field with GetResponseField. Parsed results go into the rODF and
 * rLin fields, while the uint return carries only a status code. Each interface member forwards to
 * its public counterpart, and any exception inside a try becomes a fixed code instead of
 * propagating.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
	public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
	{
		/// <summary>
		/// Holds the fields parsed by ObtenerDatosFiscalizacion. A member whose response field
		/// comes back empty is not assigned, so it keeps the value from an earlier call.
		/// </summary>
		private stRetornoObtenerDatosFiscalizacion rODF;

		/// <summary>
		/// Holds the last line read by ObtenerLineasEncabezado or ObtenerLineasCola. Both methods
		/// write the same sLinea member, so the most recent call wins.
		/// </summary>
		private stRetornoObtenerLineas rLin;

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern void NewMessage();

		/// <summary>
		/// VBByRefStr passes the string by reference as an ANSI buffer. Callers pass a length that
		/// excludes any trailing NUL they append.
		/// </summary>
		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern uint AddMessageField([MarshalAs(UnmanagedType.VBByRefStr)] ref string sField, uint ulFieldLength);

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern uint SendSerialMessage(int lTimeOut = 500);

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern uint GetCommunicationState();

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern uint GetLastCommError();

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern uint GetResponseField(byte[] sField, ref uint ulFieldLength, uint ulBufferLength);

		[DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern void CharSubstitution([MarshalAs(UnmanagedType.VBByRefStr)] ref string sSrc, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sRes);

		/// <summary>
		/// Requests the fiscal registration data and fills rODF from six response fields. It
		/// returns the send or communication status, or a fixed code if anything throws.
		/// </summary>
		public uint ObtenerDatosFiscalizacion()
		{
			// Working buffer for every response field. iLength carries the length reported by the
			// previous read into the next read, so each field's capacity depends on the field
			// before it.
			byte[] aField = new byte[1024];
			int iLength = 1024;
			try
			{
				NewMessage();
				// The NUL terminator is appended to the buffer, but the length passed is that of
				// "RIF" alone, which is 3.
				string sField = "RIF" + '\0';
				uint uiRet = AddMessageField(ref sField, (uint)"RIF".Length);
				uiRet = SendSerialMessage();
				// A nonzero send result is returned at once, so nothing is polled or read.
				if (uiRet > 0u)
				{
					return uiRet;
				}
				// Waits while the state is 1. The loop has no exit other than the state changing.
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				uiRet = GetLastCommError();
				// Response fields are read only when the last communication error is 0. Otherwise
				// that error code is returned unchanged.
				if (uiRet == 0u)
				{
					uint ulBufferLength = (uint)iLength;
					// GetResponseField takes no field index, so the order of these calls decides
					// which response field lands in which rODF member.
					uint uiRazonSocialRet = GetResponseField(aField, ref ulBufferLength, 40u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						// The whole 1024-byte buffer is decoded, then NULs are trimmed, then
						// whitespace. For example, "ABC  " followed by zero bytes yields "ABC".
						rODF.sRazonSocialContribuyente = Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim();
					}
					Array.Clear(aField, 0, 40);
					ulBufferLength = (uint)iLength;
					uint uiDireccionRet = GetResponseField(aField, ref ulBufferLength, 30u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						rODF.sDireccionFiscalContribuyente = Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim();
					}
					Array.Clear(aField, 0, 30);
					ulBufferLength = (uint)iLength;
					uint uiRifRet = GetResponseField(aField, ref ulBufferLength, 15u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						rODF.sRifContribuyente = Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim();
					}
					Array.Clear(aField, 0, 15);
					ulBufferLength = (uint)iLength;
					GetResponseField(aField, ref ulBufferLength, 11u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						try
						{
							// Text such as "12" parses to 12. Non-numeric text or a value above
							// 65535 throws, and the catch sets the rate to 0 instead of failing
							// the call.
							rODF.usTasa1 = Convert.ToUInt16(Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim());
						}
						catch (Exception objectValue)
						{
							ProjectData.SetProjectError(objectValue);
							Exception ex = objectValue;
							rODF.usTasa1 = 0;
							ProjectData.ClearProjectError();
						}
					}
					Array.Clear(aField, 0, 5);
					ulBufferLength = (uint)iLength;
					uint uiTasa2Ret = GetResponseField(aField, ref ulBufferLength, 3u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						try
						{
							rODF.usTasa2 = Convert.ToUInt16(Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim());
						}
						catch (Exception objectValue2)
						{
							ProjectData.SetProjectError(objectValue2);
							Exception ex2 = objectValue2;
							rODF.usTasa2 = 0;
							ProjectData.ClearProjectError();
						}
					}
					Array.Clear(aField, 0, 5);
					ulBufferLength = (uint)iLength;
					GetResponseField(aField, ref ulBufferLength, 11u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						try
						{
							rODF.usTasa3 = Convert.ToUInt16(Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim());
							// uiRet is still the 0 from GetLastCommError here, so success returns
							// 0 whether the third rate parsed or not.
							return uiRet;
						}
						catch (Exception objectValue3)
						{
							ProjectData.SetProjectError(objectValue3);
							Exception ex3 = objectValue3;
							rODF.usTasa3 = 0;
							ProjectData.ClearProjectError();
							return uiRet;
						}
					}
					return uiRet;
				}
				return uiRet;
			}
			catch (Exception objectValue4)
			{
				ProjectData.SetProjectError(objectValue4);
				Exception ex4 = objectValue4;
				uint result = 2147483776u;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ObtenerDatosFiscalizacion()
		{
			return this.ObtenerDatosFiscalizacion();
		}

		/// <summary>
		/// Writes one header line in two exchanges. It first asks for the printer's line width with
		/// _GTC, then sends _PCT with the line number, the selector "1" and the text. It returns
		/// the final communication error, an early send failure, or a fixed code on exception.
		/// </summary>
		public uint ConfigurarLineasEncabezado(ushort usNumLinea, string sTexto)
		{
			byte[] aField = new byte[1024];
			int iLength = 1024;
			string sSrc = "";
			// This call sits outside the try, so an exception it raises reaches the caller instead
			// of becoming the fixed code.
			CharSubstitution(ref sTexto, ref sSrc);
			try
			{
				int iWidth = 0;
				NewMessage();
				string sField = "_GTC" + '\0';
				uint uiRet = AddMessageField(ref sField, (uint)"_GTC".Length);
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				if (GetLastCommError() == 0u)
				{
					uint ulBufferLength = (uint)iLength;
					uint uiWidthRet = GetResponseField(aField, ref ulBufferLength, 3u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						// Width reported by the printer. If the field is empty, iWidth stays 0.
						iWidth = Convert.ToUInt16(Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim());
					}
					else
					{
						uiRet = 0u;
					}
				}
				else
				{
					uiRet = 2147483758u;
				}
				// The _PCT message is built whatever the width query returned. iWidth is only used
				// when blanking the line.
				NewMessage();
				sField = "_PCT" + '\0';
				uiRet = AddMessageField(ref sField, (uint)"_PCT".Length);
				// The line number is sent as decimal text with no NUL, for example 3 becomes "3"
				// with length 1.
				sField = usNumLinea.ToString();
				uiRet = AddMessageField(ref sField, (uint)usNumLinea.ToString().Length);
				// "1" is the selector for header lines. ConfigurarLineasCola sends "2" through the
				// same commands.
				sField = "1" + '\0';
				uiRet = AddMessageField(ref sField, (uint)"1".Length);
				// The emptiness test uses sTexto, but the text actually sent is the substituted
				// sSrc.
				if (string.IsNullOrEmpty(sTexto))
				{
					// Blanking pads to width iWidth. PadRight(iWidth - 1) on a single space gives a
					// string of exactly iWidth chars, for example 40 gives 40 spaces. If iWidth is 0,
					// PadRight(-1) throws, and the catch below returns its fixed code.
					sField = " ".PadRight(iWidth - 1);
					uiRet = AddMessageField(ref sField, (uint)iWidth);
				}
				else
				{
					uiRet = AddMessageField(ref sSrc, (uint)sSrc.Length);
				}
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				// The status of the _PCT exchange is the method's result.
				return GetLastCommError();
			}
			catch (Exception objectValue)
			{
				ProjectData.SetProjectError(objectValue);
				Exception ex = objectValue;
				uint result = 2147483748u;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ConfigurarLineasEncabezado(ushort usNumLinea, string sTexto)
		{
			return this.ConfigurarLineasEncabezado(usNumLinea, sTexto);
		}

		/// <summary>
		/// Reads one header line using _GLC with the line number and selector "1", and stores it in
		/// rLin.sLinea. It returns the communication error, a send failure, or ERROR_EXCEPCION on
		/// exception.
		/// </summary>
		public uint ObtenerLineasEncabezado(ushort usNumLinea)
		{
			byte[] aField = new byte[1024];
			int iLength = 1024;
			try
			{
				NewMessage();
				string sField = "_GLC" + '\0';
				uint uiRet = AddMessageField(ref sField, (uint)"_GLC".Length);
				sField = usNumLinea.ToString();
				AddMessageField(ref sField, (uint)usNumLinea.ToString().Length);
				sField = "1" + '\0';
				uiRet = AddMessageField(ref sField, (uint)"1".Length);
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				uiRet = GetLastCommError();
				if (uiRet == 0u)
				{
					uint ulBufferLength = (uint)iLength;
					GetResponseField(aField, ref ulBufferLength, 30u);
					iLength = (int)ulBufferLength;
					// The line is stored even if the field came back empty. A zeroed buffer then
					// trims to an empty string.
					rLin.sLinea = Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim();
					return uiRet;
				}
				return uiRet;
			}
			catch (Exception objectValue)
			{
				ProjectData.SetProjectError(objectValue);
				Exception ex = objectValue;
				uint result = ERROR_EXCEPCION;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ObtenerLineasEncabezado(ushort usNumLinea)
		{
			return this.ObtenerLineasEncabezado(usNumLinea);
		}

		/// <summary>
		/// Writes one footer line by the same two-step _GTC then _PCT exchange as
		/// ConfigurarLineasEncabezado. The only difference is the selector "2" in place of "1".
		/// </summary>
		public uint ConfigurarLineasCola(ushort usNumLinea, string sTexto)
		{
			byte[] aField = new byte[1024];
			int iLength = 1024;
			string sSrc = "";
			CharSubstitution(ref sTexto, ref sSrc);
			try
			{
				int iWidth = 0;
				NewMessage();
				string sField = "_GTC" + '\0';
				uint uiRet = AddMessageField(ref sField, (uint)"_GTC".Length);
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				if (GetLastCommError() == 0u)
				{
					uint ulBufferLength = (uint)iLength;
					uint uiWidthRet = GetResponseField(aField, ref ulBufferLength, 3u);
					iLength = (int)ulBufferLength;
					if (iLength > 0)
					{
						iWidth = Convert.ToUInt16(Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim());
					}
					else
					{
						uiRet = 0u;
					}
				}
				else
				{
					uiRet = 2147483758u;
				}
				NewMessage();
				sField = "_PCT" + '\0';
				uiRet = AddMessageField(ref sField, (uint)"_PCT".Length);
				sField = usNumLinea.ToString();
				uiRet = AddMessageField(ref sField, (uint)usNumLinea.ToString().Length);
				sField = "2" + '\0';
				uiRet = AddMessageField(ref sField, (uint)"2".Length);
				if (string.IsNullOrEmpty(sTexto))
				{
					// Pads to blank the line exactly as in ConfigurarLineasEncabezado. An iWidth
					// of 0 makes PadRight throw, which lands in the catch.
					sField = " ".PadRight(iWidth - 1);
					uiRet = AddMessageField(ref sField, (uint)iWidth);
				}
				else
				{
					uiRet = AddMessageField(ref sSrc, (uint)sSrc.Length);
				}
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				return GetLastCommError();
			}
			catch (Exception objectValue)
			{
				ProjectData.SetProjectError(objectValue);
				Exception ex = objectValue;
				uint result = 2147483748u;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ConfigurarLineasCola(ushort usNumLinea, string sTexto)
		{
			return this.ConfigurarLineasCola(usNumLinea, sTexto);
		}

		/// <summary>
		/// Reads one footer line with _GLC and selector "2" into rLin.sLinea, replacing any header
		/// line stored there.
		/// </summary>
		public uint ObtenerLineasCola(ushort usNumLinea)
		{
			byte[] aField = new byte[1024];
			int iLength = 1024;
			try
			{
				NewMessage();
				string sField = "_GLC" + '\0';
				uint uiRet = AddMessageField(ref sField, (uint)"_GLC".Length);
				sField = usNumLinea.ToString();
				AddMessageField(ref sField, (uint)usNumLinea.ToString().Length);
				sField = "2" + '\0';
				AddMessageField(ref sField, (uint)"2".Length);
				uiRet = SendSerialMessage();
				if (uiRet > 0u)
				{
					return uiRet;
				}
				do
				{
					uiRet = GetCommunicationState();
				}
				while (uiRet == 1u);
				uiRet = GetLastCommError();
				if (uiRet == 0u)
				{
					uint ulBufferLength = (uint)iLength;
					GetResponseField(aField, ref ulBufferLength, 30u);
					iLength = (int)ulBufferLength;
					rLin.sLinea = Encoding.ASCII.GetString(aField).Trim(Conversions.ToChar("\0")).Trim();
					return uiRet;
				}
				return uiRet;
			}
			catch (Exception objectValue)
			{
				ProjectData.SetProjectError(objectValue);
				Exception ex = objectValue;
				uint result = ERROR_EXCEPCION;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ObtenerLineasCola(ushort usNumLinea)
		{
			return this.ObtenerLineasCola(usNumLinea);
		}

		/// <summary>
		/// Sends _CFF with the font, carriage width and paper size. The last two default to 0 and
		/// are still sent as "0".
		/// </summary>
		public uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0)
		{
			try
			{
				NewMessage();
				string sField = "_CFF" + '\0';
				uint num = AddMessageField(ref sField, (uint)"_CFF".Length);
				// Each byte goes as decimal text, for example 255 becomes "255" with length 3.
				sField = bFuente.ToString();
				uint num2 = num = AddMessageField(ref sField, (uint)bFuente.ToString().Length);
				sField = bAnchoCarro.ToString();
				uint num3 = num2 = AddMessageField(ref sField, (uint)bAnchoCarro.ToString().Length);
				sField = bTamPapel.ToString();
				uint num4 = num3 = AddMessageField(ref sField, (uint)bTamPapel.ToString().Length);
				// Unlike the other senders, a nonzero send result does not return early. The
				// method still polls and returns GetLastCommError.
				num = SendSerialMessage();
				do
				{
					num2 = GetCommunicationState();
				}
				while (num2 == 1u);
				return GetLastCommError();
			}
			catch (Exception objectValue)
			{
				ProjectData.SetProjectError(objectValue);
				Exception ex = objectValue;
				uint result = 2147483748u;
				ProjectData.ClearProjectError();
				return result;
			}
		}

		uint FenvalixComClass._FenvalixComClass.ConfigurarFuente(byte bFuente, byte bAnchoCarro, byte bTamPapel)
		{
			return this.ConfigurarFuente(bFuente, bAnchoCarro, bTamPapel);
		}

		/// <summary>
		/// Returns a fixed code without building or sending any message.
		/// </summary>
		public uint ObtenerFuente()
		{
			return 2147483799u;
		}

		uint FenvalixComClass._FenvalixComClass.ObtenerFuente()
		{
			return this.ObtenerFuente();
		}
	}
}
