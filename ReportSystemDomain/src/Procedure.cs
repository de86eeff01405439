/*
 * Records one procedure done in an exam, with a main code and name plus a detail code and name,
 * tied to its ExamResult.
 */
namespace ReportSystemDomain
{
    public class Procedure
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string ProcedureCode { get; set; }
        public virtual string ProcedureName { get; set; }
        public virtual string DetailProcedureCode { get; set; }
        public virtual string DetailProcedureName { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
