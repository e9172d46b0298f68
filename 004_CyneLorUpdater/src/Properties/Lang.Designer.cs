#pragma warning disable 1591

namespace CyneLorUpdater.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyneLorUpdater.Properties.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg01&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg01 {
            get {
                return ResourceManager.GetString("msg01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg02&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg02 {
            get {
                return ResourceManager.GetString("msg02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg03_1&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg03_1 {
            get {
                return ResourceManager.GetString("msg03_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg03_2&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg03_2 {
            get {
                return ResourceManager.GetString("msg03_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg04&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg04 {
            get {
                return ResourceManager.GetString("msg04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg05&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg05 {
            get {
                return ResourceManager.GetString("msg05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;msg06&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string msg06 {
            get {
                return ResourceManager.GetString("msg06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;title01&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string title01 {
            get {
                return ResourceManager.GetString("title01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ビジュアル グラフィック デザイナが有効な様式でアクセスできる) &apos;title02&apos; に類似した型 System.String のローカライズされた文字列を検索します。
        /// </summary>
        internal static string title02 {
            get {
                return ResourceManager.GetString("title02", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
