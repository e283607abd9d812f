namespace GarnoVio.Project.Model
{
    public class TFingerprintCap_Model
    {
        #region Constructor
        /// <summary>
        /// Only isOffline is set, so codClie and template stay null until a capture fills them.
        /// </summary>
        public TFingerprintCap_Model() => isOffline = false;
        #endregion

        /// <summary>Error number of the fingerprint answers.</summary>
        public const int COD_DIGITAL = 600;
        /// <summary>Size of a template buffer (the largest template the reader writes).</summary>
        public const int SIZE_BUFFERS = 1024;

        public string codClie { get; set; }
        internal byte[] template { get; set; }
        internal int templateSize { get; set; }
        internal int enrollQuality { get; set; }
        public bool isRegister { get; set; }
        public bool isOffline { get; set; }

        ~TFingerprintCap_Model()
        {
        }
    }
}
