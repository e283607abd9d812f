// Stand-in for the TfhkaNet SDK (the fiscal-printer library of the printer maker; not served by any
// registry). Plain stand-in, written from the service's calls only: the port is opened for real with
// System.IO.Ports (its default settings) and each command the drivers send is written to it as one
// text line. It knows no printer protocol: the printer is ready while its port is open, and the
// printer-data and Z-report reads (counters, S3, SR, Z) answer empty data.
using System;
using System.IO.Ports;

namespace TfhkaNet.IF
{
    public abstract class TfhkaBase
    {
        private SerialPort _port;

        public bool IsOpen => _port != null && _port.IsOpen;

        public bool OpenFpCtrl(string sPort)
        {
            CloseFpCtrl();
            try
            {
                _port = new SerialPort(sPort) { WriteTimeout = 3000, ReadTimeout = 500 };
                _port.Open();
                return true;
            }
            catch (Exception)
            {
                _port = null;
                return false;
            }
        }

        public void CloseFpCtrl()
        {
            if (_port == null)
                return;
            try { _port.Close(); } catch (Exception) { }
            _port = null;
        }

        /// <summary>Writes one command line to the port; false when the port is closed or the write fails.</summary>
        public bool Send(string sCmd)
        {
            if (!IsOpen)
                return false;
            try
            {
                _port.WriteLine(sCmd ?? "");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>True while the printer's port is open.</summary>
        public bool IsReady() => IsOpen;

        /// <summary>Sends a report command and writes what the port gives back to sFile (its folder is made).</summary>
        public bool SendAndKeepAnswer(string sCmd, string sFile)
        {
            if (!Send(sCmd))
                return false;
            try
            {
                System.Threading.Thread.Sleep(_port.ReadTimeout);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(sFile)));
                System.IO.File.WriteAllText(sFile, _port.ReadExisting());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The printer's serial and counters (empty: no printer answers here).</summary>
        public PrinterCounters GetCounters() => new PrinterCounters();

        public TfhkaNet.IF.VE.ReportData ReadZReport(int nNumZ) => new TfhkaNet.IF.VE.ReportData();

        public SRPrinterData GetSRPrinterData() => new SRPrinterData();

        public S3PrinterData GetS3PrinterData() => new S3PrinterData();
    }

    public class PrinterCounters
    {
        public string Serial { get; set; } = "";
        public int LastInvoice { get; set; }
        public int LastCreditNote { get; set; }
        public int LastZReport { get; set; }
        public decimal AmountDue { get; set; }
    }

    public class SRPrinterData
    {
        public string Verfirmware_mf { get; set; } = "0";
    }

    public class S3PrinterData
    {
        public int[] AllSystemFlags { get; set; } = new int[0];
        public int TaxIGTF { get; set; }
    }
}

namespace TfhkaNet.IF.VE
{
    public class Tfhka : TfhkaNet.IF.TfhkaBase { }
}

namespace TfhkaNet.IF.DO
{
    public class Tfhka : TfhkaNet.IF.TfhkaBase { }
}

namespace TfhkaNet.IF.PA
{
    public class Tfhka : TfhkaNet.IF.TfhkaBase { }
}
