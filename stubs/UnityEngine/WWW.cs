// Stands in for UnityEngine's WWW and WWWForm: file:// URLs read local files, http(s):// goes through HttpClient.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        private readonly List<(string field, byte[] data, string fileName, string mimeType)> m_files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            m_files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        /// <summary>A fresh request body: urlencoded, or multipart/form-data once binary data was added.</summary>
        internal HttpContent ToContent()
        {
            if (m_files.Count == 0)
            {
                return new FormUrlEncodedContent(m_fields);
            }
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in m_fields)
            {
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            }
            foreach ((string field, byte[] data, string fileName, string mimeType) in m_files)
            {
                ByteArrayContent part = new ByteArrayContent(data);
                part.Headers.ContentType = MediaTypeHeaderValue.Parse(mimeType);
                content.Add(part, field, fileName);
            }
            return content;
        }
    }

    /// <summary>
    /// A download or form post. Local files are read at once; a web request runs on a task, and isDone waits
    /// for its answer (at most 30 s), so that a run of the game does not depend on the network's timing.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task<(byte[] bytes, string error)> m_request;
        private byte[] m_bytes = Array.Empty<byte>();
        private string m_error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(5).TrimStart('/');
                path = path.Length > 1 && path[1] == ':' ? path : "/" + path;
                if (File.Exists(path))
                {
                    m_bytes = File.ReadAllBytes(path);
                }
                else
                {
                    m_error = "Couldn't open file " + path;
                }
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_request = Task.Run(() => Send(url, form));
            }
            else
            {
                m_error = "<url> malformed";
            }
        }

        public string url { get; }

        public bool isDone
        {
            get
            {
                if (m_request != null && m_request.Wait(TimeSpan.FromSeconds(30)))
                {
                    (m_bytes, m_error) = m_request.Result;
                }
                return m_request == null || m_request.IsCompleted;
            }
        }

        public float progress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public string error => isDone ? m_error : null;
        public byte[] bytes => isDone ? m_bytes : Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.FromImage(bytes, url);

        /// <summary>Frees the request; the stand-in holds nothing native, and a running web request ends by itself.</summary>
        public void Dispose() { }

        private static async Task<(byte[], string)> Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage answer = form == null ? await s_http.GetAsync(url) : await s_http.PostAsync(url, form.ToContent()))
                {
                    byte[] body = await answer.Content.ReadAsByteArrayAsync();
                    return (body, answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (Array.Empty<byte>(), e.Message);
            }
        }
    }
}
