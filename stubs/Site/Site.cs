// Stand-in for the game's web site (version page and time server): a tiny local HTTP/1.1 server reached through the proxy settings.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class Site
{
    /// <summary>The version the page names ("Version : " + this); null names Application.version.</summary>
    public static string LatestVersion;
    /// <summary>The server time sent in every Date header (UTC; a Local time is converted).</summary>
    public static Func<DateTime> Now = () => DateTime.UtcNow;
    /// <summary>Number of requests answered, for tests.</summary>
    public static int Requests;
    public static string BaseAddress { get; private set; }

    static TcpListener listener;
    static IWebProxy oldWebProxy, oldDefaultProxy;
    static readonly string[] ProxyVars = { "http_proxy", "https_proxy", "HTTP_PROXY", "HTTPS_PROXY" };

    /// <summary>Listens on 127.0.0.1 (port 0 = any free port), points the process's proxy settings here and returns the base address.</summary>
    public static string Start(int port = 0)
    {
        if (listener != null) return BaseAddress;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        BaseAddress = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        foreach (string v in ProxyVars) Environment.SetEnvironmentVariable(v, BaseAddress);
        oldWebProxy = WebRequest.DefaultWebProxy;
        oldDefaultProxy = System.Net.Http.HttpClient.DefaultProxy;
        WebRequest.DefaultWebProxy = System.Net.Http.HttpClient.DefaultProxy = new WebProxy(BaseAddress);
        TcpListener l = listener;
        Task.Run(async () =>
        {
            try { while (true) { TcpClient c = await l.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(c)); } }
            catch (Exception) { }
        });
        return BaseAddress;
    }

    /// <summary>Stops the site and restores the proxy settings; requests then fail as offline.</summary>
    public static void Stop()
    {
        if (listener == null) return;
        listener.Stop();
        listener = null;
        BaseAddress = null;
        foreach (string v in ProxyVars) Environment.SetEnvironmentVariable(v, null);
        WebRequest.DefaultWebProxy = oldWebProxy;
        System.Net.Http.HttpClient.DefaultProxy = oldDefaultProxy;
    }

    /// <summary>Every page of the site names the latest version (the time server's page only needs its Date header).</summary>
    static string Page() => "Version : " + (LatestVersion ?? UnityEngine.Application.version);

    static void Serve(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
        {
            try
            {
                var r = new StreamReader(s, Encoding.ASCII);
                string[] line = (r.ReadLine() ?? "").Split(' ');
                if (line.Length < 3) return;
                while (!string.IsNullOrEmpty(r.ReadLine())) { }
                // A tunnel (CONNECT) is not offered: https goes to this site as plain HTTP through the proxy setting.
                string body = line[0] == "CONNECT" ? null : Page();
                DateTime now = Now();
                if (now.Kind == DateTimeKind.Local) now = now.ToUniversalTime();
                byte[] b = Encoding.UTF8.GetBytes(body ?? "Not Found");
                string head = "HTTP/1.1 " + (body != null ? "200 OK" : "404 Not Found") + "\r\nDate: " + now.ToString("r")
                    + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n";
                byte[] h = Encoding.ASCII.GetBytes(head);
                s.Write(h, 0, h.Length);
                if (line[0] != "HEAD") s.Write(b, 0, b.Length);
                System.Threading.Interlocked.Increment(ref Requests);
            }
            catch (IOException) { }
        }
    }
}
