// Stand-in for the vendor's WebUtil library: the browser sign-in flow of OAuth2. It listens on a
// loopback endpoint, opens the sign-in page in the browser, takes the one redirect request that
// brings the authorization code back, answers it, and reports the result.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WebUtil.Interfaces;

namespace WebUtil.Interfaces
{
    public interface IAuthorization
    {
        void SignInAsync(Uri signInUri);
        void CancelSignIn();
    }

    /// <summary>How a sign-in ended.</summary>
    public interface IAuthorizationCallback
    {
        void SignInCompleted(string authorizationCode);
        void SignInFailed(Exception ex);
        void SignInCanceled();
        void SignInTimedOut();
    }

    /// <summary>Makes the listener the redirect comes back to.</summary>
    public interface ISocketFactory
    {
        TcpListener CreateListener(IPEndPoint localEndPoint);
    }

    /// <summary>Shows the sign-in page to the person.</summary>
    public interface IBrowser
    {
        void Open(Uri uri);
    }
}

namespace WebUtil
{
    public static class Helpers
    {
        /// <summary>A port on the address that is free now.</summary>
        public static int FindRandomPort(IPAddress address)
        {
            var listener = new TcpListener(address, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class Authorization : IAuthorization
    {
        public enum ResponseType
        {
            Normal,
            Error,
            Unauthorized,
        }

        private readonly IAuthorizationCallback _callback;
        private readonly IPEndPoint _localEndPoint;
        private readonly ISocketFactory _socketFactory;
        private readonly IBrowser _browser;
        private TcpListener _listener;
        private CancellationTokenSource _cancel;

        public Authorization(IAuthorizationCallback callback, IPEndPoint localEndPoint, ISocketFactory socketFactory, IBrowser browser)
        {
            _callback = callback;
            _localEndPoint = localEndPoint;
            _socketFactory = socketFactory ?? new ListenerFactory();
            _browser = browser ?? new SystemBrowser();
        }

        /// <summary>The whole HTTP response (status line, headers, body) sent to the browser.</summary>
        public Func<ResponseType, string> GetResponseHtml { get; set; }

        /// <summary>How long the person has to sign in.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);

        public void SignInAsync(Uri signInUri)
        {
            _cancel = new CancellationTokenSource();
            _listener = _socketFactory.CreateListener(_localEndPoint);
            _listener.Start();
            var listener = _listener;
            var cancel = _cancel;
            var request = listener.AcceptTcpClientAsync();
            _browser.Open(signInUri);
            Task.WhenAny(request, Task.Delay(Timeout, cancel.Token)).ContinueWith(first =>
            {
                if (cancel.IsCancellationRequested)
                    _callback.SignInCanceled();
                else if (first.Result != request)
                    _callback.SignInTimedOut();
                else if (request.IsFaulted)
                    _callback.SignInFailed(request.Exception.InnerException);
                else
                    Answer(request.Result);
                listener.Stop();
            });
        }

        public void CancelSignIn()
        {
            if (_cancel == null || _cancel.IsCancellationRequested)
                return;
            _cancel.Cancel();
            _listener.Stop();
        }

        /// <summary>
        /// The redirect carries the code, or an error; "access_denied" is the person's refusal.
        /// </summary>
        private void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var requestLine = new StreamReader(stream, Encoding.ASCII).ReadLine() ?? string.Empty;
                    var target = requestLine.Split(' ').Length > 1 ? requestLine.Split(' ')[1] : string.Empty;
                    var query = System.Web.HttpUtility.ParseQueryString(target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : string.Empty);
                    var code = query["code"];
                    var error = query["error"];
                    var type = code != null ? ResponseType.Normal : error == "access_denied" ? ResponseType.Unauthorized : ResponseType.Error;
                    var response = Encoding.UTF8.GetBytes(GetResponseHtml?.Invoke(type) ?? "HTTP/1.1 200 OK\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                    if (type == ResponseType.Normal)
                        _callback.SignInCompleted(code);
                    else
                        _callback.SignInFailed(new UnauthorizedAccessException(error ?? "The sign-in redirect carried no authorization code."));
                }
                catch (IOException ex)
                {
                    _callback.SignInFailed(ex);
                }
            }
        }

        private class ListenerFactory : ISocketFactory
        {
            public TcpListener CreateListener(IPEndPoint localEndPoint) => new TcpListener(localEndPoint);
        }

        private class SystemBrowser : IBrowser
        {
            public void Open(Uri uri) => Process.Start(uri.ToString());
        }
    }
}
