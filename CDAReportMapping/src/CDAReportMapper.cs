namespace CDAReportMapping
{
    using System;
    using CDASchema;
    using ReportSystemDomain;

    /// <summary>
    /// Abstract class implementation of the exporting and importing of CDA Reports
    /// </summary>
    public abstract class CDAReportMapper
    {
        /// <summary>
        /// surage ID
        /// </summary>
        private string _PatientRoleProviderOrganizationID;

        /// <summary>
        /// Gets or sets an object that uniquely identifies a doc.
        /// </summary>
        public string OID { get; set; }

        /// <summary>
        /// Gets or sets the institution hospital code.
        /// </summary>
        public string HospitalCode { get; set; }

        /// <summary>
        /// Gets or sets the institution the surgeon operates from
        /// </summary>
        public string PatientRoleProviderOrganizationID
        {
            // Returns null until a value has been assigned, since the constructor never sets the
            // backing field; implementations reading it during conversion must either set it first
            // or handle null.
            get { return _PatientRoleProviderOrganizationID; }
            // The value is stored exactly as given, with no trimming or validation, so null, empty
            // or duplicate organisation identifiers are all accepted here and any checking falls
            // to the code that uses it.
            set { _PatientRoleProviderOrganizationID = value; }
        }

        /// <summary>
        /// Constructor for CDAReportMapper object.
        /// </summary>
        protected CDAReportMapper()
        {
        }

        /// <summary>
        /// Converts a Report Object into CDA
        /// </summary>
        /// <param name="report">the report to convert</param>
        /// <returns>cda document</returns>
        public abstract CDASchema.POCD_MT000040ClinicalDocument ConvertCDA(Report report);

        /// <summary>
        /// Imports a CDA to its equivialent domain representaion
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fpath">the file path</param>
        /// <param name="fprefix">the fprefic</param>
        /// <param name="reportID">the report ID</param>
        /// <param name="revision">the revision</param>
        /// <returns>a report object</returns>
        public abstract Report ImportCDA(POCD_MT000040ClinicalDocument document, string fpath, string fprefix, string reportID, int revision);
    }
}
