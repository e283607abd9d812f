using System;
using System.Runtime.InteropServices;
namespace DfiscalCom
{

	public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
	{

		#region ' Variables Globales exportables de interfaz

		public uint Contlinea = 0;
		
		#endregion

		#region ' Variables Globales privadas de retorno de funciones de interfaz

		/// <summary>
		/// Each struct holds the result of the most recent call of the same name and is exposed
		/// through a read-only property. Because these are value types, every property read returns
		/// a copy.
		/// </summary>
		private stRetornoObtenerEstado _RetornoObtenerEstado;
		private stRetornoObtenerCaracteristicasPC _RetornoObtenerCaracteristicasPC;
		private stRetornoObtenerDatosSerializacion _RetornoObtenerDatosSerializacion;
		private stRetornoObtenerFechaHora _RetornoObtenerFechaHora;
		private stRetornoObtenerDatosFiscalizacion _RetornoObtenerDatosFiscalizacion;
		private stRetornoObtenerLineas _RetornoObtenerLineasEncabezado;
		private stRetornoObtenerLineas _RetornoObtenerLineasCola;
		private stRetornoObtenerEstadoMecanismo _RetornoObtenerEstadoMecanismo;
		private stRetornoAbrirCF _RetornoAbrirCF;
		private stRetornoItemCF _RetornoItemCF;
		private stRetornoSubtotalCF _RetornoSubtotalCF;
		private stRetornoDescuentoCF _RetornoDescuentoCF;
		private stRetornoPagoCF _RetornoPagoCF;
		private stRetornoCerrarCF _RetornoCerrarCF;
		private stRetornoComentarioCF _RetornoComentarioCF;
		private stRetornoDatosMaestroTransacciones _RetornoDatosMaestroTransacciones;
		private stRetornoDatosDetalleTransacciones _RetornoDatosDetalleTransacciones;
		private stRetornoLineaCNF _RetornoLineaCNF;
		private stRetornoCerrarCNF _RetornoCerrarCNF;
		private stRetornoReporteZ _RetornoReporteZ;
		private stRetornoLecturaMICR _RetornoLecturaMICR;
		private stRetornoDatosMemoriaFiscal _RetornoDatosMemoriaFiscal;
		private stRetornoIniciarReporte _RetornoIniciarReporte;
		private stRetornoConfigFuente _RetornoConfigFuente;
		private stRetornoConfigFormato _RetornoConfigFormato;
		private stRetornoObtenerRevision _RetornoObtenerRevision;

		#endregion

		#region ' Constantes parametros de retorno exportables de interfaz

		// Atributos de impresión.

		public const byte vNinguno    = 0x00;
		/// <summary>
		/// Bit flags; combine them with OR, for example vNegrita | vDobleAncho = 0x14.
		/// </summary>
		public const byte vNegrita    = 0x04;
		public const byte vDobleAlto  = 0x08;
		public const byte vDobleAncho = 0x10;
		public const byte vSubrayado  = 0x20;
		public const byte vReducido   = 0x40;
		public const byte vCodigoBarra= 0x80;


		// Velocidades de puerto serial.

		public const uint vBaud_9600    = 0x2580;
		public const uint vBaud_19200   = 0x4B00;
		public const uint vBaud_38400   = 0x9600;
		public const uint vBaud_57600   = 0xE100;
		public const uint vBaud_115200  = 0x0001C200;


		// números código de línea de impresión.

		public const ushort vLinea_1 = 1;
		public const ushort vLinea_2 = 2;
		public const ushort vLinea_3 = 3;
		public const ushort vLinea_4 = 4;
		public const ushort vLinea_5 = 5;
		public const ushort vLinea_6 = 6;

		// Números código de cajon monedero externo.

		public const byte vCajon_1 = 0;
		public const byte vCajon_2 = 1;

		// Números código de estación de la impresora.

		public const ushort vEstacion_Slip       = 0;
		public const ushort vEstacion_Validation = 1;

		// Valores códigos de rotación de impresión.

		public const ushort vRotacion_0   = 0;
		public const ushort vRotacion_270 = 1;
		public const ushort vRotacion_180 = 2;
		public const ushort vRotacion_90  = 3;

		// Valores códigos de diccionario MICR.

		public const byte vMICR_E13B = 0;
		public const byte vMICR_CMC7 = 1;

		// Constantes de firmware 1.58

		// Clase del documento fiscal

		public const byte vTipoAbrirCF_Factura       = 0;
		public const byte vTipoAbrirCF_NotaCredito   = 1;
		public const byte vTipoAbrirCF_NotaDebito    = 2;

		// Tipo de línea de detalle

		public const byte vTipoItem_Venta               = 0;
		public const byte vTipoItem_Anulacion           = 1;
		public const byte vTipoItem_Descuento           = 2;
		public const byte vTipoItem_Recargo             = 3;
		public const byte vTipoItem_Devolucion          = 4;
		public const byte vTipoItem_AnulacionDevolucion = 5;

		// Alícuotas de impuestos válidas

		public const byte vTipoImpuesto_Exento = 0;
		public const byte vTipoImpuesto_1      = 1;
		public const byte vTipoImpuesto_2      = 2;
		public const byte vTipoImpuesto_3      = 3;
		public const byte vTipoImpuesto_4      = 4;
		public const byte vTipoImpuesto_5      = 5;

		// Modalidad del subtotal

		public const byte vModoSubtotal_Parcial     = 0;
		public const byte vModoSubtotal_Definitivo  = 1;

		// Tipo de ajuste

		public const byte vTipoDescuento_Descuento = 0;
		public const byte vTipoDescuento_Recargo   = 1;

		// Tipo de operación en el medio de pago

		public const byte vTipoPago_AnulacionPago = 0;
		public const byte vTipoPago_Pago          = 1;

		// Forma de pago

		public const ushort vFormaPago_Efectivo        = 0;
		public const ushort vFormaPago_TarjetaDebito   = 1;
		public const ushort vFormaPago_TarjetaCredito  = 2;
		public const ushort vFormaPago_Cheque          = 3;
		public const ushort vFormaPago_Bonos           = 4;
		public const ushort vFormaPago_Clubes          = 5;
		public const ushort vFormaPago_Certificados    = 6;
		public const ushort vFormaPago_Otros1          = 7;
		public const ushort vFormaPago_Otros2          = 8;
		public const ushort vFormaPago_Otros3          = 9;

		// Modo Reporte 

		public const byte vModoReporte_Meses    = 0;
		public const byte vModoReporte_Dias     = 1;
		public const byte vModoReporte_CierresZ = 2;

		// Modo Reimpresion 

		public const byte vModoReimpresion_No = 0;
		public const byte vModoReimpresion_Si = 1;

		#endregion

		#region ' Constantes independientes de Windows

		// Parámetro para GetSystemInfo.

		// Parte alta de la memoria RAM disponible en el sistema 
		// en Bytes.
		private const uint MemHigh        = 0;

		// Parte baja de la memoria RAM disponible en el sistema 
		// en Bytes.
		private const uint MemLow         = 2;

		// Números de código de las líneas de encabezado y cola.

		private const string vEncabezado = "1";
		private const string vCola       = "13";

		// Nombre de la librería y código interno.

		private const string vNombreDll     = "DFISCALCOM.DLL";
		private const string vCodigoInterno = "591";

		// COM's ClassID, InterfaceID and EventsID.

		public const string ClassId       = "3ad43223-f098-4efa-9a54-43b32faf7af3";
		public const string InterfaceId   = "424d61ea-62de-4e83-b436-b5dac05648c8";
		public const string EventsId      = "c3ad4646-eb5e-44f2-8e6e-13ebfe7cd22b";

		#endregion

		#region ' Declaración de funciones de Windows

		// Registro de Windows

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern bool CheckRegistryKeyExistance([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubkey);


		// Funciones internas del ocx.

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern void GetApiVersion([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsVersion);

		/// <summary>
		/// Every native entry point here is bound by its exact name in dfiscal2fpi.dll with ANSI
		/// marshalling; renaming any of these declarations breaks the binding at runtime.
		/// </summary>
		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint OpenSerialPort(ushort wPort, uint dwBaud);

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint CloseSerialPort();

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint AddMessageField([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsField, uint dwLength);

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern void PurgeMessage();

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint GetCommunicationState();

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint GetLastCommError();

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint SendSerialMessage();

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint GetMessageField([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsField, ref uint lpdwLength, uint dwIndex);

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern void CharSubstitution([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsString, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsMask);

		[DllImport("dfiscal2fpi.dll", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern ushort Fletcher16([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsInString, uint lpiInStringLength, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsOutString);

		#endregion

		#region ' Declaración de funciones

		/// <summary>
		/// Sleep is imported from kernel32, so this class depends on Windows.
		/// </summary>
		[DllImport("kernel32", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern void Sleep(int dwMilliseconds);

		#endregion

		#region ' Constructor

		/// <summary>
		/// No initialization happens here; the port stays closed until AbrirPuerto is called.
		/// </summary>
		public DfiscalComClass()
		{
		}

		#endregion

		#region ' Propiedades de retorno de funciones de interfaz

		public stRetornoObtenerEstado RetornoObtenerEstado
		{
			get { return _RetornoObtenerEstado; }
		}

		public stRetornoObtenerCaracteristicasPC RetornoObtenerCaracteristicasPC
		{
			get { return _RetornoObtenerCaracteristicasPC; }
		}

		public stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion
		{
			get { return _RetornoObtenerDatosSerializacion; }
		}

		public stRetornoObtenerFechaHora RetornoObtenerFechaHora
		{
			get { return _RetornoObtenerFechaHora; }
		}

		public stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion
		{
			get { return _RetornoObtenerDatosFiscalizacion; }
		}

		public stRetornoObtenerLineas RetornoObtenerLineasEncabezado
		{
			get { return _RetornoObtenerLineasEncabezado; }
		}

		public stRetornoObtenerLineas RetornoObtenerLineasCola
		{
			get { return _RetornoObtenerLineasCola; }
		}

		public stRetornoObtenerEstadoMecanismo RetornoObtenerEstadoMecanismo
		{
			get { return _RetornoObtenerEstadoMecanismo; }
		}

		public stRetornoAbrirCF RetornoAbrirCF
		{
			get { return _RetornoAbrirCF; }
		}

		public stRetornoItemCF RetornoItemCF
		{
			get { return _RetornoItemCF; }
		}

		public stRetornoSubtotalCF RetornoSubtotalCF
		{
			get { return _RetornoSubtotalCF; }
		}

		public stRetornoDescuentoCF RetornoDescuentoCF
		{
			get { return _RetornoDescuentoCF; }
		}

		public stRetornoPagoCF RetornoPagoCF
		{
			get { return _RetornoPagoCF; }
		}

		public stRetornoCerrarCF RetornoCerrarCF
		{
			get { return _RetornoCerrarCF; }
		}

		public stRetornoComentarioCF RetornoComentarioCF
		{
			get { return _RetornoComentarioCF; }
		}

		public stRetornoDatosMaestroTransacciones RetornoDatosMaestroTransacciones
		{
			get { return _RetornoDatosMaestroTransacciones; }
		}

		public stRetornoDatosDetalleTransacciones RetornoDatosDetalleTransacciones
		{
			get { return _RetornoDatosDetalleTransacciones; }
		}

		public stRetornoLineaCNF RetornoLineaCNF
		{
			get { return _RetornoLineaCNF; }
		}

		public stRetornoCerrarCNF RetornoCerrarCNF
		{
			get { return _RetornoCerrarCNF; }
		}

		public stRetornoReporteZ RetornoReporteZ
		{
			get { return _RetornoReporteZ; }
		}

		public stRetornoLecturaMICR RetornoLecturaMICR
		{
			get { return _RetornoLecturaMICR; }
		}

		public stRetornoDatosMemoriaFiscal RetornoDatosMemoriaFiscal
		{
			get { return _RetornoDatosMemoriaFiscal; }
		}

		public stRetornoIniciarReporte RetornoIniciarReporte
		{
			get { return _RetornoIniciarReporte; }
		}

		public stRetornoConfigFuente RetornoConfigFuente
		{
			get { return _RetornoConfigFuente; }
		}

		public stRetornoConfigFormato RetornoConfigFormato
		{
			get { return _RetornoConfigFormato; }
		}

		public stRetornoObtenerRevision RetornoObtenerRevision
		{
			get { return _RetornoObtenerRevision; }
		}

		#endregion

		#region ' Funciones de manejo de la DLL

		///* --- Función GetVersion ---------------------------------------------
		// *
		// *     Obtiene la versión de la DLL DFISCAL2FPI.DLL y el OCX.
		// *
		// *  Entrada:
		// *        Ninguna
		// *
		// *  Salida:
		// *
		// *  Return: sVersion                                      
		// *
		// *-------------------------------------------------------------------*/

		public void GetVersion(ref string sVersion)
		{
			// The driver writes into this string in place through a VB-style by-reference string,
			// so it needs a buffer already sized at 256 characters. TrimEnd strips the padding
			// spaces the driver did not fill.
			string sTempVersion = new string(' ', 256);

			// Obtenemos la versión de la DLL de comunicaciones
			GetApiVersion(ref sTempVersion);
			// The resulting format is "<06.0700>-<" followed by the trimmed driver version; only
			// the first part is enclosed by both brackets.
			sTempVersion = sTempVersion.TrimEnd();
			// Sacamos la versión el OCX;
			sVersion = "<06.0700>" + "-" + "<" + sTempVersion;

		}

		///* --- Función VersionNetFrameWork ---------------------------------------------
		// *
		// *     Obtiene la versión del netframework instalado.
		// *
		// *  Entrada:
		// *        Ninguna
		// *
		// *  Salida:
		// *
		// *  Return: sVersion                                      
		// *
		// *-------------------------------------------------------------------*/

		public bool VersionNetFrameWork(ref string sVersion)
		{
			//Obtenemos la versión del netframework instalado
			return CheckRegistryKeyExistance(ref sVersion);
		}


		///* --- Función AbrirPuerto ---------------------------------------------
		// *
		// *     Inicializa el objeto y configura el puerto serial de comunicación.
		// *
		// *  Entrada:
		// *        Entrada:
		// *        wPort: Número de puerto a configurar
		// *        dwBaud: Valor de la velocidad del puerto a configurar
		// *
		// *  Salida:
		// *
		// *  Return: CodigoError
		// *                                      
		// *
		// *-------------------------------------------------------------------*/

		public uint AbrirPuerto(ushort wPort, uint dwBaud)
		{
			// Abre el puerto con los parámetros especificados.
			return OpenSerialPort(wPort, dwBaud);

		}


		///* --- Función CerrarPuerto ---------------------------------------------
		// *
		// *     Cierra el puerto serial de comunicación.
		// *
		// *  Entrada:
		// *        Entrada:
		// *        Ninguna
		// *
		// *  Salida:
		// *
		// *  Return: CodigoError
		// *                                      
		// *
		// *-------------------------------------------------------------------*/

		public uint CerrarPuerto()
		{
			// Cierra el puerto actualmente abierto.
			return CloseSerialPort();

		}


		///* --- Función ObtenerEstado ---------------------------------------------
		// *
		// *     Obtiene el estado actual y el estado fiscal de la impresora.
		// *
		// *  Entrada:
		// *        Entrada:
		// *        Ninguna
		// *
		// *  Salida:
		// *
		// *  Return: CodigoError
		// *                                      
		// *
		// *-------------------------------------------------------------------*/

		public uint ObtenerEstado()
		{
			// ObtenerEstado is the only call in this file that goes out to the printer: it clears
			// the message, adds the status command, sends it, polls until it is no longer busy,
			// and then decodes three response fields into _RetornoObtenerEstado.
			string sTempString = "", sLongMsg = "";
			uint uiMsgLength = 0;
			uint Status = 0;

			// Limpia el buffer de mensajes
			PurgeMessage();
			// Arma la trama de petición de estado
			sTempString = "0";
			// The request frame holds a single one-character field; PurgeMessage must run first so
			// that no fields left over from an earlier request are sent along with it.
			Status = AddMessageField(ref sTempString, 1);

			// Envía el mensaje por el puerto serial
			Status = SendSerialMessage();

			// Espera a tener una respuesta
			do
				Status = GetCommunicationState();
			while (Status == 1);

			// Only the error code from the exchange decides whether the reply is read; any value
			// other than 0 is returned to the caller as is and _RetornoObtenerEstado keeps its
			// earlier contents.
			Status = GetLastCommError();

			if (Status == 0)
			{
				// Copia y decodifica el mensaje de respuesta
				sLongMsg = new string(' ', 256);
				// uiMsgLength is passed by reference: 32 is the capacity offered to the driver and
				// it is overwritten with the real field length. The same variable is reused for
				// fields 1 and 2 and is reset to 32 before each of those calls.
				uiMsgLength = 32;

				// Obtiene el código de respuesta
				Status = GetMessageField(ref sLongMsg, ref uiMsgLength, 0);

				// A zero length means the field came back empty, so the previous value in
				// _RetornoObtenerEstado is left untouched rather than reset.
				if (uiMsgLength > 0)
				{
					try
					{
						// The first field holds the response code as decimal text; uiMsgLength
						// gives how many leading characters of the 256-space buffer are valid.
						// Convert.ToInt16 then a checked cast to ushort: a negative value such as
						// "-1" throws OverflowException in the cast, and non-numeric text throws
						// FormatException; both end in the catch, which stores 0.
						_RetornoObtenerEstado.usCodigoRespuesta = checked((ushort)Convert.ToInt16(sLongMsg.Substring(0, (int)uiMsgLength)));
					}
					catch (System.Exception e1)
					{
						_RetornoObtenerEstado.usCodigoRespuesta = 0;
					}
				}

				// Obtiene el estado actual de la impresora
				uiMsgLength = 32;
				Status = GetMessageField(ref sLongMsg, ref uiMsgLength, 1);

				if (uiMsgLength > 0)
				{
					try
					{
						// Same parsing rule as the response code: text that cannot be read as a
						// non-negative 16-bit number becomes 0.
						_RetornoObtenerEstado.usEstado = checked((ushort)Convert.ToInt16(sLongMsg.Substring(0, (int)uiMsgLength)));
					}
					catch (System.Exception e2)
					{
						_RetornoObtenerEstado.usEstado = 0;
					}
				}

				// Obtiene el estado fiscal de la impresora
				uiMsgLength = 32;
				Status = GetMessageField(ref sLongMsg, ref uiMsgLength, 2);

				if (uiMsgLength > 0)
				{
					// The fiscal status is stored as raw text with no numeric conversion, so any
					// content is accepted.
					_RetornoObtenerEstado.sStatusFiscal = sLongMsg.Substring(0, (int)uiMsgLength);
				}

				// Every Status value returned by GetMessageField is overwritten here, so once
				// communication succeeds the method always returns 0, even if a field could not be
				// read or parsed.
				Status = 0;
			}

			return Status;
		}
		#endregion
	}
}
