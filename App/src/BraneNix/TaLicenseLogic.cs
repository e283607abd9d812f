/*
 * Builds an encoded license string and offers a reverse pass over an encoded string.
 * `TransformLicense` keeps the six characters at index 16 of the input as a prefix. After that
 * prefix it interleaves two digit streams: one from the license tail, type, app id and a fixed
 * suffix, the other from three clock-based timestamps. Each digit is replaced by a two-digit code
 * from one of the two fixed tables in `TransformNumber`. `DeTransformLicense` keeps the same
 * prefix and maps characters from the rest of the string back through the inverse tables in
 * `DeTransformNumber`. No state is kept between calls, and the output of `TransformLicense`
 * changes with the time it is called.
 */
using System;

namespace BraneNix
{
    public class TaLicenseLogic
    {
        public TaLicenseLogic()
        {

        }


        /// <summary>
        /// Maps a digit 0–9 to a two-digit code. `tipo` 0 selects the first table and any other
        /// value selects the second. For example, (3, 0) gives 75 and (3, 1) gives 66, and a `num`
        /// outside 0–9 gives 0.
        /// </summary>
        private int TransformNumber(int num, int tipo)
        {
            int result = 0;

            if (tipo == 0)
            {
                switch (num)
                {
                    case 0:
                        result = 68;
                        break;
                    case 1:
                        result = 78;
                        break;
                    case 2:
                        result = 66;
                        break;
                    case 3:
                        result = 75;
                        break;
                    case 4:
                        result = 69;
                        break;
                    case 5:
                        result = 65;
                        break;
                    case 6:
                        result = 86;
                        break;
                    case 7:
                        result = 87;
                        break;
                    case 8:
                        result = 82;
                        break;
                    case 9:
                        result = 89;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (num)
                {
                    case 0:
                        result = 87;
                        break;
                    case 1:
                        result = 89;
                        break;
                    case 2:
                        result = 69;
                        break;
                    case 3:
                        result = 66;
                        break;
                    case 4:
                        result = 68;
                        break;
                    case 5:
                        result = 75;
                        break;
                    case 6:
                        result = 82;
                        break;
                    case 7:
                        result = 65;
                        break;
                    case 8:
                        result = 78;
                        break;
                    case 9:
                        result = 86;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Inverse of `TransformNumber` for the same `tipo`; for example, (75, 0) gives 3. Any
        /// value not in the chosen table gives 0, which is also the result for the code that
        /// genuinely stands for digit 0.
        /// </summary>
        private int DeTransformNumber(int num, int tipo)
        {

            int result = 0;

            if (tipo == 0)
            {
                switch (num)
                {
                    case 68:
                        result = 0;
                        break;
                    case 78:
                        result = 1;
                        break;
                    case 66:
                        result = 2;
                        break;
                    case 75:
                        result = 3;
                        break;
                    case 69:
                        result = 4;
                        break;
                    case 65:
                        result = 5;
                        break;
                    case 86:
                        result = 6;
                        break;
                    case 87:
                        result = 7;
                        break;
                    case 82:
                        result = 8;
                        break;
                    case 89:
                        result = 9;
                        break;
                    default:
                        break;
                }
            }
            else
            {

                switch (num)
                {
                    case 87:
                        result = 0;
                        break;
                    case 89:
                        result = 1;
                        break;
                    case 69:
                        result = 2;
                        break;
                    case 66:
                        result = 3;
                        break;
                    case 68:
                        result = 4;
                        break;
                    case 75:
                        result = 5;
                        break;
                    case 82:
                        result = 6;
                        break;
                    case 65:
                        result = 7;
                        break;
                    case 78:
                        result = 8;
                        break;
                    case 86:
                        result = 9;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        public string TransformLicense(string licencia, int TipoLic, DateTime fechaVenc, string idApp)
        {
            string licenciaTransformada = string.Empty;
            string fechaVigencia = DateTime.Now.ToString("yyyyMMdd");
            string fechaActual = DateTime.Now.ToString("yyyyMMddHHmmss");
            string fechaVencimiento = fechaVenc.ToString("yyyyMMddHHmmss");
            // `licencia` must be at least 22 characters long, or `Substring` throws. The six
            // characters at index 16 become the prefix of the result unchanged.
            string semilla = licencia.Substring(16, 6);
            // This is the data stream, consumed one character at a time by `contD`. Every
            // character the loop reaches must be a decimal digit, or `Convert.ToInt32` throws
            // `FormatException`.
            string DatosLic = licencia.Substring(22) + TipoLic.ToString() + idApp.ToString() + "TA1900";

            // This is the clock stream, consumed by `contH`, and it is always 36 digits long (8 +
            // 14 + 14).
            string CuentaParaAleatorio = fechaVigencia + fechaActual + fechaVencimiento;

            licenciaTransformada = semilla;
            int contH = 0;
            int contD = 0;

            // The loop bound comes from the combined length of both streams. Only part of each
            // stream is read, roughly a sixth of this total from each.
            int cuenta = DatosLic.Length + CuentaParaAleatorio.Length;

            // `i` runs 6, 9, 12, 15 and so on. Multiples of 6 take the next data digit through
            // table 0, and the other values take the next clock digit through table 1, so the
            // streams alternate starting with a data digit. For example, with `cuenta` 48 the loop
            // runs 14 times: 7 data codes and 7 clock codes. The result is then 6 prefix
            // characters plus 28 digits, 34 characters in all.
            for (int i = 6; i <= cuenta - 1; i += 3)
            {
                if (i % 6 == 0)
                {
                    licenciaTransformada += TransformNumber(Convert.ToInt32(DatosLic.Substring(contD, 1)), 0).ToString();
                    contD += 1;
                }
                else
                {
                    // Each code appended here, like those from the data branch, is two digits
                    // long, so the encoded tail grows by two characters per iteration.
                    licenciaTransformada += TransformNumber(Convert.ToInt32(CuentaParaAleatorio.Substring(contH, 1)), 1).ToString();
                    contH += 1;
                }
            }
            return licenciaTransformada;

        }

        /// <summary>
        /// `Licencia` must be at least 22 characters long. The six characters at index 16 are
        /// copied to the start of the result as they are.
        /// </summary>
        public string DeTransformLicense(string Licencia)
        {
            string licenciaTransformada = string.Empty;
            licenciaTransformada = Licencia.Substring(16, 6);
            string licenciaSeguida = Licencia.Substring(22);
            int cuenta = licenciaSeguida.Length;
            // Only the single characters at odd positions of the tail (1, 3, 5 and so on) are
            // read, and each must be a decimal digit or `Convert.ToInt32` throws.
            for (int i = 1; i <= cuenta - 1; i += 2)
            {
                // `i % 2` is 1 for every odd `i`, so each lookup uses the second table. Each
                // result, 0 through 9, is appended as one character.
                licenciaTransformada += DeTransformNumber(Convert.ToInt32(licenciaSeguida.Substring(i, 1)), i % 2).ToString();
            }
            return licenciaTransformada;
        }
    }
}
