/*
 * Sends request frames and reads back their replies through a fixed sequence of calls:
 * IniciarTrama starts a frame, AgregarCampo appends the command string and any arguments with
 * their lengths, EnviarTrama sends it, LeerEstado is polled until it stops returning a busy value,
 * and ObtenerResultado gives the status. Query methods then pull reply fields one at a time with
 * LeerCampo into a single preallocated buffer and cut each value out with Mid. Parsed values land
 * in the shared class fields caracteristicasPc, datosSerializacion, datosFechaHora and
 * datosFiscalizacion. Setter methods just return the status.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static Microsoft.VisualBasic.Strings;

namespace DfiscalCom
{
	public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
	{
		/// <summary>
		/// Reads ten reply fields into caracteristicasPc, but only when ObtenerResultado returns 0;
		/// any other status is returned unchanged and no field is touched.
		/// </summary>
		public uint ObtenerCaracteristicasPc()
		{
			IniciarTrama();
			string sTrama = Recursos.Cadenas.Obtener(16006);
			uint uiRet = AgregarCampo(ref sTrama, (uint)Recursos.Numeros.Obtener(2864));
			uint hVideo = EnviarTrama();
			// Polling only ends once LeerEstado returns something other than the busy code, so
			// this call blocks the caller for as long as that code keeps coming back.
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(2868));
			uiRet = ObtenerResultado();
			if (uiRet == 0U)
			{
				string sValor = new string((char)Recursos.Numeros.Obtener(2872), Recursos.Numeros.Obtener(2876));
				uint llDim = (uint)Recursos.Numeros.Obtener(2880);
				// The buffer sValor and llDim are shared by every LeerCampo call below. llDim comes
				// back holding the length of the field just read, and Mid then takes exactly that
				// many characters, so the reads must stay in this order.
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2884));
				// Each field is assigned only when its length exceeds the threshold, so a shorter
				// reply leaves the value from any earlier call in caracteristicasPc.
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2888))
				{
					caracteristicasPc.sIdPais = Mid(sValor, Recursos.Numeros.Obtener(2892), checked((int)llDim));
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2896));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2900))
				{
					try
					{
						// Conversions.ToShort throws on an empty or non-numeric string or a value
						// above 32767, and the checked cast throws on negatives. For example, "-5"
						// parses to -5, the ushort cast overflows, and the catch stores the
						// fallback value instead.
						caracteristicasPc.usVersionFwH = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(2904), (int)llDim)));
					}
					catch (Exception ex)
					{
						// SetProjectError records the exception in the Visual Basic Err state and
						// ClearProjectError resets it, so nothing is left pending after the
						// fallback is stored.
						ProjectData.SetProjectError(ex);
						caracteristicasPc.usVersionFwH = (ushort)Recursos.Numeros.Obtener(2908);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2912));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2916))
				{
					try
					{
						caracteristicasPc.usVersionFwL = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(2920), (int)llDim)));
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						caracteristicasPc.usVersionFwL = (ushort)Recursos.Numeros.Obtener(2924);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2928));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2932))
				{
					caracteristicasPc.sMarca = Mid(sValor, Recursos.Numeros.Obtener(2936), checked((int)llDim));
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2940));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2944))
				{
					caracteristicasPc.sModelo = Mid(sValor, Recursos.Numeros.Obtener(2948), checked((int)llDim));
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2952));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2956))
				{
					try
					{
						caracteristicasPc.usIdMecanismo = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(2960), (int)llDim)));
					}
					catch (Exception ex5)
					{
						ProjectData.SetProjectError(ex5);
						caracteristicasPc.usIdMecanismo = (ushort)Recursos.Numeros.Obtener(2964);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2968));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2972))
				{
					try
					{
						// The value goes through ToInteger and a checked uint cast, so this
						// capacity accepts 0 to 2147483647. Anything outside that range or
						// non-numeric falls back.
						caracteristicasPc.uiCapacidadMf = checked((uint)Conversions.ToInteger(Mid(sValor, Recursos.Numeros.Obtener(2976), (int)llDim)));
					}
					catch (Exception ex7)
					{
						ProjectData.SetProjectError(ex7);
						caracteristicasPc.uiCapacidadMf = (uint)Recursos.Numeros.Obtener(2980);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(2984));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(2988))
				{
					try
					{
						caracteristicasPc.uiCapacidadMa = checked((uint)Conversions.ToInteger(Mid(sValor, Recursos.Numeros.Obtener(2992), (int)llDim)));
					}
					catch (Exception ex9)
					{
						ProjectData.SetProjectError(ex9);
						caracteristicasPc.uiCapacidadMa = (uint)Recursos.Numeros.Obtener(2996);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3000));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(3004))
				{
					try
					{
						// Although the field is a uint, the text is parsed with ToShort, so only 0
						// to 32767 is accepted here. A reply such as "40000" overflows and takes
						// the fallback value.
						caracteristicasPc.usCapacidadRestanteMf = checked((uint)(int)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3008), (int)llDim)));
					}
					catch (Exception ex11)
					{
						ProjectData.SetProjectError(ex11);
						caracteristicasPc.usCapacidadRestanteMf = (uint)Recursos.Numeros.Obtener(3012);
						ProjectData.ClearProjectError();
					}
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3016));
				if ((ulong)llDim > (ulong)(long)Recursos.Numeros.Obtener(3020))
				{
					try
					{
						// Here the checked cast and Mid are inside the try, so an out-of-range
						// length or start position leaves an empty string rather than throwing out
						// of the method.
						caracteristicasPc.sCapacidadRestanteMa = Mid(sValor, Recursos.Numeros.Obtener(3024), checked((int)llDim));
					}
					catch (Exception ex13)
					{
						ProjectData.SetProjectError(ex13);
						caracteristicasPc.sCapacidadRestanteMa = "";
						ProjectData.ClearProjectError();
					}
				}
				// On success uiRet is replaced by a fixed value, so the statuses returned by the
				// individual LeerCampo calls above never reach the caller.
				uiRet = (uint)Recursos.Numeros.Obtener(3028);
			}
			return uiRet;
		}
		/// <summary>
		/// Fetches five serial strings into datosSerializacion when the status is 0. Unlike
		/// ObtenerCaracteristicasPc, no length is checked first, so every field is overwritten on
		/// each successful call.
		/// </summary>
		public uint ObtenerDatosSerializacion()
		{
			IniciarTrama();
			string sTrama = Recursos.Cadenas.Obtener(16009);
			uint uiRet = AgregarCampo(ref sTrama, (uint)Recursos.Numeros.Obtener(3032));
			uint hVideo = EnviarTrama();
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(3036));
			uiRet = ObtenerResultado();
			if (uiRet == 0U)
			{
				string sValor = new string((char)Recursos.Numeros.Obtener(3040), Recursos.Numeros.Obtener(3044));
				uint llDim = (uint)Recursos.Numeros.Obtener(3048);
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3052));
				// With llDim at 0, Mid returns an empty string. A length running past the end of
				// the buffer returns only the characters that remain.
				datosSerializacion.sSerialFiscal = Mid(sValor, Recursos.Numeros.Obtener(3056), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3060));
				datosSerializacion.sSerialPrinter = Mid(sValor, Recursos.Numeros.Obtener(3064), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3068));
				datosSerializacion.sSerialKit = Mid(sValor, Recursos.Numeros.Obtener(3072), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3076));
				datosSerializacion.sSerialMa = Mid(sValor, Recursos.Numeros.Obtener(3080), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3084));
				datosSerializacion.sSerialMf = Mid(sValor, Recursos.Numeros.Obtener(3088), checked((int)llDim));
				uiRet = (uint)Recursos.Numeros.Obtener(3092);
			}
			return uiRet;
		}
		/// <summary>
		/// Builds a three-field frame: the command, then the date and the time, each with its own
		/// length. Strings.Len gives 0 for a null argument. No reply fields are read; the caller
		/// gets only the ObtenerResultado status.
		/// </summary>
		public uint ConfigurarFechaHora(string sFecha, string sHora)
		{
			IniciarTrama();
			string sTrama = Recursos.Cadenas.Obtener(16012);
			uint uiRet = AgregarCampo(ref sTrama, (uint)Recursos.Numeros.Obtener(3096));
			uiRet = AgregarCampo(ref sFecha, checked((uint)Strings.Len(sFecha)));
			uiRet = AgregarCampo(ref sHora, checked((uint)Strings.Len(sHora)));
			EnviarTrama();
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(3100));
			return ObtenerResultado();
		}
		/// <summary>
		/// Reads two reply fields, the date and the time, into datosFechaHora using the same
		/// shared-buffer pattern, but only when the status is 0.
		/// </summary>
		public uint ObtenerFechaHora()
		{
			IniciarTrama();
			string sTrama = Recursos.Cadenas.Obtener(16015);
			uint uiRet = AgregarCampo(ref sTrama, (uint)Recursos.Numeros.Obtener(3104));
			uint hDevicePrinter = EnviarTrama();
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(3108));
			uiRet = ObtenerResultado();
			if (uiRet == 0U)
			{
				string sValor = new string((char)Recursos.Numeros.Obtener(3112), Recursos.Numeros.Obtener(3116));
				uint llDim = (uint)Recursos.Numeros.Obtener(3120);
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3124));
				datosFechaHora.sFecha = Mid(sValor, Recursos.Numeros.Obtener(3128), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3132));
				datosFechaHora.shora = Mid(sValor, Recursos.Numeros.Obtener(3136), checked((int)llDim));
				uiRet = (uint)Recursos.Numeros.Obtener(3140);
			}
			return uiRet;
		}
		/// <summary>
		/// Reads thirteen reply fields into datosFiscalizacion. No length is checked before any
		/// assignment, so each field is overwritten on every successful call.
		/// </summary>
		public uint ObtenerDatosFiscalizacion()
		{
			IniciarTrama();
			string sTrama = Recursos.Cadenas.Obtener(16018);
			uint uiRet = AgregarCampo(ref sTrama, (uint)Recursos.Numeros.Obtener(3144));
			uint hVideo = EnviarTrama();
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(3148));
			uiRet = ObtenerResultado();
			if (uiRet == 0U)
			{
				string sValor = new string((char)Recursos.Numeros.Obtener(3152), Recursos.Numeros.Obtener(3156));
				uint llDim = (uint)Recursos.Numeros.Obtener(3160);
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3164));
				datosFiscalizacion.sRazonSocialContribuyente = Mid(sValor, Recursos.Numeros.Obtener(3168), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3172));
				datosFiscalizacion.sDireccionFiscalContribuyente = Mid(sValor, Recursos.Numeros.Obtener(3176), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3180));
				datosFiscalizacion.sRucContribuyente = Mid(sValor, Recursos.Numeros.Obtener(3184), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3188));
				try
				{
					// Because there is no length check, an empty field reaches ToShort as "" and
					// throws. The catch then stores the fallback value, so an empty reply and a
					// bad reply end in the same result.
					datosFiscalizacion.usDvContribuyente = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3192), (int)llDim)));
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					datosFiscalizacion.usDvContribuyente = (ushort)Recursos.Numeros.Obtener(3196);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3200));
				datosFiscalizacion.sNombreComercial = Mid(sValor, Recursos.Numeros.Obtener(3204), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3208));
				datosFiscalizacion.sRazonSocialDistribuidor = Mid(sValor, Recursos.Numeros.Obtener(3212), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3216));
				datosFiscalizacion.sRucDistribuidor = Mid(sValor, Recursos.Numeros.Obtener(3220), checked((int)llDim));
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3224));
				try
				{
					datosFiscalizacion.usDvDistribuidor = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3228), (int)llDim)));
				}
				catch (Exception ex3)
				{
					ProjectData.SetProjectError(ex3);
					datosFiscalizacion.usDvDistribuidor = (ushort)Recursos.Numeros.Obtener(3232);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3236));
				try
				{
					// The five usTasa fields are parsed the same way, each in its own try. A bad
					// value in one field does not stop the fields read after it.
					datosFiscalizacion.usTasa1 = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3240), (int)llDim)));
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					datosFiscalizacion.usTasa1 = (ushort)Recursos.Numeros.Obtener(3244);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3248));
				try
				{
					datosFiscalizacion.usTasa2 = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3252), (int)llDim)));
				}
				catch (Exception ex7)
				{
					ProjectData.SetProjectError(ex7);
					datosFiscalizacion.usTasa2 = (ushort)Recursos.Numeros.Obtener(3256);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3260));
				try
				{
					datosFiscalizacion.usTasa3 = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3264), (int)llDim)));
				}
				catch (Exception ex9)
				{
					ProjectData.SetProjectError(ex9);
					datosFiscalizacion.usTasa3 = (ushort)Recursos.Numeros.Obtener(3268);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3272));
				try
				{
					datosFiscalizacion.usTasa4 = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3276), (int)llDim)));
				}
				catch (Exception ex11)
				{
					ProjectData.SetProjectError(ex11);
					datosFiscalizacion.usTasa4 = (ushort)Recursos.Numeros.Obtener(3280);
					ProjectData.ClearProjectError();
				}
				uiRet = LeerCampo(ref sValor, ref llDim, (uint)Recursos.Numeros.Obtener(3284));
				try
				{
					datosFiscalizacion.usTasa5 = checked((ushort)Conversions.ToShort(Mid(sValor, Recursos.Numeros.Obtener(3288), (int)llDim)));
				}
				catch (Exception ex13)
				{
					ProjectData.SetProjectError(ex13);
					datosFiscalizacion.usTasa5 = (ushort)Recursos.Numeros.Obtener(3292);
					ProjectData.ClearProjectError();
				}
				uiRet = (uint)Recursos.Numeros.Obtener(3296);
			}
			return uiRet;
		}
		/// <summary>
		/// sTrama is preallocated at a fixed length before the frame starts and serves as the
		/// target that CopiarTexto fills from sTexto. The line number is sent as its decimal text.
		/// </summary>
		public uint ConfigurarLineasEncabezado(ushort usLinea, string sTexto)
		{
			string sTrama = new string((char)Recursos.Numeros.Obtener(3300), Recursos.Numeros.Obtener(3304));
			IniciarTrama();
			string sCampo = Recursos.Cadenas.Obtener(16021);
			uint uiRet = AgregarCampo(ref sCampo, (uint)Recursos.Numeros.Obtener(3308));
			sCampo = usLinea.ToString();
			uiRet = AgregarCampo(ref sCampo, checked((uint)Strings.Len(usLinea.ToString())));
			CopiarTexto(ref sTexto, ref sTrama);
			// The declared length comes from sTexto, not from the fixed-size sTrama buffer, so
			// AgregarCampo is told only the text's length. It is measured after CopiarTexto, which
			// receives sTexto by reference.
			uiRet = AgregarCampo(ref sTrama, checked((uint)Strings.Len(sTexto)));
			EnviarTrama();
			do
				uiRet = LeerEstado();
			while (uiRet == (uint)Recursos.Numeros.Obtener(3312));
			return ObtenerResultado();
		}
	}
}
