/*
 * Sends printer commands over a serial link. Every method follows the same sequence on message
 * state the class shares: PurgeMessage clears the outgoing message, AddMessageField appends the
 * command id and then each parameter as decimal text with its length, and SendSerialMessage
 * transmits it. GetCommunicationState is then polled until it leaves one waiting value, and
 * GetLastCommError supplies the status. Query methods read reply fields with GetMessageField only
 * when that status is zero, and they store the text in _Retorno… members, because the return value
 * carries only a status code.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace DfiscalCom
{
	public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
	{
		public uint ObtenerLineasEncabezado(ushort usLinea)
		{
			// Any fields left from an earlier command must be cleared before the new message is
			// built, or they would be sent along with it.
			PurgeMessage();
			string sData = modCommandsId.CMD_ENCABEZADO_GET;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3316));
			sData = usLinea.ToString();
			// Each parameter travels as decimal text with its character count; for example,
			// usLinea = 12 is sent as "12" with length 2.
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usLinea.ToString())));
			// This loop blocks the calling thread with no timeout, spinning until the
			// communication state stops equalling the waiting value.
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3320));
			// Only the status after the exchange decides success; the statuses returned by
			// AddMessageField are overwritten and never checked.
			status = GetLastCommError();
			if (status == 0)
			{
				// GetMessageField fills this preset buffer and writes the received character count
				// back into length through the ref parameter.
				string buffer = new string((char)IntConstants.Get(3324), IntConstants.Get(3328));
				uint length = (uint)IntConstants.Get(3332);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3336));
				// Strings.Mid is 1-based and keeps only the reported length. The checked cast
				// throws OverflowException if that length exceeds int.MaxValue.
				_RetornoObtenerLineasEncabezado.sLinea = Strings.Mid(buffer, IntConstants.Get(3340), checked((int)length));
				// On success, the status from GetMessageField is replaced by a fixed value, so a
				// field-read problem does not reach the caller.
				status = (uint)IntConstants.Get(3344);
			}
			return status;
		}

		public uint ConfigurarLineasCola(ushort usLinea, string sTexto)
		{
			string result = new string((char)IntConstants.Get(3348), IntConstants.Get(3352));
			PurgeMessage();
			string sData = modCommandsId.CMD_COLA_LINEAS_SET;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3356));
			sData = usLinea.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usLinea.ToString())));
			// CharSubstitution writes the converted text into result, and result is what is sent.
			CharSubstitution(ref sTexto, ref result);
			// The length given for this field is that of the caller's sTexto, not of the
			// substituted result.
			status = AddMessageField(ref result, (uint)checked(Strings.Len(sTexto)));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3360));
			return GetLastCommError();
		}

		public uint ObtenerLineasCola(ushort usLinea)
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_COLA_LINEAS_GET;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3364));
			sData = usLinea.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usLinea.ToString())));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3368));
			status = GetLastCommError();
			if (status == 0)
			{
				string buffer = new string((char)IntConstants.Get(3372), IntConstants.Get(3376));
				uint length = (uint)IntConstants.Get(3380);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3384));
				// The reply line is kept in _RetornoObtenerLineasCola.sLinea, apart from the one
				// used by ObtenerLineasEncabezado.
				_RetornoObtenerLineasCola.sLinea = Strings.Mid(buffer, IntConstants.Get(3388), checked((int)length));
				status = (uint)IntConstants.Get(3392);
			}
			return status;
		}

		public uint Reset()
		{
			PurgeMessage();
			// This command id is built from a code point through char.ConvertFromUtf32, not taken
			// from modCommandsId like the others.
			string sData = Conversions.ToString(char.ConvertFromUtf32(IntConstants.Get(3396)));
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3400));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3404));
			return GetLastCommError();
		}

		public uint AvanzarPapel(ushort usLineas)
		{
			uint count = (uint)IntConstants.Get(3408);
			// The whole advance command is re-sent on each pass while both conditions hold. The &
			// operator evaluates both comparisons every time. If the loop never runs, nothing is
			// sent and GetLastCommError is read anyway.
			while (usLineas > (uint)IntConstants.Get(3424) & (count > usLineas ? 1 : 0) == IntConstants.Get(3428))
			{
				PurgeMessage();
				string sData = modCommandsId.CMD_AVANZAR_PAPEL;
				uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3412));
				sData = usLineas.ToString();
				status = AddMessageField(ref sData, (uint)checked(Strings.Len(usLineas.ToString())));
				uint sendResult = SendSerialMessage();
				// The counter grows by a fixed step on each pass; the checked conversion throws
				// OverflowException instead of wrapping past uint.MaxValue.
				count = checked((uint)(count + unchecked((ulong)(long)IntConstants.Get(3416))));
				do
				{
					status = GetCommunicationState();
				}
				while ((int)status == IntConstants.Get(3420));
			}
			// The error is read once after the loop, so only the last exchange's status is
			// reported.
			return GetLastCommError();
		}

		public uint AbrirCajonDinero(byte bCajon)
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_ABRIR_CAJON_MONEY;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3432));
			sData = bCajon.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(bCajon.ToString())));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3436));
			return GetLastCommError();
		}

		/// <summary>
		/// All ten values are sent as separate decimal fields in the order of the parameters; for
		/// example, usRotacion = 90 becomes "90" with length 2.
		/// </summary>
		public uint IniciarCargaPapel(ushort usEstacion, ushort usRotacion, ushort usXl, ushort usXh, ushort usYl, ushort usYh, ushort usDxl, ushort usDxh, ushort usDyl, ushort usDyh)
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_INICIAR_CARGA_PAPEL;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3440));
			sData = usEstacion.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usEstacion.ToString())));
			sData = usRotacion.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usRotacion.ToString())));
			sData = usXl.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usXl.ToString())));
			sData = usXh.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usXh.ToString())));
			sData = usYl.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usYl.ToString())));
			sData = usYh.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usYh.ToString())));
			sData = usDxl.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usDxl.ToString())));
			sData = usDxh.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usDxh.ToString())));
			sData = usDyl.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usDyl.ToString())));
			sData = usDyh.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(usDyh.ToString())));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3444));
			return GetLastCommError();
		}

		public uint ExpulsarPapel()
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_EXPULSAR_PAPEL;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3448));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3452));
			return GetLastCommError();
		}

		public uint LecturaMICR(byte bFormato)
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_EXPULSAR_PAPEL;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3456));
			sData = bFormato.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(bFormato.ToString())));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3460));
			status = GetLastCommError();
			if (status == 0)
			{
				string buffer = new string((char)IntConstants.Get(3464), IntConstants.Get(3468));
				uint length = (uint)IntConstants.Get(3472);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3476));
				// Data is stored only when the reply is longer than a threshold. Otherwise
				// _RetornoLecturaMICR.sDatos keeps its previous value, while the status is still
				// returned.
				if (length > (ulong)(long)IntConstants.Get(3480))
				{
					_RetornoLecturaMICR.sDatos = Strings.Mid(buffer, IntConstants.Get(3484), checked((int)length));
				}
			}
			return status;
		}

		/// <summary>
		/// bAnchoCarro and bTamPapel default to 0, and they are still sent as "0" fields when
		/// omitted.
		/// </summary>
		public uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0)
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_CONFIG_FUENTE;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3488));
			sData = bFuente.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(bFuente.ToString())));
			sData = bAnchoCarro.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(bAnchoCarro.ToString())));
			sData = bTamPapel.ToString();
			status = AddMessageField(ref sData, (uint)checked(Strings.Len(bTamPapel.ToString())));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3492));
			return GetLastCommError();
		}

		public uint ObtenerConfigFuente()
		{
			PurgeMessage();
			string sData = modCommandsId.CMD_CONFIG_FUENTE_READ;
			uint status = AddMessageField(ref sData, (uint)IntConstants.Get(3496));
			uint sendResult = SendSerialMessage();
			do
			{
				status = GetCommunicationState();
			}
			while ((int)status == IntConstants.Get(3500));
			status = GetLastCommError();
			if (status == 0)
			{
				string buffer = new string((char)IntConstants.Get(3504), IntConstants.Get(3508));
				uint length = (uint)IntConstants.Get(3512);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3516));
				// A field is accepted only when its length matches the expected size exactly;
				// otherwise the matching _RetornoConfigFuente member is left unchanged.
				if ((long)(ulong)length == IntConstants.Get(3520))
				{
					// Convert.ToInt32 with a base accepts only 2, 8, 10 or 16 and throws
					// FormatException on text with characters outside that base.
					int fuente = Convert.ToInt32(Strings.Left(buffer, IntConstants.Get(3524)), IntConstants.Get(3528));
					if (fuente < IntConstants.Get(3532))
					{
						// The value is checked only against an upper bound; the checked byte cast
						// still throws OverflowException on a negative result.
						_RetornoConfigFuente.bFuente = checked((byte)fuente);
					}
				}
				// length must be reset before each read, because the previous GetMessageField call
				// overwrote it with the received size.
				length = (uint)IntConstants.Get(3512);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3536));
				if ((long)(ulong)length == IntConstants.Get(3540))
				{
					int anchoCarro = Convert.ToInt32(Strings.Left(buffer, IntConstants.Get(3544)), IntConstants.Get(3548));
					if (anchoCarro < IntConstants.Get(3552))
					{
						_RetornoConfigFuente.bAnchoCarro = checked((byte)anchoCarro);
					}
				}
				length = (uint)IntConstants.Get(3512);
				status = GetMessageField(ref buffer, ref length, (uint)IntConstants.Get(3556));
				if ((long)(ulong)length == IntConstants.Get(3560))
				{
					int tamPapel = Convert.ToInt32(Strings.Left(buffer, IntConstants.Get(3564)), IntConstants.Get(3568));
					if (tamPapel < IntConstants.Get(3572))
					{
						_RetornoConfigFuente.bTamPapel = checked((byte)tamPapel);
					}
				}
				else
				{
					// Unlike the first two members, bTamPapel falls back to a fixed default when
					// its field has an unexpected length.
					_RetornoConfigFuente.bTamPapel = (byte)IntConstants.Get(3576);
				}
				// Only the last GetMessageField status is mapped here; the statuses of the first
				// two reads are overwritten.
				if ((long)(ulong)status == IntConstants.Get(3580))
				{
					status = (uint)IntConstants.Get(3584);
				}
			}
			return status;
		}
	}
}
