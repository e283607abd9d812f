using System;
using System.IO;
using System.Net;

namespace GarnoVio.ConfPelvavexPos.DTO
{
    public class TInfoEstatus_DTO: IDisposable
    {
        #region Propiedades = {Error, Mensaje, ...}
        private int vError = 0;
        public virtual int Error
        {
            get { return vError; }
            set
            {
                vError = value;
                // Every assignment to Error refreshes FechaHora, so each status method and
                // constructor stamps the current time. Setting Mensaje or StatusCode alone does
                // not.
                this.FechaHora = DateTime.Now;
            }
        }

        private string vMensaje = "";
        public virtual string Mensaje
        {
            get { return vMensaje; }
            set { vMensaje = value;  }
        }

        private HttpStatusCode vStatusCode = HttpStatusCode.OK;
        public virtual HttpStatusCode StatusCode
        {
            get { return vStatusCode; }
            set 
            {
                vStatusCode = value;
                // IsOK is derived only here, and only 200 counts as OK. Created (201) or NotFound
                // (404) leave IsOK false.
                this.IsOK = (int) value == (int)HttpStatusCode.OK;
            }
        }

        /// <summary>
        /// The field starts false, but every constructor assigns StatusCode, so an instance built
        /// with the default status reports true.
        /// </summary>
        private bool v_IsOK = false;
        public virtual bool IsOK
        {
            get { return v_IsOK; }
            // The setter is private so that IsOK stays in step with StatusCode.
            private set { v_IsOK = value; }
        }

        private string v_MensajeDev = "";
        public virtual string MensajeDev
        {
            get { return v_MensajeDev; }
            set { v_MensajeDev = value; }
        }
        private DateTime v_FechaHora = DateTime.Now;
        public DateTime FechaHora
        {
            get { return v_FechaHora; }
            private set { v_FechaHora = value; }
        }
        #endregion Propiedades = {Error, Mensaje, ...}

