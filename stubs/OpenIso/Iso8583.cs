// Stand-in for the OpenIsoBanesco ISO 8583 SDK (not served by any package registry). Own code, written
// from what MerchantPOS calls: a message whose data elements are set and read by number, packed with
// ToMsg() and read back with Unpack(). Layout: MTI "0200" in ASCII, the primary bitmap (8 bytes), then
// the elements in order. Numeric and text elements are ASCII; "b" elements are given as hex text and
// packed as raw bytes. LLVAR/LLLVAR elements carry their length as 2 or 3 ASCII digits (in bytes for
// "b"). The element formats of the network (RedIso) come from SelectRed.
using System;
using System.Collections.Generic;
using System.Text;

namespace OpenIsoBanesco
{
    /// <summary>Networks whose element formats SelectRed knows.</summary>
    public enum RedIso
    {
        NAC
    }

    /// <summary>Format of one data element: n (digits), an (text) or b (hex text packed as bytes).</summary>
    public class FormatoCampo
    {
        public string Tipo { get; }
        /// <summary>Fixed length, or 0 when the length travels in an LL (2) or LLL (3) prefix.</summary>
        public int Longitud { get; }
        public int DigitosLongitud { get; }

        public FormatoCampo(string tipo, int longitud, int digitosLongitud = 0)
        {
            Tipo = tipo;
            Longitud = longitud;
            DigitosLongitud = digitosLongitud;
        }
    }

    public class Iso8583
    {
        private const string Mti = "0200";
        private readonly IDictionary<int, FormatoCampo> formato;
        private readonly SortedDictionary<int, string> campos = new SortedDictionary<int, string>();

        public Iso8583() : this(SelectRed(RedIso.NAC)) { }

        public Iso8583(IDictionary<int, FormatoCampo> formato)
        {
            this.formato = formato;
        }

        /// <summary>
        /// Element formats of a network. NAC keeps the ISO 8583:1987 formats, except the terminal id (41),
        /// track 1 (45) and the key serial number (53), which the callers send with other lengths, so they
        /// travel with a length prefix.
        /// </summary>
        public static IDictionary<int, FormatoCampo> SelectRed(RedIso red)
        {
            switch (red)
            {
                case RedIso.NAC:
                    return new Dictionary<int, FormatoCampo>
                    {
                        { 2, new FormatoCampo("n", 0, 2) },
                        { 3, new FormatoCampo("n", 6) },
                        { 4, new FormatoCampo("n", 12) },
                        { 7, new FormatoCampo("n", 10) },
                        { 14, new FormatoCampo("n", 4) },
                        { 22, new FormatoCampo("n", 3) },
                        { 23, new FormatoCampo("n", 3) },
                        { 35, new FormatoCampo("an", 0, 2) },
                        { 38, new FormatoCampo("an", 6) },
                        { 39, new FormatoCampo("an", 2) },
                        { 41, new FormatoCampo("an", 0, 2) },
                        { 45, new FormatoCampo("an", 0, 2) },
                        { 49, new FormatoCampo("n", 3) },
                        { 52, new FormatoCampo("b", 8) },
                        { 53, new FormatoCampo("an", 0, 2) },
                        { 54, new FormatoCampo("an", 0, 3) },
                        { 55, new FormatoCampo("b", 0, 3) },
                        { 56, new FormatoCampo("an", 0, 3) },
                        { 63, new FormatoCampo("an", 0, 3) },
                    };
                default:
                    throw new ArgumentOutOfRangeException(nameof(red));
            }
        }

        /// <summary>Value of a data element, or null when it is not set; setting null removes it.</summary>
        public string this[int campo]
        {
            get { return campos.TryGetValue(campo, out string valor) ? valor : null; }
            set
            {
                if (!formato.ContainsKey(campo))
                    throw new ArgumentOutOfRangeException(nameof(campo), "Campo " + campo + " no definido en la red");
                if (value == null) campos.Remove(campo);
                else campos[campo] = value;
            }
        }

        public byte[] ToMsg()
        {
            var salida = new List<byte>(Encoding.ASCII.GetBytes(Mti));
            byte[] bitmap = new byte[8];
            foreach (int campo in campos.Keys)
                bitmap[(campo - 1) / 8] |= (byte)(0x80 >> ((campo - 1) % 8));
            salida.AddRange(bitmap);

            foreach (var par in campos)
            {
                FormatoCampo f = formato[par.Key];
                string valor = par.Value;
                byte[] datos;
                if (f.Longitud > 0 && f.Tipo != "b")
                {
                    if (valor.Length > f.Longitud)
                        throw new FormatException("Campo " + par.Key + " excede " + f.Longitud + " posiciones");
                    valor = f.Tipo == "n" ? valor.PadLeft(f.Longitud, '0') : valor.PadRight(f.Longitud);
                }
                datos = f.Tipo == "b" ? Convert.FromHexString(valor) : Encoding.ASCII.GetBytes(valor);
                if (f.Tipo == "b" && f.Longitud > 0 && datos.Length != f.Longitud)
                    throw new FormatException("Campo " + par.Key + " debe tener " + f.Longitud + " bytes");
                if (f.DigitosLongitud > 0)
                {
                    string prefijo = datos.Length.ToString().PadLeft(f.DigitosLongitud, '0');
                    if (prefijo.Length > f.DigitosLongitud)
                        throw new FormatException("Campo " + par.Key + " excede su longitud máxima");
                    salida.AddRange(Encoding.ASCII.GetBytes(prefijo));
                }
                salida.AddRange(datos);
            }
            return salida.ToArray();
        }

        /// <summary>Reads a packed message starting at offset; returns the offset after it.</summary>
        public int Unpack(byte[] mensaje, int offset)
        {
            if (Encoding.ASCII.GetString(mensaje, offset, 4) != Mti)
                throw new FormatException("Tipo de mensaje no soportado");
            int pos = offset + 4;
            byte[] bitmap = new byte[8];
            Array.Copy(mensaje, pos, bitmap, 0, 8);
            pos += 8;
            campos.Clear();

            for (int campo = 1; campo <= 64; campo++)
            {
                if ((bitmap[(campo - 1) / 8] & (0x80 >> ((campo - 1) % 8))) == 0) continue;
                if (!formato.TryGetValue(campo, out FormatoCampo f))
                    throw new FormatException("Campo " + campo + " no definido en la red");
                int largo = f.Longitud;
                if (f.DigitosLongitud > 0)
                {
                    largo = int.Parse(Encoding.ASCII.GetString(mensaje, pos, f.DigitosLongitud));
                    pos += f.DigitosLongitud;
                }
                if (pos + largo > mensaje.Length)
                    throw new FormatException("Mensaje incompleto en el campo " + campo);
                campos[campo] = f.Tipo == "b" ? Convert.ToHexString(mensaje, pos, largo) : Encoding.ASCII.GetString(mensaje, pos, largo);
                pos += largo;
            }
            return pos;
        }
    }
}
