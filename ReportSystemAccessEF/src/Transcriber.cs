/*
 * Holds one transcriber on a report: the exam ID, the revision, a sequence number, the person's ID
 * and three name variants, and the hospital's contact details.
 */
namespace ReportSystemAccessEF
{
    public class Transcriber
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
        /// Virtual so Entity Framework can load the owning report lazily through a proxy.
        /// </summary>
        public virtual Report Report { get; set; }
    }
}
