using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;

namespace GarnoVio.Package.Port
{
    /// <summary>
    /// Clase SerialPort, Proporciona el acceso para que se puede comunicar con Sericliente/Port
    /// </summary>
    public class GarnoVioSerialPort : SerialPort
    {
        /// <summary>
        /// Boleano que indica si el puerto se esta liberando.
        /// </summary>
        bool m_Disposing = false;
        /// <summary>
        /// Proporciona el Error si existe alguno.
        /// </summary>
        int m_Error = 0;
        /// <summary>
        /// Proporciona el texto del error si existe.
        /// </summary>
        string m_Message = "";
        /// <summary>
        /// Trace del error si existe.
        /// </summary>
        string m_Trace = "";
        

        /// <summary>
        /// Indica si el puerto se esta liberando.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return m_Disposing;
            }

            private set
            {
                m_Disposing = value;
            }
        }

        /// <summary>
        /// Indica el código del error.
        /// </summary>
        public int Error
        {
            get
            {
                return m_Error;
            }

            private set
            {
                m_Error = value;
            }
        }

        /// <summary>
        /// Proporciona el mensaje del error
        /// </summary>
        public string Message
        {
            get
            {
                return m_Message;
            }

            private set
            {
                m_Message = value;
            }
        }

        /// <summary>
        /// Proporciona el debug del error, donde fue gnerado el error.
        /// </summary>
        public string Trace
        {
            get
            {
                return m_Trace;
            }

            private set
            {
                m_Trace = value;
            }
        }

        /// <summary>
        /// Set Function para establecer los valores de error, message y trace.
        /// </summary>
        /// <param name="iError"></param>
        /// <param name="sMessage"></param>
        /// <param name="bIsLogTrace"></param>
        void SetErrorSystem(int iError = 0, string sMessage = "", bool bIsLogTrace = true)
        {
            Error = iError;
            Message = sMessage;
            // The trace only appends, so it keeps every error recorded over the port's life; Error
            // and Message hold just the last one.
            if (bIsLogTrace)
                Trace = Trace + " - Error -> " + iError + " --- Mensaje -> " + sMessage;
        }

        /// <summary>
        /// Libera los recursos del puerto.
        /// </summary>
        /// <param name="bIsDisposing"></param>
        protected override void Dispose(bool bIsDisposing)
        {
            Stream m_PortStream = null;
            try
            {                
                // Code 2 with an empty message marks that release started; the trace only grows
                // when GarnoVioPort.LOG_DEBUG is true.
                SetErrorSystem(2, "", GarnoVioPort.LOG_DEBUG);
                // Reads the private stream field of the base SerialPort by reflection so it can be
                // disposed here first; if the field is absent the null from GetField throws and is
                // recorded as error 200002.
                m_PortStream = (Stream)typeof(SerialPort).GetField("internalSerialStream", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
                if (m_PortStream != null)
                {
                    // A failure while closing the stream is swallowed so base.Dispose below still
                    // runs.
                    try { m_PortStream?.Dispose(); } catch { }
                }
            }
            catch (Exception e)
            {
                SetErrorSystem(200002, e.Message, GarnoVioPort.LOG_DEBUG);
            }
            // Set after the stream is released and before base.Dispose, so it reflects the last
            // call's flag.
            Disposing = bIsDisposing;

            base.Dispose(bIsDisposing);
        }
    }
}
