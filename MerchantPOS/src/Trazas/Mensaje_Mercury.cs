using System;
using OpenIsoBanesco;

namespace MerchantPOS.Trazas
{
    /// <summary>
    /// Builds the ISO message for the host from the card read. Every element of
    /// ElementosSolicitudAutorización that MensajeISO holds goes into the element of the same number.
    /// </summary>
    internal class Mensaje_Mercury
    {
        internal Iso8583 messageIso_VPOS { get; private set; } = new Iso8583(Iso8583.SelectRed(Principal.Servidor));

        /// <summary>
        /// Starts a new message on each call. The card type (CREDITO or DEBITO) does not change the
        /// elements: the processing code and the PIN block already carry it.
        /// </summary>
        internal void ArmarMensaje(string __tipo, MensajeISO __datos)
        {
            messageIso_VPOS = new Iso8583(Iso8583.SelectRed(Principal.Servidor));
            foreach (ElementosSolicitudAutorización elemento in Enum.GetValues(typeof(ElementosSolicitudAutorización)))
            {
                var campo = typeof(MensajeISO).GetProperty(elemento.ToString());
                if (campo != null)
                    messageIso_VPOS[int.Parse(elemento.ToString().Substring(2))] = (string)campo.GetValue(__datos);
            }
        }
    }
}
