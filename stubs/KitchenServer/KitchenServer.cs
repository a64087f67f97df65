// Stand-in for the kitchen service, which cannot be had here: a loopback HTTP server that knows
// the terminals named on its command line and answers the calls the plug-in's clients make.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace KitchenServer
{
    public sealed class KitchenServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly IDictionary<string, bool> _updateMenuEnabled;

        /// <summary>
        /// Terminal id of each ping received, in order.
        /// </summary>
        public ConcurrentQueue<string> Pings { get; } = new ConcurrentQueue<string>();

        /// <param name="prefix">Loopback address to listen on, e.g. http://127.0.0.1:5080/</param>
        /// <param name="updateMenuEnabled">Known terminal ids with their menu update flag.</param>
        public KitchenServer(string prefix, IDictionary<string, bool> updateMenuEnabled)
        {
            _updateMenuEnabled = updateMenuEnabled;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(Listen);
        }

        /// <summary>
        /// Usage: KitchenServer.exe http://127.0.0.1:5080/ terminalId[=true] ...
        /// (=true: the terminal's menu update is enabled).
        /// </summary>
        public static void Main(string[] args)
        {
            var terminals = args.Skip(1)
                .Select(arg => arg.Split('='))
                .ToDictionary(parts => parts[0], parts => parts.Length > 1 && bool.Parse(parts[1]), StringComparer.OrdinalIgnoreCase);

            using (new KitchenServer(args[0], terminals))
            {
                Console.WriteLine("Kitchen stand-in listening on {0} for {1} terminal(s)", args[0], terminals.Count);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var token = context.Request.Headers["Authorization"];
            var call = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/');
            var status = HttpStatusCode.OK;
            var body = "{}";

            if (token == null || !_updateMenuEnabled.TryGetValue(token, out var updateMenuEnabled))
                status = HttpStatusCode.Unauthorized;
            else if (call == "GET api/v1/plugins/settings")
                body = "{\"UpdateMenuEnabled\":" + (updateMenuEnabled ? "true" : "false") + "}";
            else if (call == "PATCH api/v1/plugins/ping")
            {
                Pings.Enqueue(token);
                Console.WriteLine("Ping from {0} at {1:O}", token, DateTime.Now);
            }
            else if (call != "GET api/v1/plugins/restaurant/status")
                status = HttpStatusCode.NotFound;

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
