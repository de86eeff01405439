/*
 * Models one performed examination. Scalar properties record timing, receipt, device, room,
 * patient condition and free-text slots. Virtual navigation properties link it to a single Order
 * and to collections of loci, chemicals, equipment, procedures, staff entries and reports. Each
 * child type carries its own ExamID and points back through an ExamResult property. Report adds a
 * Revision, so one exam can hold several report rows.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemAccessEF
{
    public class ExamResult
    {
        /// <summary>
        /// Every collection starts as an empty HashSet, so a new ExamResult can take children
        /// straight away and exposes no null collection unless a caller assigns one. Order is not
        /// set here and stays null until assigned.
        /// </summary>
        public ExamResult()
        {
            this.Loci = new HashSet<Locus>();
            this.Chemicals = new HashSet<Chemical>();
            this.Equipments = new HashSet<Equipment>();
            this.Procedures = new HashSet<Procedure>();
            this.EnforceDoctors = new HashSet<EnforceDoctor>();
            this.EnforceNurses = new HashSet<EnforceNurse>();
            this.Technologists = new HashSet<Technologist>();
            this.Reports = new HashSet<Report>();
        }
    
        public string ExamID { get; set; }
        /// <summary>
        /// These date-times are nullable, so a missing start, exam or receipt time is stored as
        /// null rather than a default date.
        /// </summary>
        public Nullable<System.DateTime> ExamStartDateTime { get; set; }
        public Nullable<System.DateTime> ExamedDateTime { get; set; }
        public string RIS_ID { get; set; }
        public string ReceiptNumber { get; set; }
        public Nullable<System.DateTime> ReceiptDateTime { get; set; }
        public string ExamItemCode { get; set; }
        public string ExamItemName { get; set; }
        public string AETitle { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// Flags and measures such as this flag and the patient age, height and weight are strings,
        /// so nothing here enforces a numeric range or format.
        /// </summary>
        public string ContrastBolusFlag { get; set; }
        public string ExamRoomID { get; set; }
        public string ExamRoomName { get; set; }
        public string PatientAge { get; set; }
        public string PatientHeight { get; set; }
        public string PatientWeight { get; set; }
        public string InOut { get; set; }
        public string WardID { get; set; }
        public string WardName { get; set; }
        public string Handicap { get; set; }
        public string Influence { get; set; }
        public string Mobility { get; set; }
        public string Allergy { get; set; }
        public string Pregnancy { get; set; }
        public string StudyInstanceUID { get; set; }
        public string AccessionNumber { get; set; }
        public string BodyPartOfExamined { get; set; }
        public string IndicateDoctorID { get; set; }
        public string IndicateDoctor { get; set; }
        public string Indication { get; set; }
        public string CommentOnExam { get; set; }
        /// <summary>
        /// Three numbered title/text pairs give free-form extra fields; Order, Patient and Report
        /// use the same pattern.
        /// </summary>
        public string PrivateTitle1 { get; set; }
        public string PrivateText1 { get; set; }
        public string PrivateTitle2 { get; set; }
        public string PrivateText2 { get; set; }
        public string PrivateTitle3 { get; set; }
        public string PrivateText3 { get; set; }
    
        /// <summary>
        /// Single reference; Order's matching property is named ExamResults but is typed as one
        /// ExamResult.
        /// </summary>
        public virtual Order Order { get; set; }
        /// <summary>
        /// Navigation properties are virtual, so a derived type can override them.
        /// </summary>
        public virtual ICollection<Locus> Loci { get; set; }
        public virtual ICollection<Chemical> Chemicals { get; set; }
        public virtual ICollection<Equipment> Equipments { get; set; }
        public virtual ICollection<Procedure> Procedures { get; set; }
        public virtual ICollection<EnforceDoctor> EnforceDoctors { get; set; }
        public virtual ICollection<EnforceNurse> EnforceNurses { get; set; }
        public virtual ICollection<Technologist> Technologists { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
