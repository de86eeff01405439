/*
 * Records one chemical used in an exam, with Volume and Unit kept as text, and links back to its
 * ExamResult.
 */
namespace ReportSystemDomain
{
    public class Chemical
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string ChemicalCode { get; set; }
        public virtual string ChemicalName { get; set; }
        public virtual string Volume { get; set; }
        public virtual string Unit { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
