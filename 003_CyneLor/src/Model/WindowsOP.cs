/*
 * Wraps Windows-side actions for the view models: checking a saved window rectangle against the
 * virtual screen, folder and save-file dialogs, opening the product page, zipping the log folder
 * to the desktop and managing a Send To shortcut to this executable. The methods work
 * independently and keep no state beyond a logger and the fixed shortcut path, which ExistSendTo
 * and MakeSendTo share.
 */
using CyneLor.Common.Core;
using Microsoft.Win32;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows;

namespace CyneLor.Model
{
    /// <summary>
    /// Windows 操作 (画面位置、参照ダイアログ、Web、ログ、送るメニュー)
    /// </summary>
    public static class WindowsOP
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>送るメニューのショートカット</summary>
        private static readonly string SendToLink = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.SendTo), "CyneLor.lnk");

        /// <summary>
        /// The window counts as on screen when its whole rectangle lies inside the virtual screen.
        /// An unset position (NaN) is never on screen.
        /// </summary>
        public static bool IsWindowOnScreen(double left, double top, double width, double height)
        {
            // All four edges must fit; on a virtual screen 1920 wide starting at 0, left 1800 with
            // width 200 ends at 2000 and fails.
            return left >= SystemParameters.VirtualScreenLeft
                && top >= SystemParameters.VirtualScreenTop
                && left + width <= SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth
                && top + height <= SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight;
        }

        /// <summary>
        /// 参照ダイアログ: folder なら保存先フォルダ、そうでなければ保存ファイルを選ぶ。
        /// キャンセル時は元のパスを返す。
        /// </summary>
        public static string OnReference(string path, bool folder = true)
        {
            if (folder)
            {
                var dialog = new OpenFolderDialog();
                // A path that no longer exists is not passed in, so the dialog opens at its own
                // default folder.
                if (Directory.Exists(path))
                {
                    dialog.InitialDirectory = path;
                }
                return dialog.ShowDialog() == true ? dialog.FolderName : path;
            }
            else
            {
                var dialog = new SaveFileDialog { Filter = Cmn.FILE_EXTENSION_STRING };
                if (!string.IsNullOrEmpty(path))
                {
                    // The current path is split so that the dialog opens in its folder with its
                    // file name already filled in.
                    dialog.InitialDirectory = Path.GetDirectoryName(path);
                    dialog.FileName = Path.GetFileName(path);
                }
                return dialog.ShowDialog() == true ? dialog.FileName : path;
            }
        }

        /// <summary>
        /// 製品ページを既定のブラウザで開く (UI 言語が EN なら英語ページ)
        /// </summary>
        public static void OpenWeb()
        {
            // Only the exact text "EN" picks the English page; anything else, including an empty
            // setting, gives the default page.
            string url = Si.Language == "EN" ? Cmn.WEB_BRIMERIO_EN : Cmn.WEB_BRIMERIO;
            logger.Info("OpenWeb() {0}", url);
            // UseShellExecute lets the shell open the URL with the default browser instead of
            // starting it as a program.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// ログフォルダを zip にしてデスクトップに保存する。path に作成したファイルを返す。
        /// </summary>
        public static bool MakeLogs(ref string path)
        {
            try
            {
                string logDir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyneLor", "Logs");
                // The timestamp to the second gives each run its own file name; path is set before
                // any work, so the caller sees it even when false is returned.
                path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                    "CyneLor_Logs_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");
                // NLog は log.txt を書き込み用に開いたままにするので、各ファイルを FileShare.ReadWrite で読んで詰める
                string[] files = Directory.GetFiles(logDir, "*", SearchOption.AllDirectories);
                using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                {
                    foreach (string file in files)
                    {
                        // Entry names are relative to the log folder with forward slashes, so logs
                        // in subfolders keep their layout, e.g. Logs\archive\a.txt becomes
                        // archive/a.txt.
                        using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (Stream entry = zip.CreateEntry(Path.GetRelativePath(logDir, file).Replace('\\', '/')).Open())
                        {
                            source.CopyTo(entry);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                logger.Error("MakeLogs() ex:" + e.Message);
                // Any failure, such as a missing log folder or a locked destination, is logged and
                // reported as false.
                return false;
            }
        }

        /// <summary>送るメニューに登録済みか</summary>
        public static bool ExistSendTo()
        {
            return File.Exists(SendToLink);
        }

        /// <summary>
        /// 送るメニューにショートカットを作成し、次に表示するボタンの文言を返す。
        /// </summary>
        public static string MakeSendTo()
        {
            try
            {
                // ショートカットは WScript.Shell (COM) で作成する
                dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
                dynamic link = shell.CreateShortcut(SendToLink);
                // The shortcut points at the running executable.
                link.TargetPath = Environment.ProcessPath;
                link.Save();
            }
            catch (Exception e)
            {
                logger.Error("MakeSendTo() ex:" + e.Message);
            }
            // The label follows whether the shortcut file now exists, not whether creation
            // succeeded; without a loaded resource dictionary it is empty.
            return ExistSendTo()
                ? Cmn.Resource?["aSendToSub"]?.ToString() ?? string.Empty
                : Cmn.Resource?["aSendTo"]?.ToString() ?? string.Empty;
        }
    }
}
