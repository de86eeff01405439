/*
 * Wraps entity objects of this namespace in subclasses of the ReportSystemDomain types, so callers
 * work with the domain types while every read and write passes through to the entity underneath.
 * Each wrapper class keeps a static dictionary from entity to wrapper, and its Instance factory
 * returns the cached wrapper or creates and stores a new one. Repeated requests for one entity
 * therefore yield one wrapper object. A link to a parent record is followed by wrapping the parent
 * through that type's own Instance, and ExamResultDelegate builds its child collections the same
 * way. ReportSystemDomainDelegate.ClearInstance empties the caches together, and later Instance
 * calls build fresh wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportSystemAccessEF
{
    /// <summary>
    /// Holds the single reset point for the wrapper caches, so callers need not know each wrapper
    /// class to discard them all.
    /// </summary>
    internal class ReportSystemDomainDelegate
    {
        /// <summary>
        /// Calls ClearInstance on fifteen wrapper classes in turn. Each call empties only that
        /// class's own static dictionary, so the order of the calls has no effect on the outcome.
        /// Wrappers handed out earlier still hold their entities and keep passing reads and writes
        /// through, but a later Instance call for the same entity builds a new wrapper object.
        /// </summary>
        public static void ClearInstance()
        {
            PatientDelegate.ClearInstance();
            OrderDelegate.ClearInstance();
            ExamResultDelegate.ClearInstance();
            ReportDelegate.ClearInstance();
            ReportAppendixDelegate.ClearInstance();
            EnforceDoctorDelegate.ClearInstance();
            EnforceNurseDelegate.ClearInstance();
            LocusDelegate.ClearInstance();
            ChemicalDelegate.ClearInstance();
            EquipmentDelegate.ClearInstance();
            ProcedureDelegate.ClearInstance();
            AuthenticatorDelegate.ClearInstance();
            AuthorDelegate.ClearInstance();
            TechnologistDelegate.ClearInstance();
            TranscriberDelegate.ClearInstance();
        }
    }

    /// <summary>
    /// Presents one Authenticator entity as a ReportSystemDomain.Authenticator. Each scalar
    /// property reads and writes the entity field directly and the wrapper stores no copy, so a
    /// value set through it is visible on the entity at once.
    /// </summary>
    public class AuthenticatorDelegate : ReportSystemDomain.Authenticator
    {
        /// <summary>
        /// Process-wide cache shared by all callers until ClearInstance runs. An entity equal to a
        /// stored key gets the stored wrapper back instead of a new one.
        /// </summary>
        private static Dictionary<Authenticator, AuthenticatorDelegate> instance = new Dictionary<Authenticator, AuthenticatorDelegate>();
        /// <summary>
        /// The wrapped entity, set once by the constructor and not replaced afterwards.
        /// </summary>
        private Authenticator authenticator;

        /// <summary>
        /// A null entity gives null, so an absent link reads as null rather than as a wrapper
        /// around nothing. Otherwise the first request for an entity creates and stores a wrapper,
        /// and every later request for it returns that same object until the cache is cleared.
        /// </summary>
        public static AuthenticatorDelegate Instance(Authenticator authenticator)
        {
            if (authenticator == null)
            {
                return null;
            }
            AuthenticatorDelegate authenticatorDelegate = null;
            // The lookup runs before Add because Dictionary.Add throws on a key it already holds;
            // this pairing keeps exactly one entry per entity.
            if (!instance.TryGetValue(authenticator, out authenticatorDelegate))
            {
                authenticatorDelegate = new AuthenticatorDelegate(authenticator);
                instance.Add(authenticator, authenticatorDelegate);
            }
            return authenticatorDelegate;
        }
        /// <summary>
        /// Forgets every cached Authenticator wrapper; it is normally reached through
        /// ReportSystemDomainDelegate.ClearInstance along with the other caches.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        /// <summary>
        /// Private so that wrappers come only from Instance, which keeps the cache the single place
        /// they are created.
        /// </summary>
        private AuthenticatorDelegate(Authenticator authenticator)
        {
            this.authenticator = authenticator;
        }

        public override string ExamID
        {
            get { return authenticator.ExamID; }
            set { authenticator.ExamID = value; }
        }
        public override int Revision
        {
            get { return authenticator.Revision; }
            set { authenticator.Revision = value; }
        }
        public override int No
        {
            get { return authenticator.No; }
            set { authenticator.No = value; }
        }
        public override string ID
        {
            get { return authenticator.ID; }
            set { authenticator.ID = value; }
        }
        public override string LName_E
        {
            get { return authenticator.LName_E; }
            set { authenticator.LName_E = value; }
        }
        public override string FName_E
        {
            get { return authenticator.FName_E; }
            set { authenticator.FName_E = value; }
        }
        public override string LName_S
        {
            get { return authenticator.LName_S; }
            set { authenticator.LName_S = value; }
        }
        public override string FName_S
        {
            get { return authenticator.FName_S; }
            set { authenticator.FName_S = value; }
        }
        public override string LName_P
        {
            get { return authenticator.LName_P; }
            set { authenticator.LName_P = value; }
        }
        public override string FName_P
        {
            get { return authenticator.FName_P; }
            set { authenticator.FName_P = value; }
        }
        public override string HospitalID
        {
            get { return authenticator.HospitalID; }
            set { authenticator.HospitalID = value; }
        }
        public override string Hospital
        {
            get { return authenticator.Hospital; }
            set { authenticator.Hospital = value; }
        }
        public override string HospitalTel
        {
            get { return authenticator.HospitalTel; }
            set { authenticator.HospitalTel = value; }
        }
        public override string HospitalZip
        {
            get { return authenticator.HospitalZip; }
            set { authenticator.HospitalZip = value; }
        }
        public override string HospitalAddressPref
        {
            get { return authenticator.HospitalAddressPref; }
            set { authenticator.HospitalAddressPref = value; }
        }
        public override string HospitalAddressDet
        {
            get { return authenticator.HospitalAddressDet; }
            set { authenticator.HospitalAddressDet = value; }
        }
        /// <summary>
        /// Each read passes the entity's Report to ReportDelegate.Instance, so callers receive that
        /// type's cached wrapper rather than the raw entity. The setter discards the value, so the
        /// link can be changed only on the entity itself.
        /// </summary>
        public override ReportSystemDomain.Report Report
        {
            get { return ReportDelegate.Instance(authenticator.Report); }
            set { }
        }
    }

    /// <summary>
    /// Presents one Author entity as a ReportSystemDomain.Author. Scalar properties pass straight
    /// through to the entity without keeping values of their own.
    /// </summary>
    public class AuthorDelegate : ReportSystemDomain.Author
    {
        /// <summary>
        /// Maps each Author entity to its single wrapper, so repeated lookups of the same author
        /// return one object.
        /// </summary>
        private static Dictionary<Author, AuthorDelegate> instance = new Dictionary<Author, AuthorDelegate>();
        private Author author;

        /// <summary>
        /// Returns null for a null entity. For any other entity it builds the wrapper only on the
        /// first call, and later calls return the stored object.
        /// </summary>
        public static AuthorDelegate Instance(Author author)
        {
            if (author == null)
            {
                return null;
            }
            AuthorDelegate authorDelegate = null;
            // Adding only after a failed lookup keeps one entry per entity and avoids the
            // exception Add raises on a duplicate key.
            if (!instance.TryGetValue(author, out authorDelegate))
            {
                authorDelegate = new AuthorDelegate(author);
                instance.Add(author, authorDelegate);
            }
            return authorDelegate;
        }
        /// <summary>
        /// Empties this cache only; the other wrapper types keep theirs unless
        /// ReportSystemDomainDelegate.ClearInstance is used.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        /// <summary>
        /// Reachable only from Instance, so no Author wrapper exists outside the cache.
        /// </summary>
        private AuthorDelegate(Author author)
        {
            this.author = author;
        }

        public override string ExamID
        {
            get { return author.ExamID; }
            set { author.ExamID = value; }
        }
        public override int Revision
        {
            get { return author.Revision; }
            set { author.Revision = value; }
        }
        public override int No
        {
            get { return author.No; }
            set { author.No = value; }
        }
        public override string ID
        {
            get { return author.ID; }
            set { author.ID = value; }
        }
        public override string LName_E
        {
            get { return author.LName_E; }
            set { author.LName_E = value; }
        }
        public override string FName_E
        {
            get { return author.FName_E; }
            set { author.FName_E = value; }
        }
        public override string LName_S
        {
            get { return author.LName_S; }
            set { author.LName_S = value; }
        }
        public override string FName_S
        {
            get { return author.FName_S; }
            set { author.FName_S = value; }
        }
        public override string LName_P
        {
            get { return author.LName_P; }
            set { author.LName_P = value; }
        }
        public override string FName_P
        {
            get { return author.FName_P; }
            set { author.FName_P = value; }
        }
        public override string HospitalID
        {
            get { return author.HospitalID; }
            set { author.HospitalID = value; }
        }
        public override string Hospital
        {
            get { return author.Hospital; }
            set { author.Hospital = value; }
        }
        public override string HospitalTel
        {
            get { return author.HospitalTel; }
            set { author.HospitalTel = value; }
        }
        public override string HospitalZip
        {
            get { return author.HospitalZip; }
            set { author.HospitalZip = value; }
        }
        public override string HospitalAddressPref
        {
            get { return author.HospitalAddressPref; }
            set { author.HospitalAddressPref = value; }
        }
        public override string HospitalAddressDet
        {
            get { return author.HospitalAddressDet; }
            set { author.HospitalAddressDet = value; }
        }
        /// <summary>
        /// The parent report is wrapped on demand through ReportDelegate.Instance rather than
        /// stored in a field, so it always reflects the entity's current link. Assigning to this
        /// property has no effect.
        /// </summary>
        public override ReportSystemDomain.Report Report
        {
            get { return ReportDelegate.Instance(author.Report); }
            set { }
        }
    }

    /// <summary>
    /// Presents one Chemical entity as a ReportSystemDomain.Chemical. Code, name, volume and unit
    /// are read and written on the entity itself.
    /// </summary>
    public class ChemicalDelegate : ReportSystemDomain.Chemical
    {
        /// <summary>
        /// Cache from Chemical entity to wrapper, kept for the life of the process until
        /// ClearInstance.
        /// </summary>
        private static Dictionary<Chemical, ChemicalDelegate> instance = new Dictionary<Chemical, ChemicalDelegate>();
        private Chemical chemical;

        /// <summary>
        /// Looks the entity up in the cache, creating and storing a wrapper on the first request. A
        /// second request for the same entity returns the object made the first time.
        /// </summary>
        public static ChemicalDelegate Instance(Chemical chemical)
        {
            ChemicalDelegate chemicalDelegate = null;
            if (!instance.TryGetValue(chemical, out chemicalDelegate))
            {
                chemicalDelegate = new ChemicalDelegate(chemical);
                instance.Add(chemical, chemicalDelegate);
            }
            return chemicalDelegate;
        }
        public static void ClearInstance()
        {
            instance.Clear();
        }
        /// <summary>
        /// Private, so ExamResultDelegate's Chemicals getter and other callers obtain wrappers only
        /// through Instance.
        /// </summary>
        private ChemicalDelegate(Chemical chemical)
        {
            this.chemical = chemical;
        }

        public override string ExamID
        {
            get { return chemical.ExamID; }
            set { chemical.ExamID = value; }
        }
        public override int No
        {
            get { return chemical.No; }
            set { chemical.No = value; }
        }
        public override string ChemicalCode
        {
            get { return chemical.ChemicalCode; }
            set { chemical.ChemicalCode = value; }
        }
        public override string ChemicalName
        {
            get { return chemical.ChemicalName; }
            set { chemical.ChemicalName = value; }
        }
        public override string Volume
        {
            get { return chemical.Volume; }
            set { chemical.Volume = value; }
        }
        public override string Unit
        {
            get { return chemical.Unit; }
            set { chemical.Unit = value; }
        }
        /// <summary>
        /// Wraps the owning exam result through ExamResultDelegate.Instance, which returns null
        /// when the entity has no exam result and the cached wrapper otherwise. The setter ignores
        /// its value.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(chemical.ExamResult); }
            set { }
        }
    }

    /// <summary>
    /// Presents one EnforceDoctor entity as a ReportSystemDomain.EnforceDoctor. Its ID and name
    /// properties read and write the entity directly.
    /// </summary>
    public class EnforceDoctorDelegate : ReportSystemDomain.EnforceDoctor
    {
        /// <summary>
        /// One wrapper per EnforceDoctor entity is held here until ClearInstance.
        /// </summary>
        private static Dictionary<EnforceDoctor, EnforceDoctorDelegate> instance = new Dictionary<EnforceDoctor, EnforceDoctorDelegate>();
        private EnforceDoctor enforceDoctor;

        /// <summary>
        /// Returns null for a null entity. Otherwise it returns the stored wrapper, or on the first
        /// request for that entity builds one and records it so later calls match.
        /// </summary>
        public static EnforceDoctorDelegate Instance(EnforceDoctor enforceDoctor)
        {
            if (enforceDoctor == null)
            {
                return null;
            }
            EnforceDoctorDelegate enforceDoctorDelegate = null;
            if (!instance.TryGetValue(enforceDoctor, out enforceDoctorDelegate))
            {
                enforceDoctorDelegate = new EnforceDoctorDelegate(enforceDoctor);
                instance.Add(enforceDoctor, enforceDoctorDelegate);
            }
            return enforceDoctorDelegate;
        }
        /// <summary>
        /// Clears only the EnforceDoctor cache.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        /// <summary>
        /// Wrappers are made only through Instance, which keeps cache and wrappers in step.
        /// </summary>
        private EnforceDoctorDelegate(EnforceDoctor enforceDoctor)
        {
            this.enforceDoctor = enforceDoctor;
        }

        public override string ExamID
        {
            get { return enforceDoctor.ExamID; }
            set { enforceDoctor.ExamID = value; }
        }
        public override int No
        {
            get { return enforceDoctor.No; }
            set { enforceDoctor.No = value; }
        }
        public override string EnforceDoctorID
        {
            get { return enforceDoctor.EnforceDoctorID; }
            set { enforceDoctor.EnforceDoctorID = value; }
        }
        public override string EnforceDoctorLName
        {
            get { return enforceDoctor.EnforceDoctorLName; }
            set { enforceDoctor.EnforceDoctorLName = value; }
        }
        public override string EnforceDoctorFName
        {
            get { return enforceDoctor.EnforceDoctorFName; }
            set { enforceDoctor.EnforceDoctorFName = value; }
        }
        /// <summary>
        /// Reading yields the cached ExamResultDelegate for the entity's exam result, or null when
        /// there is none. Writing does nothing.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(enforceDoctor.ExamResult); }
            set { }
        }
    }

    /// <summary>
    /// Presents one EnforceNurse entity as a ReportSystemDomain.EnforceNurse, passing each scalar
    /// property to the entity.
    /// </summary>
    public class EnforceNurseDelegate : ReportSystemDomain.EnforceNurse
    {
        /// <summary>
        /// Static cache from EnforceNurse entity to its wrapper.
        /// </summary>
        private static Dictionary<EnforceNurse, EnforceNurseDelegate> instance = new Dictionary<EnforceNurse, EnforceNurseDelegate>();
        private EnforceNurse enforceNurse;

        /// <summary>
        /// Maps null to null. Any other entity gets the same wrapper on every call until the cache
        /// is cleared.
        /// </summary>
        public static EnforceNurseDelegate Instance(EnforceNurse enforceNurse)
        {
            if (enforceNurse == null)
            {
                return null;
            }
            EnforceNurseDelegate enforceNurseDelegate = null;
            if (!instance.TryGetValue(enforceNurse, out enforceNurseDelegate))
            {
                enforceNurseDelegate = new EnforceNurseDelegate(enforceNurse);
                instance.Add(enforceNurse, enforceNurseDelegate);
            }
            return enforceNurseDelegate;
        }
        /// <summary>
        /// Drops the EnforceNurse wrappers; afterwards Instance builds new ones for the same
        /// entities.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        private EnforceNurseDelegate(EnforceNurse enforceNurse)
        {
            this.enforceNurse = enforceNurse;
        }

        public override string ExamID
        {
            get { return enforceNurse.ExamID; }
            set { enforceNurse.ExamID = value; }
        }
        public override int No
        {
            get { return enforceNurse.No; }
            set { enforceNurse.No = value; }
        }
        public override string EnforceNurseID
        {
            get { return enforceNurse.EnforceNurseID; }
            set { enforceNurse.EnforceNurseID = value; }
        }
        public override string EnforceNurseLName
        {
            get { return enforceNurse.EnforceNurseLName; }
            set { enforceNurse.EnforceNurseLName = value; }
        }
        public override string EnforceNurseFName
        {
            get { return enforceNurse.EnforceNurseFName; }
            set { enforceNurse.EnforceNurseFName = value; }
        }
        /// <summary>
        /// Follows the entity's exam result link through ExamResultDelegate.Instance, so all nurses
        /// of one exam return the same wrapper object. The setter is a no-op.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(enforceNurse.ExamResult); }
            set { }
        }
    }

    /// <summary>
    /// Presents one Equipment entity as a ReportSystemDomain.Equipment. Code, name, volume and unit
    /// go straight to the entity.
    /// </summary>
    public class EquipmentDelegate : ReportSystemDomain.Equipment
    {
        /// <summary>
        /// Keeps one wrapper per Equipment entity for the life of the process or until cleared.
        /// </summary>
        private static Dictionary<Equipment, EquipmentDelegate> instance = new Dictionary<Equipment, EquipmentDelegate>();
        private Equipment equipment;

        /// <summary>
        /// Null in gives null out. A known entity returns its stored wrapper, and an unknown one
        /// gets a new wrapper that is stored before it is returned.
        /// </summary>
        public static EquipmentDelegate Instance(Equipment equipment)
        {
            if (equipment == null)
            {
                return null;
            }
            EquipmentDelegate equipmentDelegate = null;
            if (!instance.TryGetValue(equipment, out equipmentDelegate))
            {
                equipmentDelegate = new EquipmentDelegate(equipment);
                instance.Add(equipment, equipmentDelegate);
            }
            return equipmentDelegate;
        }
        /// <summary>
        /// Empties the Equipment cache only.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        private EquipmentDelegate(Equipment equipment)
        {
            this.equipment = equipment;
        }

        public override string ExamID
        {
            get { return equipment.ExamID; }
            set { equipment.ExamID = value; }
        }
        public override int No
        {
            get { return equipment.No; }
            set { equipment.No = value; }
        }
        public override string EquipmentCode
        {
            get { return equipment.EquipmentCode; }
            set { equipment.EquipmentCode = value; }
        }
        public override string EquipmentName
        {
            get { return equipment.EquipmentName; }
            set { equipment.EquipmentName = value; }
        }
        public override string Volume
        {
            get { return equipment.Volume; }
            set { equipment.Volume = value; }
        }
        public override string Unit
        {
            get { return equipment.Unit; }
            set { equipment.Unit = value; }
        }
        /// <summary>
        /// Looked up on each read through ExamResultDelegate.Instance, so the parent wrapper is
        /// shared with every other child of the same exam result. The setter discards its value.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(equipment.ExamResult); }
            set { }
        }
    }

    /// <summary>
    /// Presents one ExamResult entity as a ReportSystemDomain.ExamResult. Scalar fields pass
    /// through to the entity, while each child list is exposed as a cached set of child wrappers
    /// built from the entity's own collection.
    /// </summary>
    public class ExamResultDelegate : ReportSystemDomain.ExamResult
    {
        /// <summary>
        /// Cache from ExamResult entity to wrapper; the child-link getters of the other wrapper
        /// types all resolve their parent through it.
        /// </summary>
        private static Dictionary<ExamResult, ExamResultDelegate> instance = new Dictionary<ExamResult, ExamResultDelegate>();
        private ExamResult examResult;
        /// <summary>
        /// Per-wrapper sets of child wrappers, one for each child list, including the report list.
        /// Each is rebuilt by its getter when its size differs from the entity's list.
        /// </summary>
        private ICollection<ReportSystemDomain.Locus> loci;
        private ICollection<ReportSystemDomain.Chemical> chemicals;
        private ICollection<ReportSystemDomain.Equipment> equipments;
        private ICollection<ReportSystemDomain.Procedure> procedures;
        private ICollection<ReportSystemDomain.EnforceDoctor> enforceDoctors;
        private ICollection<ReportSystemDomain.EnforceNurse> enforceNurses;
        private ICollection<ReportSystemDomain.Technologist> thechnologists;
        private ICollection<ReportSystemDomain.Report> reports;

        /// <summary>
        /// Returns null for a null entity, which is how the child wrappers report a missing parent.
        /// Otherwise it returns the stored wrapper, so its cached child sets survive between calls.
        /// </summary>
        public static ExamResultDelegate Instance(ExamResult examResult)
        {
            if (examResult == null)
            {
                return null;
            }
            ExamResultDelegate examResultDelegate = null;
            if (!instance.TryGetValue(examResult, out examResultDelegate))
            {
                examResultDelegate = new ExamResultDelegate(examResult);
                instance.Add(examResult, examResultDelegate);
            }
            return examResultDelegate;
        }
        /// <summary>
        /// Clearing this cache also drops the child sets held by the wrappers it stored. New
        /// wrappers start with empty sets and refill them on first read.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        /// <summary>
        /// Every child set starts empty. The first read of a child collection therefore fills it
        /// when the entity's list has items, and returns the empty set when the entity's list is
        /// empty too.
        /// </summary>
        private ExamResultDelegate(ExamResult examResult)
        {
            this.examResult = examResult;
            loci = new HashSet<ReportSystemDomain.Locus>();
            chemicals = new HashSet<ReportSystemDomain.Chemical>();
            equipments = new HashSet<ReportSystemDomain.Equipment>();
            procedures = new HashSet<ReportSystemDomain.Procedure>();
            enforceDoctors = new HashSet<ReportSystemDomain.EnforceDoctor>();
            enforceNurses = new HashSet<ReportSystemDomain.EnforceNurse>();
            thechnologists = new HashSet<ReportSystemDomain.Technologist>();
            reports = new HashSet<ReportSystemDomain.Report>();
        }

        public override string ExamID
        {
            get { return examResult.ExamID; }
            set { examResult.ExamID = value; }
        }
        public override DateTime? ExamStartDateTime
        {
            get { return examResult.ExamStartDateTime; }
            set { examResult.ExamStartDateTime = value; }
        }
        public override DateTime? ExamedDateTime
        {
            get { return examResult.ExamedDateTime; }
            set { examResult.ExamedDateTime = value; }
        }
        public override string RIS_ID
        {
            get { return examResult.RIS_ID; }
            set { examResult.RIS_ID = value; }
        }
        public override string ReceiptNumber
        {
            get { return examResult.ReceiptNumber; }
            set { examResult.ReceiptNumber = value; }
        }
        public override DateTime? ReceiptDateTime
        {
            get { return examResult.ReceiptDateTime; }
            set { examResult.ReceiptDateTime = value; }
        }
        public override string ExamItemCode
        {
            get { return examResult.ExamItemCode; }
            set { examResult.ExamItemCode = value; }
        }
        public override string ExamItemName
        {
            get { return examResult.ExamItemName; }
            set { examResult.ExamItemName = value; }
        }
        public override string AETitle
        {
            get { return examResult.AETitle; }
            set { examResult.AETitle = value; }
        }
        public override string DeviceName
        {
            get { return examResult.DeviceName; }
            set { examResult.DeviceName = value; }
        }
        public override string ContrastBolusFlag
        {
            get { return examResult.ContrastBolusFlag; }
            set { examResult.ContrastBolusFlag = value; }
        }
        public override string ExamRoomID
        {
            get { return examResult.ExamRoomID; }
            set { examResult.ExamRoomID = value; }
        }
        public override string ExamRoomName
        {
            get { return examResult.ExamRoomName; }
            set { examResult.ExamRoomName = value; }
        }
        public override string PatientAge
        {
            get { return examResult.PatientAge; }
            set { examResult.PatientAge = value; }
        }
        public override string PatientHeight
        {
            get { return examResult.PatientHeight; }
            set { examResult.PatientHeight = value; }
        }
        public override string PatientWeight
        {
            get { return examResult.PatientWeight; }
            set { examResult.PatientWeight = value; }
        }
        public override string InOut
        {
            get { return examResult.InOut; }
            set { examResult.InOut = value; }
        }
        public override string WardID
        {
            get { return examResult.WardID; }
            set { examResult.WardID = value; }
        }
        public override string WardName
        {
            get { return examResult.WardName; }
            set { examResult.WardName = value; }
        }
        public override string Handicap
        {
            get { return examResult.Handicap; }
            set { examResult.Handicap = value; }
        }
        public override string Influence
        {
            get { return examResult.Influence; }
            set { examResult.Influence = value; }
        }
        public override string Mobility
        {
            get { return examResult.Mobility; }
            set { examResult.Mobility = value; }
        }
        public override string Allergy
        {
            get { return examResult.Allergy; }
            set { examResult.Allergy = value; }
        }
        public override string Pregnancy
        {
            get { return examResult.Pregnancy; }
            set { examResult.Pregnancy = value; }
        }

        public override string StudyInstanceUID
        {
            get { return examResult.StudyInstanceUID; }
            set { examResult.StudyInstanceUID = value; }
        }
        public override string AccessionNumber
        {
            get { return examResult.AccessionNumber; }
            set { examResult.AccessionNumber = value; }
        }
        public override string BodyPartOfExamined
        {
            get { return examResult.BodyPartOfExamined; }
            set { examResult.BodyPartOfExamined = value; }
        }
        public override string IndicateDoctorID
        {
            get { return examResult.IndicateDoctorID; }
            set { examResult.IndicateDoctorID = value; }
        }
        public override string IndicateDoctor
        {
            get { return examResult.IndicateDoctor; }
            set { examResult.IndicateDoctor = value; }
        }
        public override string Indication
        {
            get { return examResult.Indication; }
            set { examResult.Indication = value; }
        }
        public override string CommentOnExam
        {
            get { return examResult.CommentOnExam; }
            set { examResult.CommentOnExam = value; }
        }

        public override string PrivateTitle1
        {
            get { return examResult.PrivateTitle1; }
            set { examResult.PrivateTitle1 = value; }
        }
        public override string PrivateText1
        {
            get { return examResult.PrivateText1; }
            set { examResult.PrivateText1 = value; }
        }
        public override string PrivateTitle2
        {
            get { return examResult.PrivateTitle2; }
            set { examResult.PrivateTitle2 = value; }
        }
        public override string PrivateText2
        {
            get { return examResult.PrivateText2; }
            set { examResult.PrivateText2 = value; }
        }
        public override string PrivateTitle3
        {
            get { return examResult.PrivateTitle3; }
            set { examResult.PrivateTitle3 = value; }
        }
        public override string PrivateText3
        {
            get { return examResult.PrivateText3; }
            set { examResult.PrivateText3 = value; }
        }

        /// <summary>
        /// Wraps the entity's Order through OrderDelegate.Instance on every read. The setter is
        /// empty, so the order link is read-only through this wrapper.
        /// </summary>
        public override ReportSystemDomain.Order Order
        {
            get { return OrderDelegate.Instance(examResult.Order); }
            set { }
        }
        /// <summary>
        /// Only the two counts are compared before deciding to rebuild. With 3 loci on the entity
        /// and 2 in the set, the set is cleared and refilled with 3 wrappers. When the counts are
        /// equal, the set is returned as it stands and the entity's items are not read.
        /// </summary>
        public override ICollection<ReportSystemDomain.Locus> Loci
        {
            get
            {
                if ((loci.Count() != examResult.Loci.Count()))
                {
                    loci.Clear();
                    // The set is emptied, then items are added in ascending No order. Instance
                    // returns the same cached wrapper for a record already seen, so a refill hands
                    // back those same objects and drops the removed ones.
                    foreach (Locus l in examResult.Loci.OrderBy(l => l.No))
                    {
                        loci.Add(LocusDelegate.Instance(l));
                    }
                }
                return loci;
            }
            // Assignment is ignored; the set is kept only from the entity's list.
            set { }
        }
        /// <summary>
        /// The returned set is the cached object itself, not a copy. An item a caller adds to it is
        /// not written to the entity, and the count mismatch this causes makes the next read
        /// rebuild the set from the entity.
        /// </summary>
        public override ICollection<ReportSystemDomain.Chemical> Chemicals
        {
            get 
            {
                if ((chemicals.Count() != examResult.Chemicals.Count()))
                {
                    chemicals.Clear();
                    // Adding in ascending No order means that with entity rows numbered 2, 1, 3
                    // the wrappers are inserted for 1, 2, 3.
                    foreach (Chemical c in examResult.Chemicals.OrderBy(c => c.No))
                    {
                        chemicals.Add(ChemicalDelegate.Instance(c));
                    }
                }
                return chemicals; 
            }
            set {; }
        }
        /// <summary>
        /// Rebuilt from the entity's Equipments only when the sizes differ.
        /// EquipmentDelegate.Instance supplies the same wrapper objects already handed out for the
        /// equipment kept across the refill.
        /// </summary>
        public override ICollection<ReportSystemDomain.Equipment> Equipments
        {
            get 
            {
                if ((equipments.Count() != examResult.Equipments.Count()))
                {
                    equipments.Clear();
                    foreach (Equipment e in examResult.Equipments.OrderBy(e => e.No))
                    {
                        equipments.Add(EquipmentDelegate.Instance(e));
                    }
                }
                return equipments; 
            }
            set {; }
        }
        /// <summary>
        /// Follows the same count check and No-ordered refill as Loci, with wrappers taken from
        /// ProcedureDelegate.Instance.
        /// </summary>
        public override ICollection<ReportSystemDomain.Procedure> Procedures
        {
            get 
            {
                if ((procedures.Count() != examResult.Procedures.Count()))
                {
                    procedures.Clear();
                    foreach (Procedure p in examResult.Procedures.OrderBy(p => p.No))
                    {
                        procedures.Add(ProcedureDelegate.Instance(p));
                    }
                }
                return procedures;
            }
            set {; }
        }
        /// <summary>
        /// Rebuilt when the counts differ, in ascending No order. Each doctor's wrapper comes from
        /// EnforceDoctorDelegate.Instance, so a doctor read here and elsewhere yields one object.
        /// </summary>
        public override ICollection<ReportSystemDomain.EnforceDoctor> EnforceDoctors
        {
            get 
            {
                if ((enforceDoctors.Count() != examResult.EnforceDoctors.Count()))
                {
                    enforceDoctors.Clear();
                    foreach (EnforceDoctor d in examResult.EnforceDoctors.OrderBy(d => d.No))
                    {
                        enforceDoctors.Add(EnforceDoctorDelegate.Instance(d));
                    }
                }
                return enforceDoctors;
            }
            set {; }
        }
        /// <summary>
        /// Same refresh rule as the other child sets: a count change triggers a clear and a refill
        /// in ascending No order through EnforceNurseDelegate.Instance.
        /// </summary>
        public override ICollection<ReportSystemDomain.EnforceNurse> EnforceNurses
        {
            get 
            {
                if ((enforceNurses.Count() != examResult.EnforceNurses.Count()))
                {
                    enforceNurses.Clear();
                    foreach (EnforceNurse n in examResult.EnforceNurses.OrderBy(n => n.No))
                    {
                        enforceNurses.Add(EnforceNurseDelegate.Instance(n));
                    }
                }
                return enforceNurses;
            }
            set {; }
        }
        /// <summary>
        /// Kept in the thechnologists field and refreshed only on a count difference, with items
        /// inserted in ascending No order.
        /// </summary>
        public override ICollection<ReportSystemDomain.Technologist> Technologists
        {
            get 
            {
                if ((thechnologists.Count() != examResult.Technologists.Count()))
                {
                    thechnologists.Clear();
                    foreach (Technologist t in examResult.Technologists.OrderBy(t => t.No))
                    {
                        thechnologists.Add(TechnologistDelegate.Instance(t));
                    }
                }
                return thechnologists;
            }
            set {; }
        }
        /// <summary>
        /// Unlike the other child sets, reports are inserted by ascending Revision rather than No.
        /// With revisions 2 and 0 on the entity, the wrapper for revision 0 is added first.
        /// </summary>
        public override ICollection<ReportSystemDomain.Report> Reports
        {
            get 
            {
                if ((reports.Count() != examResult.Reports.Count()))
                {
                    reports.Clear();
                    // ReportDelegate.Instance returns the cached wrapper for each report, so this
                    // set shares its objects with the Report links read from Author and
                    // Authenticator wrappers.
                    foreach (Report r in examResult.Reports.OrderBy(r => r.Revision))
                    {
                        reports.Add(ReportDelegate.Instance(r));
                    }
                }
                return reports;
            }
            set {; }
        }
    }

    /// <summary>
    /// Presents one Locus entity as a ReportSystemDomain.Locus. Code, name, detail, direction and
    /// the Artitude value read and write the entity.
    /// </summary>
    public class LocusDelegate : ReportSystemDomain.Locus
    {
        /// <summary>
        /// Cache from Locus entity to wrapper. ExamResultDelegate's Loci getter draws its members
        /// from it, so wrappers survive that set's rebuilds.
        /// </summary>
        private static Dictionary<Locus, LocusDelegate> instance = new Dictionary<Locus, LocusDelegate>();
        private Locus locus;
        private ICollection<ReportSystemDomain.Chemical> chemicals;
        private ICollection<ReportSystemDomain.Equipment> equipments;
        private ICollection<ReportSystemDomain.Procedure> procedures;

        /// <summary>
        /// Returns null for a null entity. Otherwise the first call stores a new wrapper and later
        /// calls return it, so a rebuilt Loci set reuses the earlier objects.
        /// </summary>
        public static LocusDelegate Instance(Locus locus)
        {
            if (locus == null)
            {
                return null;
            }
            LocusDelegate locusDelegate = null;
            if (!instance.TryGetValue(locus, out locusDelegate))
            {
                locusDelegate = new LocusDelegate(locus);
                instance.Add(locus, locusDelegate);
            }
            return locusDelegate;
        }
        /// <summary>
        /// Empties the Locus cache; loci read afterwards get new wrapper objects.
        /// </summary>
        public static void ClearInstance()
        {
            instance.Clear();
        }
        private LocusDelegate(Locus locus)
        {
            this.locus = locus;
            chemicals = new HashSet<ReportSystemDomain.Chemical>();
            equipments = new HashSet<ReportSystemDomain.Equipment>();
            procedures = new HashSet<ReportSystemDomain.Procedure>();
        }

        public override string ExamID
        {
            get { return locus.ExamID; }
            set { locus.ExamID = value; }
        }
        public override int No
        {
            get { return locus.No; }
            set { locus.No = value; }
        }
        public override string LocusCode
        {
            get { return locus.LocusCode; }
            set { locus.LocusCode = value; }
        }
        public override string LocusName
        {
            get { return locus.LocusName; }
            set { locus.LocusName = value; }
        }
        public override string DetailLocus
        {
            get { return locus.DetailLocus; }
            set { locus.DetailLocus = value; }
        }
        public override string ExamDirection
        {
            get { return locus.ExamDirection; }
            set { locus.ExamDirection = value; }
        }
        public override string Artitude
        {
            get { return locus.Artitude; }
            set { locus.Artitude = value; }
        }
        /// <summary>
        /// Resolves the owning exam result through ExamResultDelegate.Instance on each read,
        /// returning null when the link is empty. The setter does nothing.
        /// </summary>
        public override ReportSystemDomain.ExamResult ExamResult
        {
            get { return ExamResultDelegate.Instance(locus.ExamResult); }
            set { }
        }
    }
}
