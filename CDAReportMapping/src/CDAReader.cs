/*
 * Reads one CDA file into the POCD_MT000040ClinicalDocument object graph with XmlSerializer.
 * Elements and attributes that the schema classes do not map are skipped.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CDASchema;

namespace CDAReportMapping
{
    /// <summary>
    /// CDA ファイルを読み込み、ClinicalDocument のオブジェクトにする
    /// </summary>
    public class CDAReader
    {
        /// <summary>
        /// CDA ファイルを読み込む
        /// </summary>
        /// <param name="path">CDA ファイルパス</param>
        /// <returns>読み込んだ ClinicalDocument</returns>
        public POCD_MT000040ClinicalDocument ReadCDA(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(POCD_MT000040ClinicalDocument));
            XmlReaderSettings settings = new XmlReaderSettings();
            // 外部の DTD やエンティティは取りに行かない
            settings.XmlResolver = null;
            // With Ignore, a DOCTYPE is skipped instead of making the reader throw, which is what
            // the default Prohibit setting does.
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                // Throws InvalidOperationException when the root is not ClinicalDocument in
                // urn:hl7-org:v3 or a value does not fit its field.
                return (POCD_MT000040ClinicalDocument)serializer.Deserialize(reader);
            }
        }
    }
}
