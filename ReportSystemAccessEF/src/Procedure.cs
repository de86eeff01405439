/*
 * Holds one procedure entry of an exam, with detail code and name, listed in
 * ExamResult.Procedures.
 */
namespace ReportSystemAccessEF
{
    public class Procedure
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureName { get; set; }
        public string DetailProcedureCode { get; set; }
        public string DetailProcedureName { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
