/*
 * Holds shared static settings: a product code, the license info file name, web addresses each
 * with an _EN counterpart, a file dialog filter and a shared ResourceDictionary.
 */
using System.Windows;

namespace CyneLor.Common.Core
{
    /// <summary>
    /// 共通クラス
    /// </summary>
    public class Cmn
    {
        /// <summary>NumberSpaceProductCode</summary>
        public static readonly string NSPCODE = "YOUR_NUMBERSPACE_PRODUCT_CODE";

        public const string WEB_LICENSE_URL = "https://vendor.example/product/cynelor-lisence-ver4/";
        public const string WEB_LICENSE_URL_EN = "https://vendor.example/en/product/cynelor-lisence-ver4/";

	    /// <summary>ライセンス情報ファイル名</summary>
	    public static readonly string MANAGELICENSE_INI = "mngLicense.ini";
	    /// <summary>URL - CyneLor</summary>
        public static readonly string WEB_BRIMERIO = "https://vendor.example/cynelor/";
        public static readonly string WEB_BRIMERIO_EN = "https://vendor.example/en/cynelor/";

        /// <summary>
        /// Uses the file dialog filter format: a description, then a pattern, split by a bar.
        /// </summary>
        public static readonly string FILE_EXTENSION_STRING = "PDFファイル(.pdf)|*.pdf";
        /// <summary>
        /// Stays null until some code assigns it.
        /// </summary>
        public static ResourceDictionary Resource { get; set; }
    }
}
