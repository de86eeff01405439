/*
 * Holds a patient's identity, contact details, home hospital, medical notes and three free
 * title/text pairs. It is the top of the graph: each Order points back to one Patient, and the
 * Orders set collects them.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemDomain
{
    public class Patient
    {
        /// <summary>
        /// Orders starts as an empty set, so a new Patient can receive orders without a null check.
        /// </summary>
        public Patient()
        {
            Orders = new HashSet<Order>();
        }
        public virtual string ID { get; set; }
        public virtual string LName_E { get; set; }
        public virtual string FName_E { get; set; }
        public virtual string LName_S { get; set; }
        public virtual string FName_S { get; set; }
        public virtual string LName_P { get; set; }
        public virtual string FName_P { get; set; }
        public virtual string Sex { get; set; }
        /// <summary>
        /// Birthday is nullable, with null meaning no date was recorded. Age is not derived from it
        /// here; ExamResult keeps its own PatientAge string.
        /// </summary>
        public virtual DateTime? Birthday { get; set; }
        public virtual string Tel { get; set; }
        public virtual string Postal { get; set; }
        public virtual string AddressPref { get; set; }
        public virtual string AddressDet { get; set; }
        public virtual string Marital { get; set; }
        public virtual string BlngHosp { get; set; }
        public virtual string BlngHospTel { get; set; }
        public virtual string BlngHospZip { get; set; }
        public virtual string BlngHospAddrPref { get; set; }
        public virtual string BlngHospAddrDet { get; set; }
        public virtual string BloodType { get; set; }
        public virtual string Comments { get; set; }
        public virtual string DiseaseHistory { get; set; }
        public virtual string PrivateTitle1 { get; set; }
        public virtual string PrivateText1 { get; set; }
        public virtual string PrivateTitle2 { get; set; }
        public virtual string PrivateText2 { get; set; }
        public virtual string PrivateTitle3 { get; set; }
        public virtual string PrivateText3 { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
    }
}
