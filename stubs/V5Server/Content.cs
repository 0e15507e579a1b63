// Stand-in for the game's servers, written for this project: the static content. Files under the
// services root (tutorial script, tips, word lists) come from the config folder's services/; MAR
// asset bundles (any URL with /assetBundles/ in its path) get a Unity bundle-manifest YAML that
// BundleSupervisor.ParseWWWForManifestHash reads (Hashes > AssetFileHash > Hash, 32 hex, stable per
// bundle) and a few placeholder bytes for the bundle itself (the engine stand-in reads no content
// from bundles).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace V5Server
{
    public static class Content
    {
        /// <summary>GET of a file under services/, by its path relative to the services root.</summary>
        public static Response ServiceFile(Request r, Config config, string relative)
        {
            if (r.Method != "GET")
            {
                return Response.NotFound("the content server answers GET only");
            }
            string path = config.ServicesFile(relative);
            if (path == null)
            {
                return Response.NotFound("no file services/" + relative + " in " + config.Folder);
            }
            return Response.Bytes(ContentType(path), File.ReadAllBytes(path));
        }

        /// <summary>GET of <c>.../&lt;bundle&gt;.&lt;variant&gt;.manifest</c> or <c>.../&lt;bundle&gt;.&lt;variant&gt;</c>.</summary>
        public static Response Bundle(Request r)
        {
            string name = Uri.UnescapeDataString(r.Path.Substring(r.Path.LastIndexOf('/') + 1));
            if (r.Method != "GET" || name.Length == 0)
            {
                return Response.NotFound("a bundle is a GET of <root><bundle>.<variant>[.manifest]");
            }
            if (name.EndsWith(".manifest", StringComparison.Ordinal))
            {
                string bundle = name.Substring(0, name.Length - ".manifest".Length);
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(bundle));
                uint crc = BitConverter.ToUInt32(hash, 0);
                string yaml =
                    "ManifestFileVersion: 0\n" +
                    "CRC: " + crc + "\n" +
                    "Hashes:\n" +
                    "  AssetFileHash:\n" +
                    "    serializedVersion: 2\n" +
                    "    Hash: " + Convert.ToHexString(hash).ToLowerInvariant() + "\n" +
                    "  TypeTreeHash:\n" +
                    "    serializedVersion: 2\n" +
                    "    Hash: 00000000000000000000000000000000\n" +
                    "HashAppended: 0\n" +
                    "Assets: []\n" +
                    "Dependencies: []\n";
                return Response.Bytes("text/yaml; charset=utf-8", Encoding.UTF8.GetBytes(yaml));
            }
            return Response.Bytes("application/octet-stream", Encoding.ASCII.GetBytes("UnityFS\0stand-in bundle " + name + "\n"));
        }

        private static string ContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".json": return "application/json";
                case ".txt": return "text/plain; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                default: return "application/octet-stream";
            }
        }
    }
}
