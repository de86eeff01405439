/*
 * Holds one equipment entry for an exam, reached from ExamResult.Equipments and pointing back
 * through ExamResult.
 */
namespace ReportSystemAccessEF
{
    public class Equipment
    {
        public string ExamID { get; set; }
        public int No { get; set; }
        public string EquipmentCode { get; set; }
        public string EquipmentName { get; set; }
        public string Volume { get; set; }
        public string Unit { get; set; }
    
        public virtual ExamResult ExamResult { get; set; }
    }
}
