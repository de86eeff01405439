/*
 * Wraps a data-access ReportAppendix entity as a ReportSystemDomain.ReportAppendix. Scalar
 * properties read and write the entity, and Report is resolved to a ReportDelegate.
 * ReportDelegate.ReportAppendixes builds its set through Instance here, so an appendix reached
 * from its report and one requested directly are the same object while this cache holds the
 * entity.
 */
using System.Collections.Generic;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
	public class ReportAppendixDelegate : ReportSystemDomain.ReportAppendix
	{
        /// <summary>
        /// Null gives null; on a cache miss, the wrapper is created and stored, so later calls
        /// return it.
        /// </summary>
        public static ReportAppendixDelegate Instance(ReportSystemAccessEF.ReportAppendix reportAppendix)
        {
            if (reportAppendix == null) return null;
            ReportAppendixDelegate instance = null;
            if (!_instance.TryGetValue(reportAppendix, out instance))
            {
                instance = new ReportAppendixDelegate(reportAppendix);
            	_instance.Add(reportAppendix, instance);
            }
            return instance;
        }

        public static void ClearInstance()
        {
            _instance.Clear();
        }

        #region Property

        public override string ExamID
		{
			get {return _reportAppendix.ExamID;}
			set {_reportAppendix.ExamID = value;}
		}

		public override int Revision
		{
			get {return _reportAppendix.Revision;}
			set {_reportAppendix.Revision = value;}
		}
		
		public override int No
		{
			get {return _reportAppendix.No;}
			set {_reportAppendix.No = value;}
		}

		public override string FileName
		{
			get {return _reportAppendix.FileName;}
			set {_reportAppendix.FileName = value;}
		}

		public override string FileInfo
		{
			get {return _reportAppendix.FileInfo;}
			set {_reportAppendix.FileInfo = value;}
		}

        /// <summary>
        /// Looked up through ReportDelegate.Instance on every read, so it follows the entity's
        /// Report and is null when that is null; the setter does nothing.
        /// </summary>
        public override ReportSystemDomain.Report Report
        {
            get { return ReportDelegate.Instance(_reportAppendix.Report); }
            set { }
        }

        #endregion

        #region constructor

        private ReportAppendixDelegate(ReportSystemAccessEF.ReportAppendix reportAppendix)
        {
            this._reportAppendix = reportAppendix;
        }
	
        #endregion

        #region fields

		private ReportSystemAccessEF.ReportAppendix _reportAppendix;
        private static Dictionary<ReportAppendix, ReportAppendixDelegate> _instance = new Dictionary<ReportAppendix, ReportAppendixDelegate>();
 
		#endregion
	}
}
