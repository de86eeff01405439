namespace ReportSystemAccessEF
{
    /// <summary>
    /// Holds appendix file bytes under ExamID, Revision and No, with no navigation property.
    /// </summary>
    public class ReportAppendixData
    {
        public string ExamID { get; set; }
        public int Revision { get; set; }
        public int No { get; set; }
        public byte[] FileData { get; set; }
    }
}
