/*
 * Describes one file attached to a Report, by file name and an info string, under ExamID, Revision
 * and No.
 */
namespace ReportSystemDomain
{
    public class ReportAppendix
    {
        public virtual string ExamID { get; set; }
        public virtual int Revision { get; set; }
        public virtual int No { get; set; }
        public virtual string FileName { get; set; }
        public virtual string FileInfo { get; set; }

        public virtual Report Report { get; set; }
    }
}
