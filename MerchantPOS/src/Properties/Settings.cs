using System.IO;
using Newtonsoft.Json;

namespace MerchantPOS.Properties
{
    /// <summary>
    /// Settings of the pin pad library with their defaults. A MerchantPOS.settings.json beside the
    /// library replaces any of them, so each machine names its pin pad model and port there.
    /// </summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = Cargar();

        // Console traces of the serial exchange.
        public bool ActivarTrazas { get; set; } = false;
        public bool DUKPT { get; set; } = false;
        public bool Fallback { get; set; } = false;
        public bool Solicitud_CargaPk { get; set; } = false;
        public bool flagDetalle { get; set; } = true;

        // Model the Unix port serves (Vx810, Vx820 or iPP320) and its device path.
        public string ModeloPinPad { get; set; } = "Vx820";
        public string PuertoUnix { get; set; } = "/dev/ttyACM0";
        // Text looked for in the device id (on Windows, in the PnP DeviceID).
        public string idVx810 { get; set; } = "Vx810";
        public string idVx820 { get; set; } = "Vx820";
        public string idIpp320 { get; set; } = "iPP320";
        // First command of a sale on each make.
        public string idInicioVx { get; set; } = "E0B";
        public string idInicioIg { get; set; } = "ICA";

        // EMV transaction type (9C), purchase.
        public string TipoTransaccionEMV { get; set; } = "00";
        public string ModoLecura { get; set; } = "0";
        public string DispositivoLectura { get; set; } = "0";

        // Ingenico configuration (CF0, ICA): option bits as "0"/"1", times in seconds, one byte each.
        public string Op1b0 { get; set; } = "0";
        public string Op1b1 { get; set; } = "0";
        public string Op1b2 { get; set; } = "0";
        public string Op1b3 { get; set; } = "0";
        public string Op1b4 { get; set; } = "0";
        public string Op1b5 { get; set; } = "0";
        public string Op1b6 { get; set; } = "0";
        public string Op1b7 { get; set; } = "0";
        public string Op2b0 { get; set; } = "0";
        public string Op2b1 { get; set; } = "0";
        public string OpVb0 { get; set; } = "0";
        public string OpVb1 { get; set; } = "0";
        public int TimeoutFallback { get; set; } = 30;
        public int TimeoutWaitInsertCard { get; set; } = 30;
        public int TimeoutToCapture { get; set; } = 30;
        public int Target { get; set; } = 20;
        public int MaxTarget { get; set; } = 50;
        public string DebugControl { get; set; } = "00";
        public string ForzarEnLinea { get; set; } = "01";

        private static Settings Cargar()
        {
            Settings settings = new Settings();
            string archivo = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "MerchantPOS.settings.json");
            if (File.Exists(archivo))
                JsonConvert.PopulateObject(File.ReadAllText(archivo), settings);
            return settings;
        }
    }
}
