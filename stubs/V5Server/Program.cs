// Stand-in for the game's servers, written for this project: the console start. Settings, as
// environment variables: V5SERVER_PORT (default 8580), V5SERVER_DATA (the folder of its state file,
// default .v5server in the working directory), V5SERVER_CONFIG (the folder with manifest.json and
// services/, default the data/ copy beside the program). Point the game at it with
// http_proxy=http://127.0.0.1:<port>. It runs until Ctrl+C or SIGTERM.
using System;
using System.IO;
using System.Threading;

namespace V5Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string portText = Environment.GetEnvironmentVariable("V5SERVER_PORT");
            int port = 8580;
            if (!string.IsNullOrEmpty(portText) && (!int.TryParse(portText, out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("V5SERVER_PORT is not a port: " + portText);
                return 2;
            }
            string data = Setting("V5SERVER_DATA", Path.Combine(Directory.GetCurrentDirectory(), ".v5server"));
            string config = Setting("V5SERVER_CONFIG", Path.Combine(AppContext.BaseDirectory, "data"));

            ManualResetEventSlim stop = new ManualResetEventSlim();
            using (Server server = Server.Start(port, data, config))
            {
                Console.WriteLine("V5Server (stand-in) on 127.0.0.1:" + server.Port + ", config " + server.ConfigFolder + ", state " + server.StateFile);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
