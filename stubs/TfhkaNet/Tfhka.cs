// Stand-in for the TfhkaNet SDK (the fiscal-printer library of the printer maker; not served by any
// registry). Plain stand-in: only the members the service calls. The port is opened for real with
// System.IO.Ports and each command goes out as one frame (STX, command, ETX, LRC); the printer's
// ACK answers it; the status enquiry is one ENQ byte. Nothing else of the SDK is rebuilt: the
// printer-data and Z-report reads (S1, S2, S3, SR, Z) answer empty data.
using System;
using System.IO.Ports;
using System.Text;

namespace TfhkaNet.IF
{
    public abstract class TfhkaBase
    {
        private const byte STX = 0x02, ETX = 0x03, ENQ = 0x05, ACK = 0x06;
        private SerialPort _port;

        public bool StatusPort => _port != null && _port.IsOpen;

        public bool OpenFpCtrl(string sPort)
        {
            CloseFpCtrl();
            try
            {
                _port = new SerialPort(sPort, 9600, Parity.Even, 8, StopBits.One) { ReadTimeout = 3000, WriteTimeout = 3000 };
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

        /// <summary>Sends one command frame; true when the printer answers ACK.</summary>
        public bool SendCmd(string sCmd)
        {
            if (!StatusPort)
                return false;
            byte[] cmd = Encoding.ASCII.GetBytes(sCmd ?? "");
            byte[] frame = new byte[cmd.Length + 3];
            frame[0] = STX;
            Array.Copy(cmd, 0, frame, 1, cmd.Length);
            frame[cmd.Length + 1] = ETX;
            byte lrc = 0;
            for (int i = 1; i < frame.Length - 1; i++)
                lrc ^= frame[i];
            frame[frame.Length - 1] = lrc;
            try
            {
                _port.Write(frame, 0, frame.Length);
                return _port.ReadByte() == ACK;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>True when the printer on the open port answers the status enquiry (ENQ).</summary>
        public bool CheckFPrinter()
        {
            if (!StatusPort)
                return false;
            try
            {
                _port.DiscardInBuffer();
                _port.Write(new byte[] { ENQ }, 0, 1);
                _port.ReadByte();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a report command and writes the printer's answer (the bytes up to ETX) to sFile;
        /// false when the printer does not acknowledge or answer.
        /// </summary>
        public bool UploadReportCmd(string sCmd, string sFile)
        {
            if (!SendCmd(sCmd))
                return false;
            try
            {
                var oData = new System.Collections.Generic.List<byte>();
                int b;
                while ((b = _port.ReadByte()) != ETX)
                    if (b != STX)
                        oData.Add((byte)b);
                System.IO.File.WriteAllBytes(sFile, oData.ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public S1PrinterData GetS1PrinterData() => new S1PrinterData();

        public TfhkaNet.IF.VE.ReportData GetZReport(int nNumZ) => new TfhkaNet.IF.VE.ReportData();

        public S2PrinterData GetS2PrinterData() => new S2PrinterData();

        public SRPrinterData GetSRPrinterData() => new SRPrinterData();

        public S3PrinterData GetS3PrinterData() => new S3PrinterData();
    }

    public class S1PrinterData
    {
        public string RegisteredMachineNumber { get; set; } = "";
        public int LastInvoiceNumber { get; set; }
        public int LastCreditNoteNumber { get; set; }
        public int LastZReportNumber { get; set; }
    }

    public class S2PrinterData
    {
        public decimal AmountPayable { get; set; }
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
