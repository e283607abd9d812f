/*
 * Holds a scale's serial-port settings as plain properties. Defaults are 9600 baud, 8 data bits,
 * StopBit "One" and Parity "NONE", and the remaining strings start empty. Legend builds an
 * anonymous object from the values of GarnoVioPort's GetParity, GetStopBits and GetBaudRate,
 * together with a one-entry sample settings array.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.IO.Ports;

namespace GarnoVio
{
    public class TScaleConfig_DTO
    {
		public TScaleConfig_DTO()
        { }
		private string _Port = "";
		public string Port
		{
			get{ return _Port; }
			set { _Port = value; }
		}
		string _CodBal = "";

		public string CodBal
		{
			get{ return _CodBal; }
			set { _CodBal = value; }
		}
		private int _BaudRate = 9600;

		public int BaudRate
		{
			get{ return _BaudRate; }
			set { _BaudRate = value; }
		}
		private int _DataBit = 8;

		public int DataBit
		{
			get{ return _DataBit; }
			set { _DataBit = value; }
		}
		/// <summary>
		/// StopBit and Parity are stored as text, and nothing here checks that the text names a
		/// valid value.
		/// </summary>
		private string _StopBit = "One";

		public string StopBit
		{
			get{ return _StopBit; }
			set { _StopBit = value; }
		}
		private string _Parity = "NONE";

		public string Parity
		{
			get{ return _Parity; }
			set { _Parity = value; }
		}
		private string _SendCommand = "";

		public string SendCommand
		{
			get{ return _SendCommand; }
			set { _SendCommand = value; }
		}
		private string _ReadCommand = "";

		public string ReadCommand
		{
			get{ return _ReadCommand; }
			set { _ReadCommand = value; }
		}

        private string _StopCommand = "";

        public string StopCommand
        {
            get
			{ return _StopCommand; }
			set
			{ _StopCommand = value; }
        }

		/// <summary>
		/// Returns an anonymous type typed as object, so callers reach its members only through
		/// reflection, dynamic or serialization.
		/// </summary>
		public object Legend
		{
			get
			{
				var Parity2 = GarnoVio.Package.Port.GarnoVioPort.GetParity();
				var StopBits = GarnoVio.Package.Port.GarnoVioPort.GetStopBits();
				var BaudRate = GarnoVio.Package.Port.GarnoVioPort.GetBaudRate();
				// The sample entry is rebuilt on every get and is not taken from this instance's
				// own properties.
				var Bal = new[] { new { CodBal = "Mx - 15", DataBit = 8, StopBit = 1, Parity = "One", Responsetype = "NONE", SendCommand = "R", ReadCommand = "", StopCommand = "" } };

				return new { Parity = Parity2, StopBits, BaudRate, Bal };
            }
		}

		~TScaleConfig_DTO()
		{
		}
	}
}
