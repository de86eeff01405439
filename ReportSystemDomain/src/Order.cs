/*
 * Captures an examination request: who asked for it and from which division and hospital, when it
 * was issued and scheduled, and its purpose, kind, priority and flags, plus three free title/text
 * pairs. It sits between Patient and ExamResult, pointing up to one Patient and holding the
 * ExamResults made for it. Its ExamID has no enforced link to the ExamID of those results.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemDomain
{
    public class Order
    {
        /// <summary>
        /// Starts with an empty ExamResults set so results can be added straight away. ExamResult
        /// defines no equality of its own, so the set keeps one entry per object reference.
        /// </summary>
        public Order()
        {
            ExamResults = new HashSet<ExamResult>();
        }
        public virtual string ExamID { get; set; }
        public virtual string RequestPersonID { get; set; }
        public virtual DateTime? ScheduledDateTime { get; set; }
        public virtual string RequestPersonLName_E { get; set; }
        public virtual string RequestPersonFName_E { get; set; }
        public virtual string RequestPersonLName_S { get; set; }
        public virtual string RequestPersonFName_S { get; set; }
        public virtual string RequestPersonLName_P { get; set; }
        public virtual string RequestPersonFName_P { get; set; }
        public virtual DateTime? RequestIssueDateTime { get; set; }
        public virtual string RequestDivID { get; set; }
        public virtual string RequestDivision { get; set; }
        public virtual string RequestHospitalID { get; set; }
        public virtual string RequestHospital { get; set; }
        public virtual string RequestHospitalTel { get; set; }
        public virtual string RequestHospitalZip { get; set; }
        public virtual string RequestHospitalAddressPref { get; set; }
        public virtual string RequestHospitalAddressDet { get; set; }
        public virtual string PurposeTitle { get; set; }
        public virtual string Purpose { get; set; }
        public virtual string ExamTitle { get; set; }
        public virtual string Examination { get; set; }
        public virtual string ExamKindID { get; set; }
        public virtual string ExamKind { get; set; }
        /// <summary>
        /// The flags are strings, not bools, so the accepted values and their meaning are up to the
        /// code that writes them.
        /// </summary>
        public virtual string NeedReportFlag { get; set; }
        public virtual string EmergencyFlag { get; set; }
        public virtual string OrderNumber { get; set; }
        public virtual string Priority { get; set; }
        public virtual string ResponsibleDoctorID { get; set; }
        public virtual string ResponsibleDoctor { get; set; }
        public virtual string InferenceDisease { get; set; }
        public virtual string ExamCondition { get; set; }
        public virtual string RequestComment { get; set; }
        public virtual string PrivateTitle1 { get; set; }
        public virtual string PrivateText1 { get; set; }
        public virtual string PrivateTitle2 { get; set; }
        public virtual string PrivateText2 { get; set; }
        public virtual string PrivateTitle3 { get; set; }
        public virtual string PrivateText3 { get; set; }
        /// <summary>
        /// Parent Patient. Patient.Orders is a separate set that is not updated on assignment, so
        /// both sides must be set.
        /// </summary>
        public virtual Patient Patient { get; set; }
        public virtual ICollection<ExamResult> ExamResults { get; set; }
    }
}
