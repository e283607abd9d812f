/*
 * Plain property holders with no behavior of their own. DolarTodayApi is the root and nests only
 * _Timestamp, USD and EUR. _Antibloqueo, _Labels, COL, GOLD and USDVEF are separate shapes that
 * the root does not reach. Every rate here is a float, unlike the decimal factors in the other
 * currency models, so converting between them needs an explicit cast.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class DolarTodayApi
    {
        #region Property
        public _Timestamp _timestamp { get; set; }
        public USD USD { get; set; }
        public EUR EUR { get; set; }
        #endregion
    }

    public class _Antibloqueo
    {
        #region Property
        public string mobile { get; set; }
        public string video { get; set; }
        public string corto_alternativo { get; set; }
        public string enable_iads { get; set; }
        public string enable_admobbanners { get; set; }
        public string enable_admobinterstitials { get; set; }
        public string alternativo { get; set; }
        public string alternativo2 { get; set; }
        public string notifications { get; set; }
        public string resource_id { get; set; }
        #endregion
    }

    public class _Labels
    {
        #region Property
        public string a { get; set; }        
        public string a1 { get; set; }
        public string b { get; set; }
        public string c { get; set; }
        public string d { get; set; }
        public string e { get; set; }
        #endregion
    }

    public class _Timestamp
    {
        #region Property
        /// <summary>
        /// The date is kept as raw text and is never parsed here, so callers must interpret its
        /// format themselves.
        /// </summary>
        public string fecha { get; set; }
        #endregion
    }

    public class USD
    {
        #region Property
        /// <summary>
        /// Single-precision floats hold about seven significant digits, so a rate like 1234567.89
        /// loses its cents.
        /// </summary>
        public float promedio { get; set; }
        public float promedio_real { get; set; }
        public float dolartoday { get; set; }
        #endregion
    }

    public class EUR
    {
        #region Property
        /// <summary>
        /// EUR has the same layout as USD but is a distinct type, so instances of one cannot be
        /// assigned to the other.
        /// </summary>
        public float promedio { get; set; }
        public float promedio_real { get; set; }
        public float dolartoday { get; set; }
        #endregion
    }

    public class COL
    {
        #region Property
        public float compra { get; set; }
        public float venta { get; set; }
        #endregion
    }

    public class GOLD
    {
        #region Property
        public float rate { get; set; }        
        #endregion
    }
    public class USDVEF
    {
        #region Property
        public float rate { get; set; }
        #endregion
    }
}
