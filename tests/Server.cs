using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iPartnerApp.Tests
{
    /// <summary>
    /// The real OrderServer, started once on a free loopback port over a data file that each test
    /// writes; Lines holds what it printed since then.
    /// </summary>
    public static class Server
    {
        private static readonly string DataFile = Path.GetTempFileName();
        public static readonly string Url;
        public static readonly List<string> Lines = new List<string>();
        public static readonly string History = JsonNode.Parse(File.ReadAllText("sample.json"))["History"].ToJsonString();

        static Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Serve(File.ReadAllText("sample.json"));
            var process = Process.Start(new ProcessStartInfo("dotnet", $"OrderServer.dll \"{DataFile}\" --urls {Url}") { RedirectStandardOutput = true });
            process.OutputDataReceived += (sender, e) =>
            {
                lock (Lines)
                    Lines.Add(e.Data);
            };
            process.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => process.Kill();
            using var client = new HttpClient();
            SpinWait.SpinUntil(() => client.GetAsync(Url + "/orders").ContinueWith(t => t.IsCompletedSuccessfully).Result, 30000);
        }

        /// <summary>
        /// Starts the app on the phone against the server holding these data.
        /// </summary>
        public static void Start(string json)
        {
            Serve(json);
            Phone.Start(Url);
        }

        public static void Serve(string json)
        {
            lock (Lines)
                Lines.Clear();
            File.WriteAllText(DataFile + ".new", json);
            File.Move(DataFile + ".new", DataFile, true);
        }

        public static string Data(string history, params (int Id, int Price, int Status)[] orders) =>
            "{\"Orders\":[" + string.Join(",", orders.Select(o =>
                $"{{\"OrderId\":{o.Id},\"ExpressPrice\":{o.Price},\"OrderStatus\":{o.Status},\"Address\":\"{o.Id} Road\"}}")) +
            "],\"History\":" + history + "}";

        // The statuses posted since the data were last written.
        public static string[] Posted()
        {
            lock (Lines)
                return Lines.Where(line => line != null && line.StartsWith("order")).ToArray();
        }

        // The alerts shown from now on, as "title: message".
        public static List<string> Alerts()
        {
            var alerts = new List<string>();
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (sender, alert) => alerts.Add(alert.Title + ": " + alert.Message));
            return alerts;
        }

        /// <summary>
        /// Waits until the condition, read on the phone's UI thread, holds.
        /// </summary>
        public static void Wait(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!Phone.Run(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }
    }
}
