/*
 * Drives one pinpad exchange for the operation code given to the constructor. solicitudOperacion
 * builds the outgoing byte message for a request code through a Verifone Vx820 or Ingenico iPP320
 * message builder, wrapped by Metodos.Funciones_PinPad. respuestaOperacion sends a received trace
 * to the matching Verifone or Ingenico parser, which updates the ISO message, ISO8583 trace and
 * additional code that the caller passes by ref. Both methods build a code-to-result dictionary in
 * which only the entry for the parsed code runs its builder or parser. They return null or "**"
 * when the code has no entry.
 */
namespace MerchantPOS.Generalidades_PinPad
{
    using System.Collections.Generic;
    using System.Linq;
    using Modo_Captura;
    using Trazas;

    class ControladorPinPad
    {
        /// <summary>
        /// Wraps each request payload; both methods of this class depend on this one instance.
        /// </summary>
        private Metodos metodo;
        /// <summary>
        /// "00" after a successful constructor parse and "02" when the code string is not a valid
        /// enum name. This is the same key that Excepciones.Concepto maps to its invalid-operation
        /// message.
        /// </summary>
        internal string evaluacionCodigo;
        /// <summary>
        /// Empty until a request builder for V04, V08, Z3 or Z8 fills it through its out parameter
        /// during solicitudOperacion.
        /// </summary>
        internal string idCierrePinPad;
        /// <summary>
        /// Parsed once in the constructor and used as the dictionary key by both methods. If
        /// parsing fails it keeps the enum's default value.
        /// </summary>
        private TipoMensaje.idMensaje codigo
        {
            get;
            set;
        }
        /// <summary>
        /// Read only by the Z3, DSP and RMV request builders, so it must be assigned before
        /// solicitudOperacion is called for those codes.
        /// </summary>
        internal int texto;

        /// <summary>
        /// __tipo must be an enum member name, for example "E01" or "IC0". The same class is used
        /// with response codes such as "E1A" for respuestaOperacion.
        /// </summary>
        internal ControladorPinPad(string __tipo)
        {
            metodo = new Metodos();
            evaluacionCodigo = "00";
            idCierrePinPad = string.Empty;
            texto = 0;

            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings. A null,
                // empty or unknown name throws, and the catch turns that into evaluacionCodigo
                // "02" instead of an exception for the caller.
                codigo = (TipoMensaje.idMensaje)System.Enum.Parse(typeof(TipoMensaje.idMensaje), __tipo);
            }
            catch
            {
                // codigo stays at its default value in this case, so callers should check
                // evaluacionCodigo before calling either method.
                evaluacionCodigo = "02";
            }
        }

