/*
 * Reads command-line flags for a PDF path, target PDF version, user and owner passwords and a
 * permission value, then hands them to iTextOperations.MergePDF to rewrite the file. The process
 * exit code reports the outcome: -1 for a bad or missing flag value or a failed rewrite, -2 for an
 * unexpected exception, and 0 otherwise.
 */
using System;
using NLog;

namespace PDFReducer
{
    class Program
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// エントリポイント
        /// </summary>
        static void Main(string[] args)
        {
            // Logging is configured in code before the first log call, so Debug through Fatal
            // messages go to a log file under the user's application-data folder.
            NLog.Config.LoggingConfiguration config = new NLog.Config.LoggingConfiguration();
            NLog.Targets.FileTarget fileTarget = new NLog.Targets.FileTarget("logfile") { FileName = "${specialfolder:folder=ApplicationData}/PDFReducer/log.txt" };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);
            LogManager.Configuration = config;
            logger.Debug("\r\n<<<Start>>>");
            try
            {
                // Unlike args, this array also holds the executable path at index 0; the switch's
                // default case ignores it, as it does any unknown token.
                string[] argItems = Environment.GetCommandLineArgs();
                string oldpath = "";
                string version = string.Empty;
                logger.Debug("files.Count:{0}", argItems.Length);
                string userpassword = string.Empty;
                string ownerpassword = string.Empty;
                int permissions = 0;
                for (int i = 0; i < argItems.Length; i++)
                {
                    // When the previous token is -u or -o, the logged value is replaced with ***
                    // so passwords never reach the log file.
                    logger.Debug("argItems:{1} i:{0}", i, (i > 0 && (argItems[i - 1] == "-u" || argItems[i - 1] == "-o")) ? "***" : argItems[i]);
                    switch (argItems[i])
                    {
                        case "-f":
                            i++;
                            // A flag's value must follow it and must not start with '-'; otherwise
                            // the process exits with -1.
                            if (argItems.Length > i && (argItems[i][0] != '-'))
                            {
                                oldpath = argItems[i];
                                logger.Debug("OldPath:{0}", oldpath);
                            }
                            else
                            {
                                Environment.Exit(-1);
                            }
                            break;
                        case "-v":
                            i++;
                            if (argItems.Length > i && (argItems[i][0] != '-'))
                            {
                                version = argItems[i];
                            }
                            else
                            {
                                Environment.Exit(-1);
                            }
                            break;
                        case "-u":
                            i++;
                            if (argItems.Length > i && (argItems[i][0] != '-'))
                            {
                                userpassword = argItems[i];
                            }
                            else
                            {
                                Environment.Exit(-1);
                            }
                            break;
                        case "-o":
                            i++;
                            if (argItems.Length > i && (argItems[i][0] != '-'))
                            {
                                ownerpassword = argItems[i];
                            }
                            else if (argItems.Length > i && argItems[i][0] == '-')
                            {
                                ownerpassword = string.Empty;
                                i--;
                            }
                            else
                            {
                                Environment.Exit(-1);
                            }
                            break;
                        case "-t":
                            i++;

                            if (argItems.Length > i && (argItems[i][0] != '-'))
                            {
                                // The permission value must be a plain integer; any text that
                                // int.TryParse rejects exits with -1.
                                if (!int.TryParse(argItems[i], out permissions))
                                {
                                    Environment.Exit(-1);
                                }
                            }
                            else
                            {
                                Environment.Exit(-1);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // MergePDF returns 0 on success; any other value becomes exit code -1.
                if (iTextOperations.MergePDF(oldpath, userpassword, ownerpassword, permissions, version) != 0)
                {
                    Environment.Exit(-1);
                }
            }
            catch (Exception e)
            {
                // Any exception escaping the parsing or the rewrite is logged and mapped to exit
                // code -2.
                logger.Debug("Error:{0} {1}", e.Message, e.ToString());
                Environment.Exit(-2);
            }
            finally
            {
                // On the normal path the process ends here with code 0.
                Environment.Exit(0);
            }
        }
    }
}
