/*
 * Builds a JSON mail request from a sender, recipients, subject, body and file attachments, then
 * posts it over HTTP with HttpWebRequest, recording the outcome in Succeeded and ErrorMessage
 * instead of throwing. Send calls BuildPayload, which runs its checks in a fixed order and joins
 * the accepted recipient addresses into one string. It then splits that string again to place one
 * address as To and the rest as Bcc, reads each attachment, and stores the serialized result in
 * JsonPayload for Send to write. The parameterized constructor goes through Configure, which fills
 * the fields and sends at once, so creating an instance that way already makes the network call.
 * Validate runs a similar chain of checks but fills an internal key/value map instead of the JSON
 * payload. Flags and thresholds come from PayloadReader and texts from StringResources rather than
 * being written inline.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net;
namespace App.Data
{
    /// <summary>
    /// Implements IDisposable, but disposal only sets a flag; no stream or request is held between
    /// calls.
    /// </summary>
    internal class MailSender : IDisposable
    {
        /// <summary>
        /// Copied to HttpWebRequest.Timeout, which is in milliseconds; a value of zero makes
        /// BuildPayload and Validate substitute a stored default.
        /// </summary>
        private int timeout;
        private bool isEnabled;
        private bool succeeded;
        private bool isHtml;
        /// <summary>
        /// Running sum of sizes added by AddAttachment; it grows even when a duplicate name keeps
        /// the file out of the attachment map.
        /// </summary>
        private long totalAttachmentSize;
        /// <summary>
        /// Static, so AppendStamp set on one instance applies to every instance in the process.
        /// </summary>
        private static bool appendStamp;
        private bool disposed;
        private string url;
        private string authToken;
        private string mediaType;
        /// <summary>
        /// Produced by BuildPayload and encoded as UTF-8 by Send; it keeps its previous value when
        /// building fails.
        /// </summary>
        private string jsonPayload;
        private string errorMessage;
        /// <summary>
        /// Upper bound on Recipients.Count, checked only by BuildPayload; each constructor reads it
        /// from a different stored entry.
        /// </summary>
        private short maxRecipients;
        /// <summary>
        /// Filled only by Validate; Dictionary.Add throws when a key already exists.
        /// </summary>
        private Dictionary<string, string> fields;
        private string senderAddress;
        private string description;
        private List<string> recipients;
        private string region;
        private string subject;
        private string body;
        private string senderName;
        /// <summary>
        /// Maps an attachment name to a file path; the name becomes the filename and content id,
        /// and the path is read when the payload is built.
        /// </summary>
        private Dictionary<string, string> attachments;
        /// <summary>
        /// Sets every string to empty and every collection to a new instance, so the Length and
        /// Count checks in BuildPayload work without null tests; nothing is sent.
        /// </summary>
        public MailSender()
        {
            this.url = "";
            this.authToken = "";
            this.mediaType = "";
            this.jsonPayload = "";
            this.errorMessage = "";
            this.maxRecipients = (short)PayloadReader.ReadInt(6026);
            this.fields = new Dictionary<string, string>();
            this.senderAddress = "";
            this.description = "";
            this.recipients = new List<string>();
            this.region = "";
            this.subject = "";
            this.body = "";
            this.senderName = "";
            this.attachments = new Dictionary<string, string>();
        }

        /// <summary>
        /// Ends by calling Configure, which calls Send, so after construction Succeeded and
        /// ErrorMessage already hold the result of a real request.
        /// </summary>
        public MailSender(string from, string to, string mailSubject, string mailBody, string fromName, bool html = true, bool stamp = false)
        {
            this.url = "";
            this.authToken = "";
            this.mediaType = "";
            this.jsonPayload = "";
            this.errorMessage = "";
            this.maxRecipients = (short)PayloadReader.ReadInt(6030);
            this.fields = new Dictionary<string, string>();
            this.senderAddress = "";
            this.description = "";
            this.recipients = new List<string>();
            this.region = "";
            this.subject = "";
            this.body = "";
            this.senderName = "";
            this.attachments = new Dictionary<string, string>();
            this.Configure(from, to, mailSubject, mailBody, fromName, html, stamp);
        }
        static MailSender()
        {
        }
        /// <summary>
        /// Written by Validate, BuildPayload, Send and AddAttachment; a later Send overwrites
        /// whatever an earlier call left here.
        /// </summary>
        public bool Succeeded
        {
            get
            {
                return this.succeeded;
            }
            set
            {
                this.succeeded = value;
            }
        }
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }
        /// <summary>
        /// Configure overwrites this with a value read from StringResources, discarding anything
        /// set before.
        /// </summary>
        public string Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }
        public string AuthToken
        {
            get
            {
                return this.authToken;
            }
            set
            {
                this.authToken = value;
            }
        }
        /// <summary>
        /// Used both as Accept and, with a suffix, as Content-Type; an empty or too short value is
        /// replaced during BuildPayload.
        /// </summary>
        public string MediaType
        {
            get
            {
                return this.mediaType;
            }
            set
            {
                this.mediaType = value;
            }
        }
        public int Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }
        public string JsonPayload
        {
            get
            {
                return this.jsonPayload;
            }
            set
            {
                this.jsonPayload = value;
            }
        }
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
            }
        }
        public string SenderAddress
        {
            get
            {
                return this.senderAddress;
            }
            set
            {
                this.senderAddress = value;
            }
        }
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>
        /// The setter replaces the list reference; Configure adds to whatever list is current, so
        /// repeated Configure calls accumulate recipients.
        /// </summary>
        public List<string> Recipients
        {
            get
            {
                return this.recipients;
            }
            set
            {
                this.recipients = value;
            }
        }
        public string Region
        {
            get
            {
                return this.region;
            }
            set
            {
                this.region = value;
            }
        }
        public string Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                this.subject = value;
            }
        }
        public string Body
        {
            get
            {
                return this.body;
            }
            set
            {
                this.body = value;
            }
        }
        public string SenderName
        {
            get
            {
                return this.senderName;
            }
            set
            {
                this.senderName = value;
            }
        }
        public bool IsHtml
        {
            get
            {
                return this.isHtml;
            }
            set
            {
                this.isHtml = value;
            }
        }
        /// <summary>
        /// Reads and writes the static field, not instance state.
        /// </summary>
        public bool AppendStamp
        {
            get
            {
                return MailSender.appendStamp;
            }
            set
            {
                MailSender.appendStamp = value;
            }
        }
        internal bool Validate()
        {
            // The checks below form one else-if chain: the first failing check overwrites
            // Succeeded and ErrorMessage and skips the rest.
            this.Succeeded = (PayloadReader.ReadInt(5790) != 0);
            this.ErrorMessage = "";
            try
            {
                // Falls back to the default text when empty or when the trimmed length is not
                // above a stored minimum; a value that passes keeps its surrounding spaces.
                this.MediaType = (string.IsNullOrEmpty(this.MediaType) ? StringResources.ReadString(19407) : (this.MediaType.Trim().Length > PayloadReader.ReadInt(5794) ? this.MediaType : StringResources.ReadString(19407)));
                if (this.Timeout == 0)
                {
                    this.Timeout = PayloadReader.ReadInt(5798);
                }
                // Unlike BuildPayload, these checks use the raw Length, so a value of only spaces
                // passes here.
                if (string.IsNullOrEmpty(this.Url) || this.Url.Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5802) != 0);
                    this.ErrorMessage = StringResources.ReadString(19474);
                }
                else if (string.IsNullOrEmpty(this.SenderAddress) || this.SenderAddress.Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5806) != 0);
                    this.ErrorMessage = StringResources.ReadString(19547);
                }
                else if (this.Recipients.Count <= PayloadReader.ReadInt(5810))
                {
                    this.Succeeded = (PayloadReader.ReadInt(5814) != 0);
                    this.ErrorMessage = StringResources.ReadString(19622);
                }
                else if (string.IsNullOrEmpty(this.Subject) || this.Subject.Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5818) != 0);
                    this.ErrorMessage = StringResources.ReadString(19693);
                }
                else if (string.IsNullOrEmpty(this.Body) || this.Body.Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5822) != 0);
                    this.ErrorMessage = StringResources.ReadString(19774);
                }
                else if (!TextChecks.IsMatch(this.SenderAddress, StringResources.ReadString(19849)))
                {
                    this.Succeeded = (PayloadReader.ReadInt(5826) != 0);
                    this.ErrorMessage = StringResources.ReadString(19952);
                }
                else
                {
                    string joinedRecipients = "";
                    // Counts visited recipients from a stored start by a stored step; its value
                    // decides which address begins the joined string without a separator.
                    short recipientIndex = (short)PayloadReader.ReadInt(5830);
                    if (this.Recipients.Count > PayloadReader.ReadInt(5834) || this.Recipients != null)
                    {
                        foreach (string current in this.Recipients)
                        {
                            // Matching addresses are joined with the separator text. A
                            // non-matching one stops the loop with an error only at the single
                            // index tested below; at any other index it is skipped without a
                            // message.
                            if (TextChecks.IsMatch(current, StringResources.ReadString(19849)))
                            {
                                if (recipientIndex == PayloadReader.ReadInt(5838))
                                {
                                    joinedRecipients = current;
                                }
                                else
                                {
                                    joinedRecipients += StringResources.ReadString(19006) + current;
                                }
                            }
                            else if (recipientIndex == PayloadReader.ReadInt(5842))
                            {
                                this.Succeeded = (PayloadReader.ReadInt(5846) != 0);
                                this.ErrorMessage = StringResources.ReadString(20071);
                                break;
                            }
                            recipientIndex += (short)PayloadReader.ReadInt(5850);
                        }
                    }
                    // The map is written only when Succeeded is still false after all checks and
                    // the recipient loop.
                    if (!this.Succeeded)
                    {
                        this.fields.Add(StringResources.ReadString(20178), StringResources.ReadString(20195));
                        this.fields.Add(StringResources.ReadString(20230), StringResources.ReadString(20245));
                        // Validate appends the stamp whatever AppendStamp says, and Subject is
                        // written back, so each pass that reaches here lengthens it again.
                        this.Subject = this.Subject + StringResources.ReadString(13097) + AppPaths.GetStamp("");
                        // A second pass reaching this point on the same instance throws at the
                        // first Add because the keys already exist, and the catch records that
                        // message.
                        this.fields.Add(StringResources.ReadString(20266), joinedRecipients);
                        this.fields.Add(StringResources.ReadString(20271), this.Subject);
                        if (this.IsHtml)
                        {
                            // The key used for the body is chosen by IsHtml.
                            this.fields.Add(StringResources.ReadString(20286), this.Body);
                        }
                        else
                        {
                            this.fields.Add(StringResources.ReadString(20295), this.Body);
                        }
                        this.fields.Add(StringResources.ReadString(20304), this.SenderAddress);
                        // The sender name is added only when it is longer than a stored minimum.
                        if (!string.IsNullOrEmpty(this.SenderName) && this.SenderName.Length > PayloadReader.ReadInt(5854))
                        {
                            this.fields.Add(StringResources.ReadString(20313), this.SenderName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from TextChecks, AppPaths or Dictionary.Add, ends up as the
                // message text.
                this.Succeeded = (PayloadReader.ReadInt(5858) != 0);
                this.ErrorMessage = ex.Message.ToString();
            }
            return this.Succeeded;
        }
        /// <summary>
        /// Runs stricter checks than Validate: trimmed lengths and a maximum recipient count. On
        /// success it builds the mail object and serializes it into JsonPayload, which Send then
        /// posts.
        /// </summary>
        internal bool BuildPayload()
        {
            this.Succeeded = (PayloadReader.ReadInt(5862) != 0);
            this.ErrorMessage = "";
            try
            {
                // Uses a different default media type entry from Validate.
                this.MediaType = (string.IsNullOrEmpty(this.MediaType) ? StringResources.ReadString(20330) : (this.MediaType.Trim().Length > PayloadReader.ReadInt(5866) ? this.MediaType : StringResources.ReadString(20330)));
                if (this.Timeout == 0)
                {
                    this.Timeout = PayloadReader.ReadInt(5870);
                }
                // Checks the trimmed value, so a URL, sender, subject or body of only spaces is
                // rejected here.
                if (string.IsNullOrEmpty(this.Url) || this.Url.Trim().Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5874) != 0);
                    this.ErrorMessage = StringResources.ReadString(19474);
                }
                else if (string.IsNullOrEmpty(this.SenderAddress) || this.SenderAddress.Trim().Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5878) != 0);
                    this.ErrorMessage = StringResources.ReadString(19547);
                }
                else if (this.Recipients.Count <= PayloadReader.ReadInt(5882))
                {
                    this.Succeeded = (PayloadReader.ReadInt(5886) != 0);
                    this.ErrorMessage = StringResources.ReadString(19622);
                }
                else if (this.Recipients.Count > this.maxRecipients)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5890) != 0);
                    this.ErrorMessage = StringResources.ReadString(20363) + this.maxRecipients.ToString();
                }
                else if (string.IsNullOrEmpty(this.Subject) || this.Subject.Trim().Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5894) != 0);
                    this.ErrorMessage = StringResources.ReadString(19693);
                }
                else if (string.IsNullOrEmpty(this.Body) || this.Body.Trim().Length == 0)
                {
                    this.Succeeded = (PayloadReader.ReadInt(5898) != 0);
                    this.ErrorMessage = StringResources.ReadString(19774);
                }
                else if (!TextChecks.IsMatch(this.SenderAddress, StringResources.ReadString(19849)))
                {
                    this.Succeeded = (PayloadReader.ReadInt(5902) != 0);
                    this.ErrorMessage = StringResources.ReadString(19952);
                }
                else
                {
                    string joinedRecipients = "";
                    // Same joining rules as in Validate; the joined string is split again below to
                    // recover the individual addresses.
                    short recipientIndex = (short)PayloadReader.ReadInt(5906);
                    if (this.Recipients.Count > PayloadReader.ReadInt(5910) || this.Recipients != null)
                    {
                        foreach (string current in this.Recipients)
                        {
                            if (TextChecks.IsMatch(current, StringResources.ReadString(19849)))
                            {
                                if (recipientIndex == PayloadReader.ReadInt(5914))
                                {
                                    joinedRecipients = current;
                                }
                                else
                                {
                                    joinedRecipients += StringResources.ReadString(19006) + current;
                                }
                            }
                            else if (recipientIndex == PayloadReader.ReadInt(5918))
                            {
                                this.Succeeded = (PayloadReader.ReadInt(5922) != 0);
                                this.ErrorMessage = StringResources.ReadString(20071);
                                break;
                            }
                            recipientIndex += (short)PayloadReader.ReadInt(5926);
                        }
                    }
                    if (!this.Succeeded)
                    {
                        // Subject is written back, so calling BuildPayload twice with the static
                        // flag on appends two stamps.
                        if (this.AppendStamp)
                        {
                            this.Subject = this.Subject + StringResources.ReadString(13097) + AppPaths.GetStamp("");
                        }
                        BraneNix.UTIL.Mail mail = new BraneNix.UTIL.Mail();
                        BraneNix.UTIL.Personalization personalization = new BraneNix.UTIL.Personalization();
                        try
                        {
                            BraneNix.UTIL.Email email = new BraneNix.UTIL.Email();
                            email.Address = this.SenderAddress;
                            email.Name = this.SenderName;
                            mail.From = email;
                            mail.Subject = this.Subject;
                            // The array size comes from a stored count and only one slot is
                            // assigned; any unassigned slot holds '\0', which Split also treats as
                            // a separator.
                            char[] separator = new char[PayloadReader.ReadInt(5930)];
                            separator[PayloadReader.ReadInt(5934)] = (char)PayloadReader.ReadInt(5938);
                            // Only recovers the addresses if this split character matches the
                            // separator text used when joining.
                            string[] addresses = joinedRecipients.ToString().Split(separator);
                            // When no recipient passed the pattern, the joined string is empty and
                            // no addresses are added, but the empty personalization is still
                            // attached below.
                            if (joinedRecipients.Length > PayloadReader.ReadInt(5942))
                            {
                                recipientIndex = (short)PayloadReader.ReadInt(5946);
                                // The loop start and step are stored values, and recipientIndex is
                                // reset before it.
                                for (int i = PayloadReader.ReadInt(5950); i < addresses.Length; i += PayloadReader.ReadInt(5962))
                                {
                                    string address = addresses[i];
                                    // Only the address at the index equal to the stored value goes
                                    // to To; every other address goes to Bcc, hidden from the
                                    // other recipients.
                                    if (recipientIndex == PayloadReader.ReadInt(5954))
                                    {
                                        personalization.AddTo(new BraneNix.UTIL.Email
                                        {
                                            Address = address,
                                            Name = ""
                                        });
                                    }
                                    else
                                    {
                                        personalization.AddBcc(new BraneNix.UTIL.Email
                                        {
                                            Address = address,
                                            Name = ""
                                        });
                                    }
                                    recipientIndex += (short)PayloadReader.ReadInt(5958);
                                }
                            }
                            mail.AddPersonalization(personalization);
                            BraneNix.UTIL.Content content = new BraneNix.UTIL.Content();
                            // IsHtml picks which content type text is used for the single body
                            // part.
                            if (this.IsHtml)
                            {
                                content.Type = StringResources.ReadString(20482);
                            }
                            else
                            {
                                content.Type = StringResources.ReadString(20501);
                            }
                            content.Value = this.Body;
                            mail.AddContent(content);
                            // Attachments are added in dictionary enumeration order.
                            using (Dictionary<string, string>.Enumerator enumerator = this.attachments.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    KeyValuePair<string, string> current = enumerator.Current;
                                    BraneNix.UTIL.Attachment attachment = new BraneNix.UTIL.Attachment();
                                    // If reading or encoding one attachment fails, that attachment
                                    // is left out and no error is recorded.
                                    try
                                    {
                                        // Base64String and MimeType both receive the file path
                                        // stored as the map value.
                                        attachment.Content = attachment.Base64String(current.Value);
                                        attachment.Type = attachment.MimeType(current.Value);
                                        attachment.Filename = current.Key;
                                        attachment.Disposition = StringResources.ReadString(20522);
                                        attachment.ContentId = current.Key;
                                        mail.AddAttachment(attachment);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // JsonPayload is assigned only on this path, after every part has been
                            // added.
                            this.JsonPayload = mail.GetJson();
                        }
                        catch (Exception ex)
                        {
                            // Covers failures while assembling the mail object or serializing it.
                            this.Succeeded = (PayloadReader.ReadInt(5966) != 0);
                            this.ErrorMessage = ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                this.Succeeded = (PayloadReader.ReadInt(5970) != 0);
                this.ErrorMessage = ex2.Message.ToString();
            }
            return this.Succeeded;
        }

        /// <summary>
        /// Configure adds to as one list entry, so a string holding several addresses is checked
        /// against the pattern as a whole.
        /// </summary>
        public void Configure(string from, string to, string mailSubject, string mailBody, string fromName, bool html = true, bool stamp = false)
        {
            this.Url = StringResources.ReadString(20543);
            this.SenderAddress = from;
            this.Recipients.Add(to);
            this.Subject = mailSubject;
            this.IsHtml = html;
            this.Body = mailBody;
            this.SenderName = fromName;
            // AppendStamp is set before Send, so the BuildPayload call inside Send sees the new
            // value.
            this.AppendStamp = stamp;
            this.Send();
        }
        /// <summary>
        /// Records an attachment by name and path without reading its content; the file is read
        /// only when BuildPayload runs.
        /// </summary>
        public void AddAttachment(string name, string path)
        {
            string fileName = "";
            // Stays at this stored starting value when FileInfo or Length throws, and that value
            // is still added to the total.
            long fileSize = PayloadReader.ReadInt(5974);
            try
            {
                // The FileInfo constructor throws on an invalid path, and Length throws
                // FileNotFoundException when the file is missing.
                FileInfo fileInfo = new FileInfo(path);
                fileName = fileInfo.Name;
                fileSize = fileInfo.Length;
                // An empty or blank name falls back to the file name, for example "report.pdf" for
                // the path "C:\docs\report.pdf".
                if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
                {
                    name = fileName;
                }
                // The first name wins; a later call with the same name is ignored, but its size is
                // still counted.
                if (!this.attachments.ContainsKey(name))
                {
                    this.attachments.Add(name, path);
                }
            }
            catch (Exception ex)
            {
                // The error stays only until the next Send, which overwrites Succeeded and
                // ErrorMessage.
                this.Succeeded = (PayloadReader.ReadInt(5978) != 0);
                this.ErrorMessage = StringResources.ReadString(20618) + ex.Message.ToString();
            }
            finally
            {
                this.totalAttachmentSize += fileSize;
            }
        }
        /// <summary>
        /// Builds the payload and posts it; every exception is caught and reported through
        /// Succeeded and ErrorMessage.
        /// </summary>
        public void Send()
        {
            string statusDescription = "";
            try
            {
                this.Succeeded = this.BuildPayload();
                // The request is made only when BuildPayload left Succeeded false.
                if (!this.Succeeded)
                {
                    try
                    {
                        byte[] bytes = null;
                        // ContentLength must be the byte count, not the character count: "é" is
                        // one char but two UTF-8 bytes.
                        bytes = System.Text.Encoding.UTF8.GetBytes(this.JsonPayload);
                        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(this.Url);
                        httpWebRequest.ContentType = this.MediaType + StringResources.ReadString(20687);
                        httpWebRequest.Accept = this.MediaType;
                        // Timeout is in milliseconds and covers the wait for the response and for
                        // the request stream.
                        httpWebRequest.Timeout = this.Timeout;
                        httpWebRequest.KeepAlive = (PayloadReader.ReadInt(5982) != 0);
                        httpWebRequest.UserAgent = StringResources.ReadString(20716);
                        // Headers.Add with a single string expects "name:value" form and throws
                        // ArgumentException otherwise.
                        httpWebRequest.Headers.Add(StringResources.ReadString(20745));
                        httpWebRequest.ContentLength = (long)bytes.Length;
                        httpWebRequest.Method = StringResources.ReadString(20929);
                        // The whole body must be written and the stream closed before GetResponse
                        // is called.
                        Stream requestStream = httpWebRequest.GetRequestStream();
                        requestStream.Write(bytes, PayloadReader.ReadInt(5986), bytes.Length);
                        requestStream.Flush();
                        requestStream.Close();
                        // HttpWebRequest throws WebException for error statuses, so those are
                        // handled by the WebException branch rather than by the status comparison
                        // below.
                        HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        HttpStatusCode statusCode = httpWebResponse.StatusCode;
                        // Upper-cased only for use in the error message.
                        statusDescription = httpWebResponse.StatusDescription.ToString().ToUpper();
                        statusCode = httpWebResponse.StatusCode;
                        httpWebResponse.Close();
                        // Two stored status codes lead to the same outcome; any other status that
                        // did not throw produces the message with the status description.
                        if ((int)statusCode != PayloadReader.ReadInt(5990) && (int)statusCode != PayloadReader.ReadInt(5994))
                        {
                            this.Succeeded = (PayloadReader.ReadInt(6002) != 0);
                            this.ErrorMessage = StringResources.ReadString(21009) + statusDescription;
                        }
                        else
                        {
                            this.Succeeded = (PayloadReader.ReadInt(5998) != 0);
                            this.ErrorMessage = StringResources.ReadString(20938);
                        }
                    }
                    catch (WebException ex)
                    {
                        // The message combines the exception text with the WebExceptionStatus
                        // name.
                        this.Succeeded = (PayloadReader.ReadInt(6006) != 0);
                        this.ErrorMessage = StringResources.ReadString(21070) + ex.Message.ToString() + StringResources.ReadString(18584);
                        this.ErrorMessage += StringResources.ReadString(21155) + ex.Status.ToString();
                    }
                }
            }
            catch (Exception ex2)
            {
                // Also catches non-web exceptions from the inner block, such as the
                // UriFormatException that WebRequest.Create throws for a malformed Url.
                this.Succeeded = (PayloadReader.ReadInt(6010) != 0);
                this.ErrorMessage = StringResources.ReadString(21172) + ex2.Message.ToString();
            }
        }
        public void Dispose()
        {
            // Dispose2 is called with a stored flag before the finalizer is suppressed.
            this.Dispose2(PayloadReader.ReadInt(6014) != 0);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Sets only the disposed flag from a stored value; no other field is released.
        /// </summary>
        protected virtual void Dispose2(bool disposing)
        {
            this.disposed = (PayloadReader.ReadInt(6018) != 0);
        }
        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~MailSender()
        {
            this.Dispose2(PayloadReader.ReadInt(6022) != 0);
            GC.SuppressFinalize(this);
        }
    }
}
