/*
 * Runs the built console program as a separate dotnet process, types commands on its standard
 * input, and checks its printed text, exit code and saved files. All three tests go through Run.
 * The download test first starts the ImageArchive server on a free loopback port and points the
 * program at it through the BING_HOST environment variable. The failure test passes a free port
 * where nothing listens, so the archive request cannot succeed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace 下载必应每日图片.Tests
{
    public class ProgramTests
    {
        // Starts the built program as a user would, types the input, and returns its output and exit code.
        static (string output, int exitCode) Run(string input, string workDir = null, string bingHost = null)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "下载必应每日图片.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = workDir,
            };
            if (bingHost != null) start.Environment["BING_HOST"] = bingHost;
            using var process = Process.Start(start);
            process.StandardInput.Write(input);
            // Closing standard input ends the typed text, so a read past the last command gets end
            // of input instead of waiting.
            process.StandardInput.Close();
            // Reading all output before waiting keeps the child from blocking on a full output
            // pipe.
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000), "the program did not end");
            return (output, process.ExitCode);
        }

        [Fact]
        public void HelpAndUnknownCommandAskAgainAndTcQuits()
        {
            var (output, exitCode) = Run("help\nxx\ntc\n");

            Assert.Contains("忘记指令可输入：help", output);
            Assert.Contains("输入 oh 默认下载当天的8张图片", output);
            // Splitting on the prompt gives one more piece than there are prompts, so three pieces
            // means the prompt appeared twice.
            Assert.Equal(2, output.Split("请输入指令：").Length - 1);
            Assert.Contains("无法解析，请重新输入：", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void OhSavesEachImageInTodaysFolderUnderItsCaption()
        {
            string images = Directory.CreateTempSubdirectory().FullName;
            string workDir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(images, "a: sky?.jpg"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(images, "b*river.jpg"), new byte[] { 4, 5 });
            string host = "http://127.0.0.1:" + FreePort();
            var archive = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "ImageArchive.dll"), host + "/", images })
            {
                RedirectStandardOutput = true,
            };
            using var server = Process.Start(archive);
            try
            {
                // Waits for the server's "Listening on" line so its listener has started before
                // the program sends a request.
                server.StandardOutput.ReadLine();
                var (output, exitCode) = Run("oh\n\n", workDir, host);

                Assert.Contains("下载完毕，保存路径：", output);
                string today = Path.Combine(workDir, DateTime.Today.ToString("yyyy-MM-dd"));
                // The server returns the caption "a: sky?", and the test expects it saved as "a
                // sky.jpg", with ':' and '?' removed and the extension kept.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(today, "a sky.jpg")));
                Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(today, "briver.jpg")));
                Assert.Equal(0, exitCode);
            }
            finally
            {
                server.Kill();
                Directory.Delete(images, true);
                Directory.Delete(workDir, true);
            }
        }

        [Fact]
        public void FailedArchiveRequestAsksAgainAndEndsCleanly()
        {
            var (output, exitCode) = Run("oh\ntc\n", bingHost: "http://127.0.0.1:" + FreePort());

            Assert.Contains("下载失败，请重新输入：", output);
            Assert.DoesNotContain("下载完毕", output);
            Assert.Equal(0, exitCode);
        }

        static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is released at Stop so the caller
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
