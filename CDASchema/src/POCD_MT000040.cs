/*
 * Maps the parts of the CDA R2 document structure that the mapping code reads: header participants
 * such as the patient, author, custodian, recipients and authenticators, order references, and a
 * body of nested sections with attached media. Every class is in urn:hl7-org:v3, and fields
 * without attributes map to a child element of the same name. Repeated elements are flat arrays
 * with no wrapper element. An object field holds whichever mapped choice element appears and must
 * be cast by the reader.
 */
using System.Xml.Serialization;

namespace CDASchema
{
    // CDA R2 の文書構造（POCD_MT000040）のうち、CDAReportMapping が読み書きする部分。
    // フィールドの宣言順が XML の要素順になるので、CDA の順序のまま並べている。

    /// <summary>CDA 文書のルート要素 ClinicalDocument</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    [XmlRoot("ClinicalDocument", Namespace = "urn:hl7-org:v3", IsNullable = false)]
    public class POCD_MT000040ClinicalDocument
    {
        public POCD_MT000040InfrastructureRoottypeId typeId;

        /// <summary>
        /// Repeated siblings are gathered without a wrapper element. A document without any such
        /// element leaves the array null or empty, so readers should check for both.
        /// </summary>
        [XmlElement("templateId")]
        public II[] templateId;

        public II id;

        public CE code;

        public TS effectiveTime;

        public CE confidentialityCode;

        public CS languageCode;

        public INT versionNumber;

        [XmlElement("recordTarget")]
        public POCD_MT000040RecordTarget[] recordTarget;

        [XmlElement("author")]
        public POCD_MT000040Author[] author;

        public POCD_MT000040DataEnterer dataEnterer;

        public POCD_MT000040Custodian custodian;

        [XmlElement("informationRecipient")]
        public POCD_MT000040InformationRecipient[] informationRecipient;

        public POCD_MT000040LegalAuthenticator legalAuthenticator;

        [XmlElement("authenticator")]
        public POCD_MT000040Authenticator[] authenticator;

        [XmlElement("inFulfillmentOf")]
        public POCD_MT000040InFulfillmentOf[] inFulfillmentOf;

