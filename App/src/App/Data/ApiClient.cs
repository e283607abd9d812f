/*
 * Sends GET, POST and PUT requests through HttpWebRequest to the URL held in the instance, returns
 * the response text, and records the outcome in IsFailed, ErrorMessage and StatusCode. The typed
 * methods set Url, call Fetch, Post or Put, then compare StatusCode with values from PayloadReader
 * to choose between decoding the body into result.Data through TJsonHelper_DTO and handing it to
 * result.Info.Update. Every request first runs ValidateSettings, which resets IsFailed and
 * ErrorMessage and fills a zero Timeout. ReadResponse and HandleWebException then overwrite that
 * same state. Because all calls share these fields, concurrent calls on one instance would
 * overwrite each other's Url, StatusCode and error text.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using BraneNix.DTO;

namespace App.Data
{
    internal class ApiClient : IDisposable
    {
        private ContentType format;
        /// <summary>
        /// Zero means unset; ValidateSettings replaces it with a value from PayloadReader before
        /// each request, and the result goes to HttpWebRequest.Timeout, which is in milliseconds.
        /// </summary>
        private int timeout = 0;
        private bool isFailed;
        /// <summary>
        /// Set only by ReadResponse and HandleWebException, so a request that fails before any
        /// response arrives leaves the previous call's code here; the typed methods check IsFailed
        /// first for that reason.
        /// </summary>
        public HttpStatusCode StatusCode;
        private bool disposed = false;

        private string url = "";
        /// <summary>
        /// Post and Put append this to Url when its trimmed length passes a PayloadReader
        /// threshold; Fetch never uses it, though ValidateSettings may still require it.
        /// </summary>
        private string pathSuffix = "";
        private string errorMessage = "";
        /// <summary>
        /// Added to each request as a raw header line behind a resource-string prefix, but only
        /// when non-empty and its trimmed length passes a PayloadReader threshold; CustomHeader
        /// below follows the same rule.
        /// </summary>
        private string authorizationHeader = "";
        private string customHeader = "";

        public bool IsFailed
        {
            get { return isFailed; }
            set { isFailed = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string PathSuffix
        {
            get { return pathSuffix; }
            set { pathSuffix = value; }
        }

        public ContentType Format
        {
            get { return format; }
            set { format = value; }
        }

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public string AuthorizationHeader
        {
            get { return authorizationHeader; }
            set { authorizationHeader = value; }
        }

        public string CustomHeader
        {
            get { return customHeader; }
            set { customHeader = value; }
        }

        /// <summary>
        /// Overwrites Url with requestUrl and performs a GET through Fetch. If Fetch reports
        /// failure, the result comes back as freshly constructed, with Data and Info untouched.
        /// Otherwise, one exact status code selects decoding of the body into TData with the given
        /// encryption and compression flags, and any other code passes the raw text to Info.Update.
        /// </summary>
        public BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> GetItem<TInfo, TData>(string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> result = new BraneNix.DTO.TClassGeneric_DTO<TInfo, TData>();
            TJsonHelper_DTO helper = new TJsonHelper_DTO();

            Url = requestUrl;
            string response = Fetch();
            if (!(IsFailed))
            {
                // This is exact equality with a single code, so any other status that
                // HttpWebRequest does not raise as an exception ends up in Info rather than Data.
                if ((int)StatusCode == PayloadReader.ReadInt(6134))
                {
                    result.Data = helper.DecodeAs<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// Follows the same flow as GetItem, but a matching status decodes the body with
        /// DecodeList, so Data holds a collection of TData.
        /// </summary>
        public TListGeneric_DTO<TInfo, TData> GetList<TInfo, TData>(string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            TListGeneric_DTO<TInfo, TData> result = new TListGeneric_DTO<TInfo, TData>();
            TJsonHelper_DTO helper = new TJsonHelper_DTO();

            Url = requestUrl;
            string response = Fetch();
            if (!(IsFailed))
            {
                if ((int)StatusCode == PayloadReader.ReadInt(6138))
                {
                    result.Data = helper.DecodeList<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// The same helper both serializes data into the request body through ToJson and decodes
        /// the response, with the encryption and compression flags applied in both directions. The
        /// status check uses a range instead of a single code.
        /// </summary>
        public BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> PostInfo<TInfo, TData>(object data, string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            if (TextChecks.IsNull(data)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21642)); }
            BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> result = new BraneNix.DTO.TClassGeneric_DTO<TInfo, TData>();
            TJsonHelper_DTO helper = new TJsonHelper_DTO(data, useEncryption, useCompression);

            Url = requestUrl;
            string response = Post(helper.ToJson());
            if (!(IsFailed))
            {
                // The status is accepted when it lies between a base code and that base plus a
                // span, both ends included. For example, with base B and span S, code B passes,
                // B+S passes, and B+S+1 falls through to Info.Update.
                int offset = (int)StatusCode - PayloadReader.ReadInt(6142);
                if (offset >= 0 && offset <= PayloadReader.ReadInt(6146))
                {
                    result.Data = helper.DecodeAs<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// The caller supplies a helper that already holds the payload, so here the flags reach
        /// only DecodeAs, not serialization. Setting helper to null near the end clears only this
        /// method's parameter, and the caller's object is left as it was.
        /// </summary>
        public BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> PostPrepared<TInfo, TData>(TJsonHelper_DTO helper, string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> result = new BraneNix.DTO.TClassGeneric_DTO<TInfo, TData>();

            Url = requestUrl;
            string response = Post(helper.ToJson());
            if (!IsFailed)
            {
                int offset = (int)StatusCode - PayloadReader.ReadInt(6150);
                if (offset >= 0 && offset <= PayloadReader.ReadInt(6154))
                {
                    result.Data = helper.DecodeAs<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// Unlike the generic overload, this one never inspects StatusCode: any response text that
        /// is not a failure is parsed straight into a TInfoEstatus_DTO, and null is returned only
        /// when IsFailed is set.
        /// </summary>
        public TInfoEstatus_DTO PostInfo(object data, string requestUrl, bool useEncryption = true, bool useCompression = true)
        {
            if (TextChecks.IsNull(data)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21642)); }
            BraneNix.DTO.TJsonHelper_DTO helper = new BraneNix.DTO.TJsonHelper_DTO(data, useEncryption, useCompression);

            Url = requestUrl;
            string response = Post(helper.ToJson());
            if (!IsFailed)
            {
                helper = null;
                return JsonExtensions.FromJson<TInfoEstatus_DTO>(response);
            }
            helper = null;
            return null;
        }

        /// <summary>
        /// Accepts exactly two status codes as success for decoding into Data; every other code
        /// routes the response text to Info.Update.
        /// </summary>
        public BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> PutInfo<TInfo, TData>(object data, string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            if (TextChecks.IsNull(data)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21642)); }
            BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> result = new BraneNix.DTO.TClassGeneric_DTO<TInfo, TData>();
            TJsonHelper_DTO helper = new TJsonHelper_DTO(data, useEncryption, useCompression);

            Url = requestUrl;
            string response = Put(helper.ToJson());
            if (!IsFailed)
            {
                if ((int)StatusCode == PayloadReader.ReadInt(6158) || (int)StatusCode == PayloadReader.ReadInt(6162))
                {
                    result.Data = helper.DecodeAs<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// Combines a PUT with a caller-built helper, using the same two-code check as PutInfo; the
        /// flags affect only decoding of the response.
        /// </summary>
        public BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> PutPrepared<TInfo, TData>(TJsonHelper_DTO helper, string requestUrl, bool useEncryption = true, bool useCompression = true)
            where TInfo : TInfoEstatus_DTO, new()
            where TData : class, new()
        {
            BraneNix.DTO.TClassGeneric_DTO<TInfo, TData> result = new BraneNix.DTO.TClassGeneric_DTO<TInfo, TData>();

            Url = requestUrl;
            string response = Put(helper.ToJson());
            if (!IsFailed)
            {
                if ((int)StatusCode == PayloadReader.ReadInt(6166) || (int)StatusCode == PayloadReader.ReadInt(6170))
                {
                    result.Data = helper.DecodeAs<TData>(response, useEncryption, useCompression);
                }
                else
                {
                    result.Info.Update(response);
                }
            }
            helper = null;
            return result;
        }

        /// <summary>
        /// Returns the response parsed as TInfoEstatus_DTO whatever the status code is, or null
        /// when the request failed.
        /// </summary>
        public TInfoEstatus_DTO PutInfo(object data, string requestUrl, bool useEncryption = true, bool useCompression = true)
        {
            if (TextChecks.IsNull(data)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21642)); }
            BraneNix.DTO.TJsonHelper_DTO helper = new BraneNix.DTO.TJsonHelper_DTO(data, useEncryption, useCompression);

            Url = requestUrl;
            string response = Put(helper.ToJson());
            if (!IsFailed)
            {
                helper = null;
                return JsonExtensions.FromJson<TInfoEstatus_DTO>(response);
            }
            helper = null;
            return null;
        }

        /// <summary>
        /// Runs ValidateSettings, appends PathSuffix, writes body as UTF-8 and returns the response
        /// text. An HTTP error or connection failure yields whatever HandleWebException returns.
        /// The finally block also runs after the return inside try, so an empty response, whether
        /// from success or error, marks the call failed with a generic message.
        /// </summary>
        public string Post(string body)
        {
            byte[] bytes = null;
            IsFailed = ValidateSettings(PayloadReader.ReadInt(6174) != 0);
            if (!(IsFailed))
            {
                try
                {
                    if (PathSuffix != null)
                    {
                        if (PathSuffix.Trim().Length > PayloadReader.ReadInt(6178))
                        {
                            // The combined value is stored back into Url, so the typed methods,
                            // which assign Url before every call, start from the caller's URL each
                            // time.
                            Url = Url + StringResources.ReadString(13803) + PathSuffix + StringResources.ReadString(13803);
                        }
                    }

                    bytes = System.Text.Encoding.UTF8.GetBytes(body);
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Url);
                    // The Content-Type value is the description attribute of the Format enum plus
                    // a resource-string suffix.
                    request.ContentType = EnumExtensions.GetDescription(Format) + StringResources.ReadString(20687);
                    // HttpWebRequest needs ContentLength before GetRequestStream is called, and it
                    // must match the byte count written below, not the character count of body.
                    request.ContentLength = bytes.Length;

                    request.Timeout = Timeout;
                    request.KeepAlive = PayloadReader.ReadInt(6182) != 0;
                    request.UserAgent = StringResources.ReadString(20716);

                    if (!(string.IsNullOrEmpty(AuthorizationHeader)))
                    {
                        if (AuthorizationHeader.Trim().Length > PayloadReader.ReadInt(6186))
                        {
                            request.Headers.Add(StringResources.ReadString(21685) + AuthorizationHeader);
                        }
                    }

                    if (!(string.IsNullOrEmpty(CustomHeader)))
                    {
                        if (CustomHeader.Trim().Length > PayloadReader.ReadInt(6190))
                        {
                            request.Headers.Add(StringResources.ReadString(21730) + CustomHeader);
                        }
                    }

                    request.Method = StringResources.ReadString(20929);
                    // Disposing the request stream finishes sending the body; GetResponse must
                    // come after this block.
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytes, PayloadReader.ReadInt(6194), bytes.Length);
                        requestStream.Flush();
                        requestStream.Close();
                    }

                    // HttpWebRequest throws WebException for protocol error statuses, so those
                    // responses reach HandleWebException instead of ReadResponse.
                    body = ReadResponse((HttpWebResponse)request.GetResponse());
                    request = null;
                    return body;
                }
                catch (WebException ex)
                {
                    body = HandleWebException(ex);
                }
                finally
                {
                    // An empty body here covers both an empty successful reply and an error path
                    // that returned no text.
                    if (TextChecks.IsEmpty(body))
                    {
                        IsFailed = PayloadReader.ReadInt(6198) != 0;
                        ErrorMessage = StringResources.ReadString(21773);
                    }
                    bytes = null;
                }
            }
            return body;
        }

        /// <summary>
        /// Mirrors Post step for step. The differences are that PathSuffix is appended with a
        /// single separator before it and nothing after it, and the method string comes from a
        /// different resource.
        /// </summary>
        public string Put(string body)
        {
            byte[] bytes = null;
            IsFailed = ValidateSettings(PayloadReader.ReadInt(6202) != 0);
            if (!(IsFailed))
            {
                try
                {
                    if (PathSuffix != null)
                    {
                        if (PathSuffix.Trim().Length > PayloadReader.ReadInt(6206))
                        {
                            // Url keeps the appended suffix, as in Post, so the caller must reset
                            // Url before a further call.
                            Url = Url + StringResources.ReadString(13803) + PathSuffix;
                        }
                    }

                    bytes = System.Text.Encoding.UTF8.GetBytes(body);
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Url);
                    request.ContentType = EnumExtensions.GetDescription(Format) + StringResources.ReadString(20687);
                    request.ContentLength = bytes.Length;

                    request.Timeout = Timeout;
                    request.KeepAlive = PayloadReader.ReadInt(6210) != 0;
                    request.UserAgent = StringResources.ReadString(20716);

                    if (!(string.IsNullOrEmpty(AuthorizationHeader)))
                    {
                        if (AuthorizationHeader.Trim().Length > PayloadReader.ReadInt(6214))
                        {
                            request.Headers.Add(StringResources.ReadString(21685) + AuthorizationHeader);
                        }
                    }

                    if (!(string.IsNullOrEmpty(CustomHeader)))
                    {
                        if (CustomHeader.Trim().Length > PayloadReader.ReadInt(6218))
                        {
                            request.Headers.Add(StringResources.ReadString(21730) + CustomHeader);
                        }
                    }

                    // The HTTP method is set after the headers but before GetRequestStream,
                    // because the stream request starts the exchange.
                    request.Method = StringResources.ReadString(21870);
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytes, PayloadReader.ReadInt(6222), bytes.Length);
                        requestStream.Flush();
                        requestStream.Close();
                    }

                    body = ReadResponse((HttpWebResponse)request.GetResponse());
                    request = null;
                    return body;
                }
                catch (WebException ex)
                {
                    body = HandleWebException(ex);
                }
                finally
                {
                    if (TextChecks.IsEmpty(body))
                    {
                        IsFailed = PayloadReader.ReadInt(6226) != 0;
                        ErrorMessage = StringResources.ReadString(21773);
                    }
                    bytes = null;
                }
            }
            return body;
        }

        /// <summary>
        /// Performs a request with no body: it sets no ContentLength and no KeepAlive and never
        /// appends PathSuffix. Validation runs inside the try block here, so the finally block also
        /// runs when validation fails. The empty response then replaces ErrorMessage with the
        /// generic resource message.
        /// </summary>
        public string Fetch()
        {
            string response = "";
            HttpWebRequest request = null;
            try
            {
                IsFailed = ValidateSettings(PayloadReader.ReadInt(6230) != 0);
                if (!(IsFailed))
                {
                    request = (HttpWebRequest)HttpWebRequest.Create(Url);
                    request.ContentType = EnumExtensions.GetDescription(Format) + StringResources.ReadString(20687);
                    request.Timeout = Timeout;
                    request.UserAgent = StringResources.ReadString(20716);

                    if (!(string.IsNullOrEmpty(AuthorizationHeader)))
                    {
                        if (AuthorizationHeader.Trim().Length > PayloadReader.ReadInt(6234))
                        {
                            request.Headers.Add(StringResources.ReadString(21685) + AuthorizationHeader);
                        }
                    }

                    if (!(string.IsNullOrEmpty(CustomHeader)))
                    {
                        if (CustomHeader.Trim().Length > PayloadReader.ReadInt(6238))
                        {
                            request.Headers.Add(StringResources.ReadString(21730) + CustomHeader);
                        }
                    }

                    // The method string comes from a resource, and no body is written, so the
                    // request goes straight to GetResponse.
                    request.Method = StringResources.ReadString(21877);

                    response = ReadResponse((HttpWebResponse)request.GetResponse());
                }
                return response;
            }
            catch (WebException ex)
            {
                response = HandleWebException(ex);
            }
            finally
            {
                if (TextChecks.IsEmpty(response))
                {
                    IsFailed = PayloadReader.ReadInt(6242) != 0;
                    ErrorMessage = StringResources.ReadString(21773);
                }
                request = null;
            }
            return response;
        }

        /// <summary>
        /// Resets the failure state, captures StatusCode before reading, then reads the whole body
        /// as UTF-8 whatever charset the server declares. Only a WebException raised while reading
        /// is converted through HandleWebException.
        /// </summary>
        private string ReadResponse(HttpWebResponse webResponse)
        {
            IsFailed = PayloadReader.ReadInt(6246) != 0;
            ErrorMessage = "";
            string response = "";
            try
            {
                StatusCode = webResponse.StatusCode;

                using (StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                {
                    response = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                response = HandleWebException(ex);
            }
            return response;
        }

        /// <summary>
        /// When the exception status matches one value from PayloadReader, the error response's
        /// status and body are taken from exception.Response and returned as normal text, so
        /// callers can pass that text to Info.Update. In every other case an empty string is
        /// returned, and ErrorMessage holds the exception message and status.
        /// </summary>
        private string HandleWebException(WebException exception)
        {
            IsFailed = PayloadReader.ReadInt(6250) != 0;
            ErrorMessage = "";
            string response = "";

            if ((int)exception.Status == PayloadReader.ReadInt(6254))
            {
                string Response = "Not Found";
                // The cast relies on exception.Response being an HttpWebResponse in the matched
                // status case; StatusCode is updated before the body is read, so it stays set even
                // if the read fails.
                StatusCode = ((HttpWebResponse)exception.Response).StatusCode;
                HttpWebResponse webResponse = (HttpWebResponse)exception.Response;

                try
                {
                    using (StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        Response = reader.ReadToEnd();
                    }

                    // Response is copied only after a full read, so a failed read returns an empty
                    // string and the caller's finally block treats the call as failed.
                    response = Response;
                }
                catch (WebException ex)
                {
                    IsFailed = PayloadReader.ReadInt(6258) != 0;
                    // The text is built in three parts: the outer exception message, then the
                    // inner read failure's message, then its status, joined by resource-string
                    // separators.
                    ErrorMessage = ErrorMessage + (exception.Message + StringResources.ReadString(18584));
                    ErrorMessage = ErrorMessage + StringResources.ReadString(21070) + ex.Message.ToString() + StringResources.ReadString(18584);
                    ErrorMessage = ErrorMessage + StringResources.ReadString(21155) + ex.Status.ToString();
                }
            }
            else
            {
                IsFailed = PayloadReader.ReadInt(6262) != 0;
                ErrorMessage = StringResources.ReadString(21070) + exception.Message.ToString() + StringResources.ReadString(18584);
                ErrorMessage = ErrorMessage + StringResources.ReadString(21155) + exception.Status.ToString();
            }

            return response;
        }

        /// <summary>
        /// Returns IsFailed after resetting it and ErrorMessage, so every request starts from a
        /// clean state. When requirePathSuffix is true, both Url and PathSuffix must be non-empty.
        /// Url is checked first, so the message names the first missing value. When it is false,
        /// only Url is checked.
        /// </summary>
        private bool ValidateSettings(bool requirePathSuffix = true)
        {
            IsFailed = PayloadReader.ReadInt(6266) != 0;
            ErrorMessage = "";

            try
            {
                // A zero Timeout is replaced on the instance itself, so the filled value stays for
                // later calls unless reassigned.
                if (Timeout == 0)
                {
                    Timeout = PayloadReader.ReadInt(6270);
                }

                if (requirePathSuffix)
                {
                    if (string.IsNullOrEmpty(Url) || Url.Length == 0)
                    {
                        IsFailed = PayloadReader.ReadInt(6274) != 0;
                        ErrorMessage = StringResources.ReadString(19474);
                    }
                    else if (string.IsNullOrEmpty(PathSuffix) || PathSuffix.Length == 0)
                    {
                        IsFailed = PayloadReader.ReadInt(6278) != 0;
                        ErrorMessage = StringResources.ReadString(21884);
                    }
                }
                else if (string.IsNullOrEmpty(Url) || Url.Length == 0)
                {
                    IsFailed = PayloadReader.ReadInt(6282) != 0;
                    ErrorMessage = StringResources.ReadString(19474);
                }
            }
            catch (Exception ex)
            {
                IsFailed = PayloadReader.ReadInt(6286) != 0;
                ErrorMessage = ex.Message.ToString();
            }

            return IsFailed;
        }

        /// <summary>
        /// Each request and stream is a local in the method that creates it, so the instance holds
        /// nothing between calls; Dispose3 only sets the disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose3(PayloadReader.ReadInt(6290) != 0);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose3(bool disposing)
        {
            disposed = PayloadReader.ReadInt(6294) != 0;
        }

        /// <summary>
        /// Runs the same Dispose3 path if the object is collected without Dispose having been
        /// called.
        /// </summary>
        ~ApiClient()
        {
            Dispose3(PayloadReader.ReadInt(6298) != 0);
            GC.SuppressFinalize(this);
        }
    }
}
