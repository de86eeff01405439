/*
 * Holds one enforcing-doctor entry for an exam, listed in ExamResult.EnforceDoctors with a back
 * reference.
 */
namespace ReportSystemAccessEF
{
    public class EnforceDoctor
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string EnforceDoctorID { get; set; }
        public string EnforceDoctorLName { get; set; }
        public string EnforceDoctorFName { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
