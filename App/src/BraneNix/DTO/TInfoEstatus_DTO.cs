using System;
using System.Net;
using System.Runtime.Serialization;
using App.Data;
using BraneNix.UTIL;
using Newtonsoft.Json;

namespace BraneNix.DTO
{
    /// <summary>
    /// Status carried by every BraneNix envelope and by the script DAL: an error code, a message
    /// and an HTTP status. IsOk follows the status: only 200 and 201 count as OK. The packing
    /// helpers (PackObject, DecodeAs, DecodeList) come from TEncrypt_Compress.
    /// </summary>
    [DataContract]
    internal class TInfoEstatus_DTO : TEncrypt_Compress
    {
        private int _error = 0;
        private string _mensaje = "";
        private HttpStatusCode _statusCode = HttpStatusCode.OK;
        private bool _isOk = true;

        public TInfoEstatus_DTO()
        {
        }

        public TInfoEstatus_DTO(int pEstatus, string pMensaje, HttpStatusCode i_HttpStatusCode = HttpStatusCode.OK)
        {
            Error = pEstatus;
            Mensaje = pMensaje;
            StatusCode = i_HttpStatusCode;
        }

        [DataMember(IsRequired = false)]
        public virtual int Error
        {
            get { return _error; }
            set { _error = value; }
        }

        [DataMember(IsRequired = false)]
        public virtual string Mensaje
        {
            get { return _mensaje; }
            set { _mensaje = value; }
        }

        [DataMember(IsRequired = false)]
        public virtual HttpStatusCode StatusCode
        {
            get { return _statusCode; }
            set
            {
                _statusCode = value;
                _isOk = value == HttpStatusCode.OK || value == HttpStatusCode.Created;
            }
        }

        [DataMember(IsRequired = false)]
        public virtual bool IsOk
        {
            get { return _isOk; }
            private set { _isOk = value; }
        }

        /// <summary>
        /// Clears the status before a call (code 0, no message, 200). The call's failure paths then
        /// record their error through SetFromError or SetResult, so a call that records nothing
        /// ends OK.
        /// </summary>
        public virtual void SetFailure()
        {
            Error = 0;
            Mensaje = "";
            StatusCode = HttpStatusCode.OK;
        }

        public virtual void SetFromError(int pEstatus, string pMensaje)
        {
            Error = pEstatus;
            Mensaje = pMensaje;
            StatusCode = HttpStatusCode.InternalServerError;
        }

        public virtual void SetFromError(string pMensaje)
        {
            SetFromError(0, pMensaje);
        }

        public virtual void SetFromError(Exception pExc, int pEstatus = 1)
        {
            SetFromError(pEstatus, pExc.Message);
        }

        /// <summary>
        /// An empty result: the call ran, but found nothing (404).
        /// </summary>
        public virtual void SetResult(int pEstatus, string pMensaje)
        {
            Error = pEstatus;
            Mensaje = pMensaje;
            StatusCode = HttpStatusCode.NotFound;
        }

        public virtual void SetResult(string pMensaje)
        {
            SetResult(0, pMensaje);
        }

        /// <summary>
        /// Takes the status from a response body in JSON. A body that is not such JSON is recorded
        /// as an error, so it is never read as a success.
        /// </summary>
        public virtual void Update(string pJson)
        {
            try
            {
                TInfoEstatus_DTO info = JsonConvert.DeserializeObject<TInfoEstatus_DTO>(pJson);
                if (info == null) { throw new JsonException(pJson); }
                Error = info.Error;
                Mensaje = info.Mensaje;
                StatusCode = info.StatusCode;
            }
            catch (Exception ex)
            {
                SetFromError(ex);
            }
        }

        public string DescribeStatus(object value)
        {
            return String.Concat(value.GetType().Name, ": ", Error.ToString(), " ", Mensaje);
        }

        public string DescribeDetails(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        public string DescribeSummary(object value)
        {
            return JsonExtensions.ToJson(value);
        }

        public string DescribeInfo(object value)
        {
            return String.Concat(value.GetType().FullName, " (", ((int)StatusCode).ToString(), ")");
        }
    }
}
