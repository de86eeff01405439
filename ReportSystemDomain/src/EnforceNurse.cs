/*
 * Stores one nurse's ID and name parts under an ExamID and No, plus a reference to the parent
 * ExamResult.
 */
namespace ReportSystemDomain
{
    public class EnforceNurse
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string EnforceNurseID { get; set; }
        public virtual string EnforceNurseLName { get; set; }
        public virtual string EnforceNurseFName { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
