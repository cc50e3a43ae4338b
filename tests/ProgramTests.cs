using System;
using System.Diagnostics;
using System.IO;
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
            process.StandardInput.Close();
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
            Assert.Equal(2, output.Split("请输入指令：").Length - 1);
            Assert.Contains("无法解析，请重新输入：", output);
            Assert.Equal(0, exitCode);
        }
    }
}
