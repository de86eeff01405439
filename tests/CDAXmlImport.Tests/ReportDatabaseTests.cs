/*
 * Tests for ReportDBAccessEF against a SQLite report database that ReportDatabaseFixture rebuilds
 * from ReportSystem.sql before this class's tests run. Most tests first store a report by the
 * import path: TestReports.Create, CdaFiles.Write and Import, then SetReport. Each test uses its
 * own exam IDs, so data stored by other tests does not change its counts. Every read opens a new
 * ReportDBAccessEF and sees what earlier accesses stored. Test parallelization is turned off for
 * the assembly, so no two tests use the database file at once.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ReportSystemAccess;
using ReportSystemAccessEF;
using Xunit;
using DomainReport = ReportSystemDomain.Report;
using DomainAppendix = ReportSystemDomain.ReportAppendix;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CDAXmlImport.Tests
{
    /// <summary>Creates the SQLite report database from ReportSystem.sql once per run.</summary>
    public class ReportDatabaseFixture
    {
        /// <summary>
        /// xUnit creates this fixture once for the class that asks for it through IClassFixture.
        /// </summary>
        public ReportDatabaseFixture()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string file = Path.Combine(folder, "ReportSystem.db");
            // Removing the old file first makes the script run on an empty database; File.Delete
            // does nothing when the file is missing.
            File.Delete(file);
            using (SQLiteConnection connection = new SQLiteConnection("data source=" + file))
            {
                connection.Open();
                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(folder, "ReportSystem.sql"));
                // The whole script goes through one command, and System.Data.SQLite runs its
                // statements one after another.
                command.ExecuteNonQuery();
            }
        }
    }

    public class ReportDatabaseTests : TempFolderTest, IClassFixture<ReportDatabaseFixture>
    {
        /// <summary>Stores a report the way CDA取込 does: CDA file, ReadCDA, ImportCDA, SetReport.</summary>
        private DomainReport StoreImported(string examId, string patientId, bool appendixBytes = false)
        {
            DomainReport source = TestReports.Create(examId, patientId, 1);
            string path = CdaFiles.Write(root, source);
            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_001.jpg"), new byte[] { 1, 2, 3 });
            DomainReport report = CdaFiles.Import(path);
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                Assert.True(access.SetReport(report, Path.GetDirectoryName(path), appendixBytes));
            }
            return report;
        }

        /// <summary>
        /// Each call gets its own access object and disposes it before returning the result.
        /// </summary>
        private static T WithAccess<T>(Func<ReportDBAccessEF, T> action)
        {
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                return action(access);
            }
        }

        [Fact]
        public void SetReport_StoresImportedReport_AndReplacesItWhenStoredAgain()
        {
            DomainReport report = StoreImported("S1", "P-S1");
            Assert.True(WithAccess(a => a.ExistReport(report)));
            // Only revision 1 is stored, so revision 2 of the same exam does not exist.
            Assert.False(WithAccess(a => a.ExistReport(new DomainReport { ExamID = "S1", Revision = 2 })));

            report.Findings = "新しい所見";
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                // Storing the same exam and revision again replaces it: the checks below find the
                // new findings and one each of locus, author and report.
                Assert.True(access.SetReport(report, root, false));
            }
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                DomainReport stored = access.GetReport("S1", 1);
                Assert.Equal("新しい所見", stored.Findings);
                Assert.Single(stored.ExamResult.Loci);
                Assert.Single(stored.Authors);
                Assert.Equal(1, access.CountReports(new ReportSearchParameter { PatientID = "P-S1" }));
            }
        }

        [Fact]
        public void SetReport_Failure_RollsBackAndKeepsTheStoredReport()
        {
            DomainReport report = StoreImported("S2", "P-S2");
            report.Findings = "書き換え";
            // A second author with the same key makes the insert fail after the old rows were deleted.
            report.Authors.Add(new ReportSystemDomain.Author { ExamID = "S2", Revision = 1, No = 1 });

            // The failure surfaces as ReportSystemAccessException, and the findings read
            // afterwards are the ones stored before, so the failed store's deletes were rolled
            // back.
            Assert.Throws<ReportSystemAccessException>(() => WithAccess(a => a.SetReport(report, root, false)));
            Assert.Equal("右肺に陰影", WithAccess(a => a.GetReport("S2", 1).Findings));

            // An appendix image that can't be read into the database fails the store as well.
            report.Authors.Remove(report.Authors.Last());
            // Without the duplicate author, only the image fails: root holds just the date
            // folders, while _001.jpg lies in the date and exam subfolder, so reading its bytes
            // from root fails.
            Assert.Throws<ReportSystemAccessException>(() => WithAccess(a => a.SetReport(report, root, true)));
            Assert.Equal("右肺に陰影", WithAccess(a => a.GetReport("S2", 1).Findings));
        }

        [Fact]
        public void SetReport_KeepsAPatientsOtherExams_AndStoresAReportWithoutPatient()
        {
            // S3 and S4 share patient P-S3; storing S4 updates the patient's phone but must not
            // drop S3 from the patient's orders.
            DomainReport first = CdaFiles.Import(CdaFiles.Write(root, TestReports.Create("S3", "P-S3", 1)));
            DomainReport second = CdaFiles.Import(CdaFiles.Write(root, TestReports.Create("S4", "P-S3", 1)));
            second.ExamResult.Order.Patient.Tel = "0300000000";
            DomainReport noPatient = TestReports.Create("S5", "P-S5", 1);
            // A report whose order has no patient is expected to store and read back with Patient
            // null.
            noPatient.ExamResult.Order.Patient = null;
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                access.SetReport(first, root, false);
                access.SetReport(second, root, false);
                access.SetReport(noPatient, root, false);
            }

            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                ReportSystemDomain.Patient patient = access.GetReport("S3", 1).ExamResult.Order.Patient;
                Assert.Equal("P-S3|0300000000", patient.ID + "|" + patient.Tel);
                Assert.Equal(new[] { "S3", "S4" }, patient.Orders.Select(o => o.ExamID).ToArray());
                Assert.Null(access.GetReport("S5", 1).ExamResult.Order.Patient);
            }
        }

        [Fact]
        public void CountAndFindReports_MatchEachFilterExactlyAndByWildcard()
        {
            StoreImported("F1", "PAT-1234");
            StoreImported("F2", "XYZ-9");
            Func<ReportSearchParameter, int> count = p => WithAccess(a => a.CountReports(p));

            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "PAT-1234" }));
            // An asterisk at the start, end or both ends matches any text there; without one the
            // value must match exactly, so *PAT finds nothing because PAT-1234 does not end with
            // PAT.
            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "PAT*" }));
            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "*1234" }));
            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "*T-12*" }));
            Assert.Equal(0, count(new ReportSearchParameter { PatientID = "*PAT" }));
            Assert.Equal(1, count(new ReportSearchParameter { AccessionNo = "ACC-F2" }));
            // Filters combine with AND: the accession matches F1, but XYZ* matches only F2's
            // patient, giving 0.
            Assert.Equal(1, count(new ReportSearchParameter { AccessionNo = "*C-F1*", PatientID = "PAT*" }));
            Assert.Equal(0, count(new ReportSearchParameter { AccessionNo = "*C-F1*", PatientID = "XYZ*" }));
            // Status and modality are the values TestReports sets for F2, and they take wildcards
            // like the IDs do.
            Assert.Equal(1, count(new ReportSearchParameter { Status = "確定", Modality = "CT", PatientID = "*-9" }));
            Assert.Equal(1, count(new ReportSearchParameter { Status = "確*", Modality = "*T", PatientID = "XYZ-9" }));
            Assert.Equal(0, count(new ReportSearchParameter { Status = "下書き", PatientID = "XYZ-9" }));

            // Exam date 2024-01-15 10:30, draw date 2024-01-16 11:22; the upper day is inclusive.
            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "XYZ-9", ExamDateFrom = new DateTime(2024, 1, 15), ExamDateTo = new DateTime(2024, 1, 15) }));
            // A lower bound on the following day or an upper bound on the day before excludes the
            // report; the LastUpdateDate bounds below behave the same around the draw day.
            Assert.Equal(0, count(new ReportSearchParameter { PatientID = "XYZ-9", ExamDateFrom = new DateTime(2024, 1, 16) }));
            Assert.Equal(0, count(new ReportSearchParameter { PatientID = "XYZ-9", ExamDateTo = new DateTime(2024, 1, 14) }));
            Assert.Equal(1, count(new ReportSearchParameter { PatientID = "XYZ-9", LastUpdateDateFrom = new DateTime(2024, 1, 16), LastUpdateDateTo = new DateTime(2024, 1, 16) }));
            Assert.Equal(0, count(new ReportSearchParameter { PatientID = "XYZ-9", LastUpdateDateTo = new DateTime(2024, 1, 15) }));
            Assert.Equal(0, count(new ReportSearchParameter { PatientID = "XYZ-9", LastUpdateDateFrom = new DateTime(2024, 1, 17) }));

            // ToList runs the query inside WithAccess, so the rows are read before the access
            // object is disposed.
            SearchResultItem item = WithAccess(a => a.FindReports(new ReportSearchParameter { PatientID = "XYZ-9" }).ToList()).Single();
            Assert.Equal("F2", item.ReportID);
            Assert.Equal(1, item.Revision);
            Assert.Equal("ACC-F2", item.AccessionNo);
            Assert.Equal("CT", item.Modality);
            // ExamDate keeps the exam's time of day, not only the date.
            Assert.Equal(new DateTime(2024, 1, 15, 10, 30, 0), item.ExamDate);
        }

        [Fact]
        public void GetReport_ReturnsExamOrderPatientAndChildCollections_AndNullWhenNotStored()
        {
            StoreImported("G1", "P-G1");
            using (ReportDBAccessEF access = new ReportDBAccessEF())
            {
                DomainReport report = access.GetReport("G1", 1);
                Assert.Equal("肺炎", report.Diagnosis);
                Assert.Equal("ACC-G1", report.ExamResult.AccessionNumber);
                Assert.Equal("ORD-G1", report.ExamResult.Order.OrderNumber);
                Assert.Equal("P-G1", report.ExamResult.Order.Patient.ID);
                Assert.Equal("造影剤A", report.ExamResult.Chemicals.Single().ChemicalName);
                Assert.Equal("注射器", report.ExamResult.Equipments.Single().EquipmentName);
                Assert.Equal("単純", report.ExamResult.Procedures.Single().ProcedureName);
                Assert.Equal("D004", report.ExamResult.EnforceDoctors.Single().EnforceDoctorID);
                Assert.Equal("N001", report.ExamResult.EnforceNurses.Single().EnforceNurseID);
                Assert.Equal("T001", report.ExamResult.Technologists.Single().ID);
                Assert.Equal(new[] { "V001", "V002" }, report.Authenticators.Select(x => x.ID).OrderBy(x => x).ToArray());
                Assert.Equal("山本", report.Transcribers.Single().LName_S);
                Assert.Equal(1, report.ReportAppendixes.Single().No);
                ReportSystemDomain.Locus locus = report.ExamResult.Loci.Single();
                Assert.Equal("G1#1", locus.ExamID + "#" + locus.No);
                Assert.Null(access.GetReport("G1", 2));
            }
        }

        [Fact]
        public void GetReport_ChildSetsDropWhatTheStoredRecordsNoLongerHold()
        {
            // Entity objects are built in memory without the database and wrapped by the delegate
            // classes. After items are removed from the entities, the test expects the domain
            // collections to show it, so they must not be copies taken when the wrapper was made.
            Patient patient = new Patient { ID = "P-D1" };
            Order first = new Order { ExamID = "D1" }, second = new Order { ExamID = "D2" };
            patient.Orders.Add(first);
            patient.Orders.Add(second);
            ExamResult exam = new ExamResult { ExamID = "D1" };
            exam.Loci.Add(new Locus { ExamID = "D1", No = 1 });
            exam.Loci.Add(new Locus { ExamID = "D1", No = 2 });
            Report report = new Report { ExamID = "D1", Revision = 1 };
            report.ReportAppendixes.Add(new ReportAppendix { ExamID = "D1", Revision = 1, No = 1 });
            ReportSystemDomain.Patient domainPatient = PatientDelegate.Instance(patient);
            ReportSystemDomain.ExamResult domainExam = ExamResultDelegate.Instance(exam);
            ReportSystemDomain.Report domainReport = ReportDelegate.Instance(report);
            // Counts before the removals: two orders, two loci and one appendix.
            Assert.Equal(new[] { 2, 2, 1 }, new[] { domainPatient.Orders.Count, domainExam.Loci.Count, domainReport.ReportAppendixes.Count });

            patient.Orders.Remove(second);
            exam.Loci.Remove(exam.Loci.Last());
            report.ReportAppendixes.Clear();

            Assert.Equal("D1", domainPatient.Orders.Single().ExamID);
            Assert.Equal(1, domainExam.Loci.Single().No);
            Assert.Empty(domainReport.ReportAppendixes);
        }

        [Fact]
        public void WriterAppendixFile_WritesStoredBytes_AndFalseWithoutThem()
        {
            // W1 is stored with its appendix bytes and W2 without; W2 still has appendix No 1, so
            // its false result comes from the missing bytes.
            DomainReport stored = StoreImported("W1", "P-W1", true);
            StoreImported("W2", "P-W2", false);
            string target = Path.Combine(root, "out.jpg");

            Assert.True(WithAccess(a => a.WriterAppendixFile(stored.ReportAppendixes.Single(), target)));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(target));
            Assert.False(WithAccess(a => a.WriterAppendixFile(new DomainAppendix { ExamID = "W2", Revision = 1, No = 1 }, target)));
        }

        [Fact]
        public void ExecuteImportProprietarySystemProcedure_GivesAnIdForAStoredReportOnly()
        {
            StoreImported("I1", "P-I1");
            // Each call for a stored report is expected to give a new, larger positive ID; a
            // revision that was never stored gives -1.
            decimal first = WithAccess(a => a.ExecuteImportProprietarySystemProcedure("I1", 1));
            decimal second = WithAccess(a => a.ExecuteImportProprietarySystemProcedure("I1", 1));

            Assert.True(first > 0);
            Assert.True(second > first);
            Assert.Equal(-1, WithAccess(a => a.ExecuteImportProprietarySystemProcedure("I1", 2)));
        }
    }
}
