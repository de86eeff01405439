/*
 * Renders an XML file as a page in the window's embedded browser. The constructor puts the file
 * name in the title and calls setCDATable. setCDATable finds a stylesheet next to the configured
 * schema path, transforms the XML in memory and passes the result to the browser. Each failure is
 * reported in a message box and makes setCDATable return false, and the constructor then closes
 * the window.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Schema;

namespace CDAXmlImport
{
    public partial class CDAViewer : Window
    {
        public CDAViewer(string xmlFilePath)
        {
            InitializeComponent();
            this.CDAViewerWindow.Title = "画像診断レポート - " + Path.GetFileName(xmlFilePath);
            // setCDATable has already shown its own error message when it returns false, so
            // closing here needs no further notice.
            if (!setCDATable(xmlFilePath))
            {
                this.Close();
            }
        }
        public Boolean setCDATable(string xmlFilePath)
        {
            Boolean retVal = true;

            // CDA.xslの確認
            string schemaFilePathFull = getSchemaFilePathFull();
            string xslDir = Path.GetDirectoryName(schemaFilePathFull);
            string schemaFileName = Path.GetFileNameWithoutExtension(schemaFilePathFull);
            // The stylesheet shares the schema's base name and sits beside it. For example, a
            // setting of "Schema\CDA.xsd" gives "<exe folder>\Schema\CDA.xsl", whatever the
            // current directory is.
            string xslFilepath = xslDir + @"\" + schemaFileName + ".xsl";
            // Only the stylesheet's presence is checked. The schema file supplies just a folder
            // and a base name, so a present .xsl with no .xsd still goes ahead.
            if (File.Exists(xslFilepath))
            {
                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTDs in the document are parsed rather than rejected. With no resolver, no
                    // external DTD or entity file is fetched for them.
                    readerSettings.DtdProcessing = DtdProcessing.Parse;
                    readerSettings.XmlResolver = null;
                    XPathDocument xpdoc;
                    using (XmlReader reader = XmlReader.Create(xmlFilePath, readerSettings))
                    {
                        xpdoc = new XPathDocument(reader);
                    }
                    // The transform output is buffered in memory and decoded as UTF-8 for
                    // NavigateToString, so no temporary page file is written to disk.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    XmlWriter writer = XmlWriter.Create(ms);
                    XslCompiledTransform xslCmpl = new XslCompiledTransform();
                    xslCmpl.Load(xslFilepath);
                    xslCmpl.Transform(xpdoc, writer);
                    webBrowserXMLTable.NavigateToString(
                        System.Text.Encoding.UTF8.GetString(
                            ms.ToArray()
                        )
                    );
                }
                catch (System.Xml.XmlException exc)
                {
                    System.Windows.Forms.MessageBox.Show(
                    "無効なXMLファイルです。",
                    "XML読み込みエラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                    retVal = false;
                }
                catch (System.InvalidOperationException exc)
                {
                    System.Windows.Forms.MessageBox.Show(
                    "無効なXMLファイルです。",
                    "XML読み込みエラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                    retVal = false;
                }
                catch (Exception exc)
                {
                    // Any error not caught by the two handlers above, including stylesheet load
                    // failures, is reported as a stylesheet problem.
                    System.Windows.Forms.MessageBox.Show(
                    "CDA.xslファイルが正しく読み込めません。",
                    "XSLT読み込みエラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                    retVal = false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                "CDA.xsl もしくは CDA.xsdが存在しません。",
                "XSLT読み込みエラー",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Reads the schema path from the application settings. It may be relative, and
        /// getSchemaFilePathFull resolves it.
        /// </summary>
        public string getSchemaFilePath()
        {
            // 設定ファイルのパスを取得
            string schemaFilePath = Properties.Settings.Default.defaultSchemaFilePath;

            return schemaFilePath;
        }
        public string getSchemaFilePathFull()
        {
            Assembly myAssembly = Assembly.GetEntryAssembly();
            string currentPath = myAssembly.Location;
            string schemaFilePath = getSchemaFilePath();
            // GetFullPath collapses relative segments. With the program at C:\App\CDAXmlImport.exe
            // and a setting of ..\Schema\CDA.xsd, the result is C:\Schema\CDA.xsd.
            string schemaFilePathFull = System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(currentPath) + @"\" + schemaFilePath);
            return schemaFilePathFull;
        }
    }
}
