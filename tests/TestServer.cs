/*
 * Serves a test's fixed bodies over HTTP on a loopback port found at start-up. The constructor
 * finds a free port, starts an HttpListener on it and runs the serve loop on the thread pool.
 * Dispose closes the listener, which ends the loop. DeleteCache clears a piece's cache folder
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace DORRENO.CALTANOR.AlroTia.Tests
{
    /// <summary>
    /// Serves fixed bodies by path on 127.0.0.1; any other path gets 404.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public Dictionary<string, string> Bodies { get; } = new Dictionary<string, string>();

        public string BaseUrl { get; }

        public TestServer()
        {
            // Port 0 lets the system choose a free port. The probe is stopped so that the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes GetContextAsync throw, which ends the loop without an
                // error.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // The key is the path without its leading "/", so Bodies["tool.dll"] answers
                // "/tool.dll". A miss writes an empty body with status 404.
                var found = Bodies.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out var body);
                context.Response.StatusCode = found ? 200 : 404;
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();

        /// <summary>
        /// Removes the cache folder of a piece id.
        /// </summary>
        public static void DeleteCache(int id)
        {
            var folder = Path.Combine(Utility.DllCache, id.ToString());
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
