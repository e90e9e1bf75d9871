// Stands in for the storage the backend's pre-signed upload addresses point at: a listener on this machine
// (localhost, a free port) that keeps every file posted to it, by its address.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Suzy.SDK.Backend
{
    public static class UploadReceiver
    {
        static readonly Lazy<string> _address = new Lazy<string>(Start);

        // Upload address -> the body posted to it.
        public static ConcurrentDictionary<string, byte[]> Received { get; } = new ConcurrentDictionary<string, byte[]>();

        // The prefix of every upload address ("http://localhost:PORT/uploads/").
        public static string Address => _address.Value;

        static string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var prefix = $"http://localhost:{port}/uploads/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    using (var body = new MemoryStream())
                    {
                        await context.Request.InputStream.CopyToAsync(body);
                        var url = $"http://localhost:{port}{context.Request.Url.AbsolutePath}";
                        if (context.Request.HttpMethod == "POST" || context.Request.HttpMethod == "PUT")
                            Received[url] = body.ToArray();
                        context.Response.StatusCode = (int)HttpStatusCode.NoContent;
                    }
                    context.Response.Close();
                }
            });
            return prefix;
        }
    }
}
