/*
 * Wraps a data-access Transcriber entity as a ReportSystemDomain.Transcriber. Scalar properties
 * forward to the entity, and Report is resolved through ReportDelegate.Instance.
 * ReportDelegate.Transcribers fills its set by calling Instance here, so the wrapper found in a
 * report's collection and one requested directly are the same object while this cache holds the
 * entity.
 */
using System.Collections.Generic;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 転帰記述実施者（Transcriber）クラスのデリゲート
    /// </summary>
	public class TranscriberDelegate : ReportSystemDomain.Transcriber
	{
        /// <summary>
        /// Null gives null; otherwise the cached wrapper for this entity, created and stored on the
        /// first call.
        /// </summary>
        public static TranscriberDelegate Instance(ReportSystemAccessEF.Transcriber transcriber)
        {
            if (transcriber == null) return null;
            TranscriberDelegate instance = null;
            if (!_instance.TryGetValue(transcriber, out instance))
            {
                instance = new TranscriberDelegate(transcriber);
            	_instance.Add(transcriber, instance);
            }
            return instance;
        }

        /// <summary>
        /// Empties this cache only. Wrappers already handed out keep their entity, but a report's
        /// rebuilt Transcribers set will then contain newly created wrappers.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        /// <summary>
        /// Properties from here to HospitalAddressDet hold no local value; each get reads the
        /// entity and each set writes to it.
        /// </summary>
        public override string ExamID
		{
			get { return _transcriber.ExamID;}
			set {_transcriber.ExamID = value;}
		}
		
		public override int Revision
		{
			get { return _transcriber.Revision;}
			set {_transcriber.Revision = value;}
		}
		
		public override int No
		{
			get { return _transcriber.No;}
			set {_transcriber.No = value;}
		}

		public override string ID
		{
			get {return _transcriber.ID;}
			set {_transcriber.ID = value;}
		}
		
		public override string LName_E
		{
			get {return _transcriber.LName_E;}
			set {_transcriber.LName_E = value;}
		}
		
		public override string FName_E
		{
			get {return _transcriber.FName_E;}
			set {_transcriber.FName_E = value;}
		}
		
		public override string LName_S
		{
			get {return _transcriber.LName_S;}
			set {_transcriber.LName_S = value;}
		}
		
		public override string FName_S
		{
			get {return _transcriber.FName_S;}
			set {_transcriber.FName_S = value;}
		}
		
		public override string LName_P
		{
			get {return _transcriber.LName_P;}
			set {_transcriber.LName_P = value;}
		}
		
		public override string FName_P
		{
			get {return _transcriber.FName_P;}
			set {_transcriber.FName_P = value;}
		}

		public override string HospitalID
		{
			get { return _transcriber.HospitalID;}
			set {_transcriber.HospitalID = value;}
		}
		
		public override string Hospital
		{
			get { return _transcriber.Hospital;}
			set {_transcriber.Hospital = value;}
		}
		
		public override string HospitalTel
		{
			get { return _transcriber.HospitalTel;}
			set {_transcriber.HospitalTel = value;}
		}
		
		public override string HospitalZip
		{
			get { return _transcriber.HospitalZip;}
			set {_transcriber.HospitalZip = value;}
		}
		
		public override string HospitalAddressPref
		{
			get { return _transcriber.HospitalAddressPref;}
			set {_transcriber.HospitalAddressPref = value;}
		}

		public override string HospitalAddressDet
		{
			get { return _transcriber.HospitalAddressDet;}
			set {_transcriber.HospitalAddressDet = value;}
		}

        /// <summary>
        /// Looked up through ReportDelegate.Instance on every read, so it follows the entity's
        /// Report and gives null when that is null; the setter discards its value.
        /// </summary>
        public override ReportSystemDomain.Report Report
        {
            get { return ReportDelegate.Instance(_transcriber.Report); }
            set { }
        }

        #endregion

        #region constructor

        private TranscriberDelegate(ReportSystemAccessEF.Transcriber transcriber)
        {
            this._transcriber = transcriber;
        }
	
        #endregion

        #region fields

		private ReportSystemAccessEF.Transcriber _transcriber;
        /// <summary>
        /// Entity-to-wrapper cache shared by all callers, kept until ClearInstance.
        /// </summary>
        private static Dictionary<Transcriber, TranscriberDelegate> _instance = new Dictionary<Transcriber, TranscriberDelegate>();

		#endregion
	}
}
