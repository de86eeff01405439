/*
 * Holds one enforcing-nurse entry for an exam, listed in ExamResult.EnforceNurses with a back
 * reference.
 */
namespace ReportSystemAccessEF
{
    public class EnforceNurse
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string EnforceNurseID { get; set; }
        public string EnforceNurseLName { get; set; }
        public string EnforceNurseFName { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
