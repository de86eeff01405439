/*
 * Entity Framework context for the report database, with one DbSet per mapped table and a wrapper
 * that calls a mapped database function for one report revision. The model comes from configured
 * metadata and is not built from these classes.
 */
namespace ReportSystemAccessEF
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;

    public class ReportSystemEntities : DbContext
    {
        /// <summary>
        /// Looks up the connection string by its config entry name; that entry must also point at
        /// the model metadata.
        /// </summary>
        public ReportSystemEntities()
            : base("name=ReportSystemEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Blocks building a model from the classes, so a context without mapping metadata
            // fails here.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Patient> Patients { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<ExamResult> ExamResults { get; set; }
        public DbSet<Report> Reports { get; set; }
        public DbSet<ReportAppendix> ReportAppendixes { get; set; }
        public DbSet<Locus> Loci { get; set; }
        public DbSet<Chemical> Chemicals { get; set; }
        public DbSet<Equipment> Equipments { get; set; }
        public DbSet<Procedure> Procedures { get; set; }
        public DbSet<EnforceDoctor> EnforceDoctors { get; set; }
        public DbSet<EnforceNurse> EnforceNurses { get; set; }
        public DbSet<Transcriber> Transcribers { get; set; }
        public DbSet<Authenticator> Authenticators { get; set; }
        public DbSet<Author> Authors { get; set; }
        public DbSet<Technologist> Technologists { get; set; }
        public DbSet<ReportAppendixData> ReportAppendixDatas { get; set; }
    
        public virtual int ImportProprietary(string p_REPORTID, Nullable<decimal> p_REVISION, ObjectParameter p_RESULT)
        {
            // A null ID still becomes a parameter, typed as string with no value, so the function
            // always receives both inputs.
            var p_REPORTIDParameter = p_REPORTID != null ?
                new ObjectParameter("P_REPORTID", p_REPORTID) :
                new ObjectParameter("P_REPORTID", typeof(string));
    
            var p_REVISIONParameter = p_REVISION.HasValue ?
                new ObjectParameter("P_REVISION", p_REVISION) :
                new ObjectParameter("P_REVISION", typeof(decimal));
    
            // p_RESULT is passed through as given; its Value can be read once this returns.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ImportProprietary", p_REPORTIDParameter, p_REVISIONParameter, p_RESULT);
        }
    }
}
