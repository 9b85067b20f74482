// Stand-in for the game's remote config server: a small HTTP server on this machine only. Reached as
// the HTTP proxy (http_proxy), it answers a request for any ".json" path with the sample config
// document beside this file (config.json), or another one it is given, and every other GET, such
// as a connectivity check, with an empty 200.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Serves the sample config document over HTTP/1.1 on the loopback address, one connection a
/// request.
/// </summary>
public class ConfigServer
{
    /// <summary>
    /// The sample document; the build copies it beside the program.
    /// </summary>
    public static readonly string DocumentPath = Path.Combine(AppContext.BaseDirectory, "stubs", "ConfigServer", "config.json");

    private readonly TcpListener listener;
    private readonly string documentPath;

    /// <param name="port">The port to listen on, or 0 for any free one.</param>
    public ConfigServer(int port) : this(port, DocumentPath)
    {
    }

    /// <param name="documentPath">The document to serve in place of the sample one.</param>
    public ConfigServer(int port, string documentPath)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        this.documentPath = documentPath;
    }

    /// <summary>
    /// The port the server listens on, once started.
    /// </summary>
    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    /// <summary>
    /// Starts listening and answering in the background.
    /// </summary>
    public void Start()
    {
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>
    /// Stops listening; requests already taken are still answered.
    /// </summary>
    public void Stop()
    {
        listener.Stop();
    }

    private async Task Serve()
    {
        // Stop closes the listener, which ends this loop with an exception that the task keeps.
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Answer(client));
        }
    }

    /// <summary>
    /// Reads the request line and headers, then replies and closes the connection. The request
    /// target may be an absolute URI, as a proxy gets it, or a path; a query is ignored.
    /// </summary>
    private void Answer(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = reader.ReadLine().Split(' ');
            // The headers end at an empty line; none of them changes the answer.
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }

            string target = requestLine[1].Split('?')[0];
            bool isConfig = target.EndsWith(".json", StringComparison.Ordinal);
            byte[] body = isConfig ? File.ReadAllBytes(documentPath) : new byte[0];
            string head = "HTTP/1.1 200 OK\r\n"
                + (isConfig ? "Content-Type: application/json; charset=utf-8\r\n" : "")
                + "Content-Length: " + body.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
