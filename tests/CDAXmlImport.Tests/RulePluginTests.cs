/*
 * Checks the rule plug-ins that run after schema validation, one rule per test. Each test edits
 * one node of a generated valid CDA document through the inherited Check and compares the rows
 * XmlCheck returns. Because the unedited document gives no rows, every row asserted here comes
 * from that one edit. Comparisons use ErrorType and Info, and sometimes XPath and Line, to show
 * which node a rule reports.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace CDAXmlImport.Tests
{
    /// <summary>Each rule plug-in, loaded by XmlCheck through the program's CDA.chkconfig.</summary>
    public class RulePluginTests : XmlCheckTestBase
    {
        /// <summary>
        /// Joins each row to "ErrorType:Info" so a whole result compares as one string array in row
        /// order.
        /// </summary>
        private static string[] Rows(DataTable result)
        {
            return result.Rows.Cast<DataRow>().Select(r => r["ErrorType"] + ":" + r["Info"]).ToArray();
        }

        [Fact]
        public void CheckTagExists_MissingPatientId_IsAnErrorWithoutPosition()
        {
            // Setting the attribute value to null removes extension from the first patientRole id,
            // which leaves the patient ID empty.
            DataTable result = Check(d => d.Descendants(Hl7 + "patientRole").First().Element(Hl7 + "id").SetAttributeValue("extension", null));

            DataRow row = result.Rows.Cast<DataRow>().Single();
            Assert.Equal("エラー:患者IDがありません。", row["ErrorType"] + ":" + row["Info"]);
            // Rule rows give an XPath without position predicates, unlike schema rows, which
            // number each step.
            Assert.Equal("/ClinicalDocument/recordTarget/patientRole/id/@extension", row["XPath"]);
            // The row points at no line, so Line holds DBNull rather than a number.
            Assert.Equal(System.DBNull.Value, row["Line"]);
        }

        [Fact]
        public void CheckStatic_UnlistedSexCode_IsAnError()
        {
            // Lowercase "m" is rejected, so matching against the listed codes is case-sensitive.
            DataTable result = Check(d => Patient(d).Element(Hl7 + "administrativeGenderCode").SetAttributeValue("code", "m"));
            Assert.Equal(new[] { "エラー:性別コードは M、F、UN のいずれかです。" }, Rows(result));
        }

        [Fact]
        public void CheckCharType_EachNameClass_WarnsOnAForeignCharacter()
        {
            DataTable result = Check(d =>
            {
                // Assumes the written patient has at least three name elements, in the order the
                // expected rows name them: ABC, SYL, IDE.
                XElement[] names = Patient(d).Elements(Hl7 + "name").ToArray();
                names[0].Element(Hl7 + "given").Value = "Tarö";
                names[1].Element(Hl7 + "family").Value = "山田1";
                names[2].Element(Hl7 + "family").Value = "やまだ";
            });

            Assert.Equal(new[]
            {
                "注意喚起:患者氏名（ABC）に英字以外の文字があります。",
                "注意喚起:患者氏名（SYL）に半角カナ以外の文字があります。",
                "注意喚起:患者氏名（IDE）に漢字・かな以外の文字があります。",
            }, Rows(result));
            // The row points at the failing node, the second of the ABC name parts.
            DataRow abc = result.Rows[0];
            // Repeats the check with only the given-name edit; equal Line values show that the ABC
            // row points at the given element.
            DataRow given = Check(d => Patient(d).Elements(Hl7 + "name").First().Element(Hl7 + "given").Value = "Tarö").Rows[0];
            Assert.Equal(abc["Line"], given["Line"]);
        }

        [Fact]
        public void CheckRegular_PostalCodeMatchingNoPattern_Warns()
        {
            // The hyphenated code matches a pattern and gives no row, while the trailing letter in
            // the second value matches none.
            Assert.Empty(Check(d => d.Descendants(Hl7 + "postalCode").First().Value = "100-0001").Rows);
            Assert.Equal(new[] { "注意喚起:郵便番号の形式が正しくありません。" }, Rows(Check(d => d.Descendants(Hl7 + "postalCode").First().Value = "1000001x")));
        }

        [Fact]
        public void CheckFileExists_AppendixResolvesAgainstTheCheckedFilesFolder()
        {
            ReportSystemDomain.Report report = TestReports.Create("X3", "P-X3", 1);
            report.ReportAppendixes.Add(new ReportSystemDomain.ReportAppendix { FileName = "H1_P-X3_001.jpg", FileInfo = "正面" });

            Assert.Equal(new[] { "エラー:添付画像ファイルが CDA ファイルと同じフォルダにありません。" }, Rows(Check(null, report)));

            // The folder path must be where CdaFiles.Write put this exam's CDA file; only the
            // file's presence counts, so one byte is enough.
            File.WriteAllBytes(Path.Combine(root, "20240115", "X3", "H1_P-X3_001.jpg"), new byte[] { 1 });
            Assert.Empty(Check(null, report).Rows);
        }
    }
}
