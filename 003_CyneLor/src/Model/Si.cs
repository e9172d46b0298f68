/*
 * Exposes user settings as static properties, each read from and written to its own registry value
 * through one shared RegistryOperation. Every value is stored as text: setters format with the
 * invariant culture and getters parse with it, so a value such as 1.5 round-trips whatever the UI
 * culture is. A getter falls back to its default when the value is missing or does not parse.
 */
using System;
using System.Globalization;
using CyneLor.Model;

namespace CyneLor.Common.Core
{
    /// <summary>
    /// ユーザー設定 (起動時に読み込み、終了時に保存)
    /// 値は HKCU\Software\CyneLor に RegistryOperation を通して保存する。
    /// 未設定や空の値 (ClearRegData の後) は既定値を返す。
    /// </summary>
    public static class Si
    {
        private static readonly RegistryOperation reg = new RegistryOperation();

        public static string Language { get => Get(nameof(Language)) ?? string.Empty; set => Set(nameof(Language), value); }
        public static bool ResetSettings { get => GetBool(nameof(ResetSettings)); set => Set(nameof(ResetSettings), value); }
        /// <summary>
        /// NaN as the default for an unsaved position makes WindowsOP.IsWindowOnScreen return
        /// false, since every comparison with NaN is false.
        /// </summary>
        public static double MainWindowTop { get => GetDouble(nameof(MainWindowTop), double.NaN); set => Set(nameof(MainWindowTop), value); }
        public static double MainWindowLeft { get => GetDouble(nameof(MainWindowLeft), double.NaN); set => Set(nameof(MainWindowLeft), value); }
        public static double MainWindowWidth { get => GetDouble(nameof(MainWindowWidth), 800); set => Set(nameof(MainWindowWidth), value); }
        public static double MainWindowHeight { get => GetDouble(nameof(MainWindowHeight), 600); set => Set(nameof(MainWindowHeight), value); }
        public static float Zoom { get => (float)GetDouble(nameof(Zoom), 0); set => Set(nameof(Zoom), value); }
        /// <summary>
        /// The int is stored as plain digits, parsed as a double and truncated back, so "2" gives
        /// 2.
        /// </summary>
        public static int ZoomSizeMode { get => (int)GetDouble(nameof(ZoomSizeMode), 0); set => Set(nameof(ZoomSizeMode), value); }
        public static bool CompactListCheckbox { get => GetBool(nameof(CompactListCheckbox)); set => Set(nameof(CompactListCheckbox), value); }
        public static bool check_merged_open { get => GetBool(nameof(check_merged_open)); set => Set(nameof(check_merged_open), value); }
        public static bool check_raster { get => GetBool(nameof(check_raster)); set => Set(nameof(check_raster), value); }

        private static string Get(string name) => reg.GetRegkey(name);

        private static void Set(string name, object value) => reg.WriteRegkey(name, Convert.ToString(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// Only text that bool.TryParse reads as true, in any letter case, gives true; missing or
        /// other text gives false.
        /// </summary>
        private static bool GetBool(string name) => bool.TryParse(Get(name), out bool b) && b;

        private static double GetDouble(string name, double defaultValue) =>
            double.TryParse(Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : defaultValue;
    }
}
