/*
 * Checks whether a newer release of the CyneLor.exe beside this program is available, and reports
 * the user's answer as the process exit code. Main sets the UI culture so the Lang strings resolve
 * in Japanese or English. It then checks for a network, downloads a version file to the temp
 * folder and reads the four-part version that follows the "[LATEST VERSION]" line. That version is
 * compared part by part with the local file version, and any exception on the way shows an error
 * and ends with 1.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using CyneLorUpdater.Properties;

namespace CyneLorUpdater
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            //カルチャの設定
            string cName = CultureInfo.CurrentUICulture.Name;
            // Only the exact name "ja-JP" selects Japanese, and every other UI culture falls back
            // to "en"; this must happen before any Lang property is read, because Lang looks
            // strings up with the thread's culture.
            if(cName == "ja-JP")
            {
                Thread.CurrentThread.CurrentUICulture
                    = CultureInfo.CreateSpecificCulture("ja-JP");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture
                    = CultureInfo.CreateSpecificCulture("en");
            }

            //起動引数の取得
            if(args.Length == 0 || args[0] != "-forsell")
            {
                // A missing argument, or a first argument other than "-forsell", shows an error
                // and ends the process with code 0, outside the 1/2/3 codes used below.
                MessageBox.Show(Lang.msg01, Lang.title01, MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Environment.Exit(0);
            }

            bool isUpdate = false;
            bool isMajorVersionUp = false;

            //ダウンロードパスの作成
            string dlPath = Path.GetTempPath();

            WebClient wc = null;

            try
            {
                //ネットワークのチェック
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    MessageBox.Show(Lang.msg02, Lang.title01, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Application.Exit();
                    // The return value, not Application.Exit, is what ends Main here with code 1.
                    return 1;
                }

                //バージョン情報の取得
                string ipath = Path.GetDirectoryName(Application.ExecutablePath);
                // The compared version comes from CyneLor.exe in this helper's own folder. If
                // that file is missing, GetVersionInfo throws into the catch.
                ipath = Path.Combine(ipath, "CyneLor.exe");
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(ipath);

                //バージョン確認用のファイルを取得
                string dlfile = "cynelor.update";

                // When the dlurl app setting is absent, the built-in address is used instead.
                string dlurl = System.Configuration.ConfigurationManager.AppSettings["dlurl"] ?? "http://updates.example/update/cynelor";

                // The download goes to a fixed name in the temp folder, so each run overwrites the
                // previous copy.
                string localPath = Path.Combine(dlPath, dlfile);
                Uri uri = new Uri(dlurl);

                //バージョンを取得
                if (wc == null)
                {
                    wc = new WebClient();
                    wc.DownloadFile(uri, localPath);
                    wc.Dispose();
                }

                string s = "";
                string v = "";
                // The version file is decoded as Shift_JIS and scanned line by line; only the line
                // right after each marker line is treated as a version.
                using (StreamReader r = new StreamReader(localPath, Encoding.GetEncoding("Shift_JIS")))
                {
                    while ((s = r.ReadLine()) != null)
                    {

                        if (s == "[LATEST VERSION]")
                        {

                            // If the marker is the last line, or the version has fewer than four
                            // dot-separated parts or a non-numeric part, the parse throws and
                            // control goes to the catch.
                            v = r.ReadLine();
                            string[] a = v.Split('.');

                            if (myFileVersionInfo.FileMajorPart == int.Parse(a[0]))
                            {
                                if (myFileVersionInfo.FileMinorPart == int.Parse(a[1]))
                                {
                                    if (myFileVersionInfo.FileBuildPart == int.Parse(a[2]))
                                    {
                                        if (myFileVersionInfo.FilePrivatePart == int.Parse(a[3]))
                                        {
                                            break;
                                        }
                                        else if (myFileVersionInfo.FilePrivatePart < int.Parse(a[3]))
                                        {
                                            isUpdate = true;
                                            break;
                                        }
                                    }
                                    else if (myFileVersionInfo.FileBuildPart < int.Parse(a[2]))
                                    {
                                        isUpdate = true;
                                    }
                                }
                                else if (myFileVersionInfo.FileMinorPart < int.Parse(a[1]))
                                {
                                    isUpdate = true;
                                }
                            }
                            else if (myFileVersionInfo.FileMajorPart < int.Parse(a[0]))
                            {
                                isMajorVersionUp = true;
                            }
                        }

                    }
                }

                // Exit codes reported to the tool: 2 means the user accepted the update, 3 means
                // the user accepted from the isMajorVersionUp branch, and 1 covers every other
                // outcome, including errors.
                if (isUpdate)
                {
                    // The version read from the file is placed between the two message parts.
                    if (System.Windows.Forms.DialogResult.Yes ==
                        MessageBox.Show(Lang.msg03_1 + v + Lang.msg03_2, Lang.title02, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return 2;
                    }
                    return 1;
                }
                else if (isMajorVersionUp)
                {
                    if (System.Windows.Forms.DialogResult.Yes ==
                        MessageBox.Show(Lang.msg03_1 + v + Lang.msg04, Lang.title02, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return 3;
                    }
                    return 1;
                }
                else
                {
                    // No newer version was found, so execution falls through to return 1.
                    MessageBox.Show(Lang.msg05, Lang.title02, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch
            {
                // Every exception is caught here, including network, file and parse errors, and
                // the user sees a single generic error message.
                MessageBox.Show(Lang.msg06, Lang.title01, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return 1;

        }
    }
}
