/*
 * Runs HttpUtil and HttpTool against a TestServer on the loopback. Each test sets the server's
 * status, content type or body before a call, then checks what the server received and what the
 * caller got back. The same Chinese text is sent as GBK or UTF-8 bytes, so a wrong charset choice
 * shows up as a different string. The last test runs the HttpUtil start once against a server and
 * once against a port with no listener.
 */
using System.Text;
using cn.jallelio.netpay.util;
using cn.jallelio.netpay.util.spring;
using Xunit;

public class HttpTests
{
    /// <summary>
    /// Taken straight from the code-page provider, so the test does not depend on the provider
    /// having been registered.
    /// </summary>
    private static readonly Encoding Gbk = CodePagesEncodingProvider.Instance.GetEncoding("GBK");

    [Fact]
    public void GetDecodesByTheServersCharsetElseTheGivenOneElseGbk()
    {
        using var server = new TestServer { Body = Gbk.GetBytes("中文") };
        // The default content type "text/plain" names no charset, so this decoding rests on the
        // GBK fallback.
        Assert.Equal("中文", HttpUtil.get(server.Url));
        Assert.Equal("GET", server.Method);

        server.Body = Encoding.UTF8.GetBytes("中文");
        Assert.Equal("中文", HttpUtil.get(server.Url, "UTF-8"));

        server.ContentType = "text/plain; charset=UTF-8; x=y";
        // The server's charset wins over the "GBK" passed in. The "; x=y" after it checks that
        // reading the charset stops at the semicolon.
        Assert.Equal("中文", HttpUtil.get(server.Url, "GBK", 5000, 1000));
    }

    [Fact]
    public void FireGetPutsTheParametersBeforeTheQueryInTheUrl()
    {
        using var server = new TestServer();
        var req = new HttpUtil.HttpRequest();
        req.setUrl(server.Url + "a?x=1");
        req.setParamMap(Helpers.Map("p", "2"));
        HttpUtil.fire(req);
        // The parameters go ahead of the existing query: "a?x=1" with p=2 becomes "/a?p=2&x=1".
        Assert.Equal("/a?p=2&x=1", server.PathAndQuery);
    }

    [Fact]
    public void PostSendsTheFormInTheGivenCharsetAndTheCallersHeaders()
    {
        using var server = new TestServer { ContentType = "text/plain; charset=GBK", Body = Gbk.GetBytes("收到") };
        var req = new HttpUtil.HttpRequest();
        req.setMethod(HttpUtil.HttpMethod.POST);
        req.setUrl(server.Url);
        req.setParamMap(Helpers.Map("name", "中文"));
        req.setHeaderMap(Helpers.Map("X-Trace", "42"));
        HttpUtil.HttpResponse response = HttpUtil.fire(req);
        // In GBK, 中 is D6 D0 and 文 is CE C4, each byte percent-escaped in the form body.
        Assert.Equal(("POST", "name=%D6%D0%CE%C4", "42"), (server.Method, server.RequestBody, server.RequestHeaders["X-Trace"]));
        Assert.Equal("application/x-www-form-urlencoded", server.RequestHeaders["Content-Type"]);
        Assert.Equal("收到", response.getResponseTxt());
        Assert.Equal(new[] { "ok" }, response.getHeaderMap().get("X-Reply"));

        HttpUtil.post(server.Url, Helpers.Map("name", "中文"), "UTF-8");
        // In UTF-8 the same text is E4 B8 AD and E6 96 87, so the charset argument decides the
        // escaping.
        Assert.Equal("name=%E4%B8%AD%E6%96%87", server.RequestBody);

        server.Status = 500;
        // A null parameter map is accepted. A 500 status turns into a RuntimeException whose own
        // message carries the code.
        var e = Assert.Throws<java.lang.RuntimeException>(() => HttpUtil.post(server.Url, null, "GBK"));
        Assert.Equal("Http response code=500", e.Message);
    }

    [Fact]
    public void HttpToolPostsAndHandsFailuresOnAsRuntimeExceptions()
    {
        using var server = new TestServer { Body = Gbk.GetBytes("好") };
        var tool = new HttpTool();
        tool.setUrl(server.Url);
        Assert.Equal("好", tool.post(Helpers.Map("k", "v")));
        Assert.Equal("k=v", server.RequestBody);
        HttpUtil.HttpResponse response = tool.post(Helpers.Map("k", "v"), Helpers.Map("X-Trace", "7"));
        Assert.Equal(("好", "7"), (response.getResponseTxt(), server.RequestHeaders["X-Trace"]));

        server.Status = 404;
        var e = Assert.Throws<java.lang.RuntimeException>(() => tool.post(Helpers.Map("k", "v")));
        // HttpTool wraps the failure, so the status message sits on the inner exception.
        Assert.Equal("Http response code=404", e.InnerException.Message);
        tool.setUrl($"http://127.0.0.1:{Helpers.FreePort()}/");
        // Nothing listens on a fresh free port, so the refused connection reaches the caller as an
        // IOException wrapped in a RuntimeException.
        Assert.IsType<java.io.IOException>(Assert.Throws<java.lang.RuntimeException>(() => tool.post(Helpers.Map("k", "v"), null)).InnerException);
    }

    [Fact]
    public void StartPostsTheSampleToTheGivenGatewayOrPrintsTheError()
    {
        string reply = "<gateway><is_success>T</is_success></gateway>";
        using (var server = new TestServer { Body = Gbk.GetBytes(reply) })
        {
            Assert.Equal(reply, Helpers.Start("HttpUtil", server.Url + "gateway/gateway.do").Trim());
            Assert.Equal("/gateway/gateway.do", server.PathAndQuery);
            // Either order is accepted because the parameters come from a HashMap, whose order is
            // not fixed.
            Assert.Contains(server.RequestBody, new[] { "service=query_timestamp&charset=GBK", "charset=GBK&service=query_timestamp" });
        }
        // With nothing listening, the start prints the exception's class name and message instead
        // of a reply.
        Assert.StartsWith("java.io.IOException: Connection refused", Helpers.Start("HttpUtil", $"http://127.0.0.1:{Helpers.FreePort()}/gateway/gateway.do"));
    }
}