        /// <summary>
        /// Returns the framed request bytes for codigo, or null when codigo has no request entry
        /// (for example Z2, which ControlOperaciones knows but this table does not).
        /// </summary>
        internal byte[] solicitudOperacion(MensajeISO __iso)
        {
            // The dictionary initializer runs every entry eagerly, but the conditional operator
            // evaluates only the branch it selects. So only the entry whose key equals codigo
            // calls its builder and Funciones_PinPad, and every other value is null. This also
            // means only that builder can write idCierrePinPad or read texto. Verifone entries
            // pass 'V' and Ingenico entries pass 'I'. Codes starting with V lose that letter
            // through TrimStart, so V04 is sent as "04", while C03 is unchanged. Every entry with
            // a null payload also passes true as the fourth argument.
            IEnumerable<KeyValuePair<TipoMensaje.idMensaje, byte[]>> ingreso = new Dictionary<TipoMensaje.idMensaje, byte[]>
            {
                { TipoMensaje.idMensaje.E0B, codigo.Equals(TipoMensaje.idMensaje.E0B) ? metodo.Funciones_PinPad(true, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone(__iso).Compras(new Verifone.Vx820.Chip(__iso).Datos(), false)) : null },
                { TipoMensaje.idMensaje.E01, codigo.Equals(TipoMensaje.idMensaje.E01) ? metodo.Funciones_PinPad(true, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone(__iso).Compra()) : null },
                { TipoMensaje.idMensaje.E02, codigo.Equals(TipoMensaje.idMensaje.E02) ? metodo.Funciones_PinPad(true, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone(__iso).Compras(new Verifone.Vx820.Chip(__iso).Datos(), true)) : null },
                { TipoMensaje.idMensaje.E03, codigo.Equals(TipoMensaje.idMensaje.E03) ? metodo.Funciones_PinPad(true, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone().E03(__iso)) : null },
                { TipoMensaje.idMensaje.E04, codigo.Equals(TipoMensaje.idMensaje.E04) ? metodo.Funciones_PinPad(false, "02", "03", true, 'V', codigo.ToString(), null) : null },
                { TipoMensaje.idMensaje.E06, codigo.Equals(TipoMensaje.idMensaje.E06) ? metodo.Funciones_PinPad(false, "02", "03", false, 'V', codigo.ToString(), MerchantPOS.Generalidades_PinPad.LlavesPinPad.ObtenerCapk()) : null },
                { TipoMensaje.idMensaje.E07, codigo.Equals(TipoMensaje.idMensaje.E07) ? metodo.Funciones_PinPad(false, "02", "03", false, 'V', codigo.ToString(), MerchantPOS.Generalidades_PinPad.LlavesPinPad.CargarIdAplicacion()) : null },
                { TipoMensaje.idMensaje.V04, codigo.Equals(TipoMensaje.idMensaje.V04) ? metodo.Funciones_PinPad(false, "0F", "0E", false, 'V', codigo.ToString().TrimStart('V'), new Verifone.Vx820.ConstruirMensajeVerifone().SeleccionVerificacionLlaves(out idCierrePinPad, new Verifone.Vx820.Chip(__iso).Datos())) : null },
                { TipoMensaje.idMensaje.V06, codigo.Equals(TipoMensaje.idMensaje.V06) ? metodo.Funciones_PinPad(false, "0F", "0E", true, 'V', codigo.ToString().TrimStart('V'), null) : null },
                { TipoMensaje.idMensaje.V08, codigo.Equals(TipoMensaje.idMensaje.V08) ? metodo.Funciones_PinPad(false, "0F", "0E", false, 'V', codigo.ToString().TrimStart('V'), new Verifone.Vx820.ConstruirMensajeVerifone().SeleccionVerificacionLlaves(out idCierrePinPad, new Verifone.Vx820.Chip(__iso).Datos())) : null },
                { TipoMensaje.idMensaje.V11, codigo.Equals(TipoMensaje.idMensaje.V11) ? metodo.Funciones_PinPad(true, "02", "03", true, 'V', codigo.ToString().TrimStart('V'), null) : null },
                { TipoMensaje.idMensaje.C03, codigo.Equals(TipoMensaje.idMensaje.C03) ? metodo.Funciones_PinPad(true, "02", "03", true, 'V', codigo.ToString().TrimStart('V'), null) : null },
                { TipoMensaje.idMensaje.Z62, codigo.Equals(TipoMensaje.idMensaje.Z62) ? metodo.Funciones_PinPad(false, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone(__iso).Compras(new Verifone.Vx820.Banda(__iso).Datos(), true)) : null },
                { TipoMensaje.idMensaje.Z90, codigo.Equals(TipoMensaje.idMensaje.Z90) ? metodo.Funciones_PinPad(false, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone().Z90()) : null },
                { TipoMensaje.idMensaje.Z1, codigo.Equals(TipoMensaje.idMensaje.Z1) ? metodo.Funciones_PinPad(true, "02", "03", true, 'V', codigo.ToString(), null) : null },
                { TipoMensaje.idMensaje.Z3, codigo.Equals(TipoMensaje.idMensaje.Z3) ? metodo.Funciones_PinPad(true, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone().Z3(texto, out idCierrePinPad)) : null },
                { TipoMensaje.idMensaje.Z8, codigo.Equals(TipoMensaje.idMensaje.Z8) ? metodo.Funciones_PinPad(false, "02", "03", false, 'V', codigo.ToString(), new Verifone.Vx820.ConstruirMensajeVerifone().Z8(out idCierrePinPad)) : null },
                { TipoMensaje.idMensaje.aid, codigo.Equals(TipoMensaje.idMensaje.aid) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), MerchantPOS.Generalidades_PinPad.LlavesPinPad.CargarIdAplicacion()) : null },
                { TipoMensaje.idMensaje.CF0, codigo.Equals(TipoMensaje.idMensaje.CF0) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().CF0(true)) : null },
                { TipoMensaje.idMensaje.CF1, codigo.Equals(TipoMensaje.idMensaje.CF1) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().CF0(false)) : null },
                { TipoMensaje.idMensaje.DSP, codigo.Equals(TipoMensaje.idMensaje.DSP) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().Mostrar(texto)) : null },
                { TipoMensaje.idMensaje.IC0, codigo.Equals(TipoMensaje.idMensaje.IC0) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().ICA(__iso)) : null },
                { TipoMensaje.idMensaje.IC1, codigo.Equals(TipoMensaje.idMensaje.IC1) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().IC1(__iso)) : null },
                { TipoMensaje.idMensaje.ICA, codigo.Equals(TipoMensaje.idMensaje.ICA) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().ICA(__iso)) : null },
                { TipoMensaje.idMensaje.ICB, codigo.Equals(TipoMensaje.idMensaje.ICB) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().OtrasSolicitudes(__iso)) : null },
                { TipoMensaje.idMensaje.KEY, codigo.Equals(TipoMensaje.idMensaje.KEY) ? metodo.Funciones_PinPad(false,"02", "03", false, 'I', codigo.ToString(), LlavesPinPad.ObtenerCapk()) : null },
                { TipoMensaje.idMensaje.LWK, codigo.Equals(TipoMensaje.idMensaje.LWK) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().LWK(__iso)) : null },
                { TipoMensaje.idMensaje.PIN, codigo.Equals(TipoMensaje.idMensaje.PIN) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().OtrasSolicitudes(__iso)) : null },
                { TipoMensaje.idMensaje.RMV, codigo.Equals(TipoMensaje.idMensaje.RMV) ? metodo.Funciones_PinPad(false, "02", "03", false, 'I', codigo.ToString(), new Ingenico.iPP320.ConstruirMensajeIngenico().Mostrar(texto)) : null },
            }.Where(i => i.Key.Equals(codigo));

            // Each key appears once, so the filter yields zero or one pair. Count and First
            // re-enumerate only the built dictionary and do not run any builder again.
            if (ingreso.Count() <= 0)
                return null;

            // This can still be null if the matching builder or Funciones_PinPad returned null.
            return ingreso.First().Value;
        }

        /// <summary>
        /// Parses the pinpad trace __traza for a response code and returns the parser's result
        /// string, or "**" when codigo has no response entry. The ISO message, ISO8583 trace and
        /// additional code are replaced in place through ref. __tagemv and __banda are passed by
        /// value here, so reassignment inside the parsers updates only this method's copies.
        /// </summary>
        internal string respuestaOperacion(string __traza, ref MensajeISO __ingresoVPOS, ref OpenIsoBanesco.Iso8583 __trazaISO, ref string __codigoAdicional, TagEMV __tagemv, Track __banda)
        {
            // Assigned before the dictionary is built, so every Ingenico parser below gets the
            // code name as its second constructor argument. Parsers that write __codigoAdicional
            // (by ref or by out for V06) overwrite it afterwards.
            __codigoAdicional = codigo.ToString();
            // As in solicitudOperacion, only the entry matching codigo runs its parser. The keys
            // are response codes, so a request code such as E01 has no entry and gets "**". E1A,
            // E10 and E14 insert "E" at index 2 of the trace, and Z91 inserts "B", before parsing:
            // "12345" becomes "12E345". A trace shorter than two characters makes that Insert
            // throw.
            IEnumerable<KeyValuePair<TipoMensaje.idMensaje, string>> ingreso = new Dictionary<TipoMensaje.idMensaje, string>()
            {
                { TipoMensaje.idMensaje.E1A, codigo.Equals(TipoMensaje.idMensaje.E1A) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza.Insert(2, "E"), 2, true).Compras(ref __ingresoVPOS, ref __trazaISO, ref __tagemv, ref __banda, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E1B, codigo.Equals(TipoMensaje.idMensaje.E1B) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 2, true).Compras(ref __ingresoVPOS, ref __trazaISO, ref __tagemv, ref __banda, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E10, codigo.Equals(TipoMensaje.idMensaje.E10) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza.Insert(2, "E"), 2, true).Compras(ref __ingresoVPOS, ref __trazaISO, ref __tagemv, ref __banda, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E12, codigo.Equals(TipoMensaje.idMensaje.E12) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 2, false).OperacionChip(false, ref __tagemv, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E13, codigo.Equals(TipoMensaje.idMensaje.E13) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 2, false).OperacionChip(false, ref __tagemv, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E14, codigo.Equals(TipoMensaje.idMensaje.E14) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza.Insert(2, "E"), 2, true).Compras(ref __ingresoVPOS, ref __trazaISO, ref __tagemv, ref __banda, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E16, codigo.Equals(TipoMensaje.idMensaje.E16) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 2, false).LlavesPublicas(__traza, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.E17, codigo.Equals(TipoMensaje.idMensaje.E17) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 2, false).LlavesPublicas(__traza, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.V04, codigo.Equals(TipoMensaje.idMensaje.V04) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 0, false).ValidacionDeLlaves(__traza) : null },
                { TipoMensaje.idMensaje.V06, codigo.Equals(TipoMensaje.idMensaje.V06) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 0, false).ParametrosPinPad(__traza, out __codigoAdicional) : null },
                { TipoMensaje.idMensaje.V71, codigo.Equals(TipoMensaje.idMensaje.V71) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza, 1, false).OperacionBanda(true, __banda, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.Z91, codigo.Equals(TipoMensaje.idMensaje.Z91) ? new Verifone.Vx820.DesgloseMensajeVerifone(__traza.Insert(2, "B"), 2, true).Compras(ref __ingresoVPOS, ref __trazaISO, ref __tagemv, ref __banda, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.aid, codigo.Equals(TipoMensaje.idMensaje.aid) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).OtrasRespuestas(ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.CF0, codigo.Equals(TipoMensaje.idMensaje.CF0) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).configuracionPinPad(ref __ingresoVPOS, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.CF1, codigo.Equals(TipoMensaje.idMensaje.CF1) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).configuracionPinPad(ref __ingresoVPOS, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.IC0, codigo.Equals(TipoMensaje.idMensaje.IC0) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).Compras(true, __banda, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.IC1, codigo.Equals(TipoMensaje.idMensaje.IC1) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).Cierre_Chip(__ingresoVPOS, __tagemv, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.ICA, codigo.Equals(TipoMensaje.idMensaje.ICA) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).Compras(true, __banda, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.ICB, codigo.Equals(TipoMensaje.idMensaje.ICB) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).Compras(true, __banda, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.KEY, codigo.Equals(TipoMensaje.idMensaje.KEY) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).OtrasRespuestas(ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.LWK, codigo.Equals(TipoMensaje.idMensaje.LWK) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).OtrasRespuestas(ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.PIN, codigo.Equals(TipoMensaje.idMensaje.PIN) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).Compras(false, __banda, ref __ingresoVPOS, ref __trazaISO, ref __codigoAdicional) : null },
                { TipoMensaje.idMensaje.RMV, codigo.Equals(TipoMensaje.idMensaje.RMV) ? new Ingenico.iPP320.DesgloseMensajeIngenico(__traza, __codigoAdicional).OtrasRespuestas(ref __codigoAdicional) : null },
            }.Where(i => i.Key.Equals(codigo));

            // "**" is this method's only result that comes from no parser.
            if (ingreso.Count() <= 0)
                return "**";

            return ingreso.First().Value;
        }
    }
}
