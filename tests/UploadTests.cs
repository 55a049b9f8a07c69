/*
 * Tests the correction log and HttpRequestHelper's file upload. Log tests count only the lines
 * appended during one action. The upload test builds and runs the stubs/UploadServer project on a
 * free port, then compares the stored bytes with the sent ones.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SelveTra.Helper;
using SelveTra.Log;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Both the log and the failed upload write the correction log, so they share one class and
    /// never run at once.
    /// </summary>
    public class UploadTests
    {
        private static string s_logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "CorrectionLog.txt");

        /// <summary>
        /// The count taken before the action makes only appended lines come back; with no log file
        /// yet it is 0, and the action must then create the file or ReadAllLines throws.
        /// </summary>
        private static string[] NewLogLines(Action action)
        {
            int before = File.Exists(s_logFile) ? File.ReadAllLines(s_logFile).Length : 0;
            action();
            return File.ReadAllLines(s_logFile).Skip(before).ToArray();
        }

        /// <summary>
        /// Binding port 0 lets the OS pick a free loopback port, which is released again so another
        /// socket can use it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process Dotnet(string arguments)
        {
            return Process.Start(new ProcessStartInfo("dotnet", arguments) { UseShellExecute = false });
        }

        [Fact]
        public void LogInfoAppendsALine()
        {
            string[] lines = NewLogLines(() => CorrectionLog.LogInfo("log entry"));
            Assert.Single(lines);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d log entry$", lines[0]);
        }

        [Fact]
        public void UploadWithNoServerFailsAndIsLogged()
        {
            string file = Path.GetTempFileName();
            bool result = true;
            // A just-released port should refuse connections, so the upload is expected to fail
            // and append two lines, the second ending with 0.
            string[] lines = NewLogLines(() => result = HttpRequestHelper.HttpRequestByFile("127.0.0.1", FreePort().ToString(), "upload", file));
            Assert.False(result);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" Http访问失败：", lines[0]);
            Assert.EndsWith(" 0", lines[1]);
            File.Delete(file);
        }

        [Fact]
        public void UploadedFilesArriveUnchanged()
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Four levels up from the test output folder, then into stubs/UploadServer.
            string stub = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "UploadServer"));
            Process build = Dotnet(string.Format("build \"{0}\" -o \"{1}\"", stub, Path.Combine(temp, "bin")));
            build.WaitForExit();
            Assert.Equal(0, build.ExitCode);
            int port = FreePort();
            Process server = Dotnet(string.Format("\"{0}\" --urls http://127.0.0.1:{1} --root \"{2}\"", Path.Combine(temp, "bin", "UploadServer.dll"), port, Path.Combine(temp, "root")));
            try
            {
                // Retries up to 300 times at 100 ms, about 30 seconds, until the server accepts a
                // TCP connection.
                for (int i = 0; i < 300; i++)
                {
                    try
                    {
                        new TcpClient("127.0.0.1", port).Close();
                        break;
                    }
                    catch (SocketException)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                // A 4-byte file with the edge values 0 and 255, and a 70000-byte file filled from
                // seed 1 so every run sends the same bytes.
                byte[][] contents = { new byte[] { 0, 1, 2, 255 }, new byte[70000] };
                new Random(1).NextBytes(contents[1]);
                for (int i = 0; i < contents.Length; i++)
                {
                    string file = Path.Combine(temp, "file" + i + ".bin");
                    File.WriteAllBytes(file, contents[i]);
                    Assert.True(HttpRequestHelper.HttpRequestByFile("127.0.0.1", port.ToString(), "upload", file));
                    // The server saves each upload as root/repertory/file name, so repertory
                    // upload lands in root/upload.
                    Assert.Equal(contents[i], File.ReadAllBytes(Path.Combine(temp, "root", "upload", "file" + i + ".bin")));
                }
            }
            finally
            {
                // The server is stopped before temp is deleted, because its bin folder and
                // received files are inside temp.
                server.Kill();
                server.WaitForExit();
                Directory.Delete(temp, true);
            }
        }
    }
}
