/*
 * Reads tagged options from the text file at Common.Core.Cmn.MANAGELICENSE_INI. A lookup finds the
 * first line containing a tag such as "[NAL]", splits that line on separators, and takes the first
 * non-empty token after the first token as the value. The file is read again on every lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;

namespace CyneLor.Model
{
    public class Settings
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public Settings()
        {

        }

        internal static List<string> OpenTextFile()
        {
            // The result is null when the file is missing but an empty or partial list when
            // reading fails, and callers test for both.
            if (File.Exists(Common.Core.Cmn.MANAGELICENSE_INI))
                return OpenTextFile(Common.Core.Cmn.MANAGELICENSE_INI);
            else
                return null;
        }

        internal static List<string> OpenTextFile(string fileName)
        {
            List<string> lines = new List<string>();

            try
            {
                using (var sr = new StreamReader(fileName))
                {
                    // Peek returns -1 at the end of the stream, so every line is read, including a
                    // blank last one.
                    while (0 <= sr.Peek())
                    {
                        //一行読み込む
                        var line = sr.ReadLine();
                        //要素を末尾に追加する
                        lines.Add(line);
                        logger.Debug(line);
                    }
                }
            }
            catch (Exception e)
            {
                // Read errors are only logged at debug level, and any lines read before the
                // failure are still returned.
                logger.Debug(e.Message);
            }

            return lines;
        }

        internal bool ReturnBool(string target)
        {
            var lines = OpenTextFile();

            if (!(lines?.Count > 0))
                return false;

            // The match is a substring search anywhere in the line, so the first line that
            // mentions the tag wins, even inside other text.
            var result = lines.Where(l => l.Contains(target)).FirstOrDefault();

            if (result == null)
                return false;

            // For example, "[NAL]:  true" splits into "[NAL]", "", "" and "true". Item 0 is the
            // text before the first separator, and the loop skips the empty tokens to reach
            // "true".
            var items = result.Split(' ', ',', '.', ':', '\t');

            // A tagged line with no separator yields a single item, which is treated as false.
            if (items.Count() <= 1)
                return false;

            var value = string.Empty;
            for (int i = 1; i < items.Count(); i++)
            {
                if (!string.IsNullOrEmpty(items[i]))
                {
                    value = items[i];
                    break;
                }
            }

            // The comparison is exact and case-sensitive, so "True" or "1" gives false.
            if (value == "true")
                return true;
            else
                return false;
        }

        internal string ReturnString(string target)
        {
            var lines = OpenTextFile();

            if (!(lines?.Count > 0))
                return string.Empty;

            var result = lines.Where(l => l.Contains(target)).FirstOrDefault();

            if (result == null)
                return string.Empty;

            // Because '.' is a separator, a value containing a dot is cut short; for example,
            // "[LNM] a.b" returns "a".
            var items = result.Split(' ', ',', '.', ':', '\t');

            if (items.Count() <= 1)
                return string.Empty;

            var value = string.Empty;
            for (int i = 1; i < items.Count(); i++)
            {
                if (!string.IsNullOrEmpty(items[i]))
                {
                    value = items[i];
                    break;
                }
            }

            // Stays empty when every token after the first is empty, as in "[LNM]:".
            return value;
        }

        internal bool IsNonActivateLicense()
        {
            return ReturnBool("[NAL]");
        }

        internal bool IsNonDeactivateLicense()
        {
            return ReturnBool("[NDL]");
        }

        internal bool IsLimitDeactivateDomainLicense()
        {
            return ReturnBool("[LDL]");
        }

        /// <summary>
        /// Returns the raw token without decoding, or an empty string when the file, tag or value
        /// is absent.
        /// </summary>
        internal string IsLicenseNumberEnc()
        {
            return ReturnString("[LNM]");
        }

    }
}
