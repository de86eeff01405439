/*
 * Models a patient: names, sex, birthday, contact and address details, the belonging hospital,
 * blood type, history and three free-text title/text pairs. ID is the patient's identifier. Orders
 * collects the requests made for the patient, and each Order points back through its Patient
 * property. From each order, the chain continues to one ExamResult and then to that exam's
 * reports.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemAccessEF
{
    public class Patient
    {
        /// <summary>
        /// Orders starts as an empty HashSet, so a new patient can take orders straight away and
        /// never exposes a null collection unless one is assigned.
        /// </summary>
        public Patient()
        {
            this.Orders = new HashSet<Order>();
        }
    
        public string ID { get; set; }
        public string LName_E { get; set; }
        public string FName_E { get; set; }
        public string LName_S { get; set; }
        public string FName_S { get; set; }
        public string LName_P { get; set; }
        public string FName_P { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// Nullable, so an unknown birthday is null, not a default date.
        /// </summary>
        public Nullable<System.DateTime> Birthday { get; set; }
        public string Tel { get; set; }
        public string Postal { get; set; }
        public string AddressPref { get; set; }
        public string AddressDet { get; set; }
        public string Marital { get; set; }
        /// <summary>
        /// BlngHosp fields are kept as they stand; they form a hospital block of name, tel, zip and
        /// two address parts, like the hospital fields on Author.
        /// </summary>
        public string BlngHosp { get; set; }
        public string BlngHospTel { get; set; }
        public string BlngHospZip { get; set; }
        public string BlngHospAddrPref { get; set; }
        public string BlngHospAddrDet { get; set; }
        public string BloodType { get; set; }
        public string Comments { get; set; }
        public string DiseaseHistory { get; set; }
        public string PrivateTitle1 { get; set; }
        public string PrivateText1 { get; set; }
        public string PrivateTitle2 { get; set; }
        public string PrivateText2 { get; set; }
        public string PrivateTitle3 { get; set; }
        public string PrivateText3 { get; set; }
    
        public virtual ICollection<Order> Orders { get; set; }
    }
}
