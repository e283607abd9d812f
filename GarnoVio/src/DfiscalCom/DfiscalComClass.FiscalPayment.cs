/*
 * Sends fiscal-receipt commands over a serial link and parses the replies. PagoCF, CerrarCF and
 * ComentarioCF build a message field by field, send it, and copy reply fields into the
 * _RetornoPagoCF, _RetornoCerrarCF and _RetornoComentarioCF members, while CancelarCF only sends
 * and reports the error code. Past ComentarioCF's early check, every method runs the same order:
 * PurgeMessage, a fixed first field, its own fields through AddMessageField, SendSerialMessage, a
 * busy-wait on GetCommunicationState, then GetLastCommError. Callers read parsed values from the
 * shared members afterwards, so a reply field that is skipped keeps whatever an earlier call left
 * there.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DfiscalCom
{
	public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
	{
		/// <summary>
		/// Sends a fixed first field, the payment type, the formatted payment form, the substituted
		/// description and the amount. On a zero error code it fills _RetornoPagoCF with the amount
		/// due, the change and the printed line count. It returns a nonzero GetLastCommError code
		/// as is, and otherwise the value assigned at the end of the success branch.
		/// </summary>
		public uint PagoCF(byte bTipoPago, ushort usFormaPago, string sDescripcionPago, uint uiMontoPago)
		{
			// Working buffer of repeated characters at a fixed length, which CharSubstitution
			// writes the converted description into.
			string sBufferDescripcion = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4936), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4940));
			PurgeMessage();
			string sCampo = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16082);
			uint result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4944));
			// The byte is sent as unpadded decimal text, for example 3 becomes "3".
			sCampo = Conversions.ToString((int)bTipoPago);
			result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4948));
			sCampo = usFormaPago.ToString(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16063));
			result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4952));
			// The description is converted into sBufferDescripcion, but the length argument comes
			// from the original sDescripcionPago, so "Efectivo" gives 8 whatever the buffer's
			// allocated size.
			CharSubstitution(ref sDescripcionPago, ref sBufferDescripcion);
			result = AddMessageField(ref sBufferDescripcion, checked((uint)Strings.Len(sDescripcionPago)));
			// The amount goes as plain decimal digits with its own text length, for example 12500
			// gives "12500" and length 5.
			sCampo = uiMontoPago.ToString();
			result = AddMessageField(ref sCampo, checked((uint)Strings.Len(uiMontoPago.ToString())));
			SendSerialMessage();
			// Busy-waits with no delay or timeout, and ends only once GetCommunicationState
			// returns something other than the compared value.
			do
			{
				result = GetCommunicationState();
			}
			while ((int)result == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4956));
			// Only a zero error code leads to reply parsing, and any other code is returned to the
			// caller unchanged.
			result = GetLastCommError();
			if (result == 0)
			{
				// Reply buffer preallocated at a fixed length, which GetMessageField fills by
				// reference.
				string sRespuesta = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4960), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4964));
				// uiLongitud is passed by reference and GetMessageField replaces it, which is why
				// it is set back to this starting value before each later field read.
				uint uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4968);
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4972));
				// Parsing happens only when the returned length exceeds the threshold, and
				// otherwise uiMontoPorPagar keeps its value from an earlier call.
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4976))
				{
					try
					{
						// Strings.Mid is 1-based. Non-numeric text throws InvalidCastException in
						// ToInteger, and a reply like "-5" throws OverflowException in the checked
						// uint cast, so both fall to the catch.
						_RetornoPagoCF.uiMontoPorPagar = checked((uint)Conversions.ToInteger(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4980), checked((int)uiLongitud))));
					}
					catch (Exception projectError)
					{
						// Records the exception in the Visual Basic Err object and clears it at
						// once, so no error state outlives the catch, and the field gets a
						// fallback value instead.
						ProjectData.SetProjectError(projectError);
						_RetornoPagoCF.uiMontoPorPagar = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4984);
						ProjectData.ClearProjectError();
					}
				}
				// Reset because the previous GetMessageField call overwrote uiLongitud with that
				// field's length.
				uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4968);
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4988));
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4992))
				{
					try
					{
						_RetornoPagoCF.uiMontoCambio = checked((uint)Conversions.ToInteger(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4996), checked((int)uiLongitud))));
					}
					catch (Exception projectError2)
					{
						ProjectData.SetProjectError(projectError2);
						_RetornoPagoCF.uiMontoCambio = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5000);
						ProjectData.ClearProjectError();
					}
				}
				uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(4968);
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5004));
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5008))
				{
					try
					{
						// Conversions.ToUShort rejects text above 65535, so a reply such as
						// "70000" ends in the catch and its fallback.
						_RetornoPagoCF.usCantLineasImpresas = Conversions.ToUShort(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5012), checked((int)uiLongitud)));
					}
					catch (Exception projectError3)
					{
						ProjectData.SetProjectError(projectError3);
						_RetornoPagoCF.usCantLineasImpresas = (ushort)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5016);
						ProjectData.ClearProjectError();
					}
				}
				// On success the return value becomes this fixed value, discarding the codes
				// returned by the GetMessageField calls.
				result = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5020);
			}
			return result;
		}

		/// <summary>
		/// Sends a single fixed field and, on a zero error code, fills _RetornoCerrarCF with the
		/// document number and the total amount, using the same parse-or-fallback pattern as
		/// PagoCF.
		/// </summary>
		public uint CerrarCF()
		{
			PurgeMessage();
			string sCampo = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16085);
			uint result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5024));
			uint uiEnvio = SendSerialMessage();
			do
			{
				result = GetCommunicationState();
			}
			while ((int)result == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5028));
			result = GetLastCommError();
			if (result == 0)
			{
				string sRespuesta = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5032), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5036));
				uint uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5040);
				// As in PagoCF, each field read starts from the same uiLongitud value, and a short
				// field leaves the matching member untouched.
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5044));
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5048))
				{
					try
					{
						_RetornoCerrarCF.uiNumeroDocumento = checked((uint)Conversions.ToInteger(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5052), checked((int)uiLongitud))));
					}
					catch (Exception projectError)
					{
						ProjectData.SetProjectError(projectError);
						_RetornoCerrarCF.uiNumeroDocumento = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5056);
						ProjectData.ClearProjectError();
					}
				}
				uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5040);
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5060));
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5064))
				{
					try
					{
						// A total above int.MaxValue, such as "3000000000", makes ToInteger throw,
						// so the catch stores the fallback even though the number would fit in a
						// uint.
						_RetornoCerrarCF.uiMontoTotal = checked((uint)Conversions.ToInteger(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5068), checked((int)uiLongitud))));
					}
					catch (Exception projectError2)
					{
						ProjectData.SetProjectError(projectError2);
						_RetornoCerrarCF.uiMontoTotal = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5072);
						ProjectData.ClearProjectError();
					}
				}
				result = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5076);
			}
			return result;
		}

		/// <summary>
		/// Sends a single fixed field and returns the GetLastCommError code directly. No reply
		/// fields are read and no result member is changed.
		/// </summary>
		public uint CancelarCF()
		{
			PurgeMessage();
			string sCampo = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16088);
			uint result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5080));
			uint uiEnvio = SendSerialMessage();
			do
			{
				result = GetCommunicationState();
			}
			while ((int)result == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5084));
			return GetLastCommError();
		}

		/// <summary>
		/// Sends one text line, optionally prefixed with attribute characters, and stores the
		/// printed line count in _RetornoComentarioCF. With the default arguments the line is sent
		/// without any prefix.
		/// </summary>
		public uint ComentarioCF(string sLinea, byte bAtributo = 0, byte bTipo = 0, byte bAncho = 0, byte bAlto = 0, bool boImprCaracteres = false)
		{
			// The range check applies only to one bAtributo value. The non-short-circuit |
			// evaluates all four width and type comparisons, and failing any of them returns a
			// code before any message is built or sent.
			if (bAtributo == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5088) && (bAncho > (ushort)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5092) | bAncho < A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5096) | bTipo < A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5100) | bTipo > (ushort)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5104)))
			{
				return (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5108);
			}
			string sBufferLinea = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5112), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5116));
			PurgeMessage();
			string sCampo = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16091);
			uint result = AddMessageField(ref sCampo, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5120));
			// A zero attribute leaves sLinea as given, and any other value puts a prefix in front
			// of it before substitution.
			if (bAtributo != 0)
			{
				// The pieces are a fixed character, the attribute, the type, a fixed string, the
				// width and the height, joined by string.Concat in array index order. Each byte
				// becomes a one-character string through ConvertFromUtf32, so bAncho 2 gives
				// U+0002. The two branches differ only in the fixed string that boImprCaracteres
				// selects.
				if (bAtributo == (ushort)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5124))
				{
					if (boImprCaracteres)
					{
						string[] partes = new string[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5128)];
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5132)] = ((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5136)).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5140)] = char.ConvertFromUtf32(bAtributo).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5144)] = char.ConvertFromUtf32(bTipo).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5148)] = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16036);
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5152)] = char.ConvertFromUtf32(bAncho).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5156)] = char.ConvertFromUtf32(bAlto).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5160)] = sLinea;
						sLinea = string.Concat(partes);
					}
					else
					{
						string[] partes = new string[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5164)];
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5168)] = ((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5172)).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5176)] = char.ConvertFromUtf32(bAtributo).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5180)] = char.ConvertFromUtf32(bTipo).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5184)] = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16033);
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5188)] = char.ConvertFromUtf32(bAncho).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5192)] = char.ConvertFromUtf32(bAlto).ToString();
						partes[A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5196)] = sLinea;
						sLinea = string.Concat(partes);
					}
				}
				else
				{
					// Every other nonzero attribute gets only a fixed character and the attribute
					// character ahead of the line.
					sLinea = string.Concat(((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5200)).ToString(), char.ConvertFromUtf32(bAtributo).ToString(), sLinea);
				}
			}
			CharSubstitution(ref sLinea, ref sBufferLinea);
			// The length comes from sLinea after prefixing, so a 20-character line with the
			// two-character prefix gives 22.
			result = AddMessageField(ref sBufferLinea, checked((uint)Strings.Len(sLinea)));
			SendSerialMessage();
			do
			{
				result = GetCommunicationState();
			}
			while ((int)result == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5204));
			result = GetLastCommError();
			// A nonzero error skips only the parsing here, and the error code is read again below
			// in both cases.
			if (result == 0)
			{
				string sRespuesta = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5208), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5212));
				uint uiLongitud = (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5216);
				result = GetMessageField(ref sRespuesta, ref uiLongitud, (uint)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5220));
				if (uiLongitud > (ulong)(long)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5224))
				{
					try
					{
						_RetornoComentarioCF.usCantLineasImpresas = Conversions.ToUShort(Strings.Mid(sRespuesta, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5228), checked((int)uiLongitud)));
					}
					catch (Exception projectError)
					{
						ProjectData.SetProjectError(projectError);
						_RetornoComentarioCF.usCantLineasImpresas = (ushort)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5232);
						ProjectData.ClearProjectError();
					}
				}
			}
			// The return value comes from a fresh GetLastCommError call, so it reflects the
			// communication error state rather than the GetMessageField result.
			result = GetLastCommError();
			return result;
		}
	}
}
