namespace CDAXmlCheckLib.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CDAXmlCheckLib.Properties.Resources", typeof(Resources).Assembly);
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
        ///   chkconfigファイルが見つからないエラーメッセージ を調べます。
        /// </summary>
        internal static string errorMessageChkconfigNotFound {
            get {
                return ResourceManager.GetString("errorMessageChkconfigNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   chkmessageファイルが見つからないエラーメッセージ を調べます。
        /// </summary>
        internal static string errorMessageChkmessageNotFound {
            get {
                return ResourceManager.GetString("errorMessageChkmessageNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   外部定義チェックDLLが見つからないエラーメッセージ を調べます。
        /// </summary>
        internal static string errorMessageDllNotFound {
            get {
                return ResourceManager.GetString("errorMessageDllNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スキーマファイルが見つからないエラーメッセージ を調べます。
        /// </summary>
        internal static string errorMessageSchemaFileNotFound {
            get {
                return ResourceManager.GetString("errorMessageSchemaFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー を調べます。
        /// </summary>
        internal static string errorText {
            get {
                return ResourceManager.GetString("errorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検証中に予期せぬエラーが発生しました。ご担当者へ障害報告をお願いいたします。
        ///[障害]{0}
        ///[詳細情報]{1} を調べます。
        /// </summary>
        internal static string exceptionMessageXmlCheckDoCheck {
            get {
                return ResourceManager.GetString("exceptionMessageXmlCheckDoCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   注意喚起 を調べます。
        /// </summary>
        internal static string warningText {
            get {
                return ResourceManager.GetString("warningText", resourceCulture);
            }
        }
    }
}
