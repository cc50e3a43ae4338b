// Stand-in for the image archive server (its host can't be reached here): serves a folder of image
// files on a loopback address. /HPImageArchive.aspx lists the folder's files, sorted by name, from idx,
// at most n of them, as the archive's JSON; any other path sends the bytes of that file of the folder.
// Usage: ImageArchive http://127.0.0.1:PORT/ FOLDER
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;

namespace ImageArchive
{
    class Program
    {
        static void Main(string[] args)
        {
            string folder = args[1];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Listening on " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                byte[] body;

                if (request.Url.AbsolutePath == "/HPImageArchive.aspx")
                {
                    var images = Directory.GetFiles(folder)
                        .Select(Path.GetFileName)
                        .OrderBy(name => name, StringComparer.Ordinal)
                        .Skip(int.Parse(request.QueryString["idx"] ?? "0"))
                        .Take(int.Parse(request.QueryString["n"] ?? "1"))
                        .Select(name => new { url = "/" + Uri.EscapeDataString(name), copyright = Path.GetFileNameWithoutExtension(name) });
                    body = JsonSerializer.SerializeToUtf8Bytes(new { images, tooltips = new { } });
                    response.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    string file = Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(request.Url.AbsolutePath)));
                    if (File.Exists(file))
                    {
                        body = File.ReadAllBytes(file);
                    }
                    else
                    {
                        body = new byte[0];
                        response.StatusCode = 404;
                    }
                }

                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }
    }
}
