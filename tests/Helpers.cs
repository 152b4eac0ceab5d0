/*
 * Shared test tools. Map builds a java.util.HashMap from alternating keys and values. Start runs
 * Program.Main with both console streams captured into one string. FreePort finds a loopback port
 * that nothing listens on. TestServer answers on a background task with the status, content type
 * and body a test sets. It records the last request's method, path, headers and body for the test
 * to read once its call has returned.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using cn.jallelio.netpay.util;

internal static class Helpers
{
    internal static java.util.Map Map(params string[] keysAndValues)
    {
        var map = new java.util.HashMap();
        // An odd number of arguments throws IndexOutOfRangeException at the last key.
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            map.put(keysAndValues[i], keysAndValues[i + 1]);
        }
        return map;
    }

    // Runs the start as a user would, and gives what it printed to the console's output and error.
    internal static string Start(params string[] args)
    {
        var output = new StringWriter();
        TextWriter originalOut = Console.Out, originalError = Console.Error;
        Console.SetOut(output);
        // Error goes to the same writer, so the usage line Program writes to Console.Error shows
        // up in the result.
        Console.SetError(output);
        try
        {
            Program.Main(args);
        }
        finally
        {
            Console.SetOut(originalOut);
            Console.SetError(originalError);
        }
        return output.ToString();
    }

    internal static int FreePort()
    {
        // Port 0 lets the system pick a free port. Stopping the listener releases it, so
        // connecting there is refused unless something else binds it meanwhile.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

// A listener on 127.0.0.1 that keeps the last request it got and answers every one alike.
internal sealed class TestServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly string Url;
    public int Status = 200;
    public string ContentType = "text/plain";
    public byte[] Body = [];
    public string Method, PathAndQuery, RequestBody;
    public NameValueCollection RequestHeaders;

    public TestServer()
    {
        Url = $"http://127.0.0.1:{Helpers.FreePort()}/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }
            // The request is recorded before the response is closed, so by the time the client's
            // call returns these fields hold that request.
            Method = context.Request.HttpMethod;
            PathAndQuery = context.Request.Url.PathAndQuery;
            RequestHeaders = context.Request.Headers;
            RequestBody = new StreamReader(context.Request.InputStream).ReadToEnd();
            context.Response.StatusCode = Status;
            context.Response.ContentType = ContentType;
            // Lets tests see a server header come back through the response's header map.
            context.Response.AddHeader("X-Reply", "ok");
            context.Response.OutputStream.Write(Body);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
