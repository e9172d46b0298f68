namespace CyneLor
{
    /// <summary>
    /// ライセンス状態 (起動時に LicenseOperatorNspCode がレジストリとライセンスサーバーで確認して設定する)
    /// </summary>
    public static class Li
    {
        /// <summary>ライセンス認証済みか</summary>
        public static bool la { get; set; }
        /// <summary>ライセンスキー (平文)</summary>
        public static string individualKey { get; set; }
    }
}
