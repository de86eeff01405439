/*
 * Stores one transcriber of a Report, with the same ID, name and hospital fields as Author and
 * Authenticator. Every property is virtual and carries no logic.
 */
namespace ReportSystemDomain
{
    public class Transcriber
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
        /// Points back to the owning Report. ExamID and Revision here are separate copies that
        /// callers must keep equal to the Report's.
        /// </summary>
        public virtual Report Report { get; set; }
    }
}
