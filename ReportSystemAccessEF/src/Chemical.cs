/*
 * Holds one chemical entry for an exam, reached from ExamResult.Chemicals and pointing back
 * through ExamResult.
 */
namespace ReportSystemAccessEF
{
    public class Chemical
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string ChemicalCode { get; set; }
        public string ChemicalName { get; set; }
        public string Volume { get; set; }
        public string Unit { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
