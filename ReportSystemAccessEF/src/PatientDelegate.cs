/*
 * Presents a data-access Patient entity as a ReportSystemDomain.Patient. Scalar properties pass
 * straight through to the entity, and Orders exposes the entity's orders as OrderDelegate
 * wrappers. Instance hands out one wrapper per entity from a static cache that lasts until
 * ClearInstance. Each wrapper keeps its own set of order wrappers and rebuilds it from the entity
 * only when the entity's order count differs from the set's, which is how orders added to or
 * removed from the entity become visible here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 患者（Patient）クラスのデリゲート
    /// </summary>
    /// <remarks>関連のあるOrderクラスのOrdersプロパティをOrderDelegatorのコレクションに置き換えたもの</remarks>
	public class PatientDelegate : ReportSystemDomain.Patient
	{
        /// <summary>
        /// Null gives null; otherwise the cached wrapper for this entity, created on first request.
        /// OrderDelegate.Patient calls this, so every order of one patient leads back to a single
        /// PatientDelegate and its shared Orders set.
        /// </summary>
        public static PatientDelegate Instance(ReportSystemAccessEF.Patient patient)
        {
            if (patient == null) return null;
            PatientDelegate instance = null;
            if (!_instance.TryGetValue(patient, out instance))
            {
                instance = new PatientDelegate(patient);
                _instance.Add(patient, instance);
            }
            return instance;
        }

        /// <summary>
        /// Drops this cache only. The OrderDelegate cache is separate, so when a new
        /// PatientDelegate rebuilds its Orders, order wrappers still cached there are returned
        /// again.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        /// <summary>
        /// Properties from here to PrivateText3 forward get and set to the entity and hold no local
        /// copy.
        /// </summary>
        public override string ID
		{
			get {return _patient.ID;}
			set {_patient.ID = value;}
		}

		public override string LName_E
		{
			get {return _patient.LName_E;}
			set {_patient.LName_E = value;}
		}
		
		public override string FName_E
		{
			get {return _patient.FName_E;}
			set {_patient.FName_E = value;}
		}
		
		public override string LName_S
		{
			get {return _patient.LName_S;}
			set {_patient.LName_S = value;}
		}
		
		public override string FName_S
		{
			get {return _patient.FName_S;}
			set {_patient.FName_S = value;}
		}
		
		public override string LName_P
		{
			get {return _patient.LName_P;}
			set {_patient.LName_P = value;}
		}
		
		public override string FName_P
		{
			get {return _patient.FName_P;}
			set {_patient.FName_P = value;}
		}
		
		public override string Sex
		{
			get {return _patient.Sex;}
			set {_patient.Sex = value;}
		}

		public override DateTime? Birthday
		{
			get {return _patient.Birthday;}
			set {_patient.Birthday = value;}
		}
		
		public override string Tel
		{
			get {return _patient.Tel;}
			set {_patient.Tel = value;}
		}
		
		public override string Postal
		{
			get {return _patient.Postal;}
			set {_patient.Postal = value;}
		}
		
		public override string AddressPref
		{
			get {return _patient.AddressPref;}
			set {_patient.AddressPref = value;}
		}
		
		public override string AddressDet
		{
			get {return _patient.AddressDet;}
			set {_patient.AddressDet = value;}
		}
		
		public override string Marital
		{
			get {return _patient.Marital;}
			set {_patient.Marital = value;}
		}
		
		public override string BlngHosp
		{
			get {return _patient.BlngHosp;}
			set {_patient.BlngHosp = value;}
		}

		public override string BlngHospTel
		{
			get {return _patient.BlngHospTel;}
			set {_patient.BlngHospTel = value;}
		}
		
		public override string BlngHospZip
		{
			get {return _patient.BlngHospZip;}
			set {_patient.BlngHospZip = value;}
		}

		public override string BlngHospAddrPref
		{
			get {return _patient.BlngHospAddrPref;}
			set {_patient.BlngHospAddrPref = value;}
		}

		public override string BlngHospAddrDet
		{
			get {return _patient.BlngHospAddrDet;}
			set {_patient.BlngHospAddrDet = value;}
		}

		public override string BloodType
		{
			get {return _patient.BloodType;}
			set {_patient.BloodType = value;}
		}

		public override string Comments
		{
			get {return _patient.Comments;}
			set {_patient.Comments = value;}
		}

		public override string DiseaseHistory
		{
			get {return _patient.DiseaseHistory;}
			set {_patient.DiseaseHistory = value;}
		}
		
		public override string PrivateTitle1
		{
			get {return _patient.PrivateTitle1;}
			set {_patient.PrivateTitle1 = value;}
		}

		public override string PrivateText1
		{
			get {return _patient.PrivateText1;}
			set {_patient.PrivateText1 = value;}
		}

		public override string PrivateTitle2
		{
			get {return _patient.PrivateTitle2;}
			set {_patient.PrivateTitle2 = value;}
		}

		public override string PrivateText2
		{
			get {return _patient.PrivateText2;}
			set {_patient.PrivateText2 = value;}
		}

		public override string PrivateTitle3
		{
			get {return _patient.PrivateTitle3;}
			set {_patient.PrivateTitle3 = value;}
		}

		public override string PrivateText3
		{
			get {return _patient.PrivateText3;}
			set {_patient.PrivateText3 = value;}
		}

        /// <summary>
        /// Returns the held set, rebuilding it first when its count differs from the entity's
        /// Orders count. Only the count is compared, so with equal counts the held set is returned
        /// unchanged even if its members differ. On the first read the set is empty, so any patient
        /// with orders triggers a rebuild, and a patient with none gets the empty set. An item a
        /// caller adds to the returned set changes its count, so the next read rebuilds the set and
        /// drops that item. The setter discards its value.
        /// </summary>
        public override ICollection<ReportSystemDomain.Order> Orders
        {
            get
            {
                if (_orders.Count() != _patient.Orders.Count())
                {
                    _orders.Clear();
                    // The set is emptied and every order is added again in ExamID order. Instance
                    // returns the cached wrapper, so an order already seen comes back as the same
                    // object. For example, with 3 wrappers held and 2 entity orders, the set ends
                    // with those 2.
                    foreach (ReportSystemAccessEF.Order order in _patient.Orders.OrderBy(o => o.ExamID))
                    {
                        _orders.Add(OrderDelegate.Instance(order));
                    }
                }
                return _orders;
            }
            set { }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Private; the empty Orders set makes the first Orders read compare 0 with the entity's
        /// count.
        /// </summary>
        private PatientDelegate(ReportSystemAccessEF.Patient patient)
        {
            this._patient = patient;
            _orders = new HashSet<ReportSystemDomain.Order>();
        }
	
        #endregion

        #region fields

		/// <summary>
		/// The entity that all properties forward to.
		/// </summary>
		private ReportSystemAccessEF.Patient _patient;
        private ICollection<ReportSystemDomain.Order> _orders;
        /// <summary>
        /// Entity-to-wrapper cache shared by all callers, kept until ClearInstance.
        /// </summary>
        private static Dictionary<Patient, PatientDelegate> _instance = new Dictionary<Patient, PatientDelegate>();
 
		#endregion
	}
}
