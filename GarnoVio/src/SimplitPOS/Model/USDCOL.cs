/*
 * Holds exchange-rate and related figures as plain values: USDCOL and EURUSD carry float rates,
 * while BCV and MISC carry string fields. None of the classes computes, converts or validates
 * anything; each is built empty and filled through its properties.
 */
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    public class USDCOL
    {
        private float fxsell;
        private float fxbuy;
        private float _rate;
        private float _ratecash;
        private float _ratetrm;
        private float _trmfactor;
        private float _trmfactorcash;
        public USDCOL() { }

        /// <summary>
        /// The public names setfxsell and setfxbuy are ordinary get/set properties over fxsell and
        /// fxbuy, so callers and any name-based mapping see the set-prefixed names.
        /// </summary>
        public float setfxsell { get => fxsell; set => fxsell = value; }
        public float setfxbuy { get => fxbuy; set => fxbuy = value; }
        public float rate { get => _rate; set => _rate = value; }
        public float ratecash { get => _ratecash; set => _ratecash = value; }
        public float ratetrm { get => _ratetrm; set => _ratetrm = value; }
        public float trmfactor { get => _trmfactor; set => _trmfactor = value; }
        public float trmfactorcash { get => _trmfactorcash; set => _trmfactorcash = value; }
    }
    public class EURUSD
    {
        private float _rate;

        public EURUSD() { }

        public float rate { get => _rate; set => _rate = value; }
    }

    public class BCV
    {
        /// <summary>
        /// Dates and figures stay strings here, so callers must parse them before comparing or
        /// calculating.
        /// </summary>
        private string _fecha;
        private string _fecha_nice;
        private string _liquidez;
        private string _reservas;
        public BCV() { }
        public string fecha { get => _fecha; set => _fecha = value; }
        public string fecha_nice { get => _fecha_nice; set => _fecha_nice = value; }
        public string liquidez { get => _liquidez; set => _liquidez = value; }
        public string reservas { get => _reservas; set => _reservas = value; }
    }
    public class MISC
    {
        private string _petroleo;
        private string _reservas;
        public MISC() { }
        public string petroleo { get => _petroleo; set => _petroleo = value; }
        public string reservas { get => _reservas; set => _reservas = value; }
    }
}
