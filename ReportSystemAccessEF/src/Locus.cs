namespace ReportSystemAccessEF
{
    /// <summary>
    /// One examined body site for an exam result. No distinguishes entries within an ExamID.
    /// </summary>
    public class Locus
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string LocusCode { get; set; }
        public string LocusName { get; set; }
        public string DetailLocus { get; set; }
        public string ExamDirection { get; set; }
        /// <summary>
        /// Property name kept as is, because renaming it would change the mapping of this column.
        /// </summary>
        public string Artitude { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
