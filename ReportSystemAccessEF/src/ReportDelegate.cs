/*
 * Wraps a data-access Report entity as a ReportSystemDomain.Report. Scalar properties forward to
 * the entity, ExamResult is wrapped on each read, and the four child collections (appendixes,
 * authors, authenticators and transcribers) are held as sets of their own wrappers. Each
 * collection getter compares its set's count with the entity's collection and, when they differ,
 * rebuilds the set from the entity sorted by No. Instance keeps one ReportDelegate per entity in a
 * static cache until ClearInstance. This is what lets the Report property of the appendix and
 * transcriber wrappers lead back to this same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 検査レポート（Report）オブジェクトのデリゲート
    /// </summary>
	public class ReportDelegate : ReportSystemDomain.Report
	{
        /// <summary>
        /// Null gives null; otherwise the cached wrapper. The four collection sets live in the
        /// wrapper, so returning one wrapper per entity lets every caller share them instead of
        /// each new wrapper filling its own.
        /// </summary>
        public static ReportDelegate Instance(ReportSystemAccessEF.Report report)
        {
            if (report == null) return null;
			ReportDelegate instance = null;
            if (!_instance.TryGetValue(report, out instance))
            {
                instance = new ReportDelegate(report);
            	_instance.Add(report, instance);
            }
            return instance;
        }

        /// <summary>
        /// Empties this cache only. A wrapper made afterwards for the same entity starts with four
        /// empty sets and rebuilds each one on first read, reusing any child wrappers still held in
        /// their own caches.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        /// <summary>
        /// Scalar properties from here to PrivateText3 hold nothing locally; a set goes straight to
        /// the entity.
        /// </summary>
        public override string ExamID
		{
			get {return _report.ExamID;}
			set {_report.ExamID = value;}
		}

		public override int Revision
		{
			get {return _report.Revision;}
			set {_report.Revision = value;}
		}
		
		public override DateTime? DrawDate
		{
			get {return _report.DrawDate;}
			set {_report.DrawDate = value;}
		}
		
		public override DateTime? AppDate
		{
			get {return _report.AppDate;}
			set {_report.AppDate = value;}
		}
		
		public override string ResponsibleHospitalID
		{
			get {return _report.ResponsibleHospitalID;}
			set {_report.ResponsibleHospitalID = value;}
		}

		public override string ResponsebleHospital
		{
			get {return _report.ResponsebleHospital;}
			set {_report.ResponsebleHospital = value;}
		}
		
		public override string FindingsTitle
		{
			get {return _report.FindingsTitle;}
			set {_report.FindingsTitle = value;}
		}
		
		public override string Findings
		{
			get {return _report.Findings;}
			set {_report.Findings = value;}
		}
		
		public override string DiagnosisTitle
		{
			get {return _report.DiagnosisTitle;}
			set {_report.DiagnosisTitle = value;}
		}
		
		public override string Diagnosis
		{
			get {return _report.Diagnosis;}
			set {_report.Diagnosis = value;}
		}
		
		public override string ReportCommentTitle
		{
			get {return _report.ReportCommentTitle;}
			set {_report.ReportCommentTitle = value;}
		}
		
		public override string ReportComment
		{
			get {return _report.ReportComment;}
			set {_report.ReportComment = value;}
		}
		
		public override string ReportSummaryTitle
		{
			get {return _report.ReportSummaryTitle;}
			set {_report.ReportSummaryTitle = value;}
		}
		
		public override string ReportSummary
		{
			get {return _report.ReportSummary;}
			set {_report.ReportSummary = value;}
		}
		
		public override string ReportTitle
		{
			get {return _report.ReportTitle;}
			set {_report.ReportTitle = value;}
		}
		
		public override string PrintFormName
		{
			get {return _report.PrintFormName;}
			set {_report.PrintFormName = value;}
		}
		
		public override string PrintComment
		{
			get {return _report.PrintComment;}
			set {_report.PrintComment = value;}
		}
		
		public override string ReportStatus
		{
			get {return _report.ReportStatus;}
			set {_report.ReportStatus = value;}
		}

		public override string CommonMemo
		{
			get {return _report.CommonMemo;}
			set {_report.CommonMemo = value;}
		}

		public override string AdditionFlag
		{
			get {return _report.AdditionFlag;}
			set {_report.AdditionFlag = value;}
		}

		public override string PrivateTitle1
		{
			get {return _report.PrivateTitle1;}
			set {_report.PrivateTitle1 = value;}
		}

		public override string PrivateText1
		{
			get {return _report.PrivateText1;}
			set {_report.PrivateText1 = value;}
		}

		public override string PrivateTitle2
		{
			get {return _report.PrivateTitle2;}
			set {_report.PrivateTitle2 = value;}
		}

		public override string PrivateText2
		{
			get {return _report.PrivateText2;}
			set {_report.PrivateText2 = value;}
		}

		public override string PrivateTitle3
		{
			get {return _report.PrivateTitle3;}
			set {_report.PrivateTitle3 = value;}
		}

		public override string PrivateText3
		{
			get {return _report.PrivateText3;}
			set {_report.PrivateText3 = value;}
		}

        /// <summary>
        /// Wrapped on every read through ExamResultDelegate.Instance, so a null ExamResult on the
        /// entity gives null; the setter discards its value.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(_report.ExamResult); }
            set { }
        }

        /// <summary>
        /// Rebuilds only on a count mismatch, so with equal counts the held set is returned even if
        /// its members differ from the entity's. The setter discards its value.
        /// </summary>
        public override ICollection<ReportSystemDomain.ReportAppendix> ReportAppendixes
        {
            get
            {
                if (_reportAppendixes.Count() != _report.ReportAppendixes.Count())
                {
                    _reportAppendixes.Clear();
                    // The set is emptied, then items are added in No order, each from its own cache,
                    // so an appendix already seen comes back as the same wrapper object. For example,
                    // with 3 held and 2 on the entity, the set ends with those 2.
                    foreach (ReportSystemAccessEF.ReportAppendix appendix in _report.ReportAppendixes.OrderBy(a => a.No))
                    {
                        _reportAppendixes.Add(ReportAppendixDelegate.Instance(appendix));
                    }
                }

                return _reportAppendixes;
            }
            set { }
        }

        /// <summary>
        /// Uses the same count check, sorted by No and wrapped through AuthorDelegate.Instance. For
        /// example, with a report that has 2 authors, the first read sees 0 versus 2 and fills the
        /// set. Later reads see 2 versus 2 and return the set untouched until the entity gains or
        /// loses an author.
        /// </summary>
        public override ICollection<ReportSystemDomain.Author> Authors
        {
            get
            {
                if (_authors.Count() != _report.Authors.Count())
                {
                    _authors.Clear();
                    foreach (ReportSystemAccessEF.Author author in _report.Authors.OrderBy(a => a.No))
                    {
                        _authors.Add(AuthorDelegate.Instance(author));
                    }
                }

                return _authors;
            }
            set { }
        }

        /// <summary>
        /// Follows the same rule with AuthenticatorDelegate. If a caller adds an item to the
        /// returned set, the set's count no longer matches the entity's, so the next read clears
        /// the set and the added item is gone.
        /// </summary>
        public override ICollection<ReportSystemDomain.Authenticator> Authenticators
        {
            get
            {
                if (_authenticators.Count() != _report.Authenticators.Count())
                {
                    _authenticators.Clear();
                    foreach (ReportSystemAccessEF.Authenticator authenticator in _report.Authenticators.OrderBy(a => a.No))
                    {
                        _authenticators.Add(AuthenticatorDelegate.Instance(authenticator));
                    }
                }
                return _authenticators;
            }
            set { }
        }

        /// <summary>
        /// Follows the same rule with TranscriberDelegate, sorted by No; each TranscriberDelegate's
        /// Report leads back to this wrapper while both caches hold their entities.
        /// </summary>
        public override ICollection<ReportSystemDomain.Transcriber> Transcribers
        {
            get
            {
                if (_transcribers.Count() != _report.Transcribers.Count())
                {
                    _transcribers.Clear();
                    foreach (ReportSystemAccessEF.Transcriber transcriber in _report.Transcribers.OrderBy(t => t.No))
                    {
                        _transcribers.Add(TranscriberDelegate.Instance(transcriber));
                    }
                }

                return _transcribers;
            }
            set { }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Private; all four sets start empty, so the first read of each collection compares 0 with
        /// the entity's count.
        /// </summary>
        private ReportDelegate(ReportSystemAccessEF.Report report)
        {
            this._report = report;
            _reportAppendixes = new HashSet<ReportSystemDomain.ReportAppendix>();
            _authors = new HashSet<ReportSystemDomain.Author>();
            _authenticators = new HashSet<ReportSystemDomain.Authenticator>();
            _transcribers = new HashSet<ReportSystemDomain.Transcriber>();
        }
	
        #endregion

        #region fields

		private ReportSystemAccessEF.Report _report;
        private ICollection<ReportSystemDomain.ReportAppendix> _reportAppendixes;
        private ICollection<ReportSystemDomain.Author> _authors;
        private ICollection<ReportSystemDomain.Authenticator> _authenticators;
        private ICollection<ReportSystemDomain.Transcriber> _transcribers;
        /// <summary>
        /// Entity-to-wrapper cache shared by all callers, kept until ClearInstance.
        /// </summary>
        private static Dictionary<Report, ReportDelegate> _instance = new Dictionary<Report, ReportDelegate>();
 
		#endregion
	}
}
