/*
 * Holds one author of a Report: an ID, name parts and hospital contact details as strings, placed
 * by ExamID, Revision and No. It matches Authenticator field for field.
 */
namespace ReportSystemDomain
{
    public class Author
    {
        public virtual string ExamID { get; set; }
        public virtual int Revision { get; set; }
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
        /// <summary>
        /// Owning Report. Adding this Author to Report.Authors does not set this property, and
        /// setting it does not add to that set.
        /// </summary>
        public virtual Report Report { get; set; }
    }
}
