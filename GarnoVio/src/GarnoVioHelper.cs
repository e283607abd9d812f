/*
 * Encodes and decodes numeric license strings, and provides small WinForms helpers for confirming
 * exit and showing alerts. TransformLicense keeps the first four characters, builds two digit
 * strings from the license tail and a UTC timestamp, interleaves them, and substitutes each digit
 * using ConvertPos. DeTransformLicense keeps the same four-character prefix and applies
 * DeConvertPos, which undoes ConvertPos for each digit. The result is the interleaved plain
 * digits, not the two separate parts.
 */
using System;
using System.Windows.Forms;

namespace GarnoVio
{
    public static class GarnoVioHelper
    {
        /// <summary>
        /// Maps one digit through one of two fixed substitution tables: table 0 when Pos is 0,
        /// table 1 for any other Pos. Each table is a one-to-one map of 0–9, and any Number outside
        /// 0–9 gives 0.
        /// </summary>
        private static int ConvertPos(int Number, int Pos)
        {
            int c = 0;

            if (Pos == 0)
            {
                switch (Number)
                {
                    case 0:
                        c = 1;
                        break;
                    case 1:
                        c = 9;
                        break;
                    case 2:
                        c = 3;
                        break;
                    case 3:
                        c = 0;
                        break;
                    case 4:
                        c = 2;
                        break;
                    case 5:
                        c = 8;
                        break;
                    case 6:
                        c = 4;
                        break;
                    case 7:
                        c = 5;
                        break;
                    case 8:
                        c = 7;
                        break;
                    case 9:
                        c = 6;
                        break;
                }
            }
            else
            {
                switch (Number)
                {
                    case 0:
                        c = 4;
                        break;
                    case 1:
                        c = 2;
                        break;
                    case 2:
                        c = 5;
                        break;
                    case 3:
                        c = 1;
                        break;
                    case 4:
                        c = 9;
                        break;
                    case 5:
                        c = 7;
                        break;
                    case 6:
                        c = 3;
                        break;
                    case 7:
                        c = 0;
                        break;
                    case 8:
                        c = 6;
                        break;
                    case 9:
                        c = 8;
                        break;
                }
            }

            return c;
        }

        /// <summary>
        /// Undoes ConvertPos for the same Pos, so DeConvertPos(ConvertPos(n, p), p) == n for every
        /// digit n; for example, ConvertPos(0, 0) is 1 and DeConvertPos(1, 0) is 0. Any Number
        /// outside 0–9 gives 0.
        /// </summary>
        private static int DeConvertPos(int Number, int Pos)
        {
            int c = 0;

            if (Pos == 0)
            {
                switch (Number)
                {
                    case 0:
                        c = 3;
                        break;
                    case 1:
                        c = 0;
                        break;
                    case 2:
                        c = 4;
                        break;
                    case 3:
                        c = 2;
                        break;
                    case 4:
                        c = 6;
                        break;
                    case 5:
                        c = 7;
                        break;
                    case 6:
                        c = 9;
                        break;
                    case 7:
                        c = 8;
                        break;
                    case 8:
                        c = 5;
                        break;
                    case 9:
                        c = 1;
                        break;
                }
            }
            else
            {
                switch (Number)
                {
                    case 0:
                        c = 7;
                        break;
                    case 1:
                        c = 3;
                        break;
                    case 2:
                        c = 1;
                        break;
                    case 3:
                        c = 6;
                        break;
                    case 4:
                        c = 0;
                        break;
                    case 5:
                        c = 2;
                        break;
                    case 6:
                        c = 8;
                        break;
                    case 7:
                        c = 5;
                        break;
                    case 8:
                        c = 9;
                        break;
                    case 9:
                        c = 4;
                        break;
                }
            }

            return c;
        }


        public static string TransformLicense(string licencia, int TipoLic, DateTime fechaVenc, string idApp, bool IsDemo)
        {
            string strLicencia = string.Empty;
            string strParte01;
            string strParte02;
            string strFechaVenc;
            string strPartA;
            string strPartB;
            string strPartC;
            string strPartD;
            int k, c;
            // The current UTC time appears twice in part D: once with the hour (10 digits) and
            // once as the date only (8 digits).
            strParte01 = DateTime.Now.ToUniversalTime().ToString("yyyyMMddHH");
            strParte02 = DateTime.Now.ToUniversalTime().ToString("yyyyMMdd");
            strFechaVenc = fechaVenc.ToString("yyyyMMdd");

            strPartA = licencia.Substring(0, 4);

            strPartB = licencia.Substring(4);

            // TipoLic is appended in decimal, and the fixed digits go after idApp, so part C grows
            // with the lengths of the license tail and idApp.
            strPartC = strPartB + TipoLic + idApp + "11616000";
            // Part D is always 27 characters: 10 + 8 + 8, plus "0" or "1" for IsDemo.
            strPartD = strParte01 + strParte02 + strFechaVenc + Convert.ToInt32(IsDemo);
            strLicencia = strPartA;
            c = 0; k = 0;
            // Even output positions take the next digit from C using table 0, and odd positions
            // take the next digit from D using table 1. C must therefore have as many digits as D
            // or one more. Every character of both parts must be a decimal digit, or Substring or
            // Convert.ToInt32 throws. Example: C starting "12" and D starting "20" gives 9, 5, 3,
            // 4 after the prefix.
            for (int i = 0; i <= strPartC.Length + strPartD.Length - 1; i++)
            {
                if (i % 2 == 0)
                {
                    strLicencia += ConvertPos(Convert.ToInt32(strPartC.Substring(c, 1)), 0);
                    c++;
                }
                else
                {
                    strLicencia += ConvertPos(Convert.ToInt32(strPartD.Substring(k, 1)), 1);
                    k++;
                }
            }

            return strLicencia;
        }

        /// <summary>
        /// Expects at least four characters and only digits after them. Each position is decoded
        /// with the table matching its parity, which mirrors how TransformLicense alternated C and
        /// D. Example: a tail of "9534" decodes to "1220".
        /// </summary>
        public static string DeTransformLicense(string Licencia)
        {
            string cad01, cad02 = string.Empty;

            cad01 = Licencia.Substring(0, 4);

            cad02 = Licencia.Substring(4);
            for (int i = 0; i <= cad02.Length - 1; i++)
            {
                // Position i uses table i % 2, which works because the encoded tail starts at
                // index 0 with a digit from C.
                cad01 += DeConvertPos(Convert.ToInt32(cad02.Substring(i, 1)), i % 2);
            }

            return cad01;
        }

        /// <summary>
        /// Exits the application only when the user answers Yes; answering No leaves it running.
        /// </summary>
        public static void OnExitWinApp()
        {
            try
            {
                if (MessageBox.Show("¿Desea salir de la aplicación?", "Salir", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Application.Exit();
                }
            }
            finally
            {

            }
        }

        public static void Alert(string sMensaje)
        {
            MessageBox.Show(sMensaje, "Alerta", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Has the KeyEventHandler signature, so it can be attached to a form's KeyDown event.
        /// Escape routes to the exit confirmation, and every other key is ignored.
        /// </summary>
        public static void KeyEvent(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    GarnoVioHelper.OnExitWinApp();
                    break;
            }
        }
    }
}
