using System;
using System.Net;
using System.Runtime.Serialization;

namespace GarnoVio.Package.DTO
{
    /// <summary>
    /// The forms of the status helpers that the DALs call: the error given by its origin, as an
    /// exception with a text or type, or as text.
    /// </summary>
    public partial class TInfoEstatus_DTO
    {
        /// <summary>Extra text a DAL carries with the status (e.g. the SQL it ran).</summary>
        public virtual string Adicional { get; set; }
        /// <summary>Flag a DAL sets on the status for its caller.</summary>
        public virtual bool Tag { get; set; }

        // Other names the DALs give the status fields.
        public virtual int Estatus { get { return Error; } set { Error = value; } }
        public virtual string sInfoMessage { get { return Mensaje; } set { Mensaje = value; } }
        public virtual bool bLastOperationOk { get { return IsOK; } }
        /// <summary>What the last operation produced, for its caller.</summary>
        public virtual object oData { get; set; }
        public virtual object Data { get { return oData; } set { oData = value; } }
        public virtual TTypeError IDError { get { return TypeErr; } set { TypeErr = value; } }
        /// <summary>Number of the message text the DAL chose.</summary>
        public virtual int IDMessage { get; set; }

        public virtual void OK(string sOrigen, string sMensaje)
        {
            OK(sMensaje);
            this.MensajeDev = sOrigen;
        }

        public virtual void Created()
        {
            Created("");
        }

        /// <summary>A 409: what was asked for already exists.</summary>
        public virtual void InternalServerConflic(string sMensaje)
        {
            InfoEstatus(1, sMensaje, HttpStatusCode.Conflict, TTypeError.Err_NA, sMensaje);
        }

        public virtual void InfoEstatus(string sError, string sMensaje, HttpStatusCode oStatusCode, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            InfoEstatus(oStatusCode == HttpStatusCode.OK ? 0 : 1, sMensaje, oStatusCode, oErrType, string.IsNullOrEmpty(sMensajeDev) ? sError : sMensajeDev);
        }

        public virtual void InfoEstatus(TTypeEstatus oEstatus, string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            InfoEstatus(oEstatus == TTypeEstatus.OK ? 0 : 1, sMensaje, (HttpStatusCode)oEstatus, oErrType, sMensajeDev);
        }

        public virtual void InternalServerError(string sOrigen, string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            InternalServerError(sMensaje, 1, oErrType, string.IsNullOrEmpty(sMensajeDev) ? sOrigen : sOrigen + ": " + sMensajeDev);
        }

        /// <summary>The error's text is the text of its type.</summary>
        public virtual void InternalServerError(int nError, TTypeError oErrType, string sMensajeDev = "")
        {
            InternalServerError(nError, oErrType.TStringValueAttributeToString(), oErrType, sMensajeDev);
        }

        public virtual void InternalServerError(TTypeError oErrType, string sMensajeDev)
        {
            InternalServerError(1, oErrType, sMensajeDev);
        }

        public virtual void InternalServerError(string sMensaje, int nError, string sMensajeDev)
        {
            InternalServerError(sMensaje, nError, TTypeError.Err_NA, sMensajeDev);
        }

        public virtual void InternalServerError(Exception ex, TTypeError oErrType, string sMensajeDev = "")
        {
            InternalServerError(ex.Message, 1, oErrType, string.IsNullOrEmpty(sMensajeDev) ? MessageException(ex) : sMensajeDev);
        }

        public virtual void InternalServerError(Exception ex, string sMensaje, string sMensajeDev = "")
        {
            InternalServerError(sMensaje, 1, TTypeError.Err_NA, string.IsNullOrEmpty(sMensajeDev) ? MessageException(ex) : sMensajeDev);
        }
    }
}
