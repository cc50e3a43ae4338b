/*
 * A console tool that takes a typed command and, on "oh", fetches Bing's image archive JSON,
 * deserializes it, and saves every listed image into a folder named after today's date.
 * PanDuanZhiLing handles commands and re-prompts by calling itself recursively, keeping the last
 * input in the shared static zl. GetImage also re-enters it when the fetch fails. The BING_HOST
 * environment variable can override the host, and the same host is prefixed to each image's
 * relative URL.
 */
using Nancy.Json;
using System;
using System.IO;

namespace 下载必应每日图片
{
    class Program
    {
        static string host = Environment.GetEnvironmentVariable("BING_HOST") ?? "https://cn.bing.com";
        /// <summary>
        /// Requests eight entries starting from today's index (idx=0) in the zh-CN market, as JSON.
        /// </summary>
        static string url = host + "/HPImageArchive.aspx?format=js&idx=0&n=8&mkt=zh-CN";
        static string zl = "";

        static void Main(string[] args)
        {
            Console.WriteLine("程序名称：下载必应每日图片");
            Console.WriteLine("图片尺寸：1920x1080");
            Console.WriteLine("程序发布平台：吾爱破解 52pojie.cn");
            Console.WriteLine("忘记指令可输入：help");
            Console.Write("请输入指令：");
            string _zl = Console.ReadLine();
            PanDuanZhiLing(_zl);
        }

        static void PanDuanZhiLing(string zhiLing)
        {
            switch (zhiLing)
            {
                case "help":
                    Console.WriteLine();
                    Console.WriteLine("输入 oh 默认下载当天的8张图片");
                    Console.WriteLine("输入 tc 退出程序");
                    Console.WriteLine();
                    Console.Write("请输入指令：");
                    zl = Console.ReadLine();
                    PanDuanZhiLing(zl);
                    break;
                case "tc":
                // Console.ReadLine returns null when input ends, and that is treated like tc.
                case null:
                    return;
                case "oh":
                    Console.WriteLine("下载中...");
                    string savePath = GetImage();
                    // Null means the fetch failed and GetImage already prompted for and handled
                    // the next command, so the success message is skipped.
                    if (savePath == null) break;
                    Console.WriteLine("下载完毕，保存路径：" + savePath);
                    Console.WriteLine("按回车键退出");
                    Console.Read();
                    break;
                default:
                    Console.WriteLine();
                    Console.Write("无法解析，请重新输入：");
                    zl = Console.ReadLine();
                    PanDuanZhiLing(zl);
                    break;
            }
        }


        /// <summary>
        /// 下载必应图片
        /// </summary>
        static string GetImage(string idx = "8", string n = "0", string mkt = "zh-CN")
        {
            string doc = HttpHelper.GetDocumentText(url, "utf-8");
            // The retry prompt runs here, nested inside the current call, before null is returned.
            if (doc == null)
            {
                Console.Write("下载失败，请重新输入：");
                zl = Console.ReadLine();
                PanDuanZhiLing(zl);
                return null;
            }


            JavaScriptSerializer Serializer = new JavaScriptSerializer();

            // Relative to the working directory, one folder per day, ending in the platform's separator.
            string savePath = DateTime.Today.ToString("yyyy-MM-dd") + Path.DirectorySeparatorChar;

            // Property names in BingImageJson must match the JSON keys, such as images, for the
            // array to be filled.
            BingImageJson bing = Serializer.Deserialize<BingImageJson>(doc);

            if (!Directory.Exists(savePath)) //如果不存在就创建路径
            {
                Directory.CreateDirectory(savePath);
            }


            for (int i = 0; i < bing.images.Length; i++)
            {
                // Archive entries carry host-relative paths, hence the prefix.
                string imgUrl = host + bing.images[i].url;

                // Characters disallowed in Windows file names are stripped; duplicate captions
                // overwrite each other.
                string imgName = bing.images[i].copyright.Replace("/", "")
                                    .Replace("\\", "")
                                    .Replace("|", "")
                                    .Replace("?", "")
                                    .Replace("*", "")
                                    .Replace("<", "")
                                    .Replace(">", "")
                                    .Replace(":", "")
                                    .Replace("\"", "") + ".jpg";

                // Passing imgName replaces the timestamp name that DownLoadImg would otherwise
                // generate.
                HttpHelper.DownLoadImg(imgUrl, savePath, imgName);
            }
            return savePath;
        }
    }
}
