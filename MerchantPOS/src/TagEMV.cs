using MerchantPOS.Modo_Captura;
using System.Collections.Generic;

namespace MerchantPOS
{
    /// <summary>
    /// Holds the EMV tag values of the current chip read in static properties. Each property name
    /// must equal a key from EtiquetadoEmv.Etiquetas, because values are set through reflection by
    /// that name.
    /// </summary>
    public class TagEMV
    {
        public static string T5F2A { get; set; }
        public static string T5F24 { get; set; }
        public static string T5F34 { get; set; }
        public static string T82 { get; set; }
        public static string T84 { get; set; }
        public static string T4F { get; set; }
        public static string T95 { get; set; }
        public static string T9A { get; set; }
        public static string T9C { get; set; }
        public static string T9F02 { get; set; }
        public static string T9F03 { get; set; }
        public static string T9F09 { get; set; }
        public static string T9F10 { get; set; }
        public static string T9F1A { get; set; }
        public static string T9F1E { get; set; }
        public static string T9F26 { get; set; }
        public static string T9F27 { get; set; }
        public static string T9F33 { get; set; }
        public static string T9F34 { get; set; }
        public static string T9F35 { get; set; }
        public static string T9F36 { get; set; }
        public static string T9F37 { get; set; }
        public static string T9F53 { get; set; }

        public static string T5F28 { get; set; }
        public static string T50 { get; set; }
        public static string T57 { get; set; }
        public static string T9F06 { get; set; }
        public static string T9F07 { get; set; }
        public static string T8A { get; set; }
        public static string T9B { get; set; }
        public static string T9F12 { get; set; }
        public static string T9F0D { get; set; }
        public static string T9F0E { get; set; }
        public static string T9F0F { get; set; }
        public static string T9F21 { get; set; }
        public static string T9F39 { get; set; }
        public static string T9F40 { get; set; }
        public static string T9F41 { get; set; }
        public static string T91 { get; set; }
        public static string T71 { get; set; }
        public static string T72 { get; set; }
        public static string T9F5B { get; set; }

        internal static Dictionary<string, EtiquetadoEmv> lista;
        internal static string respuestaEmv;
        internal static int posicionEmv;

        /// <summary>
        /// Función que permite recibir en su interior dos parámetros por referencia, la posición actual de la cadena recibida por parte del chip de la tarjeta, y la propia cadena que se le entrega.
        /// También recibe un valor char para identificar la respuesta dependiendo de la marca de Pinpad.
        /// La función va entregando el valor de cada uno de los TAGs recibidos, convertidos a HEXA.    
        /// </summary>
        internal static string DesgloseChip(int __posicion, string __dataChip, ref TAGS tag, char __dispositivo)
        {
            lista = EtiquetadoEmv.Etiquetas();
            int __cantidadTotal = __dispositivo == 'V' ? System.Convert.ToInt32(__dataChip.Substring(__posicion, 3)) : int.Parse(__dataChip.Substring(__posicion, 3), System.Globalization.NumberStyles.HexNumber) * 2;
            if (__cantidadTotal == 0)
                respuestaEmv = "10";
            else
            {


                __posicion = __posicion + 3;

                try
                {
                    // The loop compares the position with the length only, not with start plus
                    // length, so it relies on the block starting near the beginning of the string.
                    while (__posicion < __cantidadTotal)
                    {

                        int __bits = BitsToRead(ref __posicion, ref __dataChip, __dispositivo);

                        // A tag with no TAGS member throws, and the catch turns that into "11".
                        tag = (TAGS)System.Enum.Parse(typeof(TAGS), "T" + __dataChip.Substring(__posicion, __bits).PadLeft(__bits, '0'));
                        __posicion = __posicion + __bits;

                        // The length byte is hex bytes, doubled to hex characters. For example,
                        // "08" gives 16.
                        int __longitud = System.Convert.ToInt32(__dataChip.Substring(__posicion, 2), 16) * 2;

                        __posicion = __posicion + 2;

                        foreach (var item in lista)
                        {
                            if (item.Key.Equals(tag.ToString()))
                            {
                                item.Value.Valor = __dataChip.Substring(__posicion, __longitud);
                                // "NP" is stripped from values before they are stored.
                                item.Value.Valor = item.Value.Valor.Replace("NP", null);
                                typeof(TagEMV).GetProperty(item.Key.ToString()).SetValue(null, item.Value.Valor.ToString(), null);
                                break;
                            }
                        }
                        __posicion = __posicion + __longitud;
                    }
                    respuestaEmv = "00";
                    posicionEmv = __posicion;
                }
                catch { respuestaEmv = "11"; }
            }
            return respuestaEmv;
        }



        /// <summary>
        /// Permite realizar el calculo de los bits a leer desde el chip de la tarjeta, recibe por referencia las posiciones y la información recibida del chip, también recibe el equipo que se esta utilizando 
        /// </summary>
        public static int BitsToRead(ref int __p, ref string __dChip, char __equipo)
        {
            int __contador = 0;

            if (__equipo == 'V' && __dChip.Substring(__p, 2) == "00")
                __p = __p + 2;

            for (int i = 0; i < 5; i++)

            {
                if (ValidarEmv.IsBitSet(Utilidades.HexToByteArray(__dChip.Substring(__p, 2))[0], i))
                {
                    __contador = __contador + 1;
                }
            }

            if (__contador != 5) return 2;

            return 4;
        }
    }
}
