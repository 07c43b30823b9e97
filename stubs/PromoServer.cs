// Replacement of the cross-promotion server: serves the promo list and its thumbnails, the files
// in promo/, to requests for http://promo.example/... that are sent to it as the HTTP proxy. It
// listens on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class PromoServer : IDisposable
{
    readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);

    public PromoServer()
    {
        mListener.Start();
        Task.Run(Serve);
    }

    public IWebProxy Proxy => new WebProxy("http://127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port);

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await mListener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(client));
        }
    }

    /// <summary>
    /// Answers "GET http://promo.example/name" with the file promo/name, anything else with 404.
    /// </summary>
    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string path = null;
            if (request.Length == 3 && request[0] == "GET" && Uri.TryCreate(request[1], UriKind.Absolute, out Uri uri) && uri.Host == "promo.example")
            {
                path = Path.Combine(AppContext.BaseDirectory, "promo", Path.GetFileName(uri.AbsolutePath));
            }
            bool found = path != null && File.Exists(path);
            byte[] body = found ? File.ReadAllBytes(path) : new byte[0];
            string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }

    public void Dispose() => mListener.Stop();
}
