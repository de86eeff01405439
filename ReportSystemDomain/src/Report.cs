/*
 * Holds one written report for an exam: dates, responsible hospital, titled sections for findings,
 * diagnosis, comment and summary, print settings, status and free text. It belongs to one
 * ExamResult and owns four child sets: appendices, authors, authenticators and transcribers. Each
 * child repeats ExamID and Revision and points back to this Report.
 */
using System;
using System.Collections.Generic;

namespace ReportSystemDomain
{
    public class Report
    {
        /// <summary>
        /// All four child sets start empty, so a fresh Report can take children immediately.
        /// </summary>
        public Report()
        {
            ReportAppendixes = new HashSet<ReportAppendix>();
            Authors = new HashSet<Author>();
            Authenticators = new HashSet<Authenticator>();
            Transcribers = new HashSet<Transcriber>();
        }
        public virtual string ExamID { get; set; }
        public virtual int Revision { get; set; }
        public virtual DateTime? DrawDate { get; set; }
        public virtual DateTime? AppDate { get; set; }
        public virtual string ResponsibleHospitalID { get; set; }
        public virtual string ResponsebleHospital { get; set; }
        /// <summary>
        /// Each body section is paired with its own title string, so the heading text can differ
        /// from report to report.
        /// </summary>
        public virtual string FindingsTitle { get; set; }
        public virtual string Findings { get; set; }
        public virtual string DiagnosisTitle { get; set; }
        public virtual string Diagnosis { get; set; }
        public virtual string ReportCommentTitle { get; set; }
        public virtual string ReportComment { get; set; }
        public virtual string ReportSummaryTitle { get; set; }
        public virtual string ReportSummary { get; set; }
        public virtual string ReportTitle { get; set; }
        public virtual string PrintFormName { get; set; }
        public virtual string PrintComment { get; set; }
        /// <summary>
        /// ReportStatus and AdditionFlag are plain strings, and no allowed values are checked here.
        /// </summary>
        public virtual string ReportStatus { get; set; }
        public virtual string CommonMemo { get; set; }
        public virtual string AdditionFlag { get; set; }
        public virtual string PrivateTitle1 { get; set; }
        public virtual string PrivateText1 { get; set; }
        public virtual string PrivateTitle2 { get; set; }
        public virtual string PrivateText2 { get; set; }
        public virtual string PrivateTitle3 { get; set; }
        public virtual string PrivateText3 { get; set; }
        public virtual ExamResult ExamResult { get; set; }
        public virtual ICollection<ReportAppendix> ReportAppendixes { get; set; }
        public virtual ICollection<Author> Authors { get; set; }
        public virtual ICollection<Authenticator> Authenticators { get; set; }
        public virtual ICollection<Transcriber> Transcribers { get; set; }

    }
}
