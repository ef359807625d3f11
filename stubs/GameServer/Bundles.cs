// Server stand-in: the resource packages (update_version xml + zips of bundle files) built from bundles.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// Reads the manifest (bundle path = bundle text) and builds, per folder (Hall or a game ID), one
    /// full zip laid out as UpdateInstall unpacks it under CommonManager.AssetBundlePath():
    /// "&lt;folder&gt;/&lt;Common|Phone|Pad&gt;/&lt;path&gt;.u3d".
    /// </summary>
    public class Bundles
    {
        public const string HallFolder = "Hall";

        readonly ServerOptions options;
        readonly GameData games;
        //folder -> (entry name -> bundle text)
        readonly Dictionary<string, SortedDictionary<string, string>> folders = new Dictionary<string, SortedDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, byte[]> zips = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public Bundles(ServerOptions options, GameData games)
        {
            this.options = options;
            this.games = games;
        }

        public void Build()
        {
            folders[HallFolder] = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (GameDef g in games.Games)
            {
                folders[g.GameID.ToString()] = new SortedDictionary<string, string>(StringComparer.Ordinal);
            }
            if (File.Exists(options.ManifestPath))
            {
                foreach (string raw in File.ReadAllLines(options.ManifestPath))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                    if (eq <= 0)
                    {
                        Log.Write("bundles.txt: bad line " + line);
                        continue;
                    }
                    string path = line.Substring(0, eq).Trim().TrimStart('/');
                    string text = line.Substring(eq + 3).Trim();
                    int slash = path.IndexOf('/');
                    if (slash <= 0)
                    {
                        Log.Write("bundles.txt: bad path " + path);
                        continue;
                    }
                    string folder = path.Substring(0, slash);
                    SortedDictionary<string, string> entries;
                    if (!folders.TryGetValue(folder, out entries))
                    {
                        entries = new SortedDictionary<string, string>(StringComparer.Ordinal);
                        folders[folder] = entries;
                    }
                    if (path.Contains("{Device}"))
                    {
                        entries[path.Replace("{Device}", "Phone")] = text;
                        entries[path.Replace("{Device}", "Pad")] = text;
                    }
                    else
                    {
                        entries[path] = text;
                    }
                }
            }
            else
            {
                Log.Write("no bundle manifest " + options.ManifestPath);
            }

            int count = 0;
            foreach (KeyValuePair<string, SortedDictionary<string, string>> folder in folders)
            {
                zips[ZipName(folder.Key)] = MakeZip(folder.Value);
                count += folder.Value.Count;
            }
            Log.Write("bundles: " + count + " files in " + folders.Count + " packages");
        }

        static byte[] MakeZip(SortedDictionary<string, string> entries)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, string> e in entries)
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(e.Key, CompressionLevel.Optimal);
                        using (Stream s = entry.Open())
                        {
                            byte[] b = Encoding.UTF8.GetBytes(e.Value);
                            s.Write(b, 0, b.Length);
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        public int VersionOf(string folder)
        {
            return string.Equals(folder, HallFolder, StringComparison.OrdinalIgnoreCase) ? options.HallVersion : options.GameVersion;
        }

        string ZipName(string folder)
        {
            return folder + "_" + VersionOf(folder) + ".zip";
        }

        public bool HasFolder(string folder)
        {
            return folders.ContainsKey(folder);
        }

        /// <summary>
        /// update_version_{pad|phone}.xml: only a full package (ver="other"); its url is relative to the folder.
        /// </summary>
        public string UpdateVersionXml(string folder)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<update>\n");
            sb.Append("  <item ver=\"other\" url=\"" + ZipName(folder) + "\"/>\n");
            sb.Append("</update>\n");
            return sb.ToString();
        }

        public byte[] GetZip(string fileName)
        {
            byte[] b;
            return zips.TryGetValue(fileName, out b) ? b : null;
        }
    }
}
