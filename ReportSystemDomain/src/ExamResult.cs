/*
 * Models one performed examination. Scalar fields describe timing, device, room, patient state and
 * identifiers such as StudyInstanceUID and AccessionNumber. Navigation properties link it up to
 * its Order and down to its loci, materials, procedures, staff and Reports. Each child type
 * carries its own ExamID and an ExamResult back-reference, so the graph is consistent only if
 * callers set both sides. The constructor fills every collection, so a new instance can take
 * children at once.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemDomain
{
    public class ExamResult
    {
        /// <summary>
        /// Seeds each of the eight child collections with an empty HashSet. The setters are public,
        /// so a caller can still replace a set with null. The element classes declare no Equals or
        /// GetHashCode, so each set tells items apart by reference and keeps two separate objects
        /// with equal keys.
        /// </summary>
        public ExamResult()
        {
            Loci = new HashSet<Locus>();
            Chemicals = new HashSet<Chemical>();
            Equipments = new HashSet<Equipment>();
            Procedures = new HashSet<Procedure>();
            EnforceDoctors = new HashSet<EnforceDoctor>();
            EnforceNurses = new HashSet<EnforceNurse>();
            Technologists = new HashSet<Technologist>();
            Reports = new HashSet<Report>();
        }
        public virtual string ExamID { get; set; }
        /// <summary>
        /// Timestamps are nullable, so an exam with no recorded start, end or receipt time holds
        /// null rather than a default date.
        /// </summary>
        public virtual DateTime? ExamStartDateTime { get; set; }
        public virtual DateTime? ExamedDateTime { get; set; }
        public virtual string RIS_ID { get; set; }
        public virtual string ReceiptNumber { get; set; }
        public virtual DateTime? ReceiptDateTime { get; set; }
        public virtual string ExamItemCode { get; set; }
        public virtual string ExamItemName { get; set; }
        public virtual string AETitle { get; set; }
        public virtual string DeviceName { get; set; }
        public virtual string ContrastBolusFlag { get; set; }
        public virtual string ExamRoomID { get; set; }
        public virtual string ExamRoomName { get; set; }
        /// <summary>
        /// Age, height and weight are strings, so any units or formatting are whatever the caller
        /// stored. Nothing here parses or checks them.
        /// </summary>
        public virtual string PatientAge { get; set; }
        public virtual string PatientHeight { get; set; }
        public virtual string PatientWeight { get; set; }
        public virtual string InOut { get; set; }
        public virtual string WardID { get; set; }
        public virtual string WardName { get; set; }
        public virtual string Handicap { get; set; }
        public virtual string Influence { get; set; }
        public virtual string Mobility { get; set; }
        public virtual string Allergy { get; set; }
        public virtual string Pregnancy { get; set; }
        public virtual string StudyInstanceUID { get; set; }
        public virtual string AccessionNumber { get; set; }
        public virtual string BodyPartOfExamined { get; set; }
        public virtual string IndicateDoctorID { get; set; }
        public virtual string IndicateDoctor { get; set; }
        public virtual string Indication { get; set; }
        public virtual string CommentOnExam { get; set; }
        /// <summary>
        /// Three free title/text pairs. The class gives them no meaning of its own.
        /// </summary>
        public virtual string PrivateTitle1 { get; set; }
        public virtual string PrivateText1 { get; set; }
        public virtual string PrivateTitle2 { get; set; }
        public virtual string PrivateText2 { get; set; }
        public virtual string PrivateTitle3 { get; set; }
        public virtual string PrivateText3 { get; set; }

        /// <summary>
        /// Single parent Order. Order.ExamResults is the other side and is not updated when this is
        /// assigned.
        /// </summary>
        public virtual Order Order { get; set; }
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
