// Server stand-in: the start (options, listeners, "ready" lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Options of the server stand-in. Ports come from the options (0 = a free one; each is printed in
    /// its "ready" line); everything binds the loopback address only.
    /// </summary>
    public class ServerOptions
    {
        public string DataDir = "server-data";
        public int HttpPort = 8700;         //the Android stand-in's default config URL points here
        public int BPort = 8701;
        public int ZPort = 8702;
        public int WPort = 8703;
        public int ApkVersion = 1;          //jjhall_hot.xml: newest APK version (not newer than the Android stand-in's)
        public bool ApkMustUpdate = false;  //jjhall_hot.xml: update="1"
        public int HallVersion = 1;         //hall resource version (jjhall_hot.xml phonever/padver)
        public int GameVersion = 1;         //game resource versions (alljjgamelist_hot.xml)
        public int StartMoney = 10000;      //money of a new account
        public int HeartBeatSeconds = 4;    //server heartbeat on Z
        public int DropZAfter = 0;          //closes a user's Z link this many seconds after its first login (0 = never): the link drops
        public int DropWAfter = 0;          //closes a user's room (W) link this many seconds after his first sit (0 = never): the link drops
        public int GmReply = -1;            //GM-feedback reply (PLAYER2GM_ADVICE_RESULT) pushed after login (-1 = none)
        public string ManifestPath;         //bundle manifest (default: bundles.txt beside the program)
        public string RoomsPath;            //room table (default: rooms.txt beside the program)
        // The AES key of data_hotnew.xml: the same shared key the client's ConfigInfo.ConfigKey holds.
        public string ConfigKey = "hB7q2WzK9mR4tX6p";
        public List<string> Seeds = new List<string>();    //name:password[:money[:bank]]

        public static ServerOptions Parse(string[] args)
        {
            ServerOptions o = new ServerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--data": o.DataDir = next; i++; break;
                    case "--http-port": o.HttpPort = int.Parse(next); i++; break;
                    case "--b-port": o.BPort = int.Parse(next); i++; break;
                    case "--z-port": o.ZPort = int.Parse(next); i++; break;
                    case "--w-port": o.WPort = int.Parse(next); i++; break;
                    case "--apk-version": o.ApkVersion = int.Parse(next); i++; break;
                    case "--apk-must-update": o.ApkMustUpdate = true; break;
                    case "--hall-version": o.HallVersion = int.Parse(next); i++; break;
                    case "--game-version": o.GameVersion = int.Parse(next); i++; break;
                    case "--start-money": o.StartMoney = int.Parse(next); i++; break;
                    case "--heartbeat": o.HeartBeatSeconds = int.Parse(next); i++; break;
                    case "--drop-z-after": o.DropZAfter = int.Parse(next); i++; break;
                    case "--drop-w-after": o.DropWAfter = int.Parse(next); i++; break;
                    case "--gm-reply": o.GmReply = int.Parse(next); i++; break;
                    case "--fish-scene-seconds": FishTable.SceneSeconds = int.Parse(next); i++; break;
                    case "--competition-first-seconds": FishTable.CompetitionFirstSeconds = int.Parse(next); i++; break;
                    case "--manifest": o.ManifestPath = next; i++; break;
                    case "--rooms": o.RoomsPath = next; i++; break;
                    case "--config-key": o.ConfigKey = next; i++; break;
                    case "--seed": o.Seeds.Add(next); i++; break;
                    default:
                        throw new ArgumentException("unknown option " + a);
                }
            }
            string baseDir = AppContext.BaseDirectory;
            if (string.IsNullOrEmpty(o.ManifestPath)) o.ManifestPath = Path.Combine(baseDir, "bundles.txt");
            if (string.IsNullOrEmpty(o.RoomsPath)) o.RoomsPath = Path.Combine(baseDir, "rooms.txt");
            return o;
        }
    }

    public static class Log
    {
        static readonly object LockObj = new object();

        public static void Write(string text)
        {
            lock (LockObj)
            {
                Console.WriteLine(text);
                Console.Out.Flush();
            }
        }
    }

    public class Program
    {
        public static int Main(string[] args)
        {
            ServerOptions options;
            try
            {
                options = ServerOptions.Parse(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: GameServer --data DIR --http-port N --b-port N --z-port N --w-port N [--apk-version N] [--apk-must-update] [--hall-version N] [--game-version N] [--start-money N] [--heartbeat S] [--drop-z-after S] [--drop-w-after S] [--gm-reply CODE] [--fish-scene-seconds S] [--competition-first-seconds S] [--manifest FILE] [--rooms FILE] [--config-key KEY] [--seed name:password[:money[:bank]]]");
                return 2;
            }

            Server server = new Server(options);
            server.Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>
    /// One process holding every part; tests may also create it in-process.
    /// </summary>
    public class Server
    {
        public ServerOptions Options;
        public AccountStore Accounts;
        public GameData Games;
        public Bundles BundleFiles;
        public HttpServer Http;
        public BServer B;
        public ZServer Z;
        public WServer W;

        public Server(ServerOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// The address everything binds and hands out (this machine's loopback).
        /// </summary>
        public static IPAddress Host
        {
            get { return IPAddress.Loopback; }
        }

        public void Start()
        {
            Directory.CreateDirectory(Options.DataDir);
            Accounts = new AccountStore(Path.Combine(Options.DataDir, "accounts.json"), Options.StartMoney);
            foreach (string seed in Options.Seeds)
            {
                Accounts.Seed(seed);
            }
            Games = new GameData(Options);
            BundleFiles = new Bundles(Options, Games);
            BundleFiles.Build();

            W = new WServer(this);
            Options.WPort = W.Start(Options.WPort);
            Z = new ZServer(this);
            Z.RoomPeopleCount = roomID => W.PeopleCount(roomID);
            Options.ZPort = Z.Start(Options.ZPort);
            B = new BServer(this);
            Options.BPort = B.Start(Options.BPort);
            Http = new HttpServer(this);
            Options.HttpPort = Http.Start(Options.HttpPort == 0 ? FreePort() : Options.HttpPort);

            Log.Write("ready http " + Host + ":" + Options.HttpPort);
            Log.Write("ready b " + Host + ":" + Options.BPort);
            Log.Write("ready z " + Host + ":" + Options.ZPort);
            Log.Write("ready w " + Host + ":" + Options.WPort);
            Log.Write("ready data " + Path.GetFullPath(Options.DataDir));
        }

        public void Stop()
        {
            Http.Stop();
            B.Stop();
            Z.Stop();
            W.Stop();
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(Host, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
