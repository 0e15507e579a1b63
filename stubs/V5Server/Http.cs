// Stand-in for the game's servers, written for this project: the HTTP/1.1 it speaks. A request
// comes in proxy form (absolute URL in the request line, as HttpClient sends it through the
// http_proxy setting) or in origin form with a Host header; the body is read by Content-Length and
// every answer carries a Content-Length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace V5Server
{
    /// <summary>One request as read from the connection.</summary>
    public sealed class Request
    {
        public string Method = "";
        /// <summary>Lower case, without a port.</summary>
        public string Host = "";
        /// <summary>Starts with '/'; still escaped.</summary>
        public string Path = "/";
        /// <summary>Without the '?'.</summary>
        public string Query = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public bool KeepAlive = true;

        public string Url
        {
            get { return "http://" + Host + Path + (Query.Length > 0 ? "?" + Query : ""); }
        }

        public string BodyText
        {
            get { return Encoding.UTF8.GetString(Body); }
        }

        public string Header(string name)
        {
            string value;
            return Headers.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>The first value of a query parameter, unescaped, or null.</summary>
        public string QueryValue(string name)
        {
            foreach (string pair in Query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                if (key == name)
                {
                    // Plus signs become spaces only in the value, not in the key, whereas form URL
                    // decoding turns them into spaces in both.
                    return eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return null;
        }

        /// <summary>Reads the next request; null when the other side has closed the connection.</summary>
        public static Request Read(Stream stream)
        {
            string line = ReadLine(stream);
            while (line == "")
            {
                line = ReadLine(stream); // blank lines before a request are allowed
            }
            if (line == null)
            {
                return null;
            }
            string[] parts = line.Split(' ');
            if (parts.Length != 3)
            {
                throw new InvalidDataException("bad request line: " + line);
            }
            Request r = new Request();
            r.Method = parts[0].ToUpperInvariant();
            string target = parts[1];
            for (string h = ReadLine(stream); !string.IsNullOrEmpty(h); h = ReadLine(stream))
            {
                int colon = h.IndexOf(':');
                if (colon > 0)
                {
                    // A repeated header field replaces the earlier value here, while HTTP/1.1
                    // treats repeated list fields as one comma-joined list: of two Connection
                    // lines, only the second counts.
                    r.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                }
            }

            string connection = r.Header("Connection") + "," + r.Header("Proxy-Connection");
            r.KeepAlive = parts[2] == "HTTP/1.1"
                ? connection.IndexOf("close", StringComparison.OrdinalIgnoreCase) < 0
                : connection.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0;

            if (r.Method == "CONNECT")
            {
                r.Host = target.Split(':')[0].ToLowerInvariant();
                r.KeepAlive = false;
                return r;
            }
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri = new Uri(target);
                r.Host = uri.Host.ToLowerInvariant();
                r.Path = uri.AbsolutePath;
                r.Query = uri.Query.TrimStart('?');
            }
            else
            {
                r.Host = r.Header("Host").Split(':')[0].ToLowerInvariant();
                int q = target.IndexOf('?');
                r.Path = q < 0 ? target : target.Substring(0, q);
                r.Query = q < 0 ? "" : target.Substring(q + 1);
            }

            // Any Transfer-Encoding header is refused, chunked included, though every HTTP/1.1
            // recipient must decode chunked bodies; Server answers the exception with 400 and
            // closes.
            if (r.Header("Transfer-Encoding").Length > 0)
            {
                throw new InvalidDataException("chunked bodies are not read here; send a Content-Length");
            }
            int length;
            if (int.TryParse(r.Header("Content-Length"), out length) && length > 0)
            {
                r.Body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = stream.Read(r.Body, read, length - read);
                    if (n <= 0)
                    {
                        throw new EndOfStreamException("the body ended early");
                    }
                    read += n;
                }
            }
            return r;
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return sb.Length == 0 ? null : sb.ToString();
                }
                if (b == '\n')
                {
                    return sb.ToString().TrimEnd('\r');
                }
                if (sb.Length > 65536)
                {
                    throw new InvalidDataException("header line too long");
                }
                sb.Append((char)b);
            }
        }
    }

    /// <summary>One answer: status, content type, extra headers and body.</summary>
    public sealed class Response
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public static Response Json(int status, string json)
        {
            return new Response { Status = status, Body = Encoding.UTF8.GetBytes(json) };
        }

        public static Response Text(int status, string text)
        {
            return new Response { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text + "\n") };
        }

        public static Response Bytes(string contentType, byte[] body)
        {
            return new Response { ContentType = contentType, Body = body };
        }

        public static Response NotFound(string why)
        {
            return Text(404, "not found: " + why);
        }

        public void Write(Stream stream, bool keepAlive)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(Status).Append(' ').Append(Reason(Status)).Append("\r\n");
            head.Append("Content-Type: ").Append(ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(Body.Length).Append("\r\n");
            foreach (KeyValuePair<string, string> h in Headers)
            {
                head.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            }
            head.Append("Connection: ").Append(keepAlive ? "keep-alive" : "close").Append("\r\n\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(Body, 0, Body.Length);
            stream.Flush();
        }

        private static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 500: return "Internal Server Error";
                case 501: return "Not Implemented";
                case 503: return "Service Unavailable";
                // Codes outside this switch get the phrase "Status" instead of their standard
                // reason phrase.
                default: return "Status";
            }
        }
    }
}
