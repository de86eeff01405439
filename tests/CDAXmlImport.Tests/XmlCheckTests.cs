/*
 * Runs the whole XmlCheck pipeline against generated CDA files: schema validation, parse failures,
 * missing configuration files, plug-in loading, culture-specific messages and the XmlCheckCommon
 * helpers. The base class copies the deployed Schema folder into the per-test root folder and
 * points XmlCheckInfo at that copy. Tests can therefore delete or rewrite schema, config and
 * message files without touching the deployed folder. Check writes a report as a CDA file, applies
 * an optional XDocument edit, saves the file and returns DoCheck's result table. Rows hold Line,
 * Pos, XPath, Info and ErrorType.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CDAXmlCheckLib;
using Xunit;

namespace CDAXmlImport.Tests
{
    /// <summary>XmlCheck on CDA files, with the program's Schema folder copied to a temp folder.</summary>
    public abstract class XmlCheckTestBase : TempFolderTest
    {
        /// <summary>
        /// CDA elements sit in the HL7 v3 namespace, so every lookup in an edit must qualify the
        /// element name with it.
        /// </summary>
        internal static readonly XNamespace Hl7 = "urn:hl7-org:v3";
        protected readonly string schemaFolder;

        protected XmlCheckTestBase()
        {
            schemaFolder = Path.Combine(root, "Schema");
            Directory.CreateDirectory(schemaFolder);
            // Copies the Schema folder beside the test binaries. File.Copy does not overwrite, so
            // this depends on schemaFolder having just been created empty.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema")))
            {
                File.Copy(file, Path.Combine(schemaFolder, Path.GetFileName(file)));
            }
            // XmlCheckInfo holds the schema path statically, so each test instance points it at
            // its own copy before checking.
            XmlCheckInfo.SetSchemaFilePathWithoutSave(Path.Combine(schemaFolder, "CDA.xsd"));
        }

        /// <summary>Writes a valid CDA file, lets edit change it, and checks it.</summary>
        internal DataTable Check(Action<XDocument> edit = null, ReportSystemDomain.Report report = null)
        {
            // Without a report, the default graph for exam X1 is written.
            string path = CdaFiles.Write(root, report ?? TestReports.Create("X1", "P-X1", 1));
            if (edit != null)
            {
                // The file is loaded, edited and saved back to the same path, so DoCheck reads the
                // edited text.
                XDocument document = XDocument.Load(path);
                edit(document);
                document.Save(path);
            }
            return new XmlCheck().DoCheck(path);
        }

        /// <summary>
        /// Returns the first patient element anywhere in the document; it throws if there is none.
        /// </summary>
        internal static XElement Patient(XDocument document)
        {
            return document.Descendants(Hl7 + "patient").First();
        }
    }

    public class XmlCheckTests : XmlCheckTestBase
    {
        [Fact]
        public void DoCheck_ValidDocument_GivesNoRows()
        {
            Assert.Empty(Check().Rows);
        }

        [Fact]
        public void DoCheck_SchemaErrors_GiveLinePositionPrefixFreeXPathAndMessage()
        {
            DataTable result = Check(d =>
            {
                // A hyphenated date does not fit the birthTime value type, and unknownPart is not
                // a schema element, which gives two schema errors.
                Patient(d).Element(Hl7 + "birthTime").SetAttributeValue("value", "1970-04-01");
                Patient(d).Add(new XElement(Hl7 + "unknownPart"));
            });

            DataRow attribute = result.Rows.Cast<DataRow>().Single(r => ((string)r["XPath"]).EndsWith("/@value"));
            // Schema rows number each XPath step, for example patient[1], and leave out namespace
            // prefixes.
            Assert.Equal("/ClinicalDocument[1]/recordTarget[1]/patientRole[1]/patient[1]/birthTime[1]/@value", attribute["XPath"]);
            Assert.True((int)attribute["Line"] > 1 && (int)attribute["Pos"] > 1);
            Assert.Equal("エラー", attribute["ErrorType"]);
            Assert.Contains("value", (string)attribute["Info"]);
            Assert.Contains(result.Rows.Cast<DataRow>(), r => (string)r["XPath"] == "/ClinicalDocument[1]/recordTarget[1]/patientRole[1]/patient[1]/unknownPart[1]");
        }

        [Fact]
        public void DoCheck_MalformedFile_GivesOneParseRowAndRunsNoRule()
        {
            string path = CdaFiles.Write(root, TestReports.Create("X2", "P-X2", 1));
            // Adding a stray "<" inside the start tag makes the XML malformed. The gender code X
            // would also fail a rule, so a single row shows that no rule ran.
            File.WriteAllText(path, File.ReadAllText(path).Replace("<administrativeGenderCode code=\"M\"", "<administrativeGenderCode code=\"X\" <"));

            DataRow row = new XmlCheck().DoCheck(path).Rows.Cast<DataRow>().Single();
            Assert.Equal("エラー", row["ErrorType"]);
            Assert.True((int)row["Line"] > 1);
            // A parse failure has a line but no XPath.
            Assert.Equal(DBNull.Value, row["XPath"]);
        }

        [Theory]
        [InlineData("CDA.xsd", "スキーマファイルが見つからないエラーメッセージ")]
        [InlineData("CDA.chkconfig", "chkconfigファイルが見つからないエラーメッセージ")]
        [InlineData("CDA.chkmessage", "chkmessageファイルが見つからないエラーメッセージ")]
        public void DoCheck_MissingSchemaFile_GivesItsRow(string missing, string message)
        {
            // Deletes one of the three files. The invalid gender code would produce a rule row, so
            // Single shows that only the missing-file row is reported.
            File.Delete(Path.Combine(schemaFolder, missing));

            DataRow row = Check(d => Patient(d).Element(Hl7 + "administrativeGenderCode").SetAttributeValue("code", "X")).Rows.Cast<DataRow>().Single();
            // The message is followed by bracketed detail.
            Assert.StartsWith(message + "[", (string)row["Info"]);
            Assert.Equal("エラー", row["ErrorType"]);
        }

        [Fact]
        public void DoCheck_MissingPluginDll_GivesItsRowAndRunsTheOtherRules()
        {
            string chkconfig = Path.Combine(schemaFolder, "CDA.chkconfig");
            // Renaming a rule's type makes the loader look for CheckMissing.dll.
            File.WriteAllText(chkconfig, File.ReadAllText(chkconfig).Replace("type=\"CheckTagExists\"", "type=\"CheckMissing\""));

            DataRow[] rows = Check(d => Patient(d).Element(Hl7 + "administrativeGenderCode").SetAttributeValue("code", "X")).Rows.Cast<DataRow>().ToArray();
            Assert.StartsWith("外部定義チェックDLLが見つからないエラーメッセージ[", (string)rows[0]["Info"]);
            Assert.EndsWith("CheckMissing.dll]", (string)rows[0]["Info"]);
            // The gender rule still reports after the missing-DLL row, so one missing DLL does not
            // stop the other rules.
            Assert.Equal("性別コードは M、F、UN のいずれかです。", rows[1]["Info"]);
        }

        [Fact]
        public void DoCheck_CultureMessageFile_WinsOverTheBaseFile()
        {
            // The culture file defines only E0002. The first row takes its culture text, while the
            // postal row keeps the base text, so any id missing from the culture file falls back
            // to the base file.
            File.WriteAllText(Path.Combine(schemaFolder, "CDA." + XmlCheckInfo.GetCultureName() + ".chkmessage"),
                "<errorMessages><message id=\"E0002\">culture text</message></errorMessages>");

            DataTable result = Check(d =>
            {
                Patient(d).Element(Hl7 + "administrativeGenderCode").SetAttributeValue("code", "X");
                d.Descendants(Hl7 + "postalCode").First().Value = "12-345";
            });
            Assert.Equal(new[] { "culture text", "郵便番号の形式が正しくありません。" }, result.Rows.Cast<DataRow>().Select(r => (string)r["Info"]).ToArray());
        }

        [Fact]
        public void XmlCheckCommon_ReadsTheResultTable()
        {
            DataTable warnings = Check(d => d.Descendants(Hl7 + "postalCode").First().Value = "12-345");
            Assert.False(XmlCheckCommon.ExistsError(warnings));
            // A table with only a postal-code warning row has a warning but no error.
            Assert.True(XmlCheckCommon.ExistsWarning(warnings));

            DataTable errors = Check(d => Patient(d).Element(Hl7 + "administrativeGenderCode").SetAttributeValue("code", "X"));
            Assert.True(XmlCheckCommon.ExistsError(errors));
            // ExistsWarning is also true when the only row is an error.
            Assert.True(XmlCheckCommon.ExistsWarning(errors));
            DataRow row = errors.Rows[0];
            // Each CSV line puts Line and Pos unquoted, then XPath, Info and ErrorType in quotes,
            // and ends with CRLF.
            Assert.Equal(string.Format("{0},{1},\"/ClinicalDocument/recordTarget/patientRole/patient/administrativeGenderCode/@code\",\"性別コードは M、F、UN のいずれかです。\",\"エラー\"\r\n", row["Line"], row["Pos"]),
                XmlCheckCommon.ResultDataTableToCSV(errors));
            // A blank row adds no CSV line, so the output still ends with one newline.
            errors.Rows.Add(errors.NewRow());
            Assert.Equal(1, XmlCheckCommon.ResultDataTableToCSV(errors).Split('\n').Length - 1);

            // The literal escape text backslash-r backslash-n turns into a real CR and LF; null
            // passes through unchanged.
            Assert.Equal("a\r\nb", XmlCheckCommon.ReplaceNewLine(@"a\r\nb"));
            Assert.Null(XmlCheckCommon.ReplaceNewLine(null));
        }

        [Fact]
        public void XmlCheckInfo_IgnoresAMissingSchemaPathAndANullCulture()
        {
            string schema = XmlCheckInfo.GetSchemaFilePath();
            string culture = XmlCheckInfo.GetCultureName();

            // A schema path to a file that does not exist, and a null culture, are both ignored,
            // so the earlier values stay.
            XmlCheckInfo.SetSchemaFilePathWithoutSave(Path.Combine(root, "none.xsd"));
            XmlCheckInfo.SetCultureName(null);

            Assert.Equal(schema, XmlCheckInfo.GetSchemaFilePath());
            Assert.Equal(culture, XmlCheckInfo.GetCultureName());
        }
    }
}
