/*
 * Models one revision of a written report for an exam: dates, responsible hospital, title/text
 * pairs for findings, diagnosis, comment and summary, print settings, status and three free-text
 * slots. ExamID plus Revision match the same fields on Author, Authenticator and ReportAppendix.
 * Those child types point back through a Report property. ExamResult links up to the exam, whose
 * Reports collection can hold several revisions.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemAccessEF
{
    public class Report
    {
        /// <summary>
        /// Child collections start as empty HashSets, so authors, authenticators, transcribers and
        /// appendixes can be added to a new report straight away; ExamResult is left null.
        /// </summary>
        public Report()
        {
            this.ReportAppendixes = new HashSet<ReportAppendix>();
            this.Authors = new HashSet<Author>();
            this.Authenticators = new HashSet<Authenticator>();
            this.Transcribers = new HashSet<Transcriber>();
        }
    
        public string ExamID { get; set; }
        /// <summary>
        /// Revision separates report rows that share one ExamID.
        /// </summary>
        public int Revision { get; set; }
        public Nullable<System.DateTime> DrawDate { get; set; }
        public Nullable<System.DateTime> AppDate { get; set; }
        public string ResponsibleHospitalID { get; set; }
        public string ResponsebleHospital { get; set; }
        public string FindingsTitle { get; set; }
        public string Findings { get; set; }
        public string DiagnosisTitle { get; set; }
        public string Diagnosis { get; set; }
        public string ReportCommentTitle { get; set; }
        public string ReportComment { get; set; }
        public string ReportSummaryTitle { get; set; }
        public string ReportSummary { get; set; }
        public string ReportTitle { get; set; }
        public string PrintFormName { get; set; }
        public string PrintComment { get; set; }
        /// <summary>
        /// Status and AdditionFlag are free strings; this class checks no allowed set of values.
        /// </summary>
        public string ReportStatus { get; set; }
        public string CommonMemo { get; set; }
        public string AdditionFlag { get; set; }
        public string PrivateTitle1 { get; set; }
        public string PrivateText1 { get; set; }
        public string PrivateTitle2 { get; set; }
        public string PrivateText2 { get; set; }
        public string PrivateTitle3 { get; set; }
        public string PrivateText3 { get; set; }
    
        /// <summary>
        /// Up-link to the exam this report belongs to.
        /// </summary>
        public virtual ExamResult ExamResult { get; set; }
        public virtual ICollection<ReportAppendix> ReportAppendixes { get; set; }
        public virtual ICollection<Author> Authors { get; set; }
        public virtual ICollection<Authenticator> Authenticators { get; set; }
        public virtual ICollection<Transcriber> Transcribers { get; set; }
    }
}
