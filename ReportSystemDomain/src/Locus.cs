namespace ReportSystemDomain
{
    /// <summary>
    /// A body site examined within one result, numbered by No.
    /// </summary>
    public class Locus
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string LocusCode { get; set; }
        public virtual string LocusName { get; set; }
        public virtual string DetailLocus { get; set; }
        public virtual string ExamDirection { get; set; }
        public virtual string Artitude { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
