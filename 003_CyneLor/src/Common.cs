/*
 * Holds application-wide static values: a shared ResourceDictionary that any code can replace, a
 * licence code string, the licence-management ini file name, a general and an English vendor web
 * address, and the product number Product.CyneLor.
 */
using System.Windows;
using System.Xml.Serialization;

using NLog;
using System.Windows.Controls;
using System.Windows.Interop;


namespace CyneLor
{
    public class Common
    {
        public static ResourceDictionary resource { get; set; }

        public static readonly string NSPCODE = "<PDF_SDK_LICENSE_KEY>";

        public static readonly string MANAGELICENSE_INI = "mngLicense.ini";

        public static readonly string WEB_YOMOGISOFTWARE = "https://vendor.example/";
        public static readonly string WEB_YOMOGISOFTWARE_EN = "https://vendor.example/en/cynelorenglish/";

    }

    internal class Product
    {
        /// <summary>
        /// Unlike the Common strings this field is not readonly, so any code in the assembly can
        /// reassign it.
        /// </summary>
        public static string CyneLor = "3";
    }
}