        #region Constructores = {TInfoEstatus_DTO}
        /*        
        CONSTRUCTORES PARA TInfoEstatus_DTO
        * La colocacion de parametros se realizo segun importancia y por si no se coloca alguno de los parametros 
          // al llamar a la clase se tenga definidos algunos valoes como por ejemplo nError y sMensaje.
        * Solo para tener claro que algunas clases colocaban los dos primeros parametros invertidos.
        * Es decir en algunas clases antes de esta actualización se colocaba los 2 primeros parametros en el siguietne orden
            - _infoEstatus = new TInfoEstatus_DTO("oK", 0);
          Pero esto se cambio por:
            - _infoEstatus = new TInfoEstatus_DTO( 0, "oK");
                        
          Por esta analogía y por preservar el funcionamiento se tomara siempre en cuanto como primeros 2 parametros el Erroy el Mensaje posteriormente los
          otros argumentos adicionales              
        */
        #region Constructor TInfoEstatus_DTO
        public TInfoEstatus_DTO()
        {
            this.Error = 0;
            this.Mensaje = "";
            // This goes through the property so IsOK becomes true. The field default alone would
            // leave it false.
            this.StatusCode = HttpStatusCode.OK;
            this.MensajeDev = "";
        }
        /// <summary>
        /// Los primeros 2 parametros son siempre nError, sMensaje
        /// </summary>
        /// <param name="nError"></param>
        /// <param name="sMensaje"></param>
        /// <param name="oStatusCode"></param>
        /// <param name="sMensajeDev"></param>
        public TInfoEstatus_DTO(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.OK, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        /// <summary>
        /// Los primeros 2 parametros son siempre sMensaje, nError
        /// </summary>
        /// <param name="sMensaje"></param>
        /// <param name="nError"></param>
        /// <param name="oStatusCode"></param>
        /// <param name="sMensajeDev"></param>
        public TInfoEstatus_DTO(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.OK, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        #endregion Constructor TInfoEstatus_DTO
        #endregion Constructores = {TInfoEstatus_DTO}

        #region Trazas
        private string vTraza = "";

        /// <summary>
        /// Agrega una traza con la siguiente estructura: 
        ///     con Fecha : mensaje TRZ: HH:mm:ss:ffff
        /// </summary>
        public virtual void Traza(string sMensaje, bool bIsAddFechaHoraAlMensaje = true)
        {
            if (bIsAddFechaHoraAlMensaje)
            {
                // The message and the stamp are not separated: "abc" becomes "abcTRZ:
                // 14:03:07:1234 : \r\n". A null message is concatenated as empty. The string keeps
                // growing until one of the Imprimir_Traza methods clears it.
                this.vTraza = this.vTraza + sMensaje + "TRZ: " + DateTime.Now.ToString("HH:mm:ss:ffff") + " : \r\n";
            }
            else
            {
                this.vTraza = this.vTraza + sMensaje + " : \r\n";
            };
        }

        /// <summary>
        /// Imprimir una traza con la siguiente estructura: 
        ///     con Fecha_sNombreArc : mensaje TRZ: HH:mm:ss:ffff
        /// </summary>
        public virtual void Traza_Escribir(string sMensaje, bool bIsAddFechaHoraAlMensaje = true, string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = true, string sDir = "", string sExt = ".txt")
        {
            if (bIsAddFechaHoraAlMensaje)
            {
                // The stamp is added to the written message only. The in-memory trace is left
                // unchanged.
                sMensaje = sMensaje + "TRZ: " + DateTime.Now.ToString("HH:mm:ss:ffff") + " : \r\n";
            };
            if (bIsAddFechaHoraAlNombreDelArchivo)
            {
                // The date suffix gives one file per day: "GarnoVio" followed by eight digits in
                // yyyyMMdd, then sExt.
                sNombreArc = sNombreArc + DateTime.Now.ToString("yyyyMMdd");
            };

            // The Tralogs folder must already exist. FileStream does not create directories and
            // throws if the folder is missing.
            string sDirCompleto = AppDomain.CurrentDomain.BaseDirectory + "\\" + "Tralogs" + "\\" + sNombreArc + sExt;
            if (sDir.Trim().Length > 0)
            {
                sDirCompleto = sDir + "\\" + "Tralogs" + "\\" + sNombreArc + sExt;
            };

            this.Escribir_Linea(sDirCompleto, sMensaje);
        }

        /// <summary>
        /// Escribir una linea en un archivo
        /// </summary>
        /// <param name="rutaValue"></param>
        /// <param name="lineaValue"></param>
        private void Escribir_Linea(String rutaValue, string lineaValue)
        {
            // A blank path or a blank line writes nothing and raises no error. A null line throws
            // on Trim. When the stamp is added in Traza_Escribir, the line cannot be null.
            if (rutaValue.Trim().Length > 0)
            {
                if (lineaValue.Trim().Length > 0)
                {
                    using (FileStream fstream = new FileStream(rutaValue, FileMode.Append, FileAccess.Write))
                    {
                        // Closing the writer flushes the text and also closes fstream.
                        StreamWriter streamWriter = new StreamWriter(fstream);
                        streamWriter.WriteLine(lineaValue);
                        streamWriter.Close();
                        fstream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Limpiar la traza en caso de superar el limite establecido
        /// </summary>
        public virtual void Imprimir_Traza(string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            // The limit counts characters, not bytes. Clearing also calls OK(), which sets Error
            // to 0, empties Mensaje, sets the status to 200 and refreshes FechaHora.
            if (this.vTraza.Length >= 4096)
            {
                this.vTraza = "";
                this.OK();
            }
        }

        /// <summary>
        /// Limpiar la traza cuando el estatus es InternalServerError
        /// </summary>
        public virtual void Imprimir_Traza_InternalServerError(string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = true)
        {
            // Both conditions must hold: at least 1024 characters and a status of 500. A shorter
            // trace or any other status leaves the trace and the status unchanged.
            if (this.vTraza.Length >= 1024)
            {
                if ((int)this.StatusCode == (int)HttpStatusCode.InternalServerError)
                {
                    this.vTraza = "";
                    this.OK();
                }
            }
        }

        public string Leer_Traza()
        {
            return this.vTraza;
        }
        #endregion

        #region InfoEstatus
        #region InfoEstatus
        public virtual void InfoEstatus(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.OK, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        public virtual void InfoEstatus(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.OK, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        public virtual void InfoEstatus(TInfoEstatus_DTO objInfoEstatus)
        {
            // Unlike the other overloads, this one also copies MensajeDev. A null argument throws
            // NullReferenceException. FechaHora takes the current time, not the time from the
            // source object.
            this.Error = objInfoEstatus.Error;
            this.Mensaje = objInfoEstatus.Mensaje;
            this.StatusCode = objInfoEstatus.StatusCode;
            this.MensajeDev = objInfoEstatus.MensajeDev;
        }
        #endregion InfoEstatus

        /// <summary>
        /// Cuando la ejecución de cualquier cmd es Ok
        /// </summary>
        /// <returns></returns>
        public virtual void OK()
        {
            this.Error = 0;
            this.Mensaje = "";
            this.StatusCode = HttpStatusCode.OK;
        }
        public virtual void OK(int nError, string sMensaje)
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.OK;
        }
        /// <summary>
        /// OK("text") binds to OK(string), not to this overload, because C# prefers the candidate
        /// that needs no default argument. Both give Error 0.
        /// </summary>
        public virtual void OK(string sMensaje, int nError = 0)
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.OK;
        }
        public virtual void OK(string sMensaje)
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.OK;
        }
        public virtual void NotFound( int nError, string sMensaje, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
        }
        public virtual void NotFound(string sMensaje, int nError, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
        }
        public virtual void NotFound(string sMensaje, string sMensajeDev = "")
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
        }
        public virtual void InternalServerError(int nError, string sMensaje, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
        }
        public virtual void InternalServerError(string sMensaje, int nError, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
        }
        public virtual void InternalServerError(string sMensaje, string sMensajeDev = "")
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
        }
        public virtual void InternalServerError(Exception ex, int nError = 1, string sMensajeDev = "")
        {
            this.Error = nError;
            // A null ex throws here, after Error has already been set to nError.
            this.Mensaje = ex.Message;
            this.StatusCode = HttpStatusCode.InternalServerError;
        }
        public virtual void ErrorObjEmpty(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        public virtual void ErrorObjEmpty(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        public virtual void ErrorObjEmpty(string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
        }
        public virtual void Created(string sMensaje)
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.Created;
        }


        #region Disposable_Support
        // Para detectar llamadas redundantes
        private bool bEjecutoDisponse = false;
        /// <summary>
        /// No resources are held. Disposing only sets the flag, so the instance can still be used
        /// afterwards.
        /// </summary>
        private void Dispose(bool disposing)
        {
            this.bEjecutoDisponse = true;
        }

        ~TInfoEstatus_DTO()
        {
            this.Dispose(false);
            GC.SuppressFinalize(this);
        }

        // Este código se agrega para implementar correctamente el patrón descartable.
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion Trazas
    }
}
