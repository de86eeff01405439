/*
 * Round-trip tests between the domain Report and a CDA file. TestReports.Create builds a filled
 * report. CdaFiles.Write converts it and serializes it into this test's own temp folder under the
 * naming rule. CdaFiles.Import reads it back and maps it, taking the exam ID and revision from the
 * file name. Two tests call CDAReportMapperImpl directly: one passes a revision that disagrees
 * with the document, the other maps the converted object without writing XML.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CDAXmlCheckLib;
using Xunit;
using ReportSystemDomain;

namespace CDAXmlImport.Tests
{
    /// <summary>Report to CDA file (ConvertCDA) and back (ReadCDA + ImportCDA).</summary>
    public class CDAMappingTests : TempFolderTest
    {
        [Fact]
        public void ConvertCDA_WrittenFile_PassesTheProgramsSchemaCheck()
        {
            // Points the checker at the CDA.xsd under Schema in the test output folder before any
            // check runs.
            XmlCheckInfo.SetSchemaFilePathWithoutSave(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "CDA.xsd"));
            string path = CdaFiles.Write(root, TestReports.Create("M1", "P-M1", 2));

            // The test takes an empty result table as a passed schema check.
            DataTable result = new XmlCheck().DoCheck(path);

            Assert.Empty(result.Rows);
            // The name joins H1, patient ID, exam day as yyyyMMdd, accession number, exam ID and
            // revision with '_': here patient P-M1, accession ACC-M1, exam M1 and revision 2.
            Assert.Equal("H1_P-M1_20240115_ACC-M1_M1_2.xml", Path.GetFileName(path));
        }

        [Fact]
        public void ImportCDA_ReadsBackEveryCarriedFieldAndTheAppendixImages()
        {
            Report source = TestReports.Create("M2", "P-M2", 3);
            // Two appendixes in this order; their info texts must come back attached to the first
            // and second image files found beside the XML.
            source.ReportAppendixes.Add(new ReportAppendix { FileName = "x.jpg", FileInfo = "正面像" });
            source.ReportAppendixes.Add(new ReportAppendix { FileName = "y.jpg", FileInfo = "側面像" });
            string path = CdaFiles.Write(root, source);
            string prefix = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
            // These files are named by the XML file's own name plus a suffix. Only prefix_NNN with
            // .jpg or .jpeg is expected to be taken, so _001.jpg and _002.jpeg become appendixes 1
            // and 2 and _x_003.jpg is left out.
            File.WriteAllBytes(prefix + "_001.jpg", new byte[] { 1 });
            File.WriteAllBytes(prefix + "_002.jpeg", new byte[] { 2 });
            File.WriteAllBytes(prefix + "_x_003.jpg", new byte[] { 3 });
            // Matches prefix_???.jpg and sorts first, but is skipped by the naming rule: it must not shift the info texts.
            File.WriteAllBytes(prefix + "_0_1.jpg", new byte[] { 4 });

            // Import reads exam M2 and revision 3 from the file name and looks for appendix images
            // in the XML's folder.
            Report report = CdaFiles.Import(path);

            Patient patient = report.ExamResult.Order.Patient;
            Patient sourcePatient = source.ExamResult.Order.Patient;
            // Each named property is read by reflection from source and result; a misspelled name
            // makes GetProperty return null, so the test fails on GetValue rather than passing.
            foreach (string name in new[] { "ID", "LName_E", "FName_E", "LName_S", "FName_S", "LName_P", "FName_P", "Sex", "Birthday", "Tel", "Postal",
                "AddressPref", "AddressDet", "Marital", "BlngHosp", "BlngHospTel", "BlngHospZip", "BlngHospAddrPref", "BlngHospAddrDet", "BloodType", "Comments", "DiseaseHistory" })
            {
                Assert.Equal(typeof(Patient).GetProperty(name).GetValue(sourcePatient), typeof(Patient).GetProperty(name).GetValue(patient));
            }
            Order order = report.ExamResult.Order;
            foreach (string name in new[] { "ExamID", "RequestPersonID", "ScheduledDateTime", "RequestPersonLName_S", "RequestPersonFName_S", "RequestIssueDateTime",
                "RequestDivID", "RequestDivision", "RequestHospitalID", "RequestHospital", "RequestHospitalTel", "RequestHospitalZip", "RequestHospitalAddressPref",
                "RequestHospitalAddressDet", "PurposeTitle", "Purpose", "ExamTitle", "Examination", "ExamKindID", "ExamKind", "NeedReportFlag", "EmergencyFlag",
                "OrderNumber", "Priority", "ResponsibleDoctorID", "ResponsibleDoctor", "InferenceDisease", "ExamCondition", "RequestComment" })
            {
                Assert.Equal(typeof(Order).GetProperty(name).GetValue(source.ExamResult.Order), typeof(Order).GetProperty(name).GetValue(order));
            }
            ExamResult exam = report.ExamResult;
            foreach (string name in new[] { "ExamID", "ExamStartDateTime", "ExamedDateTime", "RIS_ID", "ReceiptNumber", "ReceiptDateTime", "ExamItemCode",
                "ExamItemName", "AETitle", "DeviceName", "ContrastBolusFlag", "ExamRoomID", "ExamRoomName", "PatientAge", "PatientHeight", "PatientWeight",
                "InOut", "WardID", "WardName", "Handicap", "Influence", "Mobility", "Allergy", "Pregnancy", "StudyInstanceUID", "AccessionNumber",
                "BodyPartOfExamined", "IndicateDoctorID", "IndicateDoctor", "Indication", "CommentOnExam" })
            {
                Assert.Equal(typeof(ExamResult).GetProperty(name).GetValue(source.ExamResult), typeof(ExamResult).GetProperty(name).GetValue(exam));
            }
            // Revision is among these fields, but the document and the file name agree on 3 here,
            // so this does not show which one wins; the next test does.
            foreach (string name in new[] { "ExamID", "Revision", "DrawDate", "AppDate", "ResponsebleHospital", "FindingsTitle", "Findings", "DiagnosisTitle",
                "Diagnosis", "ReportCommentTitle", "ReportComment", "ReportSummaryTitle", "ReportSummary", "ReportTitle", "PrintFormName", "ReportStatus",
                "CommonMemo", "AdditionFlag" })
            {
                Assert.Equal(typeof(Report).GetProperty(name).GetValue(source), typeof(Report).GetProperty(name).GetValue(report));
            }

            // Single asserts that exactly one item came back, so a duplicated or dropped child
            // fails here before its values are compared.
            Locus locus = exam.Loci.Single();
            Assert.Equal("胸部|右肺|AP|仰臥位", string.Join("|", locus.LocusName, locus.DetailLocus, locus.ExamDirection, locus.Artitude));
            Chemical chemical = exam.Chemicals.Single();
            Assert.Equal("C1|造影剤A|100|ml", string.Join("|", chemical.ChemicalCode, chemical.ChemicalName, chemical.Volume, chemical.Unit));
            Equipment equipment = exam.Equipments.Single();
            Assert.Equal("Q1|注射器|1|本", string.Join("|", equipment.EquipmentCode, equipment.EquipmentName, equipment.Volume, equipment.Unit));
            Assert.Equal("単純|造影", exam.Procedures.Single().ProcedureName + "|" + exam.Procedures.Single().DetailProcedureName);
            Assert.Equal("D004|伊藤", exam.EnforceDoctors.Single().EnforceDoctorID + "|" + exam.EnforceDoctors.Single().EnforceDoctorLName);
            Assert.Equal("N001|渡辺", exam.EnforceNurses.Single().EnforceNurseID + "|" + exam.EnforceNurses.Single().EnforceNurseLName);
            Assert.Equal("T001|中村|中央病院", exam.Technologists.Single().ID + "|" + exam.Technologists.Single().LName_S + "|" + exam.Technologists.Single().Hospital);

            Author author = report.Authors.Single();
            Assert.Equal("A001|H001|小林|花子|中央病院|0399998888|1000003|東京都|中央区4-4", string.Join("|", author.ID, author.HospitalID, author.LName_S,
                author.FName_S, author.Hospital, author.HospitalTel, author.HospitalZip, author.HospitalAddressPref, author.HospitalAddressDet));
            // Authenticator IDs are compared as an ordered array, so their order must survive the
            // round trip.
            Assert.Equal(new[] { "V001", "V002" }, report.Authenticators.Select(a => a.ID).ToArray());
            Transcriber transcriber = report.Transcribers.Single();
            Assert.Equal("H002|入力センター|山本|0377776666", string.Join("|", transcriber.HospitalID, transcriber.Hospital, transcriber.LName_S, transcriber.HospitalTel));

            // prefix_NNN.jpg and .jpeg come back numbered, with the file info written for them; other names are left out.
            Assert.Equal(new[] { "1:3:正面像", "2:3:側面像" }, report.ReportAppendixes.Select(a => a.No + ":" + a.Revision + ":" + a.FileInfo).ToArray());
            // FileName holds only the file name, not the folder passed to ImportCDA.
            Assert.Equal(Path.GetFileName(prefix) + "_001.jpg", report.ReportAppendixes.First().FileName);
        }

        [Fact]
        public void ImportCDA_RevisionItemWinsOverTheFileNamesRevision()
        {
            string path = CdaFiles.Write(root, TestReports.Create("M3", "P-M3", 4));
            string prefix = Path.GetFileNameWithoutExtension(path);

            // The revision argument is 9 while the document carries 4; the test expects the
            // document's item to be used.
            Report report = new CDAReportMapping.CDAReportMapperImpl().ImportCDA(new CDAReportMapping.CDAReader().ReadCDA(path), Path.GetDirectoryName(path), prefix, "M3", 9);

            Assert.Equal(4, report.Revision);
            // Child rows are expected to carry the report's revision, not the argument.
            Assert.All(report.Authors, a => Assert.Equal(4, a.Revision));
        }

        [Fact]
        public void ConvertCDA_WithoutApprovalDateSYLNameOrTranscriber_ImportTakesItBackAndConvertsAgain()
        {
            Report source = TestReports.Create("M4", "P-M4", 1);
            // With these optional values cleared, ConvertCDA must still write a document, and
            // import must fill them back as asserted below.
            source.AppDate = null;
            source.ExamResult.Order.Patient.LName_P = null;
            source.ExamResult.Order.Patient.FName_P = null;
            source.Transcribers.Clear();

            Report report = CdaFiles.Import(CdaFiles.Write(root, source));

            // The source had no approval date, yet one comes back as a value at midnight, while
            // the draw date keeps its value and time.
            Assert.Equal(new DateTime(2024, 1, 16), report.AppDate);
            Assert.Equal(source.DrawDate, report.DrawDate);
            // Concatenation turns null into an empty string, so this accepts an LName_P that
            // returns as null or as empty.
            Assert.Equal("山田|", report.ExamResult.Order.Patient.LName_S + "|" + report.ExamResult.Order.Patient.LName_P);
            // No data enterer gives an empty transcriber, which is written as a nameless assignedPerson.
            Report again = CdaFiles.Import(CdaFiles.Write(root, report));
            // Single shows that the second import yields exactly one transcriber even though the
            // source had none.
            Assert.Null(again.Transcribers.Single().LName_S);
        }

        [Fact]
        public void ImportCDA_WithoutRequestOrEndDate_KeepsLociAndProceduresApartWhereOptionalItemsAreEmpty()
        {
            Report source = TestReports.Create("M5", "P-M5", 1);
            source.ExamResult.Order.RequestIssueDateTime = null;
            source.ExamResult.ExamedDateTime = null;
            ExamResult exam = source.ExamResult;
            exam.Loci.Clear();
            // The first locus and procedure hold only a name and the second ones hold every item,
            // so empty optional items must not pull the second one's values into the first.
            exam.Loci.Add(new Locus { ExamID = "M5", No = 1, LocusName = "頭部" });
            exam.Loci.Add(new Locus { ExamID = "M5", No = 2, LocusName = "胸部", DetailLocus = "右肺", ExamDirection = "AP", Artitude = "仰臥位" });
            exam.Procedures.Clear();
            exam.Procedures.Add(new Procedure { ExamID = "M5", No = 1, ProcedureName = "単純" });
            exam.Procedures.Add(new Procedure { ExamID = "M5", No = 2, ProcedureName = "造影", DetailProcedureName = "動脈相" });

            Report report = CdaFiles.Import(CdaFiles.Write(root, source));
            // The exporter's document as it is, whose empty date placeholders hold "".
            CDAReportMapping.CDAReportMapperImpl mapper = new CDAReportMapping.CDAReportMapperImpl { OID = "1.2.392.100", HospitalCode = "H1" };
            // ConvertCDA's object is mapped without serializing it; the prefix none matches no
            // image file in root.
            Report direct = mapper.ImportCDA(mapper.ConvertCDA(source), root, "none", "M5", 1);

            // Empty placeholder dates are expected to import as null rather than fail to parse.
            Assert.Null(direct.ExamResult.Order.RequestIssueDateTime);
            Assert.Null(direct.ExamResult.ExamedDateTime);
            // string.Join writes null as empty, so the test accepts null or empty for the missing
            // items; what it checks is that each locus keeps its own values.
            Assert.Equal(new[] { "頭部|||", "胸部|右肺|AP|仰臥位" },
                report.ExamResult.Loci.Select(l => string.Join("|", l.LocusName, l.DetailLocus, l.ExamDirection, l.Artitude)).ToArray());
            Assert.Equal(new[] { "単純|", "造影|動脈相" }, report.ExamResult.Procedures.Select(p => p.ProcedureName + "|" + p.DetailProcedureName).ToArray());
        }
    }
}
