// Stands in for the maker's upload-control service at AppPreferences.UploadControlUrl (127.0.0.1:18000).
// Each call is a GET whose query is value= base64 of UTF-8 JSON:
//   /rest/v1/iapply/control/uploadfile {filePath, url, fileName} (PdfViewControl.m_UpLoadFileByHttp): posts the
//   file at filePath to url as multipart/form-data under fileName (field upload_key, file part "file", as
//   UploadFile2's direct branch posts) and answers {success, msg}: msg "同步化成功" when the post succeeded
//   (m_AfterUploadByHttp then raises AfterUploadFile), else the error;
//   /rest/v1/iapply/control/downloadfile {filePath, url} (UserInfo.EncryptPost, PdfViewControl.m_bgDoWork):
//   fetches url into filePath and answers "1", else {success, msg} with the error.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public class UploadControlServer
    {
        public Reply Handle(Request req)
        {
            try
            {
                JObject v = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Request.Field(req.Query, "value") ?? "")));
                if (req.Path.EndsWith("/uploadfile"))
                {
                    using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                    using (MultipartFormDataContent form = new MultipartFormDataContent())
                    {
                        form.Add(new StringContent((string)v["fileName"]), "upload_key");
                        form.Add(new ByteArrayContent(File.ReadAllBytes((string)v["filePath"])), "file", (string)v["fileName"]);
                        HttpResponseMessage r = client.PostAsync((string)v["url"], form).Result;
                        if (!r.IsSuccessStatusCode)
                        {
                            // The reason phrase is the error the viewer shows.
                            throw new WebException(r.ReasonPhrase);
                        }
                    }
                    return Reply.Json(new { success = true, msg = "同步化成功" });
                }
                if (req.Path.EndsWith("/downloadfile"))
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile((string)v["url"], (string)v["filePath"]);
                    }
                    return Reply.Text("1");
                }
                return Reply.Json(new { success = false, msg = "no operation " + req.Path }, 404);
            }
            catch (Exception ex)
            {
                return Reply.Json(new { success = false, msg = ex.GetBaseException().Message });
            }
        }
    }
}
