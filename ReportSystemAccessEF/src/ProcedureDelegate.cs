/*
 * Wraps a data-access Procedure entity as a ReportSystemDomain.Procedure. It forwards the scalar
 * properties to the entity and exposes ExamResult as an ExamResultDelegate. Instances come from a
 * static per-entity cache kept until ClearInstance, and apart from the entity, each wrapper holds
 * no state of its own.
 */
using System.Collections.Generic;
using ReportSystemDomain;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// 実施手順（Procedure）クラスのデリゲート
    /// </summary>
	public class ProcedureDelegate : ReportSystemDomain.Procedure
	{
        /// <summary>
        /// Null gives null; otherwise the one cached wrapper for this entity, created on the first
        /// call.
        /// </summary>
        public static ProcedureDelegate Instance(ReportSystemAccessEF.Procedure procedure)
        {
            if (procedure == null) return null;
            ProcedureDelegate instance = null;
            if (!_instance.TryGetValue(procedure, out instance))
            {
                instance = new ProcedureDelegate(procedure);
                _instance.Add(procedure, instance);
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
			get {return _procedure.ExamID;}
			set {_procedure.ExamID = value;}
		}

		public override int No
		{
			get {return _procedure.No;}
			set {_procedure.No = value;}
		}
		
		public override string ProcedureCode
		{
			get {return _procedure.ProcedureCode;}
			set {_procedure.ProcedureCode = value;}
		}
		
		public override string ProcedureName
		{
			get {return _procedure.ProcedureName;}
			set {_procedure.ProcedureName = value;}
		}
		
		public override string DetailProcedureCode
		{
			get {return _procedure.DetailProcedureCode;}
			set {_procedure.DetailProcedureCode = value;}
		}
		
		public override string DetailProcedureName
		{
			get {return _procedure.DetailProcedureName;}
			set {_procedure.DetailProcedureName = value;}
		}
		
		/// <summary>
		/// Wrapped through ExamResultDelegate.Instance on every read, so it follows the entity's
		/// current ExamResult; the setter discards its value.
		/// </summary>
		public override ReportSystemDomain.ExamResult ExamResult
		{
			get {return ExamResultDelegate.Instance(_procedure.ExamResult);}
			set {}
		}

        #endregion

        #region Constructor

        private ProcedureDelegate(ReportSystemAccessEF.Procedure procedure)
        {
            this._procedure = procedure;
        }
	
        #endregion

        #region fields

		private ReportSystemAccessEF.Procedure _procedure;
        /// <summary>
        /// Cache shared by all callers and cleared only by ClearInstance.
        /// </summary>
        private static Dictionary<Procedure, ProcedureDelegate> _instance = new Dictionary<Procedure, ProcedureDelegate>();

		#endregion
	}
}
