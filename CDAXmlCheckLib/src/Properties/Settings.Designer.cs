namespace CDAXmlCheckLib.Properties {
    /// <summary>
    ///   XML チェックの設定。スキーマの場所とメッセージのカルチャはユーザー設定として保存される。
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Schema\\CDA.xsd")]
        public string defaultSchemaFilePath {
            get {
                return ((string)(this["defaultSchemaFilePath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Schema\\CDA.xsd")]
        public string schemaFilePath {
            get {
                return ((string)(this["schemaFilePath"]));
            }
            set {
                this["schemaFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ja-JP")]
        public string cultureName {
            get {
                return ((string)(this["cultureName"]));
            }
            set {
                this["cultureName"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("cda")]
        public string defaultNamespacesPrefix {
            get {
                return ((string)(this["defaultNamespacesPrefix"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("urn:hl7-org:v3")]
        public string defaultNamespaces {
            get {
                return ((string)(this["defaultNamespaces"]));
            }
        }
    }
}
