/*
 * Maps the HL7 V3 data types to XmlSerializer classes. Fields marked XmlAttribute become
 * attributes of the same name, and other fields become child elements in urn:hl7-org:v3. Choice
 * content is mapped by giving each element name its own subclass, so the element name picks the
 * type when reading and the runtime type picks the element name when writing.
 */
using System.Xml.Serialization;

namespace CDASchema
{
    // HL7 V3 データ型（CDA R2）のうち、CDAReportMapping が使うものだけを XmlSerializer で
    // urn:hl7-org:v3 の要素・属性に対応づける。

    /// <summary>全データ型の基底</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public abstract class ANY
    {
        /// <summary>
        /// Every data type inherits nullFlavor. The field stays null when the attribute is absent
        /// and is not written while null.
        /// </summary>
        [XmlAttribute]
        public string nullFlavor;
    }

    /// <summary>インスタンス識別子</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class II : ANY
    {
        [XmlAttribute]
        public string root;

        [XmlAttribute]
        public string extension;

        /// <summary>
        /// A bool cannot express "absent", so displayableSpecified is set when the attribute is
        /// read, and the attribute is written only while that flag is true.
        /// </summary>
        [XmlAttribute]
        public bool displayable;

        [XmlIgnore]
        public bool displayableSpecified;
    }

    /// <summary>コード</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CD : ANY
    {
        [XmlAttribute]
        public string code;

        [XmlAttribute]
        public string codeSystem;

        [XmlAttribute]
        public string displayName;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CE : CD
    {
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CS : CE
    {
    }

    /// <summary>日時（HL7 の yyyyMMdd[HHmmss] 形式の文字列）</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class TS : ANY
    {
        [XmlAttribute]
        public string value;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class INT : ANY
    {
        /// <summary>
        /// The integer is kept as its attribute text, so a non-numeric value does not stop the
        /// document from loading.
        /// </summary>
        [XmlAttribute]
        public string value;
    }

    /// <summary>電話番号などの通信先（tel:...）</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class TEL : ANY
    {
        [XmlAttribute]
        public string value;

        /// <summary>
        /// An array attribute is a space-separated list, so use="H WP" reads as two entries.
        /// </summary>
        [XmlAttribute]
        public string[] use;
    }

    /// <summary>マルチメディアデータ（参照先と混在テキスト）</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ED : ANY
    {
        [XmlAttribute]
        public string mediaType;

        public TEL reference;

        /// <summary>
        /// Mixed content: each text run of the element becomes one array entry, while the reference
        /// child goes to its own field.
        /// </summary>
        [XmlText]
        public string[] Text;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ST : ED
    {
    }

    /// <summary>住所。部品は要素名で区別する。</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class AD : ANY
    {
        [XmlAttribute]
        public string[] use;

        /// <summary>
        /// The element name decides which subclass is created. Because of this, each address part
        /// needs its own distinct class even though the classes add no members.
        /// </summary>
        [XmlElement("postalCode", typeof(adxppostalCode))]
        [XmlElement("country", typeof(adxpcountry))]
        [XmlElement("state", typeof(adxpstate))]
        [XmlElement("city", typeof(adxpcity))]
        [XmlElement("streetAddressLine", typeof(adxpstreetAddressLine))]
        public ADXP[] Items;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ADXP : ST
    {
    }

    [XmlType("adxp.postalCode", Namespace = "urn:hl7-org:v3")]
    public class adxppostalCode : ADXP
    {
    }

    [XmlType("adxp.country", Namespace = "urn:hl7-org:v3")]
    public class adxpcountry : ADXP
    {
    }

    [XmlType("adxp.state", Namespace = "urn:hl7-org:v3")]
    public class adxpstate : ADXP
    {
    }

    [XmlType("adxp.city", Namespace = "urn:hl7-org:v3")]
    public class adxpcity : ADXP
    {
    }

    [XmlType("adxp.streetAddressLine", Namespace = "urn:hl7-org:v3")]
    public class adxpstreetAddressLine : ADXP
    {
    }

    /// <summary>名前。部品（姓・名）は要素名で区別し、組織名などは混在テキストで持つ。</summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class EN : ANY
    {
        [XmlAttribute]
        public string[] use;

        /// <summary>
        /// family and given children land in Items as enfamily or engiven. Text outside them, such
        /// as an organization name, goes to Text.
        /// </summary>
        [XmlElement("family", typeof(enfamily))]
        [XmlElement("given", typeof(engiven))]
        public ENXP[] Items;

        [XmlText]
        public string[] Text;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class PN : EN
    {
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ON : EN
    {
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ENXP : ST
    {
    }

    [XmlType("en.family", Namespace = "urn:hl7-org:v3")]
    public class enfamily : ENXP
    {
    }

    [XmlType("en.given", Namespace = "urn:hl7-org:v3")]
    public class engiven : ENXP
    {
    }

    /// <summary>セクションの叙述テキスト</summary>
    [XmlType("StrucDoc.Text", Namespace = "urn:hl7-org:v3")]
    public class StrucDocText
    {
        [XmlAttribute]
        public string mediaType;

        /// <summary>
        /// Child elements inside the narrative are not mapped, so only the direct text runs of the
        /// text element are kept.
        /// </summary>
        [XmlText]
        public string[] Text;
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActRelationshipHasComponent
    {
        /// <summary>
        /// Each of these single-member enums is read and written by member name. Any other value in
        /// the XML makes deserialization throw.
        /// </summary>
        COMP,
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActRelationshipFulfills
    {
        FLFS,
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_ActRelationshipEntry
    {
        COMP,
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_InformationRecipient
    {
        PRCP,
    }

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_InformationRecipientRole
    {
        ASSIGNED,
    }
}
