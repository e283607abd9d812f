using System.Collections.Generic;

namespace MerchantPOS.Trazas
{
    /// <summary>
    /// One frame for the pin pad: the start byte (STX 02, or SI 0F), the command code in ASCII, the
    /// data length in two bytes when the command has a header or goes to an Ingenico (whose answers
    /// carry the same field), the data unless the command has none, the end byte (ETX 03, or SO 0E)
    /// and the LRC: the XOR of every byte after the start byte up to the end byte, the check that
    /// ReceptorPinPad applies to the answers.
    /// </summary>
    internal class Mensaje_PinPad
    {
        internal bool Cabecera { get; set; }
        internal string InicioMensaje { get; set; }
        internal string FinMensaje { get; set; }
        internal bool SinDatos { get; set; }
        internal char Terminal { get; set; }
        internal byte[] Tipo { get; set; }
        internal byte[] Data { get; set; }

        internal byte[] Mensaje_de_Solicitud()
        {
            byte[] datos = SinDatos || Data == null ? new byte[0] : Data;
            List<byte> trama = new List<byte>(Tipo);
            if (!SinDatos && (Cabecera || Terminal == 'I'))
            {
                trama.Add((byte)(datos.Length >> 8));
                trama.Add((byte)datos.Length);
            }
            trama.AddRange(datos);
            trama.AddRange(Utilidades.HexToByteArray(FinMensaje));

            byte lrc = 0;
            foreach (byte b in trama)
                lrc ^= b;
            trama.Insert(0, Utilidades.HexToByteArray(InicioMensaje)[0]);
            trama.Add(lrc);
            return trama.ToArray();
        }
    }
}
