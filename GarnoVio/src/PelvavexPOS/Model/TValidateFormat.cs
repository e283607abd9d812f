namespace GarnoVio.PelvavexPOS.Model
{
    public class TValidateFormat
    {
        public string App { get; set; }
        public string FormatName { get; set; }
        /// <summary>
        /// Defaults to the extension .txt when no format extension is given.
        /// </summary>
        public string Ext { get; set; } = ".txt";
        /// <summary>Handed to the format validation as its UpdateAll flag.</summary>
        public bool Crypt { get; set; }
    }
}
