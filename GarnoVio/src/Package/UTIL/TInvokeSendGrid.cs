/*
 * Builds a SendGrid v3 mail-send JSON payload from sender, recipient, subject, body and attachment
 * settings held on the instance, and posts it over HTTP. Callers either use the parameterized
 * constructor or SendVTres overload, which fill the properties and send at once, or set the
 * properties and call Attachment before the parameterless SendVTres. That method runs
 * _ParametetrosVTres to validate the fields and serialize the payload into Json, then posts Json
 * and turns the HTTP outcome into the Error flag and Mensaje text. No exception leaves the send
 * path; callers must read Error and Mensaje afterwards.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Collections.Generic;
namespace GarnoVio.Package.UTIL {
    public class TInvokeSendGrid:IDisposable {
        private int _TimeOut=0;
        private bool _ComprimirJson=false;
        private bool _Error=false;
        private bool _bDisposed=false;
        private bool _IsHtml=false;
        private long _FilesSize=0;
        /// <summary>
        /// Static, so a value set through AddCurrentDate on one instance is seen by every other
        /// instance in the process until changed again.
        /// </summary>
        private static bool _AddCurrentDate=false;
        private string _Url="";
        private string _Metodo="";
        private string _ContentType="";
        private string _Json="";
        private string _From="";
        private string _NameForm="";
        private string _AsuntoInterno="";
        private string _Subject="";
        private string _Body="";
        private string _Mensaje="";
        /// <summary>
        /// Upper bound on the number of entries in To; _ParametetrosVTres rejects a list longer
        /// than this before building any payload.
        /// </summary>
        private short _MaximoEpost=1000;
        /// <summary>
        /// Filled only by _ParametetrosEmail and never cleared, so entries from a previous call
        /// stay in place.
        /// </summary>
        private Dictionary<string,string> _Headers=new Dictionary<string,string>();
        private string _Username="";
        private string _Password="";
        private List<string> _To=new List<string>();
        private string _Titulo="";
        /// <summary>
        /// Maps the attachment name (filename and content id in the payload) to the file path that
        /// is read when the payload is built; keys are unique, and Attachment ignores a repeated
        /// name.
        /// </summary>
        private Dictionary<string,string> _Attachments=new Dictionary<string,string>();
        public TInvokeSendGrid() {
        }
        /// <summary>
        /// Resets every field and then sends at once, so construction performs the network call;
        /// inspect Error and Mensaje right after creating the instance.
        /// </summary>
        public TInvokeSendGrid(string sFrom,string sTo,string sSubject,string sBody,string sTitulo,bool bIsHtml=true,bool bIsAddCurrentDate=false) {
            _Url="";
            _Metodo="";
            _ContentType="";
            _Json="";
            _From="";
            _NameForm="";
            _AsuntoInterno="";
            _Subject="";
            _Body="";
            _Mensaje="";
            _MaximoEpost=1000;
            _Headers=new Dictionary<string,string>();
            _Username="";
            _Password="";
            _To=new List<string>();
            _Titulo="";
            _Attachments=new Dictionary<string,string>();
            SendVTres(sFrom,sTo,sSubject,sBody,sTitulo,bIsHtml,bIsAddCurrentDate);
        }
        public bool Error {
            get {
                return _Error;
            }
            set {
                _Error=value;
            }
        }
        public string Mensaje {
            get {
                return _Mensaje;
            }
            set {
                _Mensaje=value;
            }
        }
        public string Url {
            get {
                return _Url;
            }
            set {
                _Url=value;
            }
        }
        public string Metodo {
            get {
                return _Metodo;
            }
            set {
                _Metodo=value;
            }
        }
        public string ContentType {
            get {
                return _ContentType;
            }
            set {
                _ContentType=value;
            }
        }
        public int TimeOut {
            get {
                return _TimeOut;
            }
            set {
                _TimeOut=value;
            }
        }
        public string Json {
            get {
                return _Json;
            }
            set {
                _Json=value;
            }
        }
        public bool ComprimirJson {
            get {
                return _ComprimirJson;
            }
            set {
                _ComprimirJson=value;
            }
        }
        public string From {
            get {
                return _From;
            }
            set {
                _From=value;
            }
        }
        public string NameForm {
            get {
                return _NameForm;
            }
            set {
                _NameForm=value;
            }
        }
        public List<string> To {
            get {
                return _To;
            }
            set {
                _To=value;
            }
        }
        public string AsuntoInterno {
            get {
                return _AsuntoInterno;
            }
            set {
                _AsuntoInterno=value;
            }
        }
        public string Subject {
            get {
                return _Subject;
            }
            set {
                _Subject=value;
            }
        }
        public string Body {
            get {
                return _Body;
            }
            set {
                _Body=value;
            }
        }
        public string Titulo {
            get {
                return _Titulo;
            }
            set {
                _Titulo=value;
            }
        }
        public bool IsHtml {
            get {
                return _IsHtml;
            }
            set {
                _IsHtml=value;
            }
        }
        public bool AddCurrentDate {
            get {
                return _AddCurrentDate;
            }
            set {
                _AddCurrentDate=value;
            }
        }
        /// <summary>
        /// Counts stored attachments only, so a repeated name or a file that could not be opened is
        /// not counted.
        /// </summary>
        public int CountAttachment {
            get {
                return _Attachments.Count;
            }
        }
        /// <summary>
        /// Checks the mail fields in a fixed order and stops at the first failure, setting Error
        /// and a Spanish message. On success it collects the valid recipients and writes the send
        /// fields into _Headers, always appending the current date from THelper.FechaHora to
        /// Subject. It returns the resulting Error value.
        /// </summary>
        private bool _ParametetrosEmail() {
            this.Error=false;
            this.Mensaje="";
            try {
                // An empty, null or whitespace-only ContentType falls back to application/json;
                // any other value is kept as it is.
                ContentType=string.IsNullOrEmpty(ContentType)?"application/json":(ContentType.Trim().Length>0?ContentType:"application/json");
                // Zero means unset, so 30000 is used; HttpWebRequest reads this value as
                // milliseconds.
                if(TimeOut == 0) { TimeOut = 30000; }
                if(string.IsNullOrEmpty(Url) || Url.Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el url";
                }
                else if(string.IsNullOrEmpty(From) || From.Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el email del emisor del correo";
                } else if(To.Count <= 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar al menos un email de destinatario";
                } else
                if(string.IsNullOrEmpty(Subject) || Subject.Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar un Asunto al correo";
                } else if(string.IsNullOrEmpty(Body) || Body.Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el cuerpo del correo";
                } else if(!(THelperValidate.TIsMail(From,"")))
                {
                    this.Error=true;
                    this.Mensaje="El email del emisor no tiene un formato válido";
                } else {
                    string sTo="";
                    short i=1;
                    if(To.Count > 0 || To!=null) {



                        foreach(string _TO in To) {
                            if(THelperValidate.TIsMail(_TO,"")) {
                                {
                                   // i counts positions in To, not accepted addresses, so the
                                   // joined string starts with the first entry and every later
                                   // valid one is prefixed with a semicolon.
                                   if(i==1){sTo=_TO;}else{sTo+=";"+_TO;}
                                }
                            }
                            else
                            {
                                if(i == 1) {
                                    this.Error=true;
                                    this.Mensaje="El email de destino no tiene un formato válido";
                                    break;
                                }

                            }
                            i+=1;
                        }
                    }
                    if(!this.Error) {
                        _Headers.Add("api-key","YOUR_API_KEY");
                        _Headers.Add("Content-Type","application/json");
                        Subject=Subject+"   "+THelper.FechaHora("");
                        _Headers.Add("To",sTo);
                        _Headers.Add("Subject",Subject);
                        // HTML content goes under the Body key, plain text under TextBody.
                        if(this.IsHtml) {
                            _Headers.Add("Body",Body);
                        } else {
                            _Headers.Add("TextBody",Body);
                        }
                        _Headers.Add("From",From);
                        if(!string.IsNullOrEmpty(Titulo)) {
                            if(Titulo.Length > 0) {
                                _Headers.Add("Subject",Titulo);
                            }
                        }
                    }
                }
            } catch(Exception err) {
                this.Error=true;
                this.Mensaje=err.Message.ToString();
            }
            return this.Error;
        }
        /// <summary>
        /// Same validation order as _ParametetrosEmail, but blank checks trim first and the
        /// recipient count is also capped at _MaximoEpost. When validation passes, it builds a
        /// sendGridEnvio object: sender with Titulo as display name, one personalization holding
        /// the recipients, one content block, and one entry per attachment. It then stores the
        /// serialized result in Json for SendVTres to post. It returns Error, which is true on any
        /// validation failure or exception.
        /// </summary>
        private bool _ParametetrosVTres() {
            this.Error=false;
            this.Mensaje="";
            try {
                ContentType=string.IsNullOrEmpty(ContentType)?"application/json":(ContentType.Trim().Length>0?ContentType:"application/json");
                if(TimeOut == 0) { TimeOut = 30000; }
                if(string.IsNullOrEmpty(Url) || Url.Trim().Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el url";
                }
                else if(string.IsNullOrEmpty(From) || From.Trim().Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el email del emisor del correo";
                } else if(To.Count <= 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar al menos un email de destinatario";
                }
                else if(To.Count > _MaximoEpost) {
                    this.Error=true;
                    this.Mensaje="Puede dar hasta el maximo de emails "+_MaximoEpost.ToString();
                } else
                if(string.IsNullOrEmpty(Subject) || Subject.Trim().Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar un Asunto al correo";
                } else if(string.IsNullOrEmpty(Body) || Body.Trim().Length == 0) {
                    this.Error=true;
                    this.Mensaje="Debe dar el cuerpo del correo";
                }
                else if(!(THelperValidate.TIsMail(From,"")))
                    {
                        this.Error=true;
                        this.Mensaje="El email del emisor no tiene un formato válido";
                    } else {
                        string sTo="";
                        short i=1;
                        // The filtering rule here matches _ParametetrosEmail: a bad first address
                        // aborts with an error, while a bad later one is dropped without a
                        // message.
                        if(To.Count>0 || To !=null) {



                            foreach(string _TO in To) {
                                if(THelperValidate.TIsMail(_TO,"")) {
                                    {
                                        if(i==1){sTo=_TO;}
                                        else{
                                            sTo+=";"+_TO;}
                                    }
                                }
                                else
                                {
                                    if(i==1) {
                                        this.Error=true;
                                        this.Mensaje="El email de destino no tiene un formato válido";
                                        break;
                                    }
                                }
                                i+=1;
                            }
                        }
                        if(!this.Error) {
                            // Subject is overwritten with the appended date, so calling the
                            // parameterless SendVTres twice on one instance appends the date
                            // twice.
                            if(AddCurrentDate) {
                                Subject=Subject+"   "+THelper.FechaHora("");
                            }
                            var eVtres = new sendGridEnvio();
                            sendGridListContenido _Contenido = new sendGridListContenido();
                            try {
                                sendGridfrom _From=new sendGridfrom();
                                _From.email=From;
                                _From.name=Titulo;
                                eVtres.from=_From;
                                eVtres.subject=Subject;
                                String[] A_TO = sTo.ToString().Split(';');
                                // sTo can only be empty here if To held a single blank entry; then
                                // no personalization recipients are added.
                                if(sTo.Length > 0) {
                                    i=1;
                                    foreach(var s in A_TO) {
                                        if(i==1) {
                                            sendGridfrom _TO=new sendGridfrom();
                                            _TO.email=s.Trim();
                                            _TO.name= "";
                                            _Contenido.AddTo(_TO);
                                            _TO=null;
                                        } else {
                                            sendGridfrom _TO=new sendGridfrom();
                                            _TO.email=s.Trim();
                                            _TO.name= "";
                                            _Contenido.AddBcc(_TO);
                                            _TO=null;
                                        }
                                        i+=1;
                                    }
                                }
                                eVtres.AddPersonalization(_Contenido);
                                sendGridContent _Body=new sendGridContent();
                                // The content MIME type follows IsHtml: text/html when true,
                                // text/plain otherwise.
                                if(IsHtml == true) {
                                    _Body.type="text/html";
                                } else {
                                    _Body.type="text/plain";
                                }
                                _Body.value=Body;
                                eVtres.AddContent(_Body);
                                _Body=null;
                                // Each attachment is read from its stored path when the payload is
                                // built, not when Attachment was called, so the file must still
                                // exist at send time.
                                foreach(var _attachment in _Attachments) {
                                    sendGridContentFile _File=new sendGridContentFile();
                                    try {
                                        // Any failure reading or encoding one attachment is caught
                                        // and ignored; that file is simply left out and the mail
                                        // is still sent without reporting it in Mensaje.
                                        _File.content=_File.ConvertEncodingBase64(_attachment.Value);
                                        _File.type=_File.GetMimeType(_attachment.Value);
                                        _File.filename=_attachment.Key;
                                        _File.disposition="attachment";
                                        // The attachment name doubles as content_id, so HTML
                                        // bodies can reference it by that name.
                                        _File.content_id=_attachment.Key;
                                        eVtres.AddAttachment(_File);
                                    } catch(Exception) {
                                    } finally {
                                        _File=null;
                                    }
                                }
                                // Json is set only when the whole payload was built; on an
                                // exception the catch below sets Error, and Json keeps whatever
                                // value it had before.
                                Json = eVtres.toJSON();
                            } catch(Exception err) {
                                this.Error=true;
                                this.Mensaje=err.Message.ToString();
                            }
                            finally {
                                _Contenido=null;
                                eVtres=null;
                            }
                        }
                    }
            } catch(Exception err) {
                this.Error=true;
                this.Mensaje=err.Message.ToString();
            }
            return this.Error;
        }
        /// <summary>
        /// Fills the instance from the arguments, fixes the endpoint to the SendGrid v3 send URL,
        /// and delegates to the parameterless SendVTres. Only one recipient string is accepted,
        /// added as the single entry of To. Attachments added earlier through Attachment stay in
        /// place and are sent with this call.
        /// </summary>
        public void SendVTres(string sFrom,string sTo,string sSubject,string sBody,string sTitulo,bool bIsHtml=true,bool bIsAddCurrentDate=false) {
            Url="https://api.sendgrid.com/v3/mail/send";
            From=sFrom;
            // Replaces the recipients of an earlier call on the same instance.
            To.Clear();
            To.Add(sTo);
            Subject=sSubject;
            IsHtml=bIsHtml;
            Body=sBody;
            Titulo=sTitulo;
            AddCurrentDate=bIsAddCurrentDate;
            SendVTres();
        }
        /// <summary>
        /// Registers a file to send. sFileName is the path, and sName is the attachment name, which
        /// defaults to the file's own name when blank. The first registration of a name wins; later
        /// ones with the same name are ignored. If FileInfo throws (for example on an invalid
        /// path), Error and Mensaje are set and nothing is stored.
        /// </summary>
        public void Attachment(string sName,string sFileName) {
            string sNameFile="";
            long lBytesFile=0;
            FileInfo fInfo=null;
            try {
                fInfo=new FileInfo(sFileName);
                sNameFile=fInfo.Name;
                // FileInfo.Length throws FileNotFoundException for a missing file, so a
                // nonexistent path ends in the catch instead of being stored.
                lBytesFile=fInfo.Length;
                if(string.IsNullOrEmpty(sName) || sName.Trim().Length==0) {
                    sName=sNameFile;
                }
                if(!_Attachments.ContainsKey(sName))
                {
                    _Attachments.Add(sName,sFileName);
                    }
                } catch(Exception err) {
                    this.Error=true;
                    this.Mensaje="Tener acceso a un current: "+err.Message.ToString();
                }
                finally {
                    // Runs in finally, so the byte count is added whether or not the entry was
                    // stored; lBytesFile stays 0 when the file could not be read.
                    _FilesSize = _FilesSize + lBytesFile;
                    fInfo=null;
                }
            }
        /// <summary>
        /// Validates and serializes through _ParametetrosVTres, then POSTs Json as UTF-8 to Url
        /// with the api-key header and the configured timeout. Only status 200 or 202 counts as
        /// success. Errors that HttpWebRequest raises as WebException, including non-success
        /// statuses it throws on, are reported with the exception status. Any other exception is
        /// caught by the outer handler, so this method never throws.
        /// </summary>
        public void SendVTres() {
            HttpWebRequest _HttpWebRequest=null;
            HttpWebResponse _HttpWebResponse=null;
            Stream _Stream=null;
            string sStatusCode="";
            string sStatusDescription="";
            try {
                // Validation also builds Json, so it must run before the body bytes are computed;
                // when it fails, no request is made.
                this.Error=this._ParametetrosVTres();
                if(!this.Error) {
                    try {
                        byte[] bs=null;
                        // The byte array length is used for ContentLength below, so it must come
                        // from the same UTF-8 encoding as the written body to keep the declared
                        // and sent sizes equal.
                        bs=Encoding.UTF8.GetBytes(this.Json);
                        _HttpWebRequest=(HttpWebRequest)WebRequest.Create(this.Url);
                        // The charset is appended to whatever ContentType validation settled on,
                        // and Accept reuses the bare value.
                        _HttpWebRequest.ContentType=this.ContentType+"; charset=UTF-8";
                        _HttpWebRequest.Accept=this.ContentType;
                        _HttpWebRequest.Timeout=this.TimeOut;
                        _HttpWebRequest.KeepAlive=true;
                        _HttpWebRequest.UserAgent="TA";
                        _HttpWebRequest.Headers.Add("api-key:YOUR_API_KEY");
                        _HttpWebRequest.ContentLength=bs.Length;
                        _HttpWebRequest.Method="POST";
                        // The request stream must be fully written and closed before GetResponse
                        // is called, or the request is not completed.
                        _Stream=_HttpWebRequest.GetRequestStream();
                        _Stream.Write(bs,0,bs.Length);
                        _Stream.Flush();
                        _Stream.Close();
                        _HttpWebResponse=(HttpWebResponse)_HttpWebRequest.GetResponse();
                        sStatusCode=_HttpWebResponse.StatusCode.ToString();
                        sStatusDescription=_HttpWebResponse.StatusDescription.ToString().ToUpper();

                        // Any status other than OK or Accepted that reaches here is reported as an
                        // error, using the upper-cased status description.
                        switch(_HttpWebResponse.StatusCode) {
                            case HttpStatusCode.OK:
                            case HttpStatusCode.Accepted:
                                this.Error=false;
                                this.Mensaje="Respuesta vTres: Proceso satisfactorio";
                                break;
                            default:
                                this.Error=true;
                                this.Mensaje="Respuesta vTres : "+sStatusDescription;
                                break;
                        }
                    } catch(WebException err) {
                        this.Error=true;
                        this.Mensaje="La respuesta no fue recibida. "+err.Message.ToString()+Environment.NewLine;
                        this.Mensaje+="Estado : "+err.Status.ToString();
                        // Closing the error response releases the underlying connection, which
                        // matters with KeepAlive set to true.
                        if(err.Response!=null) { err.Response.Close(); }
                    }
                }
            } catch(Exception err) {
                this.Error=true;
                this.Mensaje="Se produjo un error al procesar la solicitud:"+err.Message.ToString();
            }
            finally {
                // The response is closed in finally so the connection is released on both the
                // success path and the error path.
                if(_HttpWebResponse!=null) { _HttpWebResponse.Close(); }
                _HttpWebResponse=null;
                _Stream=null;
                _HttpWebRequest=null;
            }
        }
        /// <summary>
        /// Calls the virtual Dispose(true) and suppresses finalization, following the standard
        /// disposable pattern.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Marks the instance as disposed; the instance holds no HTTP objects between calls, since
        /// SendVTres closes its response before returning.
        /// </summary>
        protected virtual void Dispose(bool bIsDisposing) {
            if(!_bDisposed) {
            }
            _bDisposed=true;
        }
        /// <summary>
        /// The finalizer runs the same Dispose path with false, so only the flag is set.
        /// </summary>
        ~TInvokeSendGrid() {
            Dispose(false);
            GC.SuppressFinalize(this);
        }
    }
}
