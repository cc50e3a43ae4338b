/*
 * Fetches web content for the downloader: one method reads a whole response as text, and another
 * saves a remote file under a given or generated name. Both catch exceptions and report failure
 * through their return value: null for text, the exception message for a download. The extension
 * helper supplies the suffix for generated names.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace 下载必应每日图片
{
    class HttpHelper
    {
        /// <summary>
        /// 下载html文档
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="encod">编码(utf-8\gb2312)</param>
        public static string GetDocumentText(string url, string encod = "gbk")
        {
            string htmlCode;

            // Any failure while requesting or reading leaves htmlCode null, which callers test
            // for.
            try
            {
                HttpWebRequest requ = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse resp = (HttpWebResponse)requ.GetResponse();

                //获取网页字符流
                Stream stream = resp.GetResponseStream();
                StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(encod));

                htmlCode = sr.ReadToEnd();

                sr.Close();
                stream.Close();
                resp.Close();
            }
            catch (System.Exception)
            {
                htmlCode = null;
            }
            return htmlCode;
        }

        public static string DownLoadImg(string imgUrl, string imgSavePath, string imgName = null)
        {
            // A generated name is a second-resolution timestamp, a random number from 1000 to 9998
            // and the URL's extension, so a .jpg URL gives yyyyMMddHHmmss, four digits, then .jpg.
            if (imgName == null) imgName = DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999) + GetImgType(imgUrl);
            // Plain concatenation, so imgSavePath must already end with a directory separator.
            imgSavePath = imgSavePath + imgName;
            try
            {
                WebClient wc = new WebClient();
                wc.DownloadFile(imgUrl, imgSavePath);//将网络资源文件下载并保存到本地文
            }
            catch (Exception ex)
            {
                // On failure the message replaces the path, so one string carries either outcome.
                imgSavePath = ex.Message;
            }
            return imgSavePath;
        }

        public static string GetImgType(string imgUrl)
        {
            string result = string.Empty;
            if (imgUrl != null && imgUrl.Length > 0)
            {
                int dotIndex = imgUrl.LastIndexOf(".");
                string extension = imgUrl.Substring(dotIndex);
                // The match is case-sensitive: only .gif, .jpg and .jpeg pass through, and any
                // other suffix after the last dot, such as .JPG or .webp, becomes .png.
                switch (extension)
                {
                    case ".gif":
                        result = ".gif";
                        break;
                    case ".jpg":
                        result = ".jpg";
                        break;
                    case ".jpeg":
                        result = ".jpeg";
                        break;
                    default:
                        result = ".png";
                        break;
                }
            }
            return result;
        }

    }
}
