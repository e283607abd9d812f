/*
 * Looks up a fixed per-code table of parameters (Condicion, Datos, Espera, MismoPuerto,
 * EsperaAdicional) for an operation code and copies the matching row onto the calling instance.
 * Espera is multiplied by Utilidades.factor on the way. Seguir reports whether a row was found.
 * The object is stateful: a caller creates one, calls tipoOperacion with a code, checks Seguir,
 * and only then reads the other properties.
 */
namespace MerchantPOS.Generalidades_PinPad
{
    using System.Collections.Generic;
    using Trazas;

    class ControlOperaciones
    {
        /// <summary>
        /// Key that tipoOperacion matches against its argument; only the table rows set it, so the
        /// instance doing the lookup keeps it null.
        /// </summary>
        public string IdControl
        {
            get;
            set;
        }
        /// <summary>
        /// Set to true only after a successful lookup and to false when the code has no row; until
        /// tipoOperacion runs it keeps the language default of false.
        /// </summary>
        public bool Seguir
        {
            get;
            set;
        }

        /// <summary>
        /// These five values are overwritten together from the matched row, so after a successful
        /// lookup they always describe the same code.
        /// </summary>
        public bool Condicion { get; set; }
        public int Datos { get; set; }
        public double Espera { get; set; }
        public bool MismoPuerto { get; set; }
        public bool EsperaAdicional { get; set; }
        /// <summary>
        /// Defaults before any lookup; MismoPuerto, EsperaAdicional and Seguir are not set here and
        /// so start as false.
        /// </summary>
        public ControlOperaciones()
        {
            Condicion = false;
            Datos = 0;
            Espera = 0.0E+0;
        }

        /// <summary>
        /// Resolves Parm01 against the table and writes the row's values onto this instance rather
        /// than returning them, so the caller reads the results from its own properties.
        /// </summary>
        internal void tipoOperacion(string Parm01)
        {
            // The table is rebuilt on every call. Each IdControl appears once, so Find below can
            // match at most one row.
            List<ControlOperaciones> ingreso = new List<ControlOperaciones> 
            {
                new ControlOperaciones() { IdControl = "E01", Condicion = true, Datos = 8, Espera = 4000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "E02", Condicion = true, Datos = 300, Espera = 2800, MismoPuerto = true, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "E03", Condicion = true, Datos = 80, Espera = 800, MismoPuerto = true, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "E04", Condicion = true, Datos = 8, Espera = 4000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "E0B", Condicion = true, Datos = 8, Espera = 6000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "E06", Condicion = true, Datos = 8, Espera = 2200, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "E07", Condicion = true, Datos = 8, Espera = 1300, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "V04", Condicion = true, Datos = 7, Espera = 900, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "V06", Condicion = true, Datos = 40, Espera = 1350, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "V08", Condicion = false, Datos = 1, Espera = 900, MismoPuerto = true, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "V11", Condicion = false, Datos = 0, Espera = 300, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "Z1", Condicion = false, Datos = 0, Espera = 3000, MismoPuerto = true, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "Z2", Condicion = false, Datos = 0, Espera = 300, MismoPuerto = true, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "Z3", Condicion = false, Datos = 0, Espera = 1000, MismoPuerto = true, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "Z8", Condicion = false, Datos = 0, Espera = 600, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "Z62", Condicion = true, Datos = 1, Espera = 2000, MismoPuerto = true, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "Z90", Condicion = true, Datos = 8, Espera = 2000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "aid", Condicion = true, Datos = 9, Espera = 2000, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "CF0", Condicion = true, Datos = 32, Espera = 3100, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "CF1", Condicion = true, Datos = 40, Espera = 1350, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "DSP", Condicion = false, Datos = 0, Espera = 1000, MismoPuerto = true, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "IC0", Condicion = true, Datos = 9, Espera = 4000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "IC1", Condicion = true, Datos = 90, Espera = 2800, MismoPuerto = true, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "ICA", Condicion = true, Datos = 8, Espera = 4000, MismoPuerto = false, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "ICB", Condicion = true, Datos = 9, Espera = 7500, MismoPuerto = true, EsperaAdicional = true },
                new ControlOperaciones() { IdControl = "KEY", Condicion = true, Datos = 9, Espera = 3000, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "LWK", Condicion = true, Datos = 9, Espera = 1750, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "PIN", Condicion = true, Datos = 15, Espera = 2500, MismoPuerto = false, EsperaAdicional = false },
                new ControlOperaciones() { IdControl = "RMV", Condicion = true, Datos = 9, Espera = 1500, MismoPuerto = true, EsperaAdicional = false },
            };

            // Runs on every call, before the lookup and whether or not a row matches.
            Utilidades.tipoOperacion();
            // string.Equals compares ordinally and is case-sensitive, so "aid" matches but "AID"
            // does not; a null Parm01 matches no row and takes the branch below.
            ControlOperaciones __control = ingreso.Find(c => c.IdControl.Equals(Parm01));
            // On a miss only Seguir changes, so Condicion, Datos, Espera and the flags keep
            // whatever a previous call left and should not be read.
            if (__control == null)
            {
                Seguir = false;
                return;
            }

            Condicion = __control.Condicion;
            Datos = __control.Datos;
            // Only Espera is scaled, for example code "E03" with a factor of 1.5 gives 800 * 1.5 =
            // 1200; Datos and the flags are copied as they are.
            Espera = __control.Espera * Utilidades.factor;
            MismoPuerto = __control.MismoPuerto;
            EsperaAdicional = __control.EsperaAdicional;
            Seguir = true;
        }
    }
}
