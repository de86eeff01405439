/*
 * Holds one authenticator of a Report as plain data with no logic. ExamID, Revision and No place
 * it, and every property is virtual so a subclass can override any of them.
 */
namespace ReportSystemDomain
{
    public class Authenticator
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
        /// Back-reference to the owning Report. Nothing here keeps it in step with the ExamID and
        /// Revision values above, so callers must set both.
        /// </summary>
        public virtual Report Report { get; set; }
    }
}
