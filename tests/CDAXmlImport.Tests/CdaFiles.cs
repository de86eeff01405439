/*
 * TempFolderTest gives each test a new folder under the system temp path and deletes it with all
 * its contents afterwards. CdaFiles writes a report as a CDA file under the program's naming rule
 * and imports it back using that name.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CDAReportMapping;
using CDASchema;
using ReportSystemDomain;

namespace CDAXmlImport.Tests
{
    /// <summary>A test class with its own temp folder, removed after each test.</summary>
    public abstract class TempFolderTest : IDisposable
    {
        /// <summary>
        /// xUnit creates a class instance per test, so each test gets its own folder from this
        /// initializer.
        /// </summary>
        protected readonly string root = CdaFiles.NewFolder();

        public void Dispose()
        {
            Directory.Delete(root, true);
        }
    }

    /// <summary>Writes CDA files under the program's naming rule and imports them as MainWindow does.</summary>
    internal static class CdaFiles
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cdatest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>root\yyyyMMdd\reportID\hosp_patient_yyyyMMdd_accession_reportID_rev.xml</summary>
        public static string Write(string root, Report report)
        {
            // The exam end time is used, or the start time when there is none; with both null,
            // Value throws.
            string date = (report.ExamResult.ExamedDateTime ?? report.ExamResult.ExamStartDateTime).Value.ToString("yyyyMMdd");
            string folder = Path.Combine(root, date, report.ExamID);
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, string.Format("H1_{0}_{1}_{2}_{3}_{4}.xml",
                report.ExamResult.Order.Patient.ID, date, report.ExamResult.AccessionNumber, report.ExamID, report.Revision));
            // Import builds a mapper without these settings, so they only shape the written
            // document.
            CDAReportMapperImpl mapper = new CDAReportMapperImpl { OID = "1.2.392.100", HospitalCode = "H1", PatientRoleProviderOrganizationID = "ORG1" };
            POCD_MT000040ClinicalDocument document = mapper.ConvertCDA(report);
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(POCD_MT000040ClinicalDocument)).Serialize(writer, document);
            }
            return path;
        }

        public static Report Import(string path)
        {
            string prefix = Path.GetFileNameWithoutExtension(path);
            // For H1_P-M1_<day>_ACC-M1_M1_2 the parts give exam ID M1 at index 4 and revision 2 at
            // index 5; an underscore inside an ID or accession number would shift them.
            string[] parts = prefix.Split('_');
            POCD_MT000040ClinicalDocument document = new CDAReader().ReadCDA(path);
            return new CDAReportMapperImpl().ImportCDA(document, Path.GetDirectoryName(path), prefix, parts[4], int.Parse(parts[5]));
        }
    }
}
