/*
 * Models serial scale configuration. A Scale pairs the active settings with a Legend of the values
 * a user may choose from. CurrentConfigScale starts from fixed defaults. Legend fills its option
 * lists from GarnoVioPort when it is built, and Default supplies preset settings rows.
 */
using System.Collections.Generic;
using GarnoVio.Package.Port;

namespace GarnoVio.Project.Model
{
    public class ConfigScales_DTO
    {
        public class Scale
        {
            /// <summary>
            /// Each new Scale builds both parts, so currentConfig and legend start non-null until a
            /// caller replaces them.
            /// </summary>
            public CurrentConfigScale currentConfig { get; set; } = new CurrentConfigScale();
            /// <summary>
            /// Building a Scale runs the Legend constructor, so every Scale queries GarnoVioPort
            /// once.
            /// </summary>
            public Legend legend = new Legend();
        }
        public class CurrentConfigScale
        {
            /// <summary>
            /// The defaults are 2400 baud, 8 data bits, stop bit "1", parity "Pares" and tare on,
            /// and every command string and ConnectionType start as "".
            /// </summary>
            public CurrentConfigScale()
            {
                codBal = "";
                baudRate = 2400;
                dataBit = 8;
                stopBit = "1";
                parity = "Pares";
                sendCommand = "";
                readCommand = "";
                useTare = true;
                stopCommand = "";
                TareCommand = "";
                ZeroCommand = "";
                ConnectionType = "";
            }
            /// <summary>
            /// The constructor does not set port, so it stays null until assigned, unlike the other
            /// strings, which start as "".
            /// </summary>
            public string port { get; set; }
            public string codBal { get; set; }
            public int baudRate { get; set; }
            public int dataBit { get; set; }
            /// <summary>
            /// Stop bits and parity are kept as text rather than numbers or enums.
            /// </summary>
            public string stopBit { get; set; }
            public string parity { get; set; }
            public string sendCommand { get; set; }
            public string readCommand { get; set; }
            public bool useTare { get; set; }
            public string stopCommand { get; set; }
            public string TareCommand { get; set; }
            public string ZeroCommand { get; set; }
            public string ConnectionType { get; set; }
        }
        public class Legend
        {
            /// <summary>
            /// The option lists come from GarnoVioPort each time a Legend is built, so they reflect
            /// the values at that moment.
            /// </summary>
            public Legend()
            {
                parity = GarnoVioPort.GetParity();
                stopBit = GarnoVioPort.GetStopBits();
                baudRate = GarnoVioPort.GetBaudRate();
                ports = GarnoVioPort.GetPort();
                // Data bit choices are fixed at 6, 7 and 8 here rather than read from
                // GarnoVioPort.
                dataBits = new int[] { 6, 7, 8 };
            }
            public IEnumerable<string> parity { get; set; }
            public IEnumerable<string> stopBit { get; set; }
            public IEnumerable<int> baudRate { get; set; }
            public IEnumerable<string> ports { get; set; }
            public int[] dataBits { get; set; }
            /// <summary>
            /// Because this is expression-bodied, each read builds a fresh array of six anonymous
            /// objects. Each row has the command and serial fields of CurrentConfigScale plus
            /// Description and Protocol, but has no port, codBal or useTare. The result is typed
            /// object, so callers reach the fields only through reflection or serialization.
            /// </summary>
            public object Default => new[]
            {
                new { Description = "Balanza 1", Protocol = "YES", baudRate = 2400, dataBit = 8, stopBit = "1", parity = "Pares", sendCommand = "P", readCommand = "", stopCommand="", TareCommand="", ZeroCommand="", ConnectionType = "" },
                new { Description = "Balanza 2", Protocol = "YES", baudRate = 2400, dataBit = 8, stopBit = "1", parity = "Impares", sendCommand = "P", readCommand = "", stopCommand="", TareCommand="", ZeroCommand="", ConnectionType = "" },
                new { Description = "Balanza 3", Protocol = "NO", baudRate = 2400, dataBit = 8, stopBit = "1", parity = "Pares", sendCommand = "SI", readCommand = "", stopCommand="", TareCommand ="", ZeroCommand ="", ConnectionType = "" },
                new { Description = "Balanza 4", Protocol = "NO", baudRate = 9600, dataBit = 8, stopBit = "2", parity = "Sin Paridad", sendCommand = "W", readCommand = "", stopCommand="Q", TareCommand="", ZeroCommand="", ConnectionType = "" },
                new { Description = "Balanza 5 Toledo USB", Protocol = "NO", baudRate = 9600, dataBit = 8, stopBit = "2", parity = "Sin Paridad", sendCommand = "W", readCommand = "", stopCommand="R", TareCommand="", ZeroCommand="", ConnectionType = "" },
                new { Description = "Balanza 6 Epelsa", Protocol = "YES", baudRate = 9600, dataBit = 8, stopBit = "1", parity = "Par", sendCommand = "", readCommand = "", stopCommand="", TareCommand="", ZeroCommand="", ConnectionType = "Balanza"}
            };

        }
    }
}
