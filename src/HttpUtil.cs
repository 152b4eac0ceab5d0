/*
 * Sends HTTP GET and POST requests through the java.net connection classes and returns the
 * response body as text, next to two string helpers for URL encoding and joining signature fields.
 * The get and post overloads fill an HttpRequest and hand it to fire. fire builds the query string
 * with toQueryString, adds it to the URL for GET or writes it as the body for POST, then reads and
 * decodes the reply. The body is decoded with the charset from the server's Content-Type if
 * present, else the request's response encoding, else GBK. Any status other than 200 raises an
 * exception instead of returning a body.
 */
using System;
using System.Text;

namespace cn.jallelio.netpay.util {

public class HttpUtil
{
    /// <summary>
    /// Milliseconds: 10 seconds to read and 1 second to connect, used by the get and post
    /// overloads, while a bare HttpRequest starts with a 30 second read timeout.
    /// </summary>
    public const int DEFAULT_READ_TIMEOUT = (10 * 1000);
    public const int DEFAULT_CONNECT_TIMEOUT = (1 * 1000);

    /// <summary>
    /// Fallback response charset in fire and HttpRequest's default for both parameter and response
    /// encoding.
    /// </summary>
    public const string DEFAULT_RETURN_ENCODING = "GBK";

    public static string get(string urlStr)
    {
        // Passes a null encoding, so the request's response encoding becomes null and fire falls
        // back to the Content-Type charset or GBK.
        return get(urlStr, null);
    }

    public static string get(string urlStr, string defaultReturnEncoding)
    {
        return get(urlStr, defaultReturnEncoding, DEFAULT_READ_TIMEOUT, DEFAULT_CONNECT_TIMEOUT);
    }

    public static string get(String urlStr, string defaultReturnEncoding, int readTimeoutMS, int connectTimeoutMS)
    {
        // No parameter map is set, so toQueryString returns "" and fire adds at most a "?" to the
        // URL.
        HttpRequest req = new HttpRequest();
        req.setMethod(HttpMethod.GET);
        req.setUrl(urlStr);
        req.setReadTimeoutMS(readTimeoutMS);
        req.setConnectTimeoutMS(connectTimeoutMS);
        req.setResponseEncoding(defaultReturnEncoding);
        return fire(req).getResponseTxt();
    }

