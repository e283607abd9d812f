using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GarnoVio.Package.UTIL
{
    // The body TInvokeSendGrid posts to the SendGrid v3 mail/send API (its JSON field names).

    public class sendGridfrom
    {
        public string email { get; set; }
        public string name { get; set; }
    }

    /// <summary>One personalization: the visible recipient(s) and the blind copies.</summary>
    public class sendGridListContenido
    {
        public List<sendGridfrom> to { get; set; } = new List<sendGridfrom>();
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<sendGridfrom> bcc { get; set; }

        public void AddTo(sendGridfrom oTo) { to.Add(oTo); }
        public void AddBcc(sendGridfrom oBcc) { (bcc = bcc ?? new List<sendGridfrom>()).Add(oBcc); }
    }

    public class sendGridContent
    {
        public string type { get; set; }
        public string value { get; set; }
    }

    public class sendGridContentFile
    {
        public string content { get; set; }
        public string type { get; set; }
        public string filename { get; set; }
        public string disposition { get; set; }
        public string content_id { get; set; }

        public string ConvertEncodingBase64(string sPathFile)
        {
            return Convert.ToBase64String(File.ReadAllBytes(sPathFile));
        }

        public string GetMimeType(string sPathFile)
        {
            switch (Path.GetExtension(sPathFile).ToLowerInvariant())
            {
                case ".pdf": return "application/pdf";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".txt": return "text/plain";
                case ".htm":
                case ".html": return "text/html";
                case ".xml": return "application/xml";
                case ".json": return "application/json";
                case ".zip": return "application/zip";
                default: return "application/octet-stream";
            }
        }
    }

    public class sendGridEnvio
    {
        public List<sendGridListContenido> personalizations { get; set; } = new List<sendGridListContenido>();
        public sendGridfrom from { get; set; }
        public string subject { get; set; }
        public List<sendGridContent> content { get; set; } = new List<sendGridContent>();
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<sendGridContentFile> attachments { get; set; }

        public void AddPersonalization(sendGridListContenido oContenido) { personalizations.Add(oContenido); }
        public void AddContent(sendGridContent oContent) { content.Add(oContent); }
        public void AddAttachment(sendGridContentFile oFile) { (attachments = attachments ?? new List<sendGridContentFile>()).Add(oFile); }

        public string toJSON()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
