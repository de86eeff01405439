/*
 * Stores one technologist who took part in an exam: an ID, name parts and hospital contact
 * details, all as strings. Unlike Author and the other report staff, it has no Revision and hangs
 * off an ExamResult rather than a Report.
 */
namespace ReportSystemDomain
{
    public class Technologist
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string ID { get; set; }
        public virtual string LName_E { get; set; }
        public virtual string FName_E { get; set; }
        public virtual string LName_S { get; set; }
        public virtual string FName_S { get; set; }
        public virtual string LName_P { get; set; }
        public virtual string FName_P { get; set; }
        public virtual string HospitalID { get; set; }
        public virtual string Hospital { get; set; }
        public virtual string HospitalTel { get; set; }
        public virtual string HospitalZip { get; set; }
        public virtual string HospitalAddressPref { get; set; }
        public virtual string HospitalAddressDet { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
