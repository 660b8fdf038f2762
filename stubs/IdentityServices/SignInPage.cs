// Stand-in for the sign-in service's web page, compiled into Identity.Product.Services with the
// service's stand-in. It runs in this process on a loopback port of this machine and asks nothing:
// the person signed in to this computer is signed in, and the browser is sent back with a one-time
// authorization code.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RestSharp.Contrib;

namespace Identity.Product.Services.Impl.ServerAccess
{
    public static class SignInPage
    {
        /// <summary>The codes the page issued and not yet exchanged, each with its redirect URI.</summary>
        internal static readonly ConcurrentDictionary<string, Uri> Codes = new ConcurrentDictionary<string, Uri>();
        private static TcpListener _listener;

        /// <summary>Starts the page, once; its address, the product's sign-in link.</summary>
        public static Uri Start()
        {
            lock (Codes)
            {
                if (_listener == null)
                {
                    _listener = new TcpListener(IPAddress.Loopback, 0);
                    _listener.Start();
                    Task.Run(Serve);
                }
                return new UriBuilder(Uri.UriSchemeHttp, IPAddress.Loopback.ToString(), ((IPEndPoint)_listener.LocalEndpoint).Port).Uri;
            }
        }

        private static async Task Serve()
        {
            while (true)
            {
                using (var client = await _listener.AcceptTcpClientAsync())
                {
                    try
                    {
                        var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        var target = (reader.ReadLine() ?? string.Empty).Split(' ').Skip(1).FirstOrDefault() ?? string.Empty;
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        var response = Encoding.ASCII.GetBytes(Answer(target));
                        client.GetStream().Write(response, 0, response.Length);
                    }
                    catch (IOException)
                    {
                        // The browser went away; the page serves the next request.
                    }
                }
            }
        }

        /// <summary>
        /// A request with redirect_uri, encoded twice as the services send it, is redirected there
        /// with a new code; any other is refused.
        /// </summary>
        private static string Answer(string target)
        {
            var query = HttpUtility.ParseQueryString(target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : string.Empty);
            if (!Uri.TryCreate(Uri.UnescapeDataString(query["redirect_uri"] ?? string.Empty), UriKind.Absolute, out var redirect))
                return "HTTP/1.1 400 Bad Request\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
            var code = Guid.NewGuid().ToString("N");
            Codes[code] = redirect;
            return $"HTTP/1.1 302 Found\r\nLocation: {new UriBuilder(redirect) { Query = "code=" + code }.Uri}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
        }
    }
}