    /// <summary>
    /// Opens a new connection for each call and returns its headers and decoded body; the finally
    /// block always disconnects, even when writing, reading or the status check throws.
    /// </summary>
    public static HttpResponse fire(HttpRequest req)
    {
        bool isPost = (req.getMethod() == HttpMethod.POST);
        string urlStr = req.getUrl();
        // Built for both methods: for GET it goes into the URL, and for POST it becomes the
        // request body.
        string querystring = toQueryString(req.getParamMap(),
            req.getParamEncoding());
        if (!isPost)
        {
            int idx = urlStr.IndexOf("?");
            if (idx == -1)
            {
                urlStr += "?" + querystring;
            }
            else
            {
                var urlPrefix = urlStr.Substring(0, idx + 1);
                var urlQuery = urlStr.Substring(idx + 1);
                urlStr = urlPrefix + querystring + (urlQuery.Length > 0 ? "&" : "") + urlQuery;
            }
        }

        java.net.HttpURLConnection c = null;
        try
        {
            java.net.URL url = new java.net.URL(urlStr);
            c = (java.net.HttpURLConnection)url.openConnection();
            c.setReadTimeout(req.getReadTimeoutMS());
            c.setConnectTimeout(req.getConnectTimeoutMS());
            c.setRequestMethod(req.getMethod().name());
            c.setDoInput(true);
            c.setUseCaches(false);
            // For POST the body length is declared and output is enabled, both of which must
            // happen before connect().
            if (isPost)
            {
                c.setRequestProperty("Content-Length",
                    ("" + querystring.Length));
                c.setDoOutput(true);
            }

            // add header string.
            if (req.getHeaderMap() != null)
            {
                // Caller headers are applied before Content-Type, so a Content-Type in the header
                // map is replaced by the form-urlencoded value set next, because
                // setRequestProperty overwrites an existing key.
                java.util.Iterator it = req.getHeaderMap().keySet().iterator();
                while (it.hasNext())
                {
                    string key = (string)it.next();
                    c.setRequestProperty(key, (string)req.getHeaderMap().get(key));
                }
            }

            c.setRequestProperty("Content-Type",
                "application/x-www-form-urlencoded");

            c.connect();

            // The body is written only for POST with at least one parameter; the text was already
            // percent-encoded with the parameter encoding, and its bytes come from
            // Encoding.Default.
            if (isPost && querystring.Length > 0)
            {
                java.io.OutputStream os = c.getOutputStream();
                os.write(Encoding.Default.GetBytes(querystring));
                os.flush();
                os.close();
            }

            // getResponseCode waits for the reply; any status but 200, including 201 or 204,
            // throws a RuntimeException carrying the code, and the connection is still
            // disconnected.
            int status = c.getResponseCode();
            if (status != 200)
            {
                throw new java.lang.RuntimeException("Http response code=" + status);
            }
            java.io.InputStream ins = c.getInputStream();
            java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
            // Copies the whole body into memory in 10 KB chunks until read returns -1.
            byte[] buff = new byte[10 * 1024];
            int readsize;
            while ((readsize = ins.read(buff)) != -1)
            {
                baos.write(buff, 0, readsize);
            }
            ins.close();

            string encoding = req.getResponseEncoding();
            string contentType = c.getContentType();
            if (contentType != null)
            {
                // The charset is what follows "charset=" up to the next ";", without quotes, so
                // "text/html; charset=GBK; x=y" and "text/html; charset=\"GBK\"" yield "GBK".
                // The server's charset overrides req's response encoding.
                int idx = contentType.ToLower().IndexOf("charset=");
                if (idx != -1)
                {
                    encoding = contentType.Substring(idx + 8).Split(';')[0].Trim().Trim('"');
                }
            }

            // Reached when the request's response encoding is null, as get passes, and the server
            // sent no charset.
            if (encoding == null)
            {
                encoding = DEFAULT_RETURN_ENCODING;
            }

            // Headers are passed on as the connection's header field map; an unknown charset name
            // makes Encoding.GetEncoding throw instead of returning text.
            return new HttpResponse(c.getHeaderFields(), Encoding.GetEncoding(encoding).GetString(baos.toByteArray()));
        }
        finally
        {
            if (c != null)
            {
                // Errors from disconnect are ignored, so they cannot replace the result or an
                // exception already leaving the try block.
                try
                {
                    c.disconnect();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Enum-like pair of request methods; the ordinal is the position in allValues, and name() is
    /// the text sent as the request method.
    /// </summary>
    public sealed class HttpMethod : java.lang.Enum
    {
        /// <summary>
        /// Declared before allValues because static field initializers run in textual order; if
        /// they were declared after it, allValues would hold nulls.
        /// </summary>
        public static readonly HttpMethod POST = new HttpMethod("POST", 0);
        public static readonly HttpMethod GET = new HttpMethod("GET", 1);

        private static HttpMethod[] allValues = new HttpMethod[]{
            HttpMethod.POST,
            HttpMethod.GET
        };

        private HttpMethod(string name, int ordinal) : base(name, ordinal)
        {
        }

        public static HttpMethod[] values()
        {
            // Returns a copy, so callers cannot change the shared array.
            return (HttpMethod[])allValues.Clone();
        }

        public static HttpMethod valueOf(string str)
        {
            // Matching is exact and case-sensitive, so "POST" returns POST while "post" throws.
            foreach (HttpMethod method in allValues)
            {
                if (method.name() == str)
                {
                    return method;
                }
            }
            throw new java.lang.IllegalArgumentException("No enum constant cn.jallelio.netpay.util.HttpUtil.HttpMethod." + str);
        }
    }

    /// <summary>
    /// Mutable settings read by fire; the constructor picks GET, GBK for both encodings, a 30
    /// second read timeout and the 1 second connect timeout, while the URL, parameter map and
    /// header map stay null until set.
    /// </summary>
    public class HttpRequest {
        public HttpRequest() {
            method = HttpMethod.GET;
            paramEncoding = HttpUtil.DEFAULT_RETURN_ENCODING;
            responseEncoding = HttpUtil.DEFAULT_RETURN_ENCODING;
            readTimeoutMS = 30 * 1000;
            connectTimeoutMS = HttpUtil.DEFAULT_CONNECT_TIMEOUT;
        }

        private HttpMethod method;

        private string paramEncoding;

        private string responseEncoding;

        private int readTimeoutMS;

        private int connectTimeoutMS;
        /// <summary>
        /// key value
        /// </summary>
        private java.util.Map paramMap;

        private string url;
        /// <summary>
        /// header key value
        /// </summary>
        private java.util.Map headerMap;

        public virtual void setMethod(HttpMethod method) {
            this.method = method;
        }

        public virtual void setUrl(string url) {
            this.url = url;
        }

        public virtual void setReadTimeoutMS(int readTimeoutMS) {
            this.readTimeoutMS = readTimeoutMS;
        }

        public virtual void setConnectTimeoutMS(int connectTimeoutMS) {
            this.connectTimeoutMS = connectTimeoutMS;
        }

        public virtual void setResponseEncoding(string responseEncoding) {
            this.responseEncoding = responseEncoding;
        }

        public virtual void setParamMap(java.util.Map paramMap) {
            this.paramMap = paramMap;
        }

        public virtual void setParamEncoding(string paramEncoding) {
            this.paramEncoding = paramEncoding;
        }

        // getter and setter.
        public virtual HttpMethod getMethod() {
            return this.method;
        }

        public virtual string getUrl() {
            return this.url;
        }

        public virtual java.util.Map getParamMap() {
            return this.paramMap;
        }

        public virtual string getParamEncoding() {
            return this.paramEncoding;
        }

        public virtual int getReadTimeoutMS() {
            return this.readTimeoutMS;
        }

        public virtual int getConnectTimeoutMS() {
            return this.connectTimeoutMS;
        }

        public virtual java.util.Map getHeaderMap() {
            return this.headerMap;
        }

        public virtual string getResponseEncoding() {
            return this.responseEncoding;
        }

        public virtual void setHeaderMap(java.util.Map headerMap) {
            this.headerMap = headerMap;
        }
    }

    /// <summary>
    /// Holds the header map and decoded body that fire produced, with no setters.
    /// </summary>
    public class HttpResponse {

        private java.util.Map headerMap;

        private string responseTxt;

        public virtual string getResponseTxt() {
            return this.responseTxt;
        }

        public HttpResponse(java.util.Map headerMap, string responseTxt) {
            this.headerMap = headerMap;
            this.responseTxt = responseTxt;
        }

        public virtual java.util.Map getHeaderMap() {
            return this.headerMap;
        }
    }

    public static string post(String urlStr, java.util.Map paramMap, string encoding) {
        return post(urlStr, paramMap, encoding, DEFAULT_READ_TIMEOUT, DEFAULT_CONNECT_TIMEOUT);
    }

    public static string post(String urlStr, java.util.Map paramMap,
        string encoding, int readTimeoutMS, int connectTimeoutMS) {
            // The same encoding percent-encodes the parameters and serves as the response charset
            // when the server sends none.
            HttpRequest req = new HttpRequest();
            req.setMethod(HttpMethod.POST);
            req.setUrl(urlStr);
            req.setParamMap(paramMap);
            req.setParamEncoding(encoding);

            req.setReadTimeoutMS(readTimeoutMS);
            req.setConnectTimeoutMS(connectTimeoutMS);
            req.setResponseEncoding(encoding);

            return fire(req).getResponseTxt();
        }

    /// <summary>
    /// Joins entries as key=value with "&amp;" in the map's iteration order and percent-encodes
    /// each side with encoding; a null or empty map gives "". A null key yields "=v" and a null
    /// value "k=", and {a:"x y"} gives "a=x+y" because URLEncoder turns spaces into "+".
    /// </summary>
    public static string toQueryString(java.util.Map paramMap, string encoding) {
        if (paramMap == null || paramMap.size() < 1) {
            return "";
        }
        StringBuilder data = new StringBuilder();

        java.util.Iterator it = paramMap.keySet().iterator();
        while (it.hasNext())
        {
            string key = (string)it.next();
            string value = (string)paramMap.get(key);
            if (data.Length > 0)
            {
                data.Append("&");
            }
            if (key != null)
            {
                data.Append(java.net.URLEncoder.encode(key, encoding));
            }
            data.Append("=");
            if (value != null)
            {
                data.Append(java.net.URLEncoder.encode(value, encoding));
            }
        }

        return data.ToString();
    }

    /// <summary>
    /// Sample POST of two parameters with default settings, to the URL given as the first argument
    /// or else to the gateway; errors are printed, not thrown.
    /// </summary>
    public static void main(string[] args)
    {
        try
        {
            HttpRequest req = new HttpRequest();
            // The first argument, if given, replaces the built-in URL.
            req.setUrl(args != null && args.Length > 0 ? args[0] : "https://gateway.example/gateway/gateway.do");
            req.setMethod(HttpMethod.POST);
            java.util.HashMap paramMap = new java.util.HashMap();
            paramMap.put("service", "query_timestamp");
            // Leaves the request's default GBK parameter and response encodings in place.
            paramMap.put("charset", DEFAULT_RETURN_ENCODING);
            req.setParamMap(paramMap);
            string responseTxt = fire(req).getResponseTxt();
            Console.WriteLine(responseTxt);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.ToString());
        }
    }

}

public class StringUtil
{
    /// <summary>
    /// A null input gives "" rather than an exception; UTF-8 is always used, so "a b" gives "a+b".
    /// </summary>
    public static string urlEncode(string str)
    {
        if (str == null)
        {
            return "";
        }
        try
        {
            return java.net.URLEncoder.encode(str, "UTF-8");
        } catch (java.io.UnsupportedEncodingException)
        {
            return "";
        }
    }

    /// <summary>
    /// Joins values with "&amp;" in argument order and writes null elements as the literal "null",
    /// so ("a", null, "c") gives "a&amp;null&amp;c"; each value gets a leading "&amp;" and
    /// Substring(1) drops the first one, and a null or empty array gives "".
    /// </summary>
    public static string unionSignString(params string[] @params)
    {
        if (@params == null || @params.Length < 1)
        {
            return "";
        }

        StringBuilder sb = new StringBuilder();

        foreach (string param in @params)
        {
            sb.Append("&").Append(param ?? "null");
        }
        return sb.ToString().Substring(1);
    }
}
}
