/*
 * Presents a data-access Order entity as a ReportSystemDomain.Order. It wraps the entity and
 * forwards every scalar property's get and set straight to it, so a write through the wrapper
 * changes the entity itself. Wrappers come only from Instance, which keeps one per entity in a
 * static dictionary shared by all callers until ClearInstance empties it. Related objects are
 * exposed as wrappers, not entities: Patient goes through PatientDelegate.Instance and ExamResults
 * through ExamResultDelegate.Instance. As long as no cache is cleared, going from an order to its
 * patient and back to its orders yields the same wrapper objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 予約（Order）オブジェクト
    /// </summary>
	public class OrderDelegate : ReportSystemDomain.Order
	{
        /// <summary>
        /// Returns the wrapper for order, creating and caching it on first request; a null order
        /// gives null and nothing is cached. Lookup uses the dictionary's key equality on the
        /// entity, so two requests for the same entity return one object, and state held in the
        /// wrapper, such as the filled ExamResults set, is shared by every caller.
        /// </summary>
        public static OrderDelegate Instance(ReportSystemAccessEF.Order order)
        {
            if (order == null) return null;
            OrderDelegate instance = null;
            if (!_instance.TryGetValue(order, out instance))
            {
                // The constructor is private, so this is the only place an OrderDelegate is
                // created.
                instance = new OrderDelegate(order);
             	_instance.Add(order, instance);
            }
            return instance;
        }

        /// <summary>
        /// Empties this cache only; the Patient, ExamResult and other delegate caches are
        /// untouched. Wrappers already handed out keep working on their entity, but the next
        /// Instance call for that entity builds a new object with its own empty ExamResults set.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        /// <summary>
        /// Scalar properties from here to PrivateText3 keep no copy: each get reads the entity at
        /// that moment, and each set writes to it.
        /// </summary>
        public override string ExamID
		{
			get {return _order.ExamID;}
			set {_order.ExamID = value;}
		}

		public override string RequestPersonID
		{
			get { return _order.RequestPersonID;}
			set {_order.RequestPersonID = value;}
		}

		public override DateTime? ScheduledDateTime
		{
			get {return _order.ScheduledDateTime;}
			set {_order.ScheduledDateTime = value;}
		}

		public override string RequestPersonLName_E
		{
			get {return _order.RequestPersonLName_E;}
			set {_order.RequestPersonLName_E = value;}
		}
		
		public override string RequestPersonFName_E
		{
			get {return _order.RequestPersonFName_E;}
			set {_order.RequestPersonFName_E = value;}
		}
		
		public override string RequestPersonLName_S
		{
			get {return _order.RequestPersonLName_S;}
			set {_order.RequestPersonLName_S = value;}
		}
		
		public override string RequestPersonFName_S
		{
			get {return _order.RequestPersonFName_S;}
			set {_order.RequestPersonFName_S = value;}
		}
		
		public override string RequestPersonLName_P
		{
			get {return _order.RequestPersonLName_P;}
			set {_order.RequestPersonLName_P = value;}
		}
		
		public override string RequestPersonFName_P
		{
			get {return _order.RequestPersonFName_P;}
			set {_order.RequestPersonFName_P = value;}
		}

		public override DateTime? RequestIssueDateTime
		{
			get {return _order.RequestIssueDateTime;}
			set {_order.RequestIssueDateTime = value;}
		}

		public override string RequestDivID
		{
			get { return _order.RequestDivID;}
			set {_order.RequestDivID = value;}
		}
		
		public override string RequestDivision
		{
			get { return _order.RequestDivision;}
			set {_order.RequestDivision = value;}
		}
		
		public override string RequestHospitalID
		{
			get {return _order.RequestHospitalID;}
			set {_order.RequestHospitalID = value;}
		}

		public override string RequestHospital
		{
			get { return _order.RequestHospital;}
			set {_order.RequestHospital = value;}
		}

		public override string RequestHospitalTel
		{
			get { return _order.RequestHospitalTel;}
			set {_order.RequestHospitalTel = value;}
		}
		
		public override string RequestHospitalZip
		{
			get { return _order.RequestHospitalZip;}
			set {_order.RequestHospitalZip = value;}
		}
		
		public override string RequestHospitalAddressPref
		{
			get { return _order.RequestHospitalAddressPref;}
			set {_order.RequestHospitalAddressPref = value;}
		}

		public override string RequestHospitalAddressDet
		{
			get { return _order.RequestHospitalAddressDet;}
			set {_order.RequestHospitalAddressDet = value;}
		}

		public override string PurposeTitle
		{
			get {return _order.PurposeTitle;}
			set {_order.PurposeTitle = value;}
		}
		
		public override string Purpose
		{
			get {return _order.Purpose;}
			set {_order.Purpose = value;}
		}
		
		public override string ExamTitle
		{
			get {return _order.ExamTitle;}
			set {_order.ExamTitle = value;}
		}
		
		public override string Examination
		{
			get {return _order.Examination;}
			set {_order.Examination = value;}
		}

		public override string ExamKindID
		{
			get {return _order.ExamKindID;}
			set {_order.ExamKindID = value;}
		}

		public override string ExamKind
		{
			get {return _order.ExamKind;}
			set {_order.ExamKind = value;}
		}

		public override string NeedReportFlag
		{
			get {return _order.NeedReportFlag;}
			set {_order.NeedReportFlag = value;}
		}

		public override string EmergencyFlag
		{
			get {return _order.EmergencyFlag;}
			set {_order.EmergencyFlag = value;}
		}

		public override string OrderNumber
		{
			get {return _order.OrderNumber;}
			set {_order.OrderNumber = value;}
		}

		public override string Priority
		{
			get { return _order.Priority;}
			set {_order.Priority = value;}
		}

		public override string ResponsibleDoctorID
		{
			get {return _order.ResponsibleDoctorID;}
			set {_order.ResponsibleDoctorID = value;}
		}

		public override string ResponsibleDoctor
		{
			get {return _order.ResponsibleDoctor;}
			set {_order.ResponsibleDoctor = value;}
		}

		public override string InferenceDisease
		{
			get {return _order.InferenceDisease;}
			set {_order.InferenceDisease = value;}
		}

		public override string ExamCondition
		{
			get {return _order.ExamCondition;}
			set {_order.ExamCondition = value;}
		}

		public override string RequestComment
		{
			get {return _order.RequestComment;}
			set {_order.RequestComment = value;}
		}
		
		public override string PrivateTitle1
		{
			get {return _order.PrivateTitle1;}
			set {_order.PrivateTitle1 = value;}
		}

		public override string PrivateText1
		{
			get {return _order.PrivateText1;}
			set {_order.PrivateText1 = value;}
		}

		public override string PrivateTitle2
		{
			get {return _order.PrivateTitle2;}
			set {_order.PrivateTitle2 = value;}
		}

		public override string PrivateText2
		{
			get {return _order.PrivateText2;}
			set {_order.PrivateText2 = value;}
		}

		public override string PrivateTitle3
		{
			get {return _order.PrivateTitle3;}
			set {_order.PrivateTitle3 = value;}
		}

		public override string PrivateText3
		{
			get {return _order.PrivateText3;}
			set {_order.PrivateText3 = value;}
		}
		
		/// <summary>
		/// Wrapped on each read through PatientDelegate.Instance, so a null patient gives null and
		/// repeated reads give the cached wrapper. The setter discards its value, so the patient
		/// seen here always follows the entity.
		/// </summary>
		public override ReportSystemDomain.Patient Patient
		{
			get {return PatientDelegate.Instance(_order.Patient);}
			set {}
		}

        /// <summary>
        /// The entity's ExamResults is a single reference here, not a list. The first read that
        /// finds the held set empty and the reference non-null wraps it with
        /// ExamResultDelegate.Instance and adds it to the set. After that, the set is returned as
        /// is without being compared to the entity again. While the reference is null, the set
        /// stays empty and the check repeats on every read. The setter ignores its value.
        /// </summary>
        public override ICollection<ReportSystemDomain.ExamResult> ExamResults
        {
            get
            {
                if (_examResults.Count() == 0 && _order.ExamResults != null)
                {
                    _examResults.Add(ExamResultDelegate.Instance(_order.ExamResults));
                }
                return _examResults;
            }
            set { }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Private and reached only from Instance; the ExamResults set starts empty so that the
        /// first qualifying read of ExamResults fills it.
        /// </summary>
        private OrderDelegate(ReportSystemAccessEF.Order order)
        {
            this._order = order;
            _examResults = new HashSet<ReportSystemDomain.ExamResult>();
        }
		
        #endregion

        #region fields

		/// <summary>
		/// The entity that every property reads and writes; it is fixed at construction.
		/// </summary>
		private ReportSystemAccessEF.Order _order;
        private ICollection<ReportSystemDomain.ExamResult> _examResults;
        /// <summary>
        /// Entity-to-wrapper cache shared by all callers; entries stay until ClearInstance, so each
        /// cached wrapper keeps its entity reachable.
        /// </summary>
        private static Dictionary<Order, OrderDelegate> _instance = new Dictionary<Order, OrderDelegate>();

        #endregion
    }
}
