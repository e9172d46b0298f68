/*
 * Serves a version file from a temporary folder with Python's http.server on a free loopback port
 * and points CYNELOR_UPDATE_URL at it. It then checks what VersionChecker returns for an equal
 * version, a newer minor version, a newer major version and a missing version file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyneLor.Model;
using Xunit;
using static CyneLor.Common.Core.Enums;

namespace CyneLor.Tests
{
    /// <summary>
    /// About の「更新確認」: SoftwareUpdater が更新サーバーの代役 (stubs/update-server) からバージョンファイルを読む。
    /// CyneLor 自身のバージョンは 4.0.0.0。
    /// </summary>
    public class UpdateCheckTests
    {
        [Theory]
        [InlineData("4.0.0.0", Require.NoNeed)]
        [InlineData("4.0.1.0", Require.Required)]
        [InlineData("5.0.0.0", Require.MajorVersionUp)]
        [InlineData(null, Require.Error)]
        public void VersionCheckerComparesTheServersLatestVersion(string latest, Require expected)
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(dir, "update"));
            // With no version file the server answers 404, the download throws and VersionChecker
            // returns Error.
            if (latest != null)
            {
                File.WriteAllText(Path.Combine(dir, "update", "cynelor"), "[LATEST VERSION]\r\n" + latest + "\r\n");
            }
            // Binding to port 0 lets the OS pick a free port, which is then released for the
            // Python server to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var server = Process.Start("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {dir}");
            try
            {
                Environment.SetEnvironmentVariable("CYNELOR_UPDATE_URL", $"http://127.0.0.1:{port}/update/cynelor");
                // サーバーの起動待ち (最大 10 秒)
                for (int i = 0; i < 50; i++)
                {
                    // A successful connection ends the wait; otherwise the loop retries every 200
                    // ms.
                    try { using var client = new TcpClient("127.0.0.1", port); break; }
                    catch (SocketException) { Thread.Sleep(200); }
                }
                Require result = new SoftwareUpdater().VersionChecker().Result;
                Assert.Equal(expected, result);
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
