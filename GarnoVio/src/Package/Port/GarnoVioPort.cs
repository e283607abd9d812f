/*
 * Wraps a System.IO.Ports.SerialPort for a configure, open, write and collect-reply cycle. The
 * constructors and Open overloads store the port settings, and OpenDefault closes any current port
 * and then retries creating and opening a GarnoVioSerialPort up to NumberOfAttemps times,
 * optionally sending one start character. Writes go through SerialPortWriteAndRead, which encodes
 * text with the encoding chosen by SetEncoding. Replies arrive on the DataReceived event and are
 * filtered into ReadPort, which InitializeReadPort clears. TypeOpcPort records whether the object
 * is reading or writing, and the PortWriting value blocks both writes and Close.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;


namespace GarnoVio.Package.Port
{
    public class GarnoVioPort : TTrace
    {
        // Debug tracing of port errors (GarnoVioSerialPort); off unless set.
        public static bool LOG_DEBUG = false;
        /// <summary>
        /// ASCII control characters, named by their standard mnemonics.
        /// </summary>
        public const char STX = (char)0x02;
        public const char ETX = (char)0x03;
        public const char EOT = (char)0x04;
        public const char ENQ = (char)0x05;
        public const char ACK = (char)0x06;
        public const char SO = (char)0x0E;
        public const char NAK = (char)0x15;
        public const char ETB = (char)0x17;

        // Characters kept from the incoming data.
        private static readonly string[] ReadPortCharacters =
        {
            "ACCEPTED_1", "ACCEPTED_2", "ACCEPTED_3", "ACCEPTED_4", "ACCEPTED_5", "ACCEPTED_6",
            "ACCEPTED_7", "ACCEPTED_8", "ACCEPTED_9", "ACCEPTED_10", "ACCEPTED_11"
        };

        /// <summary>
        /// Set only by SetEncoding and created with exception fallbacks, so a character or byte
        /// outside the code page throws instead of being replaced; it is null if SetEncoding failed
        /// before any success.
        /// </summary>
        private Encoding encoding;
        TTypeOpcPort typeOpcPort;

        /// <summary>
        /// Static, so one count is shared by every instance and rewritten by each enumeration of
        /// GetPort.
        /// </summary>
        private static int totalPort = 0;
        private System.IO.Ports.Parity parity;
        private bool isOpen = false;
        private bool cts = false;

        /// <summary>
        /// Each open attempt replaces this object with a new GarnoVioSerialPort, and the event
        /// handlers are attached to that new object.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort = new System.IO.Ports.SerialPort();
        private string sendCommand = "";
        private string readCommand = "";
        private string stopCommand = "";
        private string readEncoding = "";
        private int numberOfAttemps = 1;
        private string portName = "";
        private int baudRate = 9600;
        private int dataBits = 8;
        private System.IO.Ports.StopBits stopBits = System.IO.Ports.StopBits.One;
        /// <summary>
        /// Collects filtered received characters across DataReceived events until
        /// InitializeReadPort clears it.
        /// </summary>
        private string readPort = "";

        /// <summary>
        /// Keeps the field defaults (9600 baud, 8 data bits, one stop bit, one attempt) and only
        /// selects the encoding; no constructor opens the port.
        /// </summary>
        public GarnoVioPort()
        {
            //'*************************************** DEFAUT VALUE
            SetEncoding("iso-8859-15");
        }
        public GarnoVioPort(int nNumberOfAttemps)
        {
            serialPort = new System.IO.Ports.SerialPort();
            sendCommand = "";
            readCommand = "";
            stopCommand = "";
            readEncoding = "";
            numberOfAttemps = 1;
            portName = "";
            baudRate = 9600;
            dataBits = 8;
            stopBits = System.IO.Ports.StopBits.One;
            readPort = "";
            NumberOfAttemps = nNumberOfAttemps;
            //'*************************************** DEFAUT VALUE
            SetEncoding("iso-8859-15");
        }
        /// <summary>
        /// Stores the settings for a later OpenDefault; the serial port is not opened here.
        /// </summary>
        public GarnoVioPort(string sCom, string sSendCommand = "", int nNumberOfAttemps = 1, int nBaudRate = 9600, int nDataBits = 8, StopBits oStopBits = StopBits.One, Parity oParity = Parity.None)
        {
            serialPort = new System.IO.Ports.SerialPort();
            sendCommand = "";
            readCommand = "";
            stopCommand = "";
            readEncoding = "";
            numberOfAttemps = 1;
            portName = "";
            baudRate = 9600;
            dataBits = 8;
            stopBits = System.IO.Ports.StopBits.One;
            readPort = "";

            PortName = sCom;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            BaudRate = nBaudRate;
            DataBits = nDataBits;
            StopBits = oStopBits;
            Parity = oParity;
            //'*************************************** DEFAUT VALUE
            SetEncoding("iso-8859-15");
        }

        //public properties

        public TTypeOpcPort TypeOpcPort { get => typeOpcPort; private set => typeOpcPort = value; }

        public string SendCommand { get => sendCommand; set => sendCommand = value; }

        public string ReadCommand { get => readCommand; set => readCommand = value; }

        public string StopCommand { get => stopCommand; set => stopCommand = value; }

        public string ReadEncoding { get => readEncoding; private set => readEncoding = value; }

        public int NumberOfAttemps { get => numberOfAttemps; set => numberOfAttemps = value; }
        /// <summary>
        /// Holds the number of port names yielded so far by the latest GetPort enumeration.
        /// </summary>
        public static int TotalPort { get => totalPort; private set => totalPort = value; }
        public string PortName { get => portName; private set => portName = value; }

        public int BaudRate { get => baudRate; private set => baudRate = value; }

        public int DataBits { get => dataBits; private set => dataBits = value; }

        public StopBits StopBits { get => stopBits; private set => stopBits = value; }

        public Parity Parity { get => parity; private set => parity = value; }

        public bool IsOpen { get => isOpen; private set => isOpen = value; }

        public bool Cts { get => cts; private set => cts = value; }

        public string ReadPort { get => readPort; private set => readPort = value; }

        public static IEnumerable<string> GetParity()
        {
            string[] itmesC82d = Enum.GetNames(typeof(Parity));

            foreach (var item in itmesC82d)
            {
                yield return item;
            }
        }
        public static IEnumerable<string> GetStopBits()
        {
            string[] itmesC82d = Enum.GetNames(typeof(StopBits));

            foreach (var item in itmesC82d)
            {
                yield return item;
            }
        }
        /// <summary>
        /// The iterator body runs lazily, so TotalPort is reset only when enumeration starts and
        /// grows per item. With COM1 and COM3 present, it reads 1 after the first item and 2 once
        /// the sequence is fully enumerated, and stays unchanged if the result is never enumerated.
        /// </summary>
        public static IEnumerable<string> GetPort()
        {
            GarnoVioPort.TotalPort = 0;
            string[] itmesC82d = System.IO.Ports.SerialPort.GetPortNames();
            foreach (var item in itmesC82d)
            {
                GarnoVioPort.TotalPort += 1;
                yield return item;
            }
        }
        /// <summary>
        /// Offers a fixed list of common baud rates; BaudRate itself accepts any value passed to
        /// Open.
        /// </summary>
        public static IEnumerable<int> GetBaudRate()
        {
            int[] itmesC82d = { 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200,};

            foreach (var item in itmesC82d)
            {
                yield return item;
            }
        }
        public static IEnumerable<int> GetDataBit()
        {
            int[] itmesC82d = { 5, 6, 7, 8 };

            foreach (var item in itmesC82d)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Sends the string's characters once; a null string throws at ToCharArray.
        /// </summary>
        public int SerialPortWriteAndRead(string cArgs)
        {
            return SerialPortWriteAndRead(cArgs.ToCharArray(), 1);
        }

        /// <summary>
        /// Returns 1 only when a write times out, and 0 otherwise, including when nothing was sent
        /// because the port is closed, IsOpen is false or TypeOpcPort is PortWriting. Characters
        /// outside the encoding throw from GetBytes, before the try, and reach the caller.
        /// </summary>
        public int SerialPortWriteAndRead(char[] cArgs, short nRepeat = 1)
        {
            int SerialPortWriteAndRead = 0;

            if (serialPort.IsOpen)
            {
                if (IsOpen)
                {
                    if (TypeOpcPort != TTypeOpcPort.PortWriting)
                    {
                        byte[] abyBuffer = encoding.GetBytes(cArgs);
                        try
                        {
                            // Each repetition purges both buffers before writing, so with nRepeat
                            // 3 any reply that arrived after the first or second write is
                            // discarded by the next purge. With nRepeat 0 or less nothing is
                            // written, yet TypeOpcPort still becomes PortWrite.
                            for (short nSendCount = 1; nSendCount <= nRepeat; nSendCount = (short)(nSendCount + 1))
                            {
                                //Purging Port
                                serialPort.DiscardInBuffer();

                                serialPort.DiscardOutBuffer();

                                //Writing Port
                                serialPort.Write(abyBuffer, 0, abyBuffer.Length);
                            }

                            TypeOpcPort = TTypeOpcPort.PortWrite;
                        }
                        catch (TimeoutException)
                        {
                            SerialPortWriteAndRead = 1;
                        }
                    }
                }
            }
            return SerialPortWriteAndRead;
        }

        /// <summary>
        /// Each Open overload stores only its own parameters before calling OpenDefault, so
        /// settings it does not take keep their earlier values; Open(Parity.Even), for example,
        /// reuses the stored port name and baud rate.
        /// </summary>
        public void Open(string sCom, string sSendCommand = "", int nNumberOfAttemps = 1, int nBaudRate = 9600, int nDataBits = 8, StopBits oStopBits = StopBits.One, Parity oParity = Parity.None)
        {
            PortName = sCom;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            BaudRate = nBaudRate;
            DataBits = nDataBits;
            StopBits = oStopBits;
            Parity = oParity;
            OpenDefault();
        }
        public void Open(int nBaudRate, string sSendCommand = "", int nNumberOfAttemps = 1, int nDataBits = 8, StopBits oStopBits = StopBits.One, Parity oParity = Parity.None)
        {
            BaudRate = nBaudRate;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            DataBits = nDataBits;
            StopBits = oStopBits;
            Parity = oParity;
            OpenDefault();
        }

        public void Open(int nDataBits, string sSendCommand = "", int nNumberOfAttemps = 1, StopBits oStopBits = StopBits.One, Parity oParity = Parity.None)
        {
            DataBits = nDataBits;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            StopBits = oStopBits;
            Parity = oParity;
            OpenDefault();
        }

        public void Open(StopBits oStopBits, string sSendCommand = "", int nNumberOfAttemps = 1, Parity oParity = Parity.None)
        {
            StopBits = oStopBits;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            Parity = oParity;
            OpenDefault();
        }

        public void Open(Parity oParity, string sSendCommand = "", int nNumberOfAttemps = 1)
        {
            Parity = oParity;
            SendCommand = sSendCommand;
            NumberOfAttemps = nNumberOfAttemps;
            OpenDefault();
        }

        /// <summary>
        /// Any open port is closed first, and attempts run only if Error is 0 afterwards. With
        /// NumberOfAttemps 3, if the first attempt throws and the second opens, the loop stops
        /// after two attempts; with NumberOfAttemps 0 or less no attempt is made and the port stays
        /// closed.
        /// </summary>
        public void OpenDefault()
        {
            SetTrace("Open");

            try
            {

                Close();

                SetTrace("NumberOfAttemps " + NumberOfAttemps + " PortName " + PortName + " BaudRate " + BaudRate + " Data " + DataBits + " Stop " + StopBits + " Pari " + Parity);

                if (Error == 0 && !IsOpen)
                {
                    for (int nAttemps = 1; nAttemps <= NumberOfAttemps; nAttemps++)
                    {
                        IsOpen = false;

                        try
                        {
                            // A fresh port object per attempt means a failed attempt's state is
                            // not carried into the next one.
                            serialPort = new GarnoVioSerialPort();
                            serialPort.PortName = PortName;
                            serialPort.BaudRate = BaudRate;
                            serialPort.DataBits = DataBits;
                            serialPort.StopBits = StopBits;
                            serialPort.Parity = Parity;
                            // Buffers are 1024 bytes, and reads and writes time out after 2000 ms,
                            // which is what raises the TimeoutException caught in
                            // SerialPortWriteAndRead.
                            serialPort.ReadBufferSize = 1024;
                            serialPort.WriteBufferSize = 1024;
                            serialPort.ReadTimeout = 2000;
                            serialPort.WriteTimeout = 2000;
                            // The port is opened with RTS and XOn/XOff handshaking configured, and
                            // handshaking is switched to None right after Open, so later writes
                            // are not flow controlled.
                            serialPort.Handshake = Handshake.RequestToSendXOnXOff;
                            serialPort.DtrEnable = true;
                            serialPort.RtsEnable = true;
                            serialPort.Encoding = encoding;
                            serialPort.DataReceived += OnSerialDataReceived;
                            serialPort.PinChanged += OnSerialPinChanged;
                            serialPort.Open();
                            serialPort.Handshake = Handshake.None;
                            // IsOpen must be true before the start character is sent, because
                            // SerialPortWriteAndRead writes nothing unless both the port and
                            // IsOpen report open.
                            IsOpen = true;
                            SetTrace("Opening Port");
                            // A null or empty SendCommand skips the start character, so opening
                            // involves no write.
                            if (SendCommand != null)
                            {
                                if (SendCommand.Length > 0)
                                {
                                    char[] cz = new char[1];
                                    // SendCommand holds one character code written in hex, for
                                    // example "1B" becomes (char)0x1B. Text that is not hex throws
                                    // here, the catch below counts the attempt as failed, and
                                    // IsOpen goes back to false and the opened port is closed.
                                    cz[0] = Convert.ToChar(Convert.ToUInt32(SendCommand, 16));
                                    int nCountSend = SerialPortWriteAndRead(cz, 1);

                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            IsOpen = false;
                            // A port that opened but then failed, for example on the start
                            // character, is closed so that the next attempt can claim the same
                            // port name; errors while closing are ignored so the retry loop
                            // continues.
                            if (serialPort != null && serialPort.IsOpen)
                            {
                                try { serialPort.Close(); } catch (Exception) { }
                            }
                            SetError(3, "Can't open port, " + Convert.ToString(nAttemps) + " attemp. Error: " + ex.Message, false);
                        }

                        if (IsOpen)
                        {
                            break;
                        }
                        else if (nAttemps == NumberOfAttemps)
                        {
                            if (!IsOpen)
                                SetTrace("Can't open port #" + PortName);

                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                SetError(ex2);
            }
            finally
            {
                SetTrace("Closed");

            }
        }
        /// <summary>
        /// IsOpen is cleared first, even when TypeOpcPort is PortWriting and the underlying port is
        /// left open. A null port records error 2 instead of throwing.
        /// </summary>
        public void Close()
        {
            SetTrace("Close");

            IsOpen = false;

            try
            {
                if (TypeOpcPort != TTypeOpcPort.PortWriting)
                {
                    if (serialPort != null)
                    {
                        if (serialPort.IsOpen)
                        {
                            SetTrace("Trying Close");
                            serialPort.Close();
                        }
                        IsOpen = false;
                        SetTrace("Close True");
                    }
                    else
                    {
                        SetError(2, "Port not invalid", false);
                    }

                }
            }
            catch (Exception ex)
            {
                SetError(ex);
            }
            finally
            {
                SetTrace("Closed");

            }

        }

        /// <summary>
        /// Registering the code-pages provider makes encodings outside .NET's built-in set, such as
        /// iso-8859-15, available to GetEncoding. On failure the error is recorded and both the
        /// encoding and ReadEncoding keep their previous values.
        /// </summary>
        public void SetEncoding(string sEncoding = "iso-8859-15")
        {

            SetTrace("SetEncoding");
            try
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);


                encoding = Encoding.GetEncoding(sEncoding, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);

                ReadEncoding = sEncoding;
            }
            catch (Exception ex)
            {
                SetError(ex);
            }
            finally
            {
                SetTrace("SetEncodingClosed");

            }
        }

        /// <summary>
        /// Call before expecting a reply, so that ReadPort starts empty and the state shows a read
        /// is pending.
        /// </summary>
        public void InitializeReadPort()
        {
            TypeOpcPort = TTypeOpcPort.PortRead;
            ReadPort = "";
        }

        /// <summary>
        /// SerialPort raises this on a separate thread, so ReadPort and TypeOpcPort change
        /// concurrently with the caller. With ReadTimeout above 0, which OpenDefault always sets,
        /// it sleeps 1 ms to let more bytes arrive, then reads what is buffered.
        /// </summary>
        public void OnSerialDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                System.IO.Ports.SerialPort port = (System.IO.Ports.SerialPort)sender;
                if (port != null)
                {
                    if (port.IsOpen)
                    {
                        if (port.ReadTimeout > 0)
                        {
                            SetTrace("Send wait");
                            System.Threading.Thread.Sleep(1);
                        }
                        byte[] buffer = new byte[port.BytesToRead];
                        int nLen = port.Read(buffer, 0, buffer.Length);

                        // Each byte is cast directly to a char, so bytes 0 to 255 map to U+0000 to
                        // U+00FF without using the configured encoding. A byte is kept only if its
                        // one-character string equals a whole entry of ReadPortCharacters.
                        foreach (byte nBytebuf in buffer)
                        {

                            char cChar = (char)nBytebuf;

                            string label = cChar.ToString();
                            if (Array.IndexOf(ReadPortCharacters, label) >= 0)
                            {
                                ReadPort += cChar.ToString();
                            }
                        }

                        // Finishing a read, even one that kept no characters, sets the state back
                        // to PortWrite; the catch does the same so that a failed read does not
                        // leave it at PortRead.
                        TypeOpcPort = TTypeOpcPort.PortWrite;
                    }
                }
            }
            catch (Exception ex)
            {
                SetError(ex);
                TypeOpcPort = TTypeOpcPort.PortWrite;
            }
        }
        private void OnSerialPinChanged(object sender, System.IO.Ports.SerialPinChangedEventArgs e)
        {
        }


        public event OnReadBuffer EventReadBuffer;
        public delegate void OnReadBuffer(int nLen, byte[] byBuffer);

        /// <summary>
        /// Raises EventReadBuffer with the given length and bytes when a handler is attached, and
        /// does nothing otherwise.
        /// </summary>
        public void ReadBuffer(int nLen, byte[] byBuffer)
        {
            if (EventReadBuffer != null)
            {
                EventReadBuffer(nLen, byBuffer);
            }
        }

        /// <summary>
        /// Has no body, so releasing the port is left to Close.
        /// </summary>
        ~GarnoVioPort()
        {
        }


    }
}
