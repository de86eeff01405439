/*
 * Describes one appendix file of a report by name and info, tied to the report's ExamID and
 * Revision.
 */
namespace ReportSystemAccessEF
{
    public class ReportAppendix
    {
        public string ExamID { get; set; }
        public int Revision { get; set; }
        public int No { get; set; }
        public string FileName { get; set; }
        public string FileInfo { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
