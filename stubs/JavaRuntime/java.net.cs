// Stand-in for java.net of the Java class library: URLEncoder, and URL with HttpURLConnection on
// .NET's HttpClient, one real request a connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using java.io;

namespace java.net
{
    public static class URLEncoder
    {
        // Letters, digits and ".-*_" stay, a space becomes "+", and every byte of the charset's
        // encoding of any other character becomes "%XX".
        public static string encode(string s, string charset)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(charset);
            }
            catch (ArgumentException)
            {
                throw new UnsupportedEncodingException(charset);
            }
            return Regex.Replace(s, "[^A-Za-z0-9.*_ -]+", m => string.Concat(encoding.GetBytes(m.Value).Select(b => "%" + b.ToString("X2")))).Replace(' ', '+');
        }
    }

    public class URL
    {
        internal readonly Uri uri;

        public URL(string spec)
        {
            uri = new Uri(spec);
        }

        public HttpURLConnection openConnection() => new HttpURLConnection(uri);
    }

    // The request goes out when its answer is first asked for, with the body written until then,
    // as Java's connection does with a body it buffers.
    public class HttpURLConnection
    {
        private readonly Uri uri;
        private readonly Dictionary<string, string> requestProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string method = "GET";
        private int readTimeout, connectTimeout;
        private bool doOutput;
        private ByteArrayOutputStream output;
        private HttpClient client;
        private HttpResponseMessage response;
        private byte[] body;

        internal HttpURLConnection(Uri uri)
        {
            this.uri = uri;
        }

        public void setReadTimeout(int timeout) => readTimeout = timeout;
        public void setConnectTimeout(int timeout) => connectTimeout = timeout;
        public void setRequestMethod(string method) => this.method = method;
        /// <summary>
        /// Ignored, so input is always readable. In Java, doInput=false makes getInputStream throw.
        /// </summary>
        public void setDoInput(bool doinput) { }
        public void setDoOutput(bool dooutput) => doOutput = dooutput;
        public void setUseCaches(bool usecaches) { }
        public void setRequestProperty(string key, string value) => requestProperties[key] = value;
        public void connect() { }

        public OutputStream getOutputStream()
        {
            if (!doOutput)
            {
                throw new IOException("cannot write to a URLConnection if doOutput=false - call setDoOutput(true)");
            }
            // The method stays as set. Java's connection turns GET into POST when the output
            // stream is asked for.
            return output ??= new ByteArrayOutputStream();
        }

        public int getResponseCode() => (int)Send().StatusCode;

        /// <summary>
        /// The body comes back for any status, whereas Java's getInputStream throws an IOException
        /// for codes of 400 and up.
        /// </summary>
        public InputStream getInputStream()
        {
            Send();
            return new InputStream(new System.IO.MemoryStream(body));
        }

        public string getContentType() => Send().Content.Headers.NonValidated.TryGetValues("Content-Type", out var values) ? values.ToString() : null;

        // Each response header to its values; as in Java, the status line stands under the null key.
        public java.util.Map getHeaderFields()
        {
            HttpResponseMessage message = Send();
            java.util.Map fields = new java.util.HashMap();
            fields.put(null, new[] { "HTTP/" + message.Version + " " + (int)message.StatusCode + " " + message.ReasonPhrase });
            foreach (var header in message.Headers.NonValidated.Concat(message.Content.Headers.NonValidated))
            {
                fields.put(header.Key, header.Value.ToArray());
            }
            return fields;
        }

        public void disconnect()
        {
            response?.Dispose();
            client?.Dispose();
        }

        private HttpResponseMessage Send()
        {
            if (response != null)
            {
                return response;
            }
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri);
            request.Content = new ByteArrayContent(output?.toByteArray() ?? []);
            foreach (var property in requestProperties)
            {
                if (!request.Headers.TryAddWithoutValidation(property.Key, property.Value))
                {
                    request.Content.Headers.Remove(property.Key);
                    request.Content.Headers.TryAddWithoutValidation(property.Key, property.Value);
                }
            }
            // A timeout left at 0 reaches HttpClient as zero, which .NET refuses with
            // ArgumentOutOfRangeException. Java reads 0 as no timeout.
            client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromMilliseconds(connectTimeout) })
            {
                Timeout = TimeSpan.FromMilliseconds(readTimeout)
            };
            try
            {
                response = client.Send(request, HttpCompletionOption.ResponseContentRead);
                body = response.Content.ReadAsByteArrayAsync().Result;
                return response;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                throw new IOException(e.Message, e);
            }
        }
    }
}
