/*
 * Keeps a target URL, a character encoding and read and connect timeouts, and sends POST requests
 * through the static HttpUtil helpers using those settings. The URL has no default, so setUrl is
 * called before either post. The one-argument post returns the response body as a string. The
 * two-argument post also sends headers and returns HttpUtil's response object. Both turn any Java
 * exception into an unchecked RuntimeException.
 */
namespace cn.jallelio.netpay.util.spring {
    using System.Runtime.CompilerServices;

    using IKVM.Attributes;

    using IKVM.Runtime;

    using java.lang;

    using java.util;

    public class HttpTool : java.lang.Object {
        private int readTimeout;

        private int connectTimeout;

        private string encoding;

        /// <summary>
        /// Starts null, since the constructor sets every other field but this one.
        /// </summary>
        private string url;

        [LineNumberTable(new byte[] {159, 159, 232, 70, 171, 171, 235, 52})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpTool() : base() {
            // Timeouts are in milliseconds: 60000 gives a 60 s read limit, and the connect limit is
            // HttpUtil's 1 s.
            this.readTimeout = 60000;
            this.connectTimeout = HttpUtil.DEFAULT_CONNECT_TIMEOUT;
            // GBK is the default until setEncoding is called. The header-aware post uses this one
            // value both to encode parameters and to decode the response.
            this.encoding = "GBK";
        }

        [Signature("(Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;)Ljava/lang/String;")]
        [LineNumberTable(new byte[] {159, 182, 127, 26, 97})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string post([Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")] Map paramMap) {
            try {
                // Arguments are positional: URL, parameters, encoding, then read timeout before
                // connect timeout.
                return HttpUtil.post(this.url, paramMap, this.encoding, this.readTimeout, this.connectTimeout);
            } catch (global::System.Exception thrown) {
                // MapException yields the Java view of the thrown exception, or null when it is
                // not a java.lang.Exception. In that case the original error is rethrown
                // unchanged.
                Exception e = ByteCodeHelper.MapException<Exception>(thrown, ByteCodeHelper.MapFlags.None);
                if (e == null)
                    throw;
                // Wrapping means callers only see an unchecked exception, with the cause kept
                // inside.
                throw new RuntimeException(e);
            }
        }

        [Signature("(Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;)Lcn/jallelio/netpay/util/HttpUtil$HttpResponse;")]
        [LineNumberTable(new byte[] {7, 102, 107, 108, 103, 103, 108, 108, 108, 108, 127, 2, 97})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HttpUtil.HttpResponse post([Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")] Map paramMap, [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")] Map headerMap) {
            try {
                HttpUtil.HttpRequest req = new HttpUtil.HttpRequest();
                req.setMethod(HttpUtil.HttpMethod.POST);
                req.setUrl(this.url);
                req.setParamMap(paramMap);
                req.setHeaderMap(headerMap);
                // The same encoding is set again as the response encoding below, so requests and
                // replies share one charset.
                req.setParamEncoding(this.encoding);
                req.setReadTimeoutMS(this.readTimeout);
                req.setConnectTimeoutMS(this.connectTimeout);
                req.setResponseEncoding(this.encoding);
                return HttpUtil.fire(req);
            } catch (global::System.Exception thrown) {
                // Same mapping as in the one-argument post: non-Java errors pass through and Java
                // exceptions get wrapped.
                Exception e = ByteCodeHelper.MapException<Exception>(thrown, ByteCodeHelper.MapFlags.None);
                if (e == null)
                    throw;
                throw new RuntimeException(e);
            }
        }

        public virtual void setUrl(string url) {
            this.url = url;
        }

        /// <summary>
        /// Stored as given with no range check, in milliseconds like the constructor's default.
        /// </summary>
        public virtual void setReadTimeout(int readTimeout) {
            this.readTimeout = readTimeout;
        }

        public virtual void setConnectTimeout(int connectTimeout) {
            this.connectTimeout = connectTimeout;
        }

        public virtual void setEncoding(string encoding) {
            this.encoding = encoding;
        }

        public virtual string getUrl() {
            return this.url;
        }

        public virtual int getReadTimeout() {
            return this.readTimeout;
        }

        public virtual int getConnectTimeout() {
            return this.connectTimeout;
        }

        public virtual string getEncoding() {
            return this.encoding;
        }
    }
}
