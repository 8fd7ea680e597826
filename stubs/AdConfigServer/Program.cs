// Stand-in for the game's ad configuration server, which can't be had. It answers the three
// pages AdBannerManager fetches (ad type, interstitial time gap, interstitial start level) with
// the values it is started with, as plain text; any other path gets 404. Point the game at it
// with WWW_HOST=http://127.0.0.1:PORT.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 4)
        {
            Console.Error.WriteLine("usage: AdConfigServer PORT ADTYPE GAP LEVEL");
            return 2;
        }

        Dictionary<string, string> pages = new Dictionary<string, string>();
        pages["/AdsConfig/FairyQuestCN-huawei.php"] = args[1];
        pages["/AdsConfig/timeControl/InterstitialTimeConfig.php"] = args[2];
        pages["/AdsConfig/timeControl/InterstitialLevelConfig.php"] = args[3];

        string prefix = "http://127.0.0.1:" + args[0] + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("AdConfigServer listening on " + prefix);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            Console.WriteLine(request.HttpMethod + " " + request.RawUrl + " HTTP/" + request.ProtocolVersion);

            string body;
            if (request.HttpMethod == "GET" && pages.TryGetValue(request.Url.AbsolutePath, out body))
            {
                response.StatusCode = 200;
            }
            else
            {
                response.StatusCode = 404;
                body = "Not Found";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
