// Server stand-in: HTTP (configuration files of the loader, resource packages, web pages) on the loopback address.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Every URL the loader and the hall read. WEB_SITE_URL, WEB_SERVICE_URL,
    /// WEB_DOWNLOAD_URL and CONFIG_URL are all this server; the URLs it writes into its files are built
    /// from the address the request came to. The web service (/&lt;Name&gt;.britetro, its values in the query or a
    /// POSTed form) is in WebService.
    /// </summary>
    public class HttpServer
    {
        readonly Server server;
        readonly WebService service;
        HttpListener listener;

        const string AW = @"(?:_-?\d+_-?\d+)?";    //"_<AreaID>_<WBFlag>" or nothing (the fallback URL)

        public HttpServer(Server server)
        {
            this.server = server;
            service = new WebService(server);
        }

        public int Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + Server.Host + ":" + port + "/");
            listener.Start();
            Thread t = new Thread(Loop);
            t.IsBackground = true;
            t.Name = "HTTP";
            t.Start();
            return port;
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (Exception)
            {
            }
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            int status = 200;
            byte[] body;
            string contentType = "text/xml; charset=utf-8";
            try
            {
                body = Route(ctx.Request, path, ref contentType);
                if (body == null)
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("not found");
                    contentType = "text/plain";
                }
            }
            catch (Exception ex)
            {
                Log.Write("HTTP " + path + " error: " + ex);
                status = 500;
                body = Encoding.UTF8.GetBytes("error");
                contentType = "text/plain";
            }
            Log.Write("HTTP " + status + " " + ctx.Request.RawUrl);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
            }
        }

        static bool Is(string path, string pattern)
        {
            return Regex.IsMatch(path, "^" + pattern + "$", RegexOptions.IgnoreCase);
        }

        byte[] Route(HttpListenerRequest request, string path, ref string contentType)
        {
            string site = "http://" + request.Url.Authority;
            Match m;

            if (path.EndsWith(".britetro", StringComparison.OrdinalIgnoreCase))
            {
                contentType = "application/json; charset=utf-8";
                string name = path.Substring(path.LastIndexOf('/') + 1);
                name = name.Substring(0, name.Length - ".britetro".Length);
                NameValueCollection query = new NameValueCollection(request.QueryString);
                if (request.HasEntityBody)
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) query.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                return Encoding.UTF8.GetBytes(service.Handle(name, query));
            }
            if (Is(path, "/Phone/JieJi" + AW + "/data_hotnew\\.xml"))
            {
                contentType = "text/plain; charset=utf-8";
                return Encoding.UTF8.GetBytes(Encrypt(ConfigXml(site), server.Options.ConfigKey));
            }
            if (Is(path, "/Phone(?:/JieJi" + AW + ")?/jjgamelist_hot\\.xml"))
            {
                return Utf8(GameListXml());
            }
            if (Is(path, "/Phone/alljjgamelist_hot\\.xml"))
            {
                return Utf8(AllGameListXml());
            }
            if (Is(path, "/Phone/jjothergamelist\\.xml"))
            {
                return Utf8(OtherGameListXml());
            }
            if (Is(path, "/Phone/JieJi" + AW + "/notice\\.xml"))
            {
                return Utf8(NoticeXml(site));
            }
            if (Is(path, "/Phone/Prop/prop\\.xml"))
            {
                return Utf8(PropXml());     //the shop's props: ZServer.Props (ZServices.cs)
            }
            if (Is(path, "/Phone/jjhall_hot\\.xml"))
            {
                return Utf8(HallVersionXml(site));
            }
            m = Regex.Match(path, @"^/Phone/JieJi/Version/(\d+)\.txt$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                contentType = "text/plain; charset=utf-8";
                return Utf8("发现新版本(" + m.Groups[1].Value + ")，请下载安装最新的版本！");
            }
            m = Regex.Match(path, @"^/Phone/jjhall(" + AW + @")\.apk$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                //the package itself is the Android stand-in's business: a short file naming the version
                contentType = "application/vnd.android.package-archive";
                return Utf8("apk " + server.Options.ApkVersion + m.Groups[1].Value + "\n");
            }
            m = Regex.Match(path, @"^/Phone/AssetBundle/[^/]+/([^/]+)/update_version_(pad|phone)\.xml$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                return server.BundleFiles.HasFolder(m.Groups[1].Value) ? Utf8(server.BundleFiles.UpdateVersionXml(m.Groups[1].Value)) : null;
            }
            m = Regex.Match(path, @"^/Phone/AssetBundle/[^/]+/([^/]+)/([^/]+\.zip)$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                contentType = "application/zip";
                return server.BundleFiles.GetZip(m.Groups[2].Value);
            }
            if (Is(path, @"/Phone/AssetBundle/Notice/[^/]+\.png"))
            {
                contentType = "image/png";
                return NoticeImage();
            }
            m = Regex.Match(path, @"^/web/([A-Za-z0-9_]+)\.html$");
            if (m.Success || Is(path, "/client/weblogin\\.ashx"))
            {
                contentType = "text/html; charset=utf-8";
                return Utf8("<html><body>" + SecurityElement.Escape(m.Success ? m.Groups[1].Value : "weblogin") + "</body></html>");
            }
            return null;
        }

        static byte[] Utf8(string s)
        {
            return Encoding.UTF8.GetBytes(s);
        }

        /// <summary>
        /// The way the client's CommonManager.Decrypt reads it: Base64 of AES (Rijndael) ECB PKCS7,
        /// key = UTF-8 bytes of the key.
        /// </summary>
        public static string Encrypt(string plain, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                byte[] data = aes.EncryptEcb(Encoding.UTF8.GetBytes(plain), PaddingMode.PKCS7);
                return Convert.ToBase64String(data);
            }
        }

        string ConfigXml(string site)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<data>\n");
            sb.Append("  <web url=\"" + site + "\"/>\n");
            sb.Append("  <service url=\"" + site + "\"/>\n");
            sb.Append("  <download url=\"" + site + "\"/>\n");
            sb.Append("  <getpass url=\"" + site + "/web/getpass.html\"/>\n");
            sb.Append("  <pay url=\"" + site + "/web/pay.html\"/>\n");
            sb.Append("  <duihuan url=\"" + site + "/web/duihuan.html\"/>\n");
            sb.Append("  <regist hunfu=\"0\" title=\"游戏大厅\" ShareUrl=\"" + site + "/web/share.html\" logo=\"\"/>\n");
            sb.Append("  <config logotype=\"0\" windowtype=\"0\" websitetype=\"1\" showagency=\"1\" mustagency=\"0\" showpass=\"1\" rememberpass=\"1\" familytype=\"2\" qqContext=\"官方QQ群：123456789|123456789\" noticetype=\"1\" opentransfer=\"1\" banktype=\"1\" showpad=\"0\" registsex=\"0\" shownormalregist=\"1\" showjiandao=\"1\" showallleitai=\"0\" moneyrate=\"1\"/>\n");
            sb.Append("  <PayConfig IsWeiXinpay=\"1\" IsFW=\"0\" IsJTPay=\"0\" IsAlipay=\"1\" IsCardpay=\"1\"/>\n");
            sb.Append("  <login showQQ=\"1\" showWeChat=\"1\" showYK=\"1\"/>\n");
            sb.Append("  <bserver>\n    <item ipAdress=\"" + Server.Host + "\" port=\"" + server.Options.BPort + "\"/>\n  </bserver>\n");
            sb.Append("  <HasUserRegist value=\"1\"/>\n");
            sb.Append("</data>\n");
            return sb.ToString();
        }

        string GameListXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<gamelist>\n");
            foreach (GameDef g in server.Games.Games)
            {
                sb.Append("  <item><gameid>" + g.GameID + "</gameid></item>\n");
            }
            sb.Append("</gamelist>\n");
            return sb.ToString();
        }

        string AllGameListXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<gamelist>\n");
            foreach (GameDef g in server.Games.Games)
            {
                int ver = server.BundleFiles.VersionOf(g.GameID.ToString());
                sb.Append("  <item><gameid>" + g.GameID + "</gameid><gamename>" + SecurityElement.Escape(g.Name) + "</gamename><padver>" + ver + "</padver><phonever>" + ver + "</phonever></item>\n");
            }
            sb.Append("</gamelist>\n");
            return sb.ToString();
        }

        /// <summary>
        /// No other-APK games. The root keeps one child that is not an item: the loader walks the root's
        /// children, which a childless root does not have.
        /// </summary>
        static string OtherGameListXml()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<gamelist>\n  <count>0</count>\n</gamelist>\n";
        }

        string NoticeXml(string site)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<notice>\n  <image>\n");
            foreach (WebService.Notice n in WebService.Notices)
            {
                sb.Append("    <item id=\"" + n.ID + "\" name=\"" + SecurityElement.Escape(n.Title) + "\" weburl=\"" + site + "/web/notice" + n.ID + ".html\" imgurl=\"Notice/notice_" + n.ID + ".png\" phoneimgurl=\"Notice/notice_" + n.ID + ".png\" ver=\"1\"/>\n");
            }
            sb.Append("  </image>\n</notice>\n");
            return sb.ToString();
        }

        static string PropXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<prop>\n");
            foreach (ZServer.Prop p in ZServer.Props)
            {
                sb.Append("  <item><propid>" + p.PropID + "</propid><version>1</version><price>" + p.Price + "</price><vipprice>" + p.VipPrice + "</vipprice><propname>" + SecurityElement.Escape(p.Name) + "</propname><moneyType>" + p.MoneyType + "</moneyType><intro>" + SecurityElement.Escape(p.Intro) + "</intro><proptype>0</proptype><presentGold>" + p.PresentGold + "</presentGold></item>\n");
            }
            sb.Append("</prop>\n");
            return sb.ToString();
        }

        string HallVersionXml(string site)
        {
            ServerOptions o = server.Options;
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<hall>\n");
            sb.Append("  <verItem>\n    <item num=\"" + o.ApkVersion + "\" update=\"" + (o.ApkMustUpdate ? 1 : 0) + "\"/>\n  </verItem>\n");
            sb.Append("  <androidUrl>" + site + "/Phone/jjhall$.apk</androidUrl>\n");
            sb.Append("  <iphoneUrl>" + site + "/Phone/jjhall.ipa</iphoneUrl>\n");
            sb.Append("  <padver>" + o.HallVersion + "</padver>\n");
            sb.Append("  <phonever>" + o.HallVersion + "</phonever>\n");
            sb.Append("</hall>\n");
            return sb.ToString();
        }

        //a 1x1 PNG
        static byte[] NoticeImage()
        {
            return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        }
    }
}
