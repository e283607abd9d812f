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
