// Stand-in for the GA4 Measurement Protocol collect server, on this machine's HttpListener.
// POST /mp/collect answers 204 to a JSON body with a client_id and a non-empty array of named
// events, and /debug/mp/collect answers 200 with an empty validationMessages list; both want a
// measurement_id and an api_secret. Anything else gets 400. Each accepted body is printed on
// standard output.
// Usage: mono GaCollect.exe [prefix], the prefix defaulting to http://127.0.0.1:8765/
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GaCollect
{
    public class CollectServer
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Every accepted body, in the order it came.
        /// </summary>
        public BlockingCollection<string> Accepted { get; } = new BlockingCollection<string>();

        public CollectServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string path = request.Url.AbsolutePath;
            bool debug = path == "/debug/mp/collect";
            bool accepted = request.HttpMethod == "POST" && (debug || path == "/mp/collect")
                && !string.IsNullOrEmpty(request.QueryString["measurement_id"])
                && !string.IsNullOrEmpty(request.QueryString["api_secret"])
                && IsReport(body);

            HttpListenerResponse response = context.Response;
            response.StatusCode = !accepted ? 400 : debug ? 200 : 204;
            if (accepted)
            {
                Console.WriteLine(body);
                Accepted.Add(body);
                if (debug)
                {
                    byte[] answer = Encoding.UTF8.GetBytes("{\"validationMessages\":[]}");
                    response.ContentType = "application/json";
                    response.OutputStream.Write(answer, 0, answer.Length);
                }
            }
            response.Close();
        }

        private static bool IsReport(string body)
        {
            try
            {
                JObject report = JObject.Parse(body);
                return !string.IsNullOrEmpty((string)report["client_id"])
                    && report["events"] is JArray events && events.Count > 0
                    && events.All(e => e is JObject && !string.IsNullOrEmpty((string)e["name"]));
            }
            catch (Exception)
            {
                return false;
            }
        }

        static void Main(string[] args)
        {
            var server = new CollectServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/");
            server.Start();
            Console.Error.WriteLine("GaCollect listening; stop it with Ctrl+C");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
