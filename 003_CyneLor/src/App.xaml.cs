/*
 * Starts the application and, when command-line arguments are given, runs a PDF merge or page
 * split instead of the normal start. OnStartup reads the options into local variables and checks
 * how they combine. It then passes them to Model.PDFFactoryArg.MergePDF or DevidePDF, which return
 * an empty string on success. Each error is printed through WriteConsole, which borrows the
 * parent's console or opens its own, and the process then ends with Shutdown followed by
 * Environment.Exit(0). With no arguments, on /f, or on an unrecognised argument, OnStartup just
 * returns without running a command.
 */
using CyneLor.Views;
using Patagames.Pdf.Net;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace CyneLor
{
    public partial class App : Application
    {
        /// <summary>
        /// Win32 console calls that WriteConsole uses to get a console and release it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool AttachConsole(int processId);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool AllocConsole();
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool FreeConsole();
        /// <summary>
        /// -1 makes AttachConsole use the console of the parent process, such as the shell that
        /// launched the command.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Model.Internationalization.SetUILanguage();

            // Shift is checked before the arguments, so holding it at launch sets the reset flag
            // in both GUI and command-line mode.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                //設定リセットフラグオン
                Common.Core.Si.ResetSettings = true;
            }

            if (e.Args.Length == 0)
            {
                //引数なしのときページ編集ダイアログを表示
                return;
            }

            // The PDF library is initialised only when arguments are present, before any merge or
            // split call.
            PdfCommon.Initialize(Common.Core.Cmn.NSPCODE,
                null, null);

            //コマンドラインモード
            var args = e.Args;

            // An empty list or empty string means the option was not given, and the checks after
            // the loop rely on that.
            List<string> marge_input = new List<string>();
            string devide_input = string.Empty;
            string page_input = string.Empty;
            string output_file = string.Empty;
            // Used when -v is absent or its value is not an integer.
            int pdf_version = 17;
            for (int i = 0; i < args.Length; i++)
            {
                // An option that takes a value advances i itself, so the loop's own i++ then moves
                // past that value. An argument that starts with '-' is never taken as a value.
                switch (args[i])
                {
                    case "/f":
                        //今のところアプリケーション起動オプションの-f(fileの2文字目)は使用しない
                        return;
                    case "-m":
                        {
                            i++;
                            // A missing value, or an option where the value should be, is an
                            // error. Exit(0) ends the process at once, because the code after
                            // Shutdown alone would keep running.
                            if (args.Length <= i || args[i][0] == '-')
                            {
                                WriteConsole("エラー：結合ファイル指定 -m の後に引数の指定がありません。");
                                Shutdown();
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                // Takes every following argument as a merge input until one starts
                                // with '-'. For example, -m a.pdf b.pdf -s out.pdf adds a.pdf and
                                // b.pdf. On reaching -s, i-- steps back so the outer loop's i++
                                // lands on -s.
                                for (; i < args.Length; i++)
                                {
                                    if (args.Length <= i || args[i][0] == '-')
                                    {
                                        i--;
                                        break;
                                    }
                                    else
                                    {
                                        marge_input.Add(args[i]);
                                    }
                                }
                            }
                            break;
                        }
                    case "-d":
                        {
                            i++;
                            if (args.Length <= i || args[i][0] == '-')
                            {
                                WriteConsole("エラー：抽出ファイル指定 -d の後に引数の指定がありません。");
                                Shutdown();
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                devide_input = args[i];
                            }
                            break;
                        }
                    case "-p":
                        {
                            i++;
                            if (args.Length <= i || args[i][0] == '-')
                            {
                                WriteConsole("エラー：ページ指定 -p の後に引数の指定がありません。");
                                Shutdown();
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                page_input = args[i];
                            }
                            break;
                        }
                    case "-s":
                        {
                            i++;
                            if (args.Length <= i || args[i][0] == '-')
                            {
                                WriteConsole("エラー：保存ファイル名 -s の後に引数の指定がありません。arg:" + args.Length + " i:" + i);
                                Shutdown();
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                output_file = args[i];
                            }
                            break;
                        }
                    case "-v":
                        {
                            i++;
                            if(args.Length<=i || args[i][0] == '-')
                            {
                                WriteConsole("エラー：保存ファイル名 -v の後に引数の指定がありません。arg:" + args.Length + " i:" + i);
                                Shutdown();
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                int v;
                                // A non-integer value is ignored without a message, and
                                // pdf_version keeps its earlier value.
                                if (int.TryParse(args[i], out v))
                                {
                                    pdf_version = v;
                                }
                            }
                            break;
                        }
                    // OnStartup returns here, so the process is not exited and no merge or split
                    // runs.
                    default:
                        WriteConsole("その他の引数： " + args[i]);
                        return;
                }
            }

            if (output_file == string.Empty)
            {
                WriteConsole("エラー：保存ファイル名が指定されていません");
                Shutdown();
                System.Environment.Exit(0);
            }

            // Exactly one of merge and split must be requested. Giving neither fails here, and
            // giving both fails on the next check.
            if(marge_input.Count==0 && devide_input == string.Empty)
            {
                WriteConsole("エラー：結合と分割も指定されていません");
                Shutdown();
                System.Environment.Exit(0);
            }

            if (marge_input.Count != 0 && devide_input != string.Empty)
            {
                WriteConsole("エラー：結合と分割の両方が指定されています");
                Shutdown();
                System.Environment.Exit(0);
            }

            if(devide_input != string.Empty && page_input == string.Empty)
            {
                WriteConsole("エラー：分割のページ指定がされていません");
                Shutdown();
                System.Environment.Exit(0);
            }

            // The page spec only has to contain a '-': 2-4 passes and 3 fails. A -p given with a
            // merge is still checked, but it is then unused.
            if(page_input!=string.Empty  &&!page_input.Contains('-'))
            {
                WriteConsole("エラー：ページ指定が不正です");
                Shutdown();
                System.Environment.Exit(0);
            }



            //結合
            if (marge_input.Count != 0)
            {
                // An empty string means success. Any other text is printed as the error.
                var mess=Model.PDFFactoryArg.MergePDF(output_file, marge_input, pdf_version);
                if(mess!= string.Empty)
                {
                    WriteConsole("エラー：" + mess);
                    Shutdown();
                    System.Environment.Exit(0);
                }
            }
            else if (devide_input != string.Empty)
            {
                var mess=Model.PDFFactoryArg.DevidePDF(output_file, devide_input,page_input, pdf_version);
                if(mess != string.Empty)
                {
                    WriteConsole("エラー：" + mess);
                    Shutdown();
                    System.Environment.Exit(0);
                }
            }
            // The exit code is 0 on success and on every error path above.
            Shutdown();
            System.Environment.Exit(0);
        }

        private void WriteConsole(string str)
        {
            // Each call attaches again or allocates again. If both fail, the message is dropped.
            bool consoleAttached = AttachConsole(ATTACH_PARENT_PROCESS);
            if (!consoleAttached)
            {
                //コンソールが確保できていないので、コンソールを生成する
                if (!AllocConsole())
                {
                    return;
                }
                // A newly allocated console needs Console output pointed at its standard output.
                // AutoFlush makes each line appear before the console is freed.
                System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput())
                {
                    AutoFlush = true
                });
            }
            System.Console.WriteLine(str);
            // Only a console this method allocated is freed, so each message gets its own
            // short-lived console. An attached parent console stays attached.
            if (!consoleAttached)
            {
                FreeConsole();
            }
        }
    }
}
