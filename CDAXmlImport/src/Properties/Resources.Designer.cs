namespace CDAXmlImport.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CDAXmlImport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドの CurrentUICulture
        ///   プロパティをすべての解決で無視によりをオーバーライドします。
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
        ///   CDA取込ツール を調べます。
        /// </summary>
        internal static string appTitle {
            get {
                return ResourceManager.GetString("appTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CDA取込 を調べます。
        /// </summary>
        internal static string appTitleShort {
            get {
                return ResourceManager.GetString("appTitleShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーが発生しました。 を調べます。
        /// </summary>
        internal static string errorMessage {
            get {
                return ResourceManager.GetString("errorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CDA取込ツールを終了しますか？ を調べます。
        /// </summary>
        internal static string exitMessage {
            get {
                return ResourceManager.GetString("exitMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   http://localhost:8080/ を調べます。
        /// </summary>
        internal static string jiraUrl {
            get {
                return ResourceManager.GetString("jiraUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 件のエラーがありました。 を調べます。
        /// </summary>
        internal static string outputErorrMessage1 {
            get {
                return ResourceManager.GetString("outputErorrMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   詳細は検索フォルダのエラーログを確認してください。 を調べます。
        /// </summary>
        internal static string outputErorrMessage2 {
            get {
                return ResourceManager.GetString("outputErorrMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取込を中止しました。 を調べます。
        /// </summary>
        internal static string outputErrorMessage3 {
            get {
                return ResourceManager.GetString("outputErrorMessage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取込が正常に終了しました。 を調べます。
        /// </summary>
        internal static string outputSuccessMessage {
            get {
                return ResourceManager.GetString("outputSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スタイルシートが見つかりません。 を調べます。
        /// </summary>
        internal static string styleSheetNotFoundMessage {
            get {
                return ResourceManager.GetString("styleSheetNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検証を開始します。 を調べます。
        /// </summary>
        internal static string validateMessageBeginning {
            get {
                return ResourceManager.GetString("validateMessageBeginning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検証が終了しました。 を調べます。
        /// </summary>
        internal static string validateMessageCompleted {
            get {
                return ResourceManager.GetString("validateMessageCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーはありませんでした。 を調べます。
        /// </summary>
        internal static string validateMessageCompletedNormally {
            get {
                return ResourceManager.GetString("validateMessageCompletedNormally", resourceCulture);
            }
        }
    }
}
