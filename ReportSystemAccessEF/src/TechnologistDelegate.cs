/*
 * Wraps a data-access Technologist entity as a ReportSystemDomain.Technologist. The identity, name
 * and hospital properties pass straight through to the entity, so reads and writes on the wrapper
 * are reads and writes on the entity. ExamResult is wrapped with ExamResultDelegate on each read.
 * Wrappers come only from Instance, which keeps one per entity in a static cache until
 * ClearInstance.
 */
using System.Collections.Generic;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 検査技師（Technologist）のデリゲート
    /// </summary>
	public class TechnologistDelegate : ReportSystemDomain.Technologist
	{
        /// <summary>
        /// Null gives null. An entity already cached returns its existing wrapper; otherwise a new
        /// one is made through the private constructor and stored.
        /// </summary>
        public static TechnologistDelegate Instance(ReportSystemAccessEF.Technologist thechnologist)
        {
            if (thechnologist == null) return null;
            TechnologistDelegate instance = null;
            if (!_instance.TryGetValue(thechnologist, out instance))
            {
                instance = new TechnologistDelegate(thechnologist);
                _instance.Add(thechnologist, instance);
            }
            return instance;
        }

        /// <summary>
        /// Forgets every cached wrapper. Wrappers already held stay bound to their entity, while
        /// the next Instance call for that entity returns a new object.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        /// <summary>
        /// These properties keep no copy; each get reads the entity at that moment, and each set
        /// writes to it.
        /// </summary>
        public override string ExamID
		{
			get { return _technologist.ExamID;}
			set {_technologist.ExamID = value;}
		}

		public override int No
		{
			get { return _technologist.No;}
			set {_technologist.No = value;}
		}

		public override string ID
		{
			get {return _technologist.ID;}
			set {_technologist.ID = value;}
		}
		
		public override string LName_E
		{
			get {return _technologist.LName_E;}
			set {_technologist.LName_E = value;}
		}
		
		public override string FName_E
		{
			get {return _technologist.FName_E;}
			set {_technologist.FName_E = value;}
		}
		
		public override string LName_S
		{
			get {return _technologist.LName_S;}
			set {_technologist.LName_S = value;}
		}
		
		public override string FName_S
		{
			get {return _technologist.FName_S;}
			set {_technologist.FName_S = value;}
		}
		
		public override string LName_P
		{
			get {return _technologist.LName_P;}
			set {_technologist.LName_P = value;}
		}
		
		public override string FName_P
		{
			get {return _technologist.FName_P;}
			set {_technologist.FName_P = value;}
		}

		public override string HospitalID
		{
			get { return _technologist.HospitalID;}
			set {_technologist.HospitalID = value;}
		}
		
		public override string Hospital
		{
			get { return _technologist.Hospital;}
			set {_technologist.Hospital = value;}
		}
		
		public override string HospitalTel
		{
			get { return _technologist.HospitalTel;}
			set {_technologist.HospitalTel = value;}
		}
		
		public override string HospitalZip
		{
			get { return _technologist.HospitalZip;}
			set {_technologist.HospitalZip = value;}
		}
		
		public override string HospitalAddressPref
		{
			get { return _technologist.HospitalAddressPref;}
			set {_technologist.HospitalAddressPref = value;}
		}

		public override string HospitalAddressDet
		{
			get { return _technologist.HospitalAddressDet;}
			set {_technologist.HospitalAddressDet = value;}
		}

        /// <summary>
        /// Wrapped through ExamResultDelegate.Instance on every read, so a null ExamResult on the
        /// entity gives null here; the setter discards its value.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(_technologist.ExamResult); }
            set { }
        }

        #endregion

        #region Constructor

        private TechnologistDelegate(ReportSystemAccessEF.Technologist thechnologist)
        {
            this._technologist = thechnologist;
        }
	
        #endregion

        #region fields

		private ReportSystemAccessEF.Technologist _technologist;
        /// <summary>
        /// Entity-to-wrapper cache shared by all callers, kept until ClearInstance.
        /// </summary>
        private static Dictionary<Technologist, TechnologistDelegate> _instance = new Dictionary<Technologist, TechnologistDelegate>();

        #endregion
    }
}
