/*
 * Models the request behind an exam: who asked for it and from which hospital and division, when
 * it is scheduled, its purpose, kind, priority and flags, and three free-text title/text pairs.
 * ExamID matches the field on ExamResult. Patient links up to the owning Patient, whose Orders
 * collection lists it. ExamResults links down to a single ExamResult.
 */
using System;

namespace ReportSystemAccessEF
{
    public class Order
    {
        public string ExamID { get; set; }
        public string RequestPersonID { get; set; }
        /// <summary>
        /// Scheduled and issue times are nullable, so an unset time is null, not a default date.
        /// </summary>
        public Nullable<System.DateTime> ScheduledDateTime { get; set; }
        public string RequestPersonLName_E { get; set; }
        public string RequestPersonFName_E { get; set; }
        public string RequestPersonLName_S { get; set; }
        public string RequestPersonFName_S { get; set; }
        public string RequestPersonLName_P { get; set; }
        public string RequestPersonFName_P { get; set; }
        public Nullable<System.DateTime> RequestIssueDateTime { get; set; }
        public string RequestDivID { get; set; }
        public string RequestDivision { get; set; }
        public string RequestHospitalID { get; set; }
        public string RequestHospital { get; set; }
        public string RequestHospitalTel { get; set; }
        public string RequestHospitalZip { get; set; }
        public string RequestHospitalAddressPref { get; set; }
        public string RequestHospitalAddressDet { get; set; }
        public string PurposeTitle { get; set; }
        public string Purpose { get; set; }
        public string ExamTitle { get; set; }
        public string Examination { get; set; }
        public string ExamKindID { get; set; }
        public string ExamKind { get; set; }
        /// <summary>
        /// NeedReportFlag, EmergencyFlag and Priority are plain strings; no allowed values are
        /// checked here.
        /// </summary>
        public string NeedReportFlag { get; set; }
        public string EmergencyFlag { get; set; }
        public string OrderNumber { get; set; }
        public string Priority { get; set; }
        public string ResponsibleDoctorID { get; set; }
        public string ResponsibleDoctor { get; set; }
        public string InferenceDisease { get; set; }
        public string ExamCondition { get; set; }
        public string RequestComment { get; set; }
        public string PrivateTitle1 { get; set; }
        public string PrivateText1 { get; set; }
        public string PrivateTitle2 { get; set; }
        public string PrivateText2 { get; set; }
        public string PrivateTitle3 { get; set; }
        public string PrivateText3 { get; set; }
    
        /// <summary>
        /// Up-link to the owning patient; it stays null until assigned, because no constructor sets
        /// it.
        /// </summary>
        public virtual Patient Patient { get; set; }
        /// <summary>
        /// Singular despite the plural name; it pairs with ExamResult.Order.
        /// </summary>
        public virtual ExamResult ExamResults { get; set; }
    }
}
