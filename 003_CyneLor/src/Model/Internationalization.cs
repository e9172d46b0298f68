/*
 * Picks the UI language code "EN" or "JA", loads the matching XAML resource dictionary into the
 * running WPF application, and stores the chosen code back in Si.Language. The parameterless
 * SetUILanguage reads the saved code and passes it to the two-argument overload. That overload can
 * first toggle the code, and falls back to the OS UI culture when the code is neither "EN" nor
 * "JA". SetCulture and its two converters map between these codes and the culture names "en-US"
 * and "ja-JP".
 */
namespace CyneLor.Model;

using System;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;
using NLog;
using CyneLor.Common.Core;
using CyneLor.Model;

public class Internationalization
{
    // ロガー
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    public Internationalization()
    {
    }

    /// <summary>
    /// OSの言語を取得
    /// </summary>
    /// <returns></returns>
    public static string GetCultureInfo()
    {
        var info = CultureInfo.CurrentUICulture;
        return info.Name;
    }

    /// <summary>
    /// UI言語切り替え
    /// </summary>
    /// <returns></returns>
    public static string SetUILanguage()
    {
        var language = string.Empty;
        //Siの言語を使用
        if (!string.IsNullOrEmpty(Si.Language))
        {
            language = Si.Language;
        }

        // The toggle flag is false here, so a saved "EN" or "JA" is applied as is, and an empty
        // value goes to the OS-culture fallback.
        return SetUILanguage(language, false);
    }

    /// <summary>
    /// 言語指定UI言語切り替え
    /// </summary>
    /// <param name="language"></param>
    /// <param name="change">トグル指示有無</param>
    /// <returns></returns>
    public static string SetUILanguage(string language, bool change)
    {
        if (change)
        {
            // When toggling, any value other than "EN" or "JA", including an empty string, becomes
            // "EN", so a toggle never reaches the OS-culture fallback below.
            language = OpositLanguage(language);
        }

        string url;
        if (language == "EN")
        {
            url = "en";
            language = "EN";
        }
        else if (language == "JA")
        {
            url = "ja";
            language = "JA";
        }
        else if (GetCultureInfo() != "ja-JP")
        {
            url = "en";
            language = "EN";
        }
        else
        {
            url = "ja";
            language = "JA";
        }

        ResourceDictionary rd = new ResourceDictionary();
        rd.Source = new Uri("/Resources/" + url.ToLower() + ".xaml", UriKind.Relative);
        // The indexer replaces slot 0, so the application must already have at least one merged
        // dictionary, or the assignment throws ArgumentOutOfRangeException; other merged
        // dictionaries are left in place.
        Application.Current.Resources.MergedDictionaries[0] = rd;
        Cmn.Resource = rd;
        //保存
        Si.Language = language;

        return language;
    }

    /// <summary>
    /// 反対言語を返す
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    private static string OpositLanguage(string language)
    {
        if (language == "EN")
        {
            language = "JA";
        }
        else if (language == "JA")
        {
            language = "EN";
        }
        else
        {
            language = "EN";
        }

        return language;
    }

    /// <param name="lang"></param>
    public static void SetCultureName(string lang)
    {
        CultureInfo.GetCultureInfo(lang);
    }

    /// <summary>
    /// 言語指定からOS言語名を判定し言語名を返す
    /// </summary>
    /// <param name="lang"></param>
    public static string SetCulture(string lang)
    {
        // ConvertLanguageToCulture turns anything but "JA" into "en-US", so for example "JA" gives
        // "ja-JP" and then "JA", while "xx" gives "en-US" and then "EN".
        var cultureName = ConvertLanguageToCulture(lang);
        logger.Info("cultureName:{0}", cultureName);
        cultureName = string.IsNullOrEmpty(cultureName) ? CultureInfo.CurrentUICulture.Name : cultureName;
        logger.Info("cultureName:{0}", cultureName);

        if (string.IsNullOrEmpty(cultureName))
        {
            return "EN";
        }

        return ConvertCultureToLanguage(cultureName);
    }

    /// <summary>
    /// 言語名にOS言語名を変換
    /// </summary>
    /// <param name="language"></param>
    /// <returns>OS言語名</returns>
    public static string ConvertLanguageToCulture(string language)
    {
        if (language == "EN")
        {
            return "en-US";
        }

        if (language == "JA")
        {
            return "ja-JP";
        }

        // Unrecognised codes, including null and empty, map to US English.
        return "en-US";
    }

    /// <summary>
    /// OS言語名を言語名に変換
    /// </summary>
    /// <param name="culture"></param>
    /// <returns>言語名</returns>
    private static string ConvertCultureToLanguage(string culture)
    {
        if (culture == "en-US")
        {
            return "EN";
        }

        if (culture == "ja-JP")
        {
            return "JA";
        }

        // Any culture other than the two exact names, for example "en-GB", maps to "EN".
        return "EN";
    }
}
