using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BraneNix.UTIL
{
    /// <summary>
    /// One mail message as MailSender posts it: sender, subject, recipient groups, contents and
    /// attachments, written as JSON by GetJson.
    /// </summary>
    internal class Mail
    {
        [JsonProperty("from")]
        public Email From { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("personalizations")]
        public List<Personalization> Personalizations { get; } = new List<Personalization>();

        [JsonProperty("content")]
        public List<Content> Contents { get; } = new List<Content>();

        [JsonProperty("attachments", NullValueHandling = NullValueHandling.Ignore)]
        public List<Attachment> Attachments { get; private set; }

        public void AddPersonalization(Personalization personalization)
        {
            Personalizations.Add(personalization);
        }

        public void AddContent(Content content)
        {
            Contents.Add(content);
        }

        public void AddAttachment(Attachment attachment)
        {
            (Attachments ?? (Attachments = new List<Attachment>())).Add(attachment);
        }

        public string GetJson()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }

    internal class Email
    {
        [JsonProperty("email")]
        public string Address { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The recipients of one copy: To sees each other, Bcc do not.
    /// </summary>
    internal class Personalization
    {
        [JsonProperty("to")]
        public List<Email> Tos { get; } = new List<Email>();

        [JsonProperty("bcc", NullValueHandling = NullValueHandling.Ignore)]
        public List<Email> Bccs { get; private set; }

        public void AddTo(Email email)
        {
            Tos.Add(email);
        }

        public void AddBcc(Email email)
        {
            (Bccs ?? (Bccs = new List<Email>())).Add(email);
        }
    }

    internal class Content
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    internal class Attachment
    {
        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("filename")]
        public string Filename { get; set; }

        [JsonProperty("disposition")]
        public string Disposition { get; set; }

        [JsonProperty("content_id")]
        public string ContentId { get; set; }

        /// <summary>
        /// The file's bytes in Base64; a missing file throws.
        /// </summary>
        public string Base64String(string path)
        {
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }

        /// <summary>
        /// The media type by file extension; an unknown extension is sent as plain bytes.
        /// </summary>
        public string MimeType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".pdf": return "application/pdf";
                case ".txt": return "text/plain";
                case ".htm":
                case ".html": return "text/html";
                case ".xml": return "application/xml";
                case ".json": return "application/json";
                case ".csv": return "text/csv";
                case ".zip": return "application/zip";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                default: return "application/octet-stream";
            }
        }
    }
}
