/*
 * Sends HTTP POST, PUT and GET requests to Url with HttpClient and stores the outcome in shared
 * state: HttpCode, StrResponse and the error state handled by OK and InternalServerError. Post and
 * Put both go through PostPutInternal, while Get follows the same steps without a body. Before
 * sending, each path checks the content type and calls PrepareClient to add an authorization
 * header. After each step it checks IsOK again. Exceptions turn into an HTTP 500 code and an error
 * report, and the finally blocks dispose the client and the response.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace GarnoVio.Package.Api
{
    public partial class TInvokeWS_45 : TInvokeWSBase
    {
        /// <summary>
        /// Starts as an empty string, so Bearer returns a non-null value until a caller assigns
        /// one.
        /// </summary>
        string bearer = string.Empty;
        public TInvokeWS_45() : base() { }
        #region Properties.
        public string Bearer
        {
            get { return bearer; }
            set
            {
                bearer = value;
            }
        }

        /// <summary>
        /// Post and Put differ only in the call name they pass to PostPutInternal.
        /// </summary>
        public override void Post()
        {
            PostPutInternal(eTypeCallWS.POST.String());
        }

        public override void Put()
        {
            PostPutInternal(eTypeCallWS.MODIFICAR.String());
        }

        /// <summary>
        /// Starts with OK(), so the result reflects only this call, then builds the client and
        /// body, sends them and records the status and body.
        /// </summary>
        private void PostPutInternal(string typePostPut_)
        {
            OK();
            HttpResponseMessage response = new HttpResponseMessage();
            HttpClient client = new HttpClient();
            try
            {
                // A content type other than NINGUNO is required before anything is built, and the
                // IsOK check that follows decides whether to continue.
                Validate(ContentType != eTypeContent.NINGUNO);
                if (IsOK)
                {
                    if (ServerCertificateCustomValidation)
                    {
                        var handler = new HttpClientHandler();
                        handler.ServerCertificateCustomValidationCallback =
                        (httpRequestMessage, cert, cetChain, policyErrors) =>
                        {
                            return true;
                        };
                        client = new HttpClient(handler);
                    }
                    // The body is StrRequest encoded as UTF-8, with the media type taken from
                    // ContentType's string attribute.
                    var content = new StringContent(StrRequest, Encoding.UTF8, ContentType.TStringValueAttributeToString());
                    // IsOK is read again afterwards because PrepareClient calls ErrorObjEmpty when
                    // a type is set but AuthorizationWS is empty.
                    PrepareClient(client);
                    if (IsOK)
                    {
                        // SecurityProtocol is a process-wide setting, so this affects every later
                        // connection, not only this client. The Contains test matches cHTTPS
                        // anywhere in Url.
                        if (Url.Contains(cHTTPS))
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                        // The name is upper-cased before it is compared with cPOST and cPUT.
                        switch (typePostPut_.ToUpper())
                        {
                            case cPOST:
                                // Reading .Result blocks the thread until the send completes. A
                                // failure surfaces as an AggregateException, which the outer catch
                                // receives.
                                response = client.PostAsync(new Uri(Url), content).Result;
                                break;
                            case cPUT:
                                response = client.PutAsync(new Uri(Url), content).Result;
                                break;
                            default:
                                break;
                        }
                        content.Dispose();
                        content = null;
                        try
                        {
                            // Status and body are stored before the success test so callers can
                            // still read the server's body when the status is an error.
                            HttpCode = response.StatusCode;
                            StrResponse = response.Content.ReadAsStringAsync().Result;
                        }
                        catch { }
                        // For a status outside 2xx, HttpCode keeps the real status while the error
                        // is recorded with cERR_HTTP_STATUS_CODE_BAD.
                        if (!response.IsSuccessStatusCode)
                        {
                            InternalServerError(cHttpEmpty, cERR_HTTP_STATUS_CODE_BAD, TTypeError.WS, "");
                        }
                    }
                }
                return;
            }
            #region Catch.
            catch (Exception ex)
            {
                // Any exception overwrites HttpCode with 500, so callers see a failure even when
                // no response arrived.
                HttpCode = HttpStatusCode.InternalServerError;
                InternalServerError(cHttpEmpty, cERR_HTTP_POST_SEND, TTypeError.WS, ex.Message);
            }
            #endregion Catch.
            #region Finally.
            finally
            {
                // The finally block also runs after the early return, so the client and response
                // are disposed on every path.
                client.Dispose();
                client = null;
                response.Dispose();
                response = null;
            }
            #endregion Finally.
        }

        /// <summary>
        /// Same flow as PostPutInternal without a body. It writes a trace entry first and still
        /// requires a content type other than NINGUNO.
        /// </summary>
        public override void Get()
        {
            OK();
            HttpResponseMessage response = new HttpResponseMessage();
            HttpClient client = new HttpClient();
            Traza(cMethodOperation + cMetodoGET, _TraceActivation);
            try
            {
                if (ServerCertificateCustomValidation)
                {
                    var handler = new HttpClientHandler();
                    client = new HttpClient(handler);
                }
                Validate(ContentType != eTypeContent.NINGUNO);
                if (IsOK)
                {
                    PrepareClient(client);
                    if (IsOK)
                    {
                        if (Url.Contains(cHTTPS))
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                        response = client.GetAsync(new Uri(Url)).Result;
                        try
                        {
                            HttpCode = response.StatusCode;
                            StrResponse = response.Content.ReadAsStringAsync().Result;
                        }
                        catch { }
                        if (!response.IsSuccessStatusCode)
                        {
                            InternalServerError(cHttpEmpty, cERR_HTTP_STATUS_CODE_BAD, TTypeError.WS, "");
                        }
                    }
                }
                return;
            }
            #region Catch.
            catch (Exception ex)
            {
                HttpCode = HttpStatusCode.InternalServerError;
                InternalServerError(cHttpEmpty, cERR_HTTP_POST_SEND, TTypeError.WS, ex.Message);
            }
            #endregion Catch.
            #region Finally.
            finally
            {
                client.Dispose();
                client = null;
                response.Dispose();
                response = null;
            }
            #endregion Finally.
        }

        private void PrepareClient(HttpClient client_)
        {
            OK();
            // A zero TypeAuthorizationWS means no authorization, so no header is added and no
            // error is raised.
            if (TypeAuthorizationWS != 0)
            {
                if (!THelperValidate.TIsNullOrEmpty(AuthorizationWS))
                {
                    // For example, Basic with AuthorizationWS "abc" produces an Authorization
                    // header with scheme cWSSchemeBasic and parameter "abc". The value is passed
                    // exactly as stored and is not encoded here.
                    TypeAuthorizationWS typeAuthorization = TypeAuthorizationWS;
                    switch (typeAuthorization)
                    {
                        // An authorization type that none of the cases match returns without
                        // adding any header.
                        default:
                            return;
                        case TypeAuthorizationWS.Basic:
                            client_.DefaultRequestHeaders.Authorization = (new System.Net.Http.Headers.AuthenticationHeaderValue(cWSSchemeBasic, AuthorizationWS));
                            return;
                        case TypeAuthorizationWS.AccessToken:
                            client_.DefaultRequestHeaders.Authorization = (new System.Net.Http.Headers.AuthenticationHeaderValue(cWSSchemeAccessToken, AuthorizationWS));
                            return;
                        case TypeAuthorizationWS.User:
                            // The User type puts the value in the custom header
                            // cWSHeaderUserAuthor without format checks. The returned flag is not
                            // read.
                            bool result = client_.DefaultRequestHeaders.TryAddWithoutValidation(cWSHeaderUserAuthor, AuthorizationWS);
                            return;
                    }
                }
                else
                {
                    // A nonzero type with an empty AuthorizationWS is reported as a BadRequest for
                    // cWSHeaderAuthorization, and no header is added.
                    ErrorObjEmpty(cWSHeaderAuthorization, HttpStatusCode.BadRequest);
                }
            }
        }

        ~TInvokeWS_45()
        {
            // The finalizer passes false to Dispose, marking a call made during finalization
            // rather than an explicit dispose.
            Dispose(false);
            GC.SuppressFinalize(this);
        }
        #endregion Properties.


    }
} //namespace GarnoVio.Package.Api.
