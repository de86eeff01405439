/*
 * Holds one authenticator entry for a report as plain settable properties; ExamID and Revision
 * match the fields on Report, and the virtual Report property links back to the Report whose
 * Authenticators collection holds such entries.
 */
namespace ReportSystemAccessEF
{
    public class Authenticator
    {
        public string ExamID { get; set; }
        public int Revision { get; set; }
        public int No { get; set; }
        public string ID { get; set; }
        public string LName_E { get; set; }
        public string FName_E { get; set; }
        public string LName_S { get; set; }
        public string FName_S { get; set; }
        public string LName_P { get; set; }
        public string FName_P { get; set; }
        public string HospitalID { get; set; }
        public string Hospital { get; set; }
        public string HospitalTel { get; set; }
        public string HospitalZip { get; set; }
        public string HospitalAddressPref { get; set; }
        public string HospitalAddressDet { get; set; }
    
        /// <summary>
        /// Single reference back to the owning report.
        /// </summary>
        public virtual Report Report { get; set; }
    }
}
