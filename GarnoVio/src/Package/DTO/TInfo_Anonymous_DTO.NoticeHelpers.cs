using System.Net;

namespace GarnoVio.Package.DTO {
    /// <summary>
    /// The forms of the notice helpers that the BLL classes call (SITEF, BCV, Z report, stations).
    /// </summary>
    public partial class TInfo_Anonymous_DTO {
        /// <summary>Name of the operation in course, for error texts.</summary>
        public virtual string MethodName { get; set; }
        /// <summary>Text of the last error, for traces.</summary>
        public virtual string StrError { get; set; }

        public virtual void Ok_EN<T>(T objAnonymus) { OK<T>(objAnonymus); } // 200
        public virtual void BadRequest_EN(string sMessage = "") { StatusCode = HttpStatusCode.BadRequest; Set_Notif_EN(sMessage); } // 400
        public virtual void InternalServerError_EN() { InternalServerError_EN(""); } // 500
        /// <summary>A 500 whose notice carries where it happened and the message.</summary>
        public virtual void InternalServerError_EN(string sOrigen, string sMessage) { StrError = sOrigen; InternalServerError_EN(sMessage); } // 500
        public virtual void OK_EN() { OK(); } // 200
        public virtual void OK_EN(int nError, string sMessage) { StatusCode = HttpStatusCode.OK; Set_Notif_EN(nError, sMessage); } // 200
        /// <summary>A 500 with the message, its error code and the key of its text.</summary>
        public virtual void InternalServerError_EN(string sMessage, int nError, string sMessageKey = "") { InternalServerError_EN(nError, sMessage); } // 500
        public virtual void InternalServerError_EN(System.Exception ex) { InternalServerError_EN(ex.Message); } // 500
        /// <summary>A 500 with the error code and message; the notice carries no error type, so oErrType is not kept.</summary>
        public virtual void InternalServerError(int nError, string sMessage, TTypeError oErrType) { InternalServerError_EN(nError, sMessage); } // 500

        /// <summary>The same answer (status kept) carrying obj as its data.</summary>
        public virtual TInfo_Anonymous_DTO TReturn_Anonymous(object obj) { Data = obj; return this; }

        /// <summary>The messages Data holds (one notice or a list of them) in one text.</summary>
        public virtual string TJoinMessages() {
            if (Data is System.Collections.IEnumerable oList && !(Data is string)) {
                var lMessages = new System.Collections.Generic.List<string>();
                foreach (var oItem in oList)
                    lMessages.Add(oItem?.GetType().GetProperty("Message")?.GetValue(oItem) as string ?? oItem?.ToString());
                return string.Join("; ", lMessages);
            }
            return Message;
        }

        /// <summary>The message of the notice Data holds ("" when Data is no notice).</summary>
        public virtual string Message { get { return Data?.GetType().GetProperty("Message")?.GetValue(Data) as string ?? ""; } }

        /// <summary>A 500 whose notice carries the error code and text (and the data, when given).</summary>
        public virtual void SendError(int nError, string sMessage, object obj = null) {
            StrError = sMessage;
            StatusCode = HttpStatusCode.InternalServerError;
            Data = new { Error = nError, Message = sMessage, Data = obj };
        }

        public virtual void SendResponse(int nStatusCode, string sMessage, object obj) {
            Response(nStatusCode, new { Message = sMessage, Data = obj });
        }
    }
}
