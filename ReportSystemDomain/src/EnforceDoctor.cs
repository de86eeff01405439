/*
 * Stores one doctor's ID and name parts under an ExamID and No, plus a reference to the parent
 * ExamResult.
 */
namespace ReportSystemDomain
{
    public class EnforceDoctor
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string EnforceDoctorID { get; set; }
        public virtual string EnforceDoctorLName { get; set; }
        public virtual string EnforceDoctorFName { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