        /// <summary>
        /// The single body component; its Item is the only way down to the sections.
        /// </summary>
        public POCD_MT000040Component2 component;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040InfrastructureRoottypeId
    {
        [XmlAttribute]
        public string root;

        [XmlAttribute]
        public string extension;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040RecordTarget
    {
        public POCD_MT000040PatientRole patientRole;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040PatientRole
    {
        [XmlElement("id")]
        public II[] id;

        [XmlElement("addr")]
        public AD[] addr;

        [XmlElement("telecom")]
        public TEL[] telecom;

        public POCD_MT000040Patient patient;

        public POCD_MT000040Organization providerOrganization;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Patient
    {
        [XmlElement("name")]
        public PN[] name;

        public CE administrativeGenderCode;

        public TS birthTime;

        public CE maritalStatusCode;

        /// <summary>
        /// Read from the patient element's own attribute, not from a child element.
        /// </summary>
        [XmlAttribute]
        public string determinerCode;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Organization
    {
        [XmlElement("id")]
        public II[] id;

        [XmlElement("name")]
        public ON[] name;

        [XmlElement("telecom")]
        public TEL[] telecom;

        [XmlElement("addr")]
        public AD[] addr;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Person
    {
        [XmlElement("name")]
        public PN[] name;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Author
    {
        public TS time;

        public POCD_MT000040AssignedAuthor assignedAuthor;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040AssignedAuthor
    {
        [XmlElement("id")]
        public II[] id;

        [XmlElement("addr")]
        public AD[] addr;

        [XmlElement("telecom")]
        public TEL[] telecom;

        /// <summary>assignedPerson（作成者本人）</summary>
        [XmlElement("assignedPerson", typeof(POCD_MT000040Person))]
        public object Item;

        public POCD_MT000040Organization representedOrganization;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Custodian
    {
        public POCD_MT000040AssignedCustodian assignedCustodian;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040AssignedCustodian
    {
        public POCD_MT000040CustodianOrganization representedCustodianOrganization;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040CustodianOrganization
    {
        [XmlElement("id")]
        public II[] id;

        /// <summary>
        /// The custodian organization has exactly one name here, unlike the organization type,
        /// whose name is an array.
        /// </summary>
        public ON name;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040InformationRecipient
    {
        public POCD_MT000040IntendedRecipient intendedRecipient;

        /// <summary>
        /// A non-nullable enum with no Specified flag is always written, and an absent attribute
        /// reads as its only member, PRCP.
        /// </summary>
        [XmlAttribute]
        public x_InformationRecipient typeCode;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040IntendedRecipient
    {
        [XmlElement("id")]
        public II[] id;

        [XmlElement("addr")]
        public AD[] addr;

        [XmlElement("telecom")]
        public TEL[] telecom;

        /// <summary>
        /// The person receiving the document is nested here under an element that is also called
        /// informationRecipient.
        /// </summary>
        public POCD_MT000040Person informationRecipient;

        public POCD_MT000040Organization receivedOrganization;

        [XmlAttribute]
        public x_InformationRecipientRole classCode;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040DataEnterer
    {
        public POCD_MT000040AssignedEntity assignedEntity;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040AssignedEntity
    {
        [XmlElement("id")]
        public II[] id;

        [XmlElement("addr")]
        public AD[] addr;

        [XmlElement("telecom")]
        public TEL[] telecom;

        public POCD_MT000040Person assignedPerson;

        public POCD_MT000040Organization representedOrganization;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040LegalAuthenticator
    {
        public TS time;

        public CS signatureCode;

        /// <summary>
        /// The legal authenticator and each additional authenticator have the same shape. The
        /// document holds one legal authenticator and an array of authenticators.
        /// </summary>
        public POCD_MT000040AssignedEntity assignedEntity;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Authenticator
    {
        public TS time;

        public CS signatureCode;

        public POCD_MT000040AssignedEntity assignedEntity;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040InFulfillmentOf
    {
        public POCD_MT000040Order order;

        [XmlAttribute]
        public ActRelationshipFulfills typeCode;

        /// <summary>
        /// typeCode is written only while this flag is true, and reading sets the flag when the
        /// attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool typeCodeSpecified;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Order
    {
        [XmlElement("id")]
        public II[] id;

        /// <summary>
        /// Kept as free strings, so any class or mood code value loads without being checked.
        /// </summary>
        [XmlAttribute]
        public string classCode;

        [XmlAttribute]
        public string moodCode;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Component2
    {
        /// <summary>structuredBody（本文）</summary>
        [XmlElement("structuredBody", typeof(POCD_MT000040StructuredBody))]
        public object Item;

        [XmlAttribute]
        public ActRelationshipHasComponent typeCode;

        [XmlIgnore]
        public bool typeCodeSpecified;

        [XmlAttribute]
        public bool contextConductionInd;

        [XmlIgnore]
        public bool contextConductionIndSpecified;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040StructuredBody
    {
        /// <summary>
        /// Each top-level section sits inside its own component wrapper, so finding a section means
        /// stepping through component and then section.
        /// </summary>
        [XmlElement("component")]
        public POCD_MT000040Component3[] component;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Component3
    {
        public POCD_MT000040Section section;

        [XmlAttribute]
        public ActRelationshipHasComponent typeCode;

        [XmlIgnore]
        public bool typeCodeSpecified;

        [XmlAttribute]
        public bool contextConductionInd;

        [XmlIgnore]
        public bool contextConductionIndSpecified;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Section
    {
        [XmlElement("templateId")]
        public II[] templateId;

        public CE code;

        public ST title;

        public StrucDocText text;

        [XmlElement("entry")]
        public POCD_MT000040Entry[] entry;

        /// <summary>
        /// Sections nest through Component5 to any depth, so walking every section needs recursion
        /// or a stack.
        /// </summary>
        [XmlElement("component")]
        public POCD_MT000040Component5[] component;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Component5
    {
        public POCD_MT000040Section section;

        [XmlAttribute]
        public ActRelationshipHasComponent typeCode;

        [XmlIgnore]
        public bool typeCodeSpecified;

        [XmlAttribute]
        public bool contextConductionInd;

        [XmlIgnore]
        public bool contextConductionIndSpecified;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Entry
    {
        /// <summary>observationMedia（添付画像）</summary>
        [XmlElement("observationMedia", typeof(POCD_MT000040ObservationMedia))]
        public object Item;

        /// <summary>
        /// Always written, and read as COMP when absent, because no Specified flag goes with it.
        /// </summary>
        [XmlAttribute]
        public x_ActRelationshipEntry typeCode;

        [XmlAttribute]
        public bool contextConductionInd;

        [XmlIgnore]
        public bool contextConductionIndSpecified;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040ObservationMedia
    {
        /// <summary>
        /// Inline media data arrives as text runs in value.Text, and a link to external data
        /// arrives in value.reference.
        /// </summary>
        public ED value;

        /// <summary>
        /// The ID attribute is what the CDA narrative uses to refer to this media item.
        /// </summary>
        [XmlAttribute]
        public string ID;

        [XmlAttribute]
        public string classCode;

        [XmlAttribute]
        public string moodCode;
    }
}
