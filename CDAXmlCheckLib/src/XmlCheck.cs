/*
 * Checks one XML file in two stages and records each finding as a row in a DataTable that every
 * method here shares. DoCheck first resets that table, then runs SchemaCheck against the
 * configured schema, and runs ExtendCheck only when SchemaCheck returns true. ExtendCheck reads a
 * .chkconfig file kept beside the schema; each setting names an XPath and a plug-in DLL, and the
 * plug-in's DoCheck is called by reflection on the text of each matched node. Line and column
 * numbers come from GetXmlLineInfoList, which re-reads the file and evaluates the XPath again.
 * Message text comes from .chkmessage files, with a culture-specific file tried first. Unexpected
 * exceptions are wrapped in XmlCheckException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CDAXmlCheckLib.Properties;

namespace CDAXmlCheckLib
{
    /// <summary>
    /// One result table lives on each instance and is reused. Every DoCheck call clears it and
    /// returns the same object, so a caller still holding an earlier result will see it emptied by
    /// the next check.
    /// </summary>
    public class XmlCheck
    {
        /// <summary>
        /// [初期化]チェック結果記録用データテーブル作成及び初期化メソッド
        /// </summary>
        /// <returns>チェック結果記録用DataTable</returns>
        public DataTable InitResultDataTable()
        {

            try
            {
                // The first call creates the table with six columns. Later calls clear only the
                // rows and keep the columns, so the same DataTable instance is returned each time.
                // Line and Pos are int columns; a row that never sets them keeps DBNull there.
                if (m_resultDataTable == null)
                {
                    m_resultDataTable = new DataTable();
                    m_resultDataTable.Columns.Add("Icon", typeof(String));
                    m_resultDataTable.Columns.Add("Line", typeof(int));
                    m_resultDataTable.Columns.Add("Pos", typeof(int));
                    m_resultDataTable.Columns.Add("XPath", typeof(String));
                    m_resultDataTable.Columns.Add("Info", typeof(String));
                    m_resultDataTable.Columns.Add("ErrorType", typeof(String));
                }
                else
                {
                    m_resultDataTable.Clear();
                }

            }
            catch (Exception e)
            {
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck, e);
            }

            return m_resultDataTable;
        }

        /// <summary>
        /// チェック結果記録用データテーブル
        /// </summary>
        private DataTable m_resultDataTable;

         
        /// <summary>
        /// 拡張チェックメソッド
        /// </summary>
        /// <param name="xmlFilePath">チェック対象XMLファイルパス</param>
        private void ExtendCheck(string xmlFilePath)
        {
            try
            {
                //def、chkconfig、chkmessageファイルの読み込み
                string schemaFileDirectoryPath = Path.GetDirectoryName(XmlCheckInfo.GetSchemaFilePath());
                // The paths of the companion files come from the schema path. For a schema
                // dir\a.xsd and culture name "en", the files are dir\a.chkconfig, dir\a.chkmessage
                // and dir\a.en.chkmessage.
                string schemaFileNameWithoutExtension = Path.GetFileNameWithoutExtension(XmlCheckInfo.GetSchemaFilePath());

                //chkconfigファイルパスの取得
                string chkconfigFilePath = schemaFileDirectoryPath + @"\" + schemaFileNameWithoutExtension + @".chkconfig";
                XmlDocument chkconfigXmlDocument = new XmlDocument();
                // With no resolver, external references in these configuration files are not
                // fetched when they are loaded.
                chkconfigXmlDocument.XmlResolver = null;
                // A missing .chkconfig adds one error row, with no line, position or XPath, and
                // ends the whole extension stage at once.
                if (!File.Exists(chkconfigFilePath))
                {
                    DataRow row = m_resultDataTable.NewRow();
                    row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                    row["ErrorType"] = Resources.errorText;
                    row["Info"] = Resources.errorMessageChkconfigNotFound + "[" + chkconfigFilePath + "]";
                    m_resultDataTable.Rows.Add(row);
                    return;
                }

                chkconfigXmlDocument.Load(chkconfigFilePath);

                //chkmessageファイルパスの取得
                string chkmessageFilePath = schemaFileDirectoryPath + @"\" + schemaFileNameWithoutExtension + @".chkmessage";
                XmlDocument chkmessageXmlDocument = new XmlDocument();
                chkmessageXmlDocument.XmlResolver = null;
                // A missing base .chkmessage is handled the same way: one error row, and no
                // setting is run at all.
                if (!File.Exists(chkmessageFilePath))
                {
                    DataRow row = m_resultDataTable.NewRow();
                    row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                    row["ErrorType"] = Resources.errorText;
                    row["Info"] = Resources.errorMessageChkmessageNotFound + "[" + chkmessageFilePath + "]";
                    m_resultDataTable.Rows.Add(row);
                    return;
                }

                chkmessageXmlDocument.Load(chkmessageFilePath);

                //言語別chkmessageファイルパスの取得
                string chkmessageCultureFilePath = schemaFileDirectoryPath + @"\" + schemaFileNameWithoutExtension + @"." + XmlCheckInfo.GetCultureName() + ".chkmessage";
                XmlDocument chkmessageCultureXmlDocument = new XmlDocument();
                chkmessageCultureXmlDocument.XmlResolver = null;
                // The culture file is optional. When it is absent, an empty document is passed on,
                // its lookup in GetErrorMessage finds nothing, and the base .chkmessage is used
                // instead.
                if (File.Exists(chkmessageCultureFilePath))
                {
                    chkmessageCultureXmlDocument.Load(chkmessageCultureFilePath);
                }


                // Each setting element is one check. GetAttribute returns an empty string for a
                // missing attribute, so an absent errorType falls into the warning branch below.
                foreach (XmlNode settingNode in chkconfigXmlDocument.SelectNodes("//validateSettings/setting"))
                {

                    //チェック設定の取得
                    var xPath = ((XmlElement)settingNode).GetAttribute("xPath");
                    var type = ((XmlElement)settingNode).GetAttribute("type");
                    var errorType = ((XmlElement)settingNode).GetAttribute("errorType");
                    var errorMessageId = ((XmlElement)settingNode).GetAttribute("errorMessageId");

                    //dllファイルパスの取得
                    string dllFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\" + type + ".dll";
                    if (!File.Exists(dllFilePath))
                    {
                        DataRow row = m_resultDataTable.NewRow();
                        row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                        row["ErrorType"] = Resources.errorText;
                        row["Info"] = Resources.errorMessageDllNotFound + "[" + dllFilePath + "]";
                        m_resultDataTable.Rows.Add(row);
                        continue;
                    }

                    //独自定義チェック用クラスオブジェクトの取得
                    Assembly assembly = Assembly.LoadFrom(dllFilePath);
                    // The plug-in must hold a class named <type>.Validate with a public DoCheck
                    // method that takes a string and the settingParams element. If the class is
                    // not found, the GetType call on the next line throws, and the catch below
                    // wraps the exception.
                    var objExtendCheck = assembly.CreateInstance(type + ".Validate");
                    var typeExtendCheck = objExtendCheck.GetType();
                    var extendMethod = typeExtendCheck.GetMethod("DoCheck");

                    // XMLの設定値を取得
                    var settingParams = settingNode["settingParams"];

                    //XPathからdefaultNamespacePrefixを削除
                    string xPathToCheck = xPath.Replace(Settings.Default.defaultNamespacesPrefix + @":", "");

                    //処理中のノード番号
                    int count = 0;

                    //チェック対象XMLの読み込み
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    // The target XML is loaded again for every setting, so the plug-ins never
                    // share a document.
                    xmlDocument.Load(xmlFilePath);
                    XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                    // The configured prefix is bound to the default namespace, so chkconfig XPaths
                    // can name elements that are in that namespace.
                    xmlNamespaceManager.AddNamespace(Settings.Default.defaultNamespacesPrefix, Settings.Default.defaultNamespaces);

                    XmlNodeList nodes = xmlDocument.SelectNodes(xPath, xmlNamespaceManager);

                    // When nothing matches, only a setting of type CheckTagExists reports a row,
                    // with no line or position. Every other type reports nothing.
                    if (nodes.Count == 0)
                    {
                        //独自定義チェッククラス名がCheckTagExistsの場合は、XPathで指定した要素が存在しない場合にエラーを出力する
                        if (type == @"CheckTagExists")
            {
                    DataRow row = m_resultDataTable.NewRow();
                // The comparison is case-sensitive, so any errorType other than exactly ERROR, an
                // empty one included, gives a warning row.
                if (errorType == @"ERROR")
                {
                    row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                    row["ErrorType"] = Resources.errorText;
                }
                else
                {
                    row["Icon"] = "Icons/109_AllAnnotations_Warning_24x24_72.ico";
                    row["ErrorType"] = Resources.warningText;
                }

                row["XPath"] = xPathToCheck;
                        row["Info"] = GetErrorMessage(chkmessageXmlDocument, chkmessageCultureXmlDocument, errorMessageId);
                m_resultDataTable.Rows.Add(row);

            }
        }
        else
        {
                        foreach (XmlNode xmlNode in nodes) { 

            //独自定義チェック実施（チェック結果がfalseならエラー）メッセージ作成処理
            string inputString = "";
            if (xmlNode != null)
            {
                                // Value is filled for attribute and text nodes. For an element it
                                // is null, so the InnerText below is used instead, which joins all
                                // the descendant text.
                                inputString = xmlNode.Value;
            }

            if (string.IsNullOrEmpty(inputString))
            {
                                inputString = xmlNode.InnerText;
            }

            //メッセージ作成
            string errorMessage = GetErrorMessage(chkmessageXmlDocument, chkmessageCultureXmlDocument, errorMessageId);

            //カレントディレクトリの保存
            string currentDirectory = Directory.GetCurrentDirectory();

            //xmlファイルがある場所に移動
            Directory.SetCurrentDirectory(Path.GetDirectoryName(xmlFilePath));

            // The current directory is switched to the XML file's folder around this call, so
            // relative paths used by the plug-in resolve against the checked file. It is put back
            // even when the plug-in throws.
            try
            {
            // Convert.ToBoolean turns a null result into false, so a plug-in that returns null
            // counts as a failed node.
            object result = extendMethod.Invoke(objExtendCheck, new object[] { inputString, settingParams });
                    if (!Convert.ToBoolean(result))
                    {
                        // Line info is found by evaluating the same XPath over a fresh
                        // XPathDocument. Its entries are paired with the XmlDocument matches by
                        // position in document order. For example, if the third match fails (count
                        // 2), it takes the third entry.
                        System.Collections.Generic.List<IXmlLineInfo> lineInfoList = GetXmlLineInfoList(xmlFilePath, xPath);
                        if (lineInfoList != null)
                        {
                            int lineInfoIndex = 0;
                            foreach (IXmlLineInfo xmlLineInfo in lineInfoList)
                            {
                                // Only the entry at the position of the current node gets a row,
                                // so each failing node yields at most one row.
                                if (count == lineInfoIndex)
                                {
                                    DataRow row = m_resultDataTable.NewRow();

                                    if (errorType == @"ERROR")
                                    {
                                        row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                                        row["ErrorType"] = Resources.errorText;
                                    }
                                    else
                                    {
                                        row["Icon"] = "Icons/109_AllAnnotations_Warning_24x24_72.ico";
                                        row["ErrorType"] = Resources.warningText;
                                    }

                                    //エラー行数の取得
                                    row["Line"] = xmlLineInfo.LineNumber;

                                    //エラー位置の取得
                                    row["Pos"] = xmlLineInfo.LinePosition;

                                    row["XPath"] = xPathToCheck;

                                    //エラーメッセージの取得
                                    row["Info"] = errorMessage;

                                    m_resultDataTable.Rows.Add(row);
                                }
                                lineInfoIndex++;
                            }
                        }
                    }

            }
            finally
            {
            //元の場所に移動
            Directory.SetCurrentDirectory(currentDirectory);
            }

             // The counter moves on for every node, passing or failing, so it stays aligned with
             // the positions in the line-info list.
             count++;
            }
        }
                }
            }
            catch (Exception e)
            {
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck,e);
            }
        }

        /// <summary>メッセージIDからメッセージ内容を取得するメソッド</summary>
        /// <param name="chkmessageXmlDocument">chkmessageドキュメント</param>
        /// <param name="chkmessageCultureXmlDocument">カルチャ別chkmessageドキュメント</param>
        /// <param name="errorMessageId">エラーメッセージID</param>
        /// <returns>エラーメッセージ</returns>
        private static string GetErrorMessage(XmlDocument chkmessageXmlDocument, XmlDocument chkmessageCultureXmlDocument, string errorMessageId)
        {
            string errorMessage = "";
            try
            {
                // The id is placed inside double quotes in the XPath, so an id that contains a
                // double quote makes the expression invalid, and the error is wrapped.
                XmlNode messageNode = chkmessageCultureXmlDocument.SelectSingleNode("//errorMessages/message[@id=\"" + errorMessageId + "\"]");
                if (messageNode == null)
            {
                    messageNode = chkmessageXmlDocument.SelectSingleNode("//errorMessages/message[@id=\"" + errorMessageId + "\"]");
                }
                if (messageNode != null)
                {
                    // A message found in the culture file wins over the base file. If neither file
                    // has the id, an empty string is returned.
                    errorMessage = messageNode.InnerText;
                }
            }
            catch (Exception e)
            {
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck,e);
            }
            return errorMessage;

        }


        /// <summary>
        /// スキーマチェックメソッド
        /// </summary>
        /// <param name="xmlFilePath">チェック対象XMLファイルパス</param>
        private bool SchemaCheck(string xmlFilePath)
        {
        
            try
            {
            //スキーマファイルパスの取得
            string schemaFilePath = XmlCheckInfo.GetSchemaFilePath();

            //スキーマファイルの存在チェック
            if (!File.Exists(schemaFilePath))
            {
                DataRow row = m_resultDataTable.NewRow();
                row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                row["ErrorType"] = Resources.errorText;
                row["Info"] = Resources.errorMessageSchemaFileNotFound + "[" + schemaFilePath + "]";
                m_resultDataTable.Rows.Add(row);
                return false;
            }

                //チェック対象ファイルの読み込み
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Whitespace-only text is dropped, DTDs are parsed with no resolver, and entity
            // expansion is capped at 10,000,000 characters.
            xmlReaderSettings.IgnoreWhitespace = true;
            xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
            xmlReaderSettings.MaxCharactersFromEntities = 10000000;
            xmlReaderSettings.XmlResolver = null;
            XDocument xDocument;
            using (XmlReader xmlReader = XmlReader.Create(xmlFilePath, xmlReaderSettings))
            {
                // Badly formed XML throws XmlException here, and the first catch below records it
                // with its line and position.
                xDocument = XDocument.Load(xmlReader);
            }

            //スキーマファイルの読み込み
            XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
            // The schema is registered under the configured default namespace. A faulty schema
            // throws XmlSchemaException, which the second catch records.
            xmlSchemaSet.Add(Settings.Default.defaultNamespaces, schemaFilePath);

                //エラー発生毎の処理を追加
            xDocument.Validate(xmlSchemaSet, (sender, args) =>
                   {
                //エラーが発生したノードのXPathを取得
                if (sender is XObject)
                {
                       var xObject = sender as XObject;
                       // The XPath built for the node that raised the event is evaluated again by
                       // GetXmlLineInfoList to find its line and column.
                       var xPath = xObject.GetXPath();

                       var xPathToCheck = xPath.Replace(Settings.Default.defaultNamespacesPrefix + @":","");
                       //chkconfigで確認するためXPathから名前空間プレフィックスを削除

                       var lineInfoList = GetXmlLineInfoList(xmlFilePath, xPath);

                       //エラー発生時のメッセージを表示するデータテーブルに情報を追加
                       if (lineInfoList != null)
                       {

                           // Every event becomes an error row, whatever its severity. One row is
                           // added for each node the XPath matches, so a path that matches several
                           // nodes repeats the message for each of them.
                           foreach (var lineInfo in lineInfoList){
                           DataRow row = m_resultDataTable.NewRow();
                           row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                           row["ErrorType"] = Resources.errorText;
                                row["Line"] = lineInfo.LineNumber;

                                row["Pos"] = lineInfo.LinePosition;

                                row["XPath"] = xPathToCheck;

                                row["Info"] = args.Exception.Message;
                                    m_resultDataTable.Rows.Add(row);
                           }
                       }
                   }
                   });
            }
            catch (XmlException e)
            {
                // A parse failure gives a row with line and position but no XPath, and stops both
                // stages.
                DataRow row = m_resultDataTable.NewRow();
                row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                row["ErrorType"] = Resources.errorText;
                row["Line"] = e.LineNumber;
                row["Pos"] = e.LinePosition;
                row["Info"] = e.Message;
                m_resultDataTable.Rows.Add(row);
                return false;
            }
            catch(XmlSchemaException e)
            {
                DataRow row = m_resultDataTable.NewRow();
                row["Icon"] = "Icons/109_AllAnnotations_Error_24x24_72.ico";
                row["ErrorType"] = Resources.errorText;
                row["Line"] = e.LineNumber;
                row["Pos"] = e.LinePosition;
                row["Info"] = e.Message;
                m_resultDataTable.Rows.Add(row);
                return false;
            }
            catch (Exception e)
            {
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck, e);
            }
                // True is returned even when validation events have added rows. False comes only
                // from a missing schema or a caught XmlException or XmlSchemaException.
                return true;
        }


        /// <summary>
        /// XPathから行番号、列番号を取得するメソッド
        /// </summary>
        /// <param name="xmlFilePath">チェック対象ファイルパス</param>
        /// <param name="xPath">対象XPath</param>
        /// <returns>行情報リスト</returns>
        private System.Collections.Generic.List<System.Xml.IXmlLineInfo> GetXmlLineInfoList(string xmlFilePath, string xPath)
        {
            System.Collections.Generic.List<System.Xml.IXmlLineInfo> resultList = null;

            try
            {
                resultList = new System.Collections.Generic.List<System.Xml.IXmlLineInfo>();

                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                // Unlike SchemaCheck, whitespace is kept here, and the line positions are read
                // from the file as it stands.
                xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
                xmlReaderSettings.XmlResolver = null;
                System.Xml.XPath.XPathDocument xPathDocument;
                using (XmlReader xmlReader = XmlReader.Create(xmlFilePath, xmlReaderSettings))
                {
                    xPathDocument = new System.Xml.XPath.XPathDocument(xmlReader);
                }
                System.Xml.XPath.XPathNavigator xPathNavigator = xPathDocument.CreateNavigator();

                System.Xml.XPath.XPathExpression xPathExpression = xPathNavigator.Compile(xPath);
                XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xPathNavigator.NameTable);
                xmlNamespaceManager.AddNamespace(Settings.Default.defaultNamespacesPrefix, Settings.Default.defaultNamespaces);
                // Compiling the XPath and then setting the namespace context lets the same
                // prefixed XPaths resolve in this separate document.
                xPathExpression.SetContext(xmlNamespaceManager);
                System.Xml.XPath.XPathNodeIterator xPathNodeIterator = xPathNavigator.Select(xPathExpression);
                while (xPathNodeIterator.MoveNext())
                {
                    System.Xml.XPath.XPathNavigator navigator = xPathNodeIterator.Current;
                    // Clone gives each entry its own navigator, because the iterator may move
                    // Current on at the next MoveNext. The navigator supplies the line info.
                    System.Xml.IXmlLineInfo lineInfo = navigator.Clone() as System.Xml.IXmlLineInfo;
                    resultList.Add(lineInfo);
                }
            }
            catch (Exception e)
            {
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck,e);
            }

            // On success the list is never null; it is empty when nothing matches, and it is in
            // document order.
            return resultList;
        }


        /// <summary>XMLチェックメソッド</summary>
        /// <param name="xmlFilePath">チェック対象XMLファイルパス</param>
        /// <returns>エラー情報テーブル</returns>
        public DataTable DoCheck(string xmlFilePath)
        {
            // The reset comes first, so rows from an earlier call on this instance are gone before
            // the new checks write theirs.
            try
            {
                //チェック結果記録用テーブルを初期化
                InitResultDataTable();

                //XMLスキーマファイルチェックを実施
                if (SchemaCheck(xmlFilePath))
                {
                //スキーマチェックでエラーが出なかった場合は拡張チェックを実施
                ExtendCheck(xmlFilePath);
                }
            }
            catch (Exception e)
            {
                // An XmlCheckException from an inner stage is wrapped again, so the real cause can
                // sit several InnerException levels down.
                throw new XmlCheckException(Resources.exceptionMessageXmlCheckDoCheck, e);
            }

            //チェック結果記録テーブルを返却
            return m_resultDataTable;
        }
    }
}
