/*
 * Records one piece of equipment used in an exam. Volume and Unit are free strings, so amounts are
 * neither parsed nor checked.
 */
namespace ReportSystemDomain
{
    public class Equipment
    {
        public virtual string ExamID { get; set; }
        public virtual int No { get; set; }
        public virtual string EquipmentCode { get; set; }
        public virtual string EquipmentName { get; set; }
        public virtual string Volume { get; set; }
        public virtual string Unit { get; set; }
        public virtual ExamResult ExamResult { get; set; }
    }
}
