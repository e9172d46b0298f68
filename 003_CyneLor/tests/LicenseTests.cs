using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CyneLor.Model;
using Xunit;

namespace CyneLor.Tests
{
    /// <summary>
    /// ライセンス: 認証 (LicenseDialog の「認証」→ LicenseModel → ライセンスサーバーの代役 stubs/license-server)、
    /// 管理者設定 mngLicense.ini の読み取り、サーバー応答の status_code の読み取り。
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public async Task ActivationIsRefusedByTheStandInServer()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test output folder until it reaches the folder that holds the
            // stubs tree.
            while (!File.Exists(Path.Combine(root, "stubs", "license-server", "server.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            var start = new ProcessStartInfo("python3", Path.Combine(root, "stubs", "license-server", "server.py")) { RedirectStandardOutput = true };
            using var server = Process.Start(start);
            try
            {
                // 代役は空いているポートで待ち受け、最初の行にアドレスを出す
                Environment.SetEnvironmentVariable("CYNELOR_LICENSE_URL", server.StandardOutput.ReadLine());
                // Cleared first so that the final check shows a refused activation leaves it
                // unset.
                Li.la = false;
                // 空のキーはサーバーに問い合わせない
                Assert.Equal(LicenseEnum.NONE, await new LicenseModel { LaBox = "" }.Activate());

                LicenseEnum result = await new LicenseModel { LaBox = "ABCD-1234-EFGH" }.Activate();

                Assert.Equal(LicenseEnum.NACK, result);
                Assert.False(Li.la);
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void ManageLicenseIniIsReadLineByLine()
        {
            var enc = new EncryptOperation();
            // Written to the working folder that Settings reads; the key value follows a tab and
            // is encrypted with the same EncryptOperation that decrypts it below.
            File.WriteAllLines("mngLicense.ini", new[] { "[NAL]: true", "[NDL]: True", "[LNM]\t" + enc.GetEncString("ABCD-1234-EFGH") });
            var settings = new Settings();
            try
            {
                Assert.True(settings.IsNonActivateLicense());
                Assert.False(settings.IsNonDeactivateLicense());          // "True" は true ではない
                Assert.False(settings.IsLimitDeactivateDomainLicense());  // 行がない
                Assert.Equal("ABCD-1234-EFGH", enc.GetDecryptString(settings.IsLicenseNumberEnc()));
            }
            finally
            {
                File.Delete("mngLicense.ini");
            }
            // The same Settings instance gives false and an empty number once the file is gone, so
            // each call reads the file anew.
            Assert.False(settings.IsNonActivateLicense());
            Assert.Equal(string.Empty, settings.IsLicenseNumberEnc());
        }

        [Fact]
        public void StatusCodeAndLicenceStatusAreReadFromTheAnswer()
        {
            var nsp = new LicenseOperatorNspCode();
            string answer = "[{\"status\":\"success\",\"status_code\":\"s205\",\"message\":\"ok\",\"licence_status\":\"active\"}]";

            Assert.Equal(new[] { "s205" }, nsp.GetAck(answer, Nsp.C_STATUS_CODE));
            Assert.Equal(new[] { "active" }, nsp.GetAck(answer, Nsp.C_LICENSE_STATUS));
            // An answer without status_code yields an empty result, not an error.
            Assert.Empty(nsp.GetAck("[{\"status\":\"error\"}]", Nsp.C_STATUS_CODE));
        }
    }
}
