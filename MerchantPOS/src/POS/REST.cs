/*
 * Sends one HTTP request built from an endpoint, verb, content type and body, and returns the
 * response text; the same class also holds the JSON reply model and the verb enum. RestClient
 * starts as a GET with "text/xml" content and an empty body unless its constructors or setters say
 * otherwise, and MakeRequest reads those properties when called, so they must be set beforehand.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace MerchantPOS.POS
{
    public class REST
    {

        /// <summary>
        /// Settable request description; each MakeRequest call builds a fresh HttpWebRequest from
        /// the current property values.
        /// </summary>
        internal class RestClient
        {

            internal RestClient()
            {
                this.EndPoint = "";
                Method = HttpVerb.GET;
                ContentType = "text/xml";
                PostData = "";
            }


            internal RestClient(string endpoint)
            {
                EndPoint = endpoint;
                Method = HttpVerb.GET;
                ContentType = "text/xml";
                PostData = "";
            }

            internal RestClient(string endpoint, HttpVerb method)
            {
                EndPoint = endpoint;
                Method = method;
                ContentType = "text/xml";
                PostData = "";
            }

            internal RestClient(string endpoint, HttpVerb method, string postData)
            {
                EndPoint = endpoint;
                Method = method;
                ContentType = "text/xml";
                PostData = postData;
            }



            internal string EndPoint { get; set; }

            internal HttpVerb Method { get; set; }

            internal string ContentType { get; set; }

            internal string PostData { get; set; }

            internal string MakeRequest(string parameters)
            {
                // The URL is EndPoint with parameters appended as given and no separator added, so
                // query text must carry its own "?".
                var request = (HttpWebRequest)WebRequest.Create(EndPoint + parameters);

                request.Method = Method.ToString();
                // ContentLength stays 0 unless a body is written below.
                request.ContentLength = 0;
                request.ContentType = ContentType;

                // A body is sent only for POST or DELETE with non-empty PostData; for GET or PUT
                // it is dropped. It is UTF-8 encoded, and its byte count, not its character count,
                // sets ContentLength.
                if (!string.IsNullOrEmpty(PostData) && (Method == HttpVerb.POST || Method == HttpVerb.DELETE))
                {
                    var encoding = new UTF8Encoding();
                    var bytes = encoding.GetBytes(PostData);
                    request.ContentLength = bytes.Length;

                    // Opening the request stream happens outside the try, so a WebException here
                    // reaches the caller.
                    using (var writeStream = request.GetRequestStream())
                    {
                        writeStream.Write(bytes, 0, bytes.Length);
                    }
                }

                try
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        string responseValue = string.Empty;

                        // GetResponse throws WebException for error statuses, so this covers other
                        // non-200 statuses such as 201; the ApplicationException is not caught by
                        // the handler below.
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            var message = String.Format("Request failed. Received HTTP {0}", response.StatusCode);
                            throw new ApplicationException(message);
                        }

                        // grab the response
                        using (var responseStream = response.GetResponseStream())
                        {
                            // A null stream leaves the result as an empty string.
                            if (responseStream != null)
                                using (var reader = new StreamReader(responseStream))
                                {
                                    responseValue = reader.ReadToEnd();
                                }
                        }

                        return responseValue;

                    }
                }
                catch (WebException)
                {
                    // Any WebException, whatever its actual status, is reported as the text "404"
                    // instead of being thrown.
                    return "404";
                }


            }

        }

        /// <summary>
        /// Reply model for JSON deserialization; the property names match the reply's keys, and
        /// ProcesarRespuesta fills the card and receipt fields after parsing.
        /// </summary>
        public class SolvaTiaResponse
        {

            public bool success { get; set; }
            public string message { get; set; }
            public string id { get; set; }
            public string code { get; set; }
            public string reference { get; set; }
            public string voucher { get; set; }
            public string ordernumber { get; set; }
            public string sequence { get; set; }
            public string approval { get; set; }
            public string lote { get; set; }
            public string responsecode { get; set; }
            public string deferred { get; set; }
            public string datetime { get; set; }
            public string amount { get; set; }
            public string name { get; set; }
            public string commerce { get; set; }
            public string cardtype { get; set; }
            public string authid { get; set; }
            public string cardnumber { get; set; }
            public string cardholderid { get; set; }
            public string description { get; set; }
            public string tvr { get; set; }
            public string arqc { get; set; }
            public string tc { get; set; }
            public string tsi { get; set; }
            public string na { get; set; }
            public string aid { get; set; }
            public string idmerchant { get; set; }
            public string terminal { get; set; }
            public string cardline { get; set; }
            public string bank { get; set; }
        }
        #region Enums

        /// <summary>
        /// Method.ToString() turns each member into the HTTP method name sent with the request.
        /// </summary>
        public enum HttpVerb
        {
            GET,
            POST,
            PUT,
            DELETE
        }

        #endregion
    }
}
