namespace CDAXmlImport.Properties {
    /// <summary>
    ///   CDA取込ツールの設定。スキーマの場所（exe からの相対パス）と、終了時に保存するウィンドウ配置。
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
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<WINDOWPLACEMENT xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <length>44</length>
  <flags>0</flags>
  <showCmd>1</showCmd>
  <minPosition><X>-1</X><Y>-1</Y></minPosition>
  <maxPosition><X>-1</X><Y>-1</Y></maxPosition>
  <normalPosition><Left>100</Left><Top>100</Top><Right>1124</Right><Bottom>868</Bottom></normalPosition>
</WINDOWPLACEMENT>")]
        public global::CDAXmlImport.WINDOWPLACEMENT windowPlacement {
            get {
                return ((global::CDAXmlImport.WINDOWPLACEMENT)(this["windowPlacement"]));
            }
            set {
                this["windowPlacement"] = value;
            }
        }
    }
}
