// Stand-in for the game's servers, written for this project: the listener on 127.0.0.1 and the
// routing. Requests are routed by host as the client names its servers: the manifest server (the
// two hosts of the client's manifest URL constants), the V5 API (manifest V5.staging_url and
// V5.production_url), the services root (manifest services.stagging_root and
// services.production_root), the analytics collector (manifest analytics.analyticsurl); receipt
// validation (path /purchase/validate) and MAR asset bundles (a path with /assetBundles/) on any
// host. Anything else is 404. One line per request goes to the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace V5Server
{
    public sealed class Server : IDisposable
    {
        private readonly TcpListener m_listener;
        private readonly TextWriter m_log;
        private readonly object m_gate = new object();
        private readonly HashSet<TcpClient> m_clients = new HashSet<TcpClient>();
        private readonly Config m_config;
        private readonly State m_state;
        private readonly V5Api m_v5;
        private bool m_stopped;

        private Server(int port, string dataFolder, string configFolder, TextWriter log)
        {
            m_log = TextWriter.Synchronized(log ?? Console.Out);
            m_config = new Config(configFolder);
            m_state = State.Load(dataFolder);
            m_v5 = new V5Api(m_state, m_config);
            if (m_state.EnsureRunning(m_config.LeagueTypes(), DateTimeOffset.UtcNow.ToUnixTimeSeconds()))
            {
                m_state.Save();
            }
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        }

        /// <summary>The port it listens on (the one asked for, or the one given for port 0).</summary>
        public int Port { get; private set; }

        public string ConfigFolder
        {
            get { return m_config.Folder; }
        }

        public string StateFile
        {
            get { return m_state.FilePath; }
        }

        /// <summary>Starts listening on 127.0.0.1:<paramref name="port"/> (0 for any free port).</summary>
        public static Server Start(int port, string dataFolder, string configFolder, TextWriter log = null)
        {
            Server server = new Server(port, dataFolder, configFolder, log);
            if (server.m_config.ManifestError != null)
            {
                server.m_log.WriteLine("warning: " + server.m_config.ManifestError);
            }
            Task.Run(server.AcceptLoop);
            return server;
        }

        public void Stop()
        {
            lock (m_gate)
            {
                if (m_stopped)
                {
                    return;
                }
                m_stopped = true;
                m_listener.Stop();
                foreach (TcpClient client in m_clients)
                {
                    client.Close();
                }
                m_clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception) when (m_stopped)
                {
                    return;
                }
                lock (m_gate)
                {
                    if (m_stopped)
                    {
                        client.Close();
                        return;
                    }
                    m_clients.Add(client);
                }
                // A connection waits in a blocking read between requests, so it gets a thread of its
                // own rather than holding one of the pool's (which the client's own requests need).
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (Stream stream = new BufferedStream(client.GetStream()))
                {
                    while (true)
                    {
                        Request request;
                        try
                        {
                            request = Request.Read(stream);
                        }
                        catch (Exception e) when (e is InvalidDataException || e is UriFormatException)
                        {
                            m_log.WriteLine("bad request: " + e.Message);
                            Response.Text(400, e.Message).Write(stream, false);
                            break;
                        }
                        if (request == null)
                        {
                            break;
                        }
                        Response response;
                        lock (m_gate)
                        {
                            response = Answer(request);
                        }
                        response.Write(stream, request.KeepAlive);
                        if (!request.KeepAlive)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!m_stopped)
                {
                    m_log.WriteLine("connection dropped: " + e.Message);
                }
            }
            finally
            {
                lock (m_gate)
                {
                    m_clients.Remove(client);
                }
                client.Close();
            }
        }

        private Response Answer(Request r)
        {
            Response response;
            try
            {
                response = Route(r);
            }
            catch (Exception e)
            {
                response = Response.Text(500, e.GetType().Name + ": " + e.Message);
            }
            m_log.WriteLine(r.Method + " " + r.Url + " " + response.Status);
            return response;
        }

        private Response Route(Request r)
        {
            if (r.Method == "CONNECT")
            {
                return Response.Text(501, "https (CONNECT) is not served; point the client at http URLs");
            }
            if (r.Path == "/purchase/validate")
            {
                return Collectors.Receipt(r, m_log);
            }
            if (r.Path.Contains("/assetBundles/"))
            {
                return Content.Bundle(r);
            }
            if (Array.IndexOf(Config.ManifestHosts, r.Host) >= 0)
            {
                return ManifestServer.Handle(r, m_config);
            }
            string rest;
            if (Under(r, m_config.V5Roots, out rest))
            {
                return m_v5.Handle(r, rest);
            }
            if (Under(r, m_config.ServiceRoots, out rest))
            {
                return Content.ServiceFile(r, m_config, rest);
            }
            if (Under(r, m_config.AnalyticsUrls, out rest, true))
            {
                return Collectors.Analytics(r, m_log);
            }
            return Response.NotFound("no server here for " + r.Url);
        }

        /// <summary>
        /// Whether the request is on the host of one of the URLs and under its path; <paramref name="rest"/>
        /// is the unescaped path after it. With <paramref name="hostOnly"/> any path on the host counts.
        /// </summary>
        private static bool Under(Request r, List<Uri> roots, out string rest, bool hostOnly = false)
        {
            foreach (Uri root in roots)
            {
                if (string.Equals(root.Host, r.Host, StringComparison.OrdinalIgnoreCase)
                    && (hostOnly || r.Path.StartsWith(root.AbsolutePath, StringComparison.Ordinal)))
                {
                    rest = Uri.UnescapeDataString(hostOnly ? r.Path : r.Path.Substring(root.AbsolutePath.Length));
                    return true;
                }
            }
            rest = null;
            return false;
        }
    }
}
