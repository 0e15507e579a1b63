// Stand-in for Unity's WWW, WWWForm, Hash128, Caching and AssetBundle, written for this project's
// build. WWW does real HTTP with HttpClient (which honours the standard http_proxy setting) and
// reads file:// URLs from disk; it is a yield instruction that waits until the answer is in.
// Asset bundles hold only their bytes here: no engine content can be read from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient();

        private readonly Task m_task;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private Dictionary<string, string> m_headers = new Dictionary<string, string>();
        private Texture2D m_texture;
        private AssetBundle m_assetBundle;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Run(url, postData, headers);
        }

        private async Task Run(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_bytes = File.ReadAllBytes(new Uri(address).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, address);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                    {
                        received[h.Key] = string.Join(", ", h.Value);
                    }
                    m_headers = received;
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = (e.InnerException ?? e).Message;
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get
            {
                if (!m_task.IsCompleted)
                {
                    // The answer comes on another thread; give it a moment instead of spinning frames.
                    m_task.Wait(5);
                }
                return !m_task.IsCompleted;
            }
        }

        /// <summary>
        /// This is only 0 before the answer is in and 1 after, with nothing in between, unlike
        /// Unity, which reports the download's progress as it goes.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1.0f : 0.0f; }
        }

        public string error
        {
            get { return isDone ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? m_bytes : new byte[0]; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return isDone ? m_headers : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                {
                    m_texture = new Texture2D(2, 2);
                    m_texture.LoadImage(bytes);
                }
                return m_texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_assetBundle == null && isDone && m_error == null)
                {
                    m_assetBundle = new AssetBundle(url, m_bytes);
                }
                return m_assetBundle;
            }
        }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, where Dispose stops the request and frees
        /// what it holds.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        /// <summary>
        /// This overload and the next ignore the hash and crc and download every time, unlike
        /// Unity, which hands back a cached bundle whose version matches.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            return new WWW(url);
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// This stub keeps the contents as a base64 text field and ignores fileName and mimeType,
        /// unlike Unity, which sends them as a binary file part of a multipart form.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            AddField(fieldName, Convert.ToBase64String(contents));
        }
    }

    public struct Hash128
    {
        private readonly string m_value;

        private Hash128(string value)
        {
            m_value = value;
        }

        public static Hash128 Parse(string hashString)
        {
            return new Hash128((hashString ?? "").Trim().ToLowerInvariant().PadLeft(32, '0'));
        }

        public override string ToString()
        {
            return m_value ?? new string('0', 32);
        }

        public static bool operator ==(Hash128 a, Hash128 b)
        {
            return a.ToString() == b.ToString();
        }

        public static bool operator !=(Hash128 a, Hash128 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 && (Hash128)obj == this;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>Nothing is kept between runs here, so no bundle version is ever cached.</summary>
    public static class Caching
    {
        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return false;
        }
    }

    public sealed class AssetBundle : Object
    {
        private readonly byte[] m_bytes;

        internal AssetBundle(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes;
        }

        /// <summary>
        /// This always gives null in this stub, unlike Unity, which loads the named asset from the
        /// bundle; LoadAssetWithSubAssets below likewise always gives an empty array.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            return new T[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_destroyed = true;
        }
    }
}
