using NLog;
using System;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using static CyneLor.Common.Core.Enums;

namespace CyneLor.Model
{
    /// <summary>
    /// バージョンチェック (CyneLorUpdater と同じ更新サーバーのバージョンファイルを見る)
    /// </summary>
    public class SoftwareUpdater
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// バージョンファイルの URL。環境変数 CYNELOR_UPDATE_URL で差し替えられる。
        /// </summary>
        internal static string UpdateUrl =>
            Environment.GetEnvironmentVariable("CYNELOR_UPDATE_URL") ?? "http://updates.example/update/cynelor";

        /// <summary>
        /// Reads the line after "[LATEST VERSION]" and compares it part by part with this program's
        /// version: a newer major version gives MajorVersionUp, a newer minor, build or revision
        /// gives Required, and any failure (no network, download, parse) gives Error.
        /// </summary>
        public async Task<Require> VersionChecker()
        {
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return Require.Error;
                }
                Version current = Assembly.GetExecutingAssembly().GetName().Version ?? new Version(0, 0, 0, 0);

                using var client = new HttpClient();
                byte[] data = await client.GetByteArrayAsync(UpdateUrl);
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                using var reader = new StringReader(Encoding.GetEncoding("Shift_JIS").GetString(data));

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line != "[LATEST VERSION]")
                    {
                        continue;
                    }
                    Version latest = Version.Parse(reader.ReadLine());
                    logger.Info("VersionChecker() current:{0} latest:{1}", current, latest);
                    if (latest.Major > current.Major)
                    {
                        return Require.MajorVersionUp;
                    }
                    return latest.Major == current.Major && latest > current ? Require.Required : Require.NoNeed;
                }
                return Require.Error;
            }
            catch (Exception e)
            {
                logger.Error("VersionChecker() ex:" + e.Message);
                return Require.Error;
            }
        }

        /// <summary>
        /// 更新版のダウンロード: 製品ページ (ダウンロード先) をブラウザで開く。
        /// </summary>
        public void ExecDownload()
        {
            WindowsOP.OpenWeb();
        }
    }
}
