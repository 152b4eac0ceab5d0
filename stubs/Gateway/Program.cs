// Stand-in for the payment gateway, which can't be had here: a plain server on 127.0.0.1 at the
// port given on its command line. It answers each form POST to /gateway/gateway.do with a small
// flat XML document in the charset that the request's "charset" parameter names (UTF-8 when none):
// for service=query_timestamp, success and the current time; else failure and an error naming it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
if (args.Length != 1 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("Usage: Gateway PORT");
    return 1;
}
using HttpListener listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/gateway/");
listener.Start();
Console.WriteLine($"Gateway stand-in listening on http://127.0.0.1:{port}/gateway/gateway.do");
while (true)
{
    HttpListenerContext context = listener.GetContext();
    HttpListenerRequest request = context.Request;
    using HttpListenerResponse response = context.Response;
    if (request.Url.AbsolutePath != "/gateway/gateway.do" || request.HttpMethod != "POST")
    {
        response.StatusCode = request.HttpMethod == "POST" ? 404 : 405;
        continue;
    }
    string form = new StreamReader(request.InputStream, Encoding.ASCII).ReadToEnd();
    string charset = HttpUtility.ParseQueryString(form)["charset"] ?? "UTF-8";
    Encoding encoding;
    try
    {
        encoding = Encoding.GetEncoding(charset);
    }
    catch (ArgumentException)
    {
        (charset, encoding) = ("UTF-8", Encoding.UTF8);
    }
    string service = HttpUtility.ParseQueryString(form, encoding)["service"];
    XElement reply = service == "query_timestamp"
        ? new XElement("gateway", new XElement("is_success", "T"), new XElement("service", service),
            new XElement("timestamp", DateTimeOffset.Now.ToUnixTimeMilliseconds()))
        : new XElement("gateway", new XElement("is_success", "F"),
            new XElement("error", service == null ? "missing service" : "unknown service: " + service));
    byte[] body = encoding.GetBytes($"<?xml version=\"1.0\" encoding=\"{charset}\"?>" + reply.ToString(SaveOptions.DisableFormatting));
    response.ContentType = "text/xml; charset=" + charset;
    response.OutputStream.Write(body);
    Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} {form} -> {(service == "query_timestamp" ? "T" : "F")}");
}
