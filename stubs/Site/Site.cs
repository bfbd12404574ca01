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
    static TcpListener listener;
    static IWebProxy oldWebProxy, oldDefaultProxy;
    static readonly string[] ProxyVars = { "http_proxy", "https_proxy", "HTTP_PROXY", "HTTPS_PROXY" };

    /// <summary>Listens on a free port of 127.0.0.1 and points the process's proxy settings here.</summary>
    public static void Start()
    {
        if (listener != null) return;
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        foreach (string v in ProxyVars) Environment.SetEnvironmentVariable(v, address);
        oldWebProxy = WebRequest.DefaultWebProxy;
        oldDefaultProxy = System.Net.Http.HttpClient.DefaultProxy;
        WebRequest.DefaultWebProxy = System.Net.Http.HttpClient.DefaultProxy = new WebProxy(address);
        TcpListener l = listener;
        Task.Run(async () =>
        {
            try { while (true) { TcpClient c = await l.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(c)); } }
            catch (Exception) { }
        });
    }

    /// <summary>Stops the site and restores the proxy settings; requests then fail as offline.</summary>
    public static void Stop()
    {
        if (listener == null) return;
        listener.Stop();
        listener = null;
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
            }
            catch (IOException) { }
        }
    }
}
