/*
 * Converts a domain Report, with its exam result, order, patient and staff, into an HL7 CDA
 * ClinicalDocument, and rebuilds such an object graph from a document. ConvertCDA first fills the
 * header from the report's people, organizations and addresses. It then builds a structured body
 * of sections 0100 to 0600, 5000 and 9000, whose values are small item sub-sections, each keyed by
 * a four-digit code with a title and one text string. ImportCDA goes the other way: separate
 * create methods read header parts and look items up by code through getTargetComponent and
 * getTargetComponents, then ImportCDA links parents and children and copies ExamID and Revision
 * downward. The two directions depend on shared conventions: name use values ABC, IDE and SYL,
 * 'tel:' phone values, yyyyMMdd and yyyyMMddHHmmss dates, caret-joined chemical and equipment
 * values, items repeated per locus and procedure in index order, and 5000-series info items
 * matched to JPEG files found in a folder.
 */
using CDASchema;
using ReportSystemDomain;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CDAReportMapping
{
    /// <summary>
    /// The Convert half and the Import half share item codes, name-use values and text formats.
    /// Changing a code or a format on one side needs the matching change on the other; otherwise
    /// the round trip drops or misreads the value without any error.
    /// </summary>
    public class CDAReportMapperImpl : CDAReportMapper
    {
        // 国番号
        private static string ADDR_COUNTRY = "";

        #region CDAデータ生成

        /// <summary>
        /// CDAへの変換
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public override POCD_MT000040ClinicalDocument ConvertCDA(Report report)
        {
            // Each call builds a new object tree, and nothing is kept between calls. The header
            // helpers and createComponent2 only read the report graph. Several of them dereference
            // report.ExamResult.Order.Patient without null checks, so the report must carry that
            // whole chain before this is called.
            POCD_MT000040ClinicalDocument document = new POCD_MT000040ClinicalDocument();

            // 長文型CDA
            document.typeId = new POCD_MT000040InfrastructureRoottypeId();
            // Constant typeId pair written on every document. ImportCDA reads none of typeId,
            // templateId, code, confidentialityCode or languageCode, so these constants matter
            // only to consumers of the serialized XML.
            document.typeId.root = "2.16.840.1.113883.1.3";
            document.typeId.extension = "POCD_HD000040";

            // templateId
            document.templateId = new II[1];
            document.templateId[0] = new II();
            // The same root with '.1' appended becomes the templateId of every body section and of
            // every item sub-section built further down.
            document.templateId[0].root = "1.2.392.200036.8160.1000.1";

            // 文書ID
            document.id = new II();
            // document.id.extension carries ExamID. On import, createOrder, createExamResult and
            // createReport each copy this extension into ExamID, and ImportCDA then pushes
            // er.ExamID down to every child. It is therefore the one key that ties the rebuilt
            // objects together.
            document.id.root = OID;
            document.id.extension = report.ExamID;

            // 種別
            document.code = new CE();
            // Constant document type code with its code system; no import method reads it back.
            document.code.code = "18748-4";
            document.code.codeSystem = "2.16.840.1.113883.6.1";

            // 医学的規範成立日時
            document.effectiveTime = new TS();
            // effectiveTime prefers AppDate and falls back to DrawDate, keeping only the date.
            // With neither set, the TS object still exists but its value stays null; createReport
            // then skips it and takes AppDate from the author time instead. Example: AppDate null
            // and DrawDate at 14:30 on some day gives that day as yyyyMMdd. On import AppDate
            // becomes midnight of that day, not 14:30, because effectiveTime is parsed first and
            // wins over the author time.
            if (report.AppDate != null)
            {
                document.effectiveTime.value = report.AppDate.Value.ToString("yyyyMMdd");
            }
            else if (report.DrawDate != null)
            {
                document.effectiveTime.value = report.DrawDate.Value.ToString("yyyyMMdd");
            }

            // 機密区分
            document.confidentialityCode = new CE();
            // Constant normal confidentiality code with its code system, the same for every
            // report.
            document.confidentialityCode.code = "N";
            document.confidentialityCode.codeSystem = "2.16.840.1.113883.5.25";

            // 言語
            document.languageCode = new CS();
            // Constant language code; it does not depend on any report field.
            document.languageCode.code = "ja-JP";

            // 更新番号
            document.versionNumber = new INT();
            // Revision is written here and again as item 0305. On import versionNumber is ignored:
            // createReport starts from the revision argument and then replaces it with the parsed
            // 0305 text.
            document.versionNumber.value = report.Revision.ToString();

            // 患者
            document.recordTarget = new POCD_MT000040RecordTarget[1];
            // Exactly one record target; createPatient(document) reads only recordTarget[0]. The
            // header assignments that follow each build one part from the report. dataEnterer and
            // legalAuthenticator come back null when the report has no transcriber or no
            // authenticator.
            document.recordTarget[0] = createRecordTarget(report);

            // 担当者
            document.author = createAuthors(report);

            // 管理者
            document.custodian = createCustodian(report);

            // 報告先
            document.informationRecipient = createInformationRecipients(report);

            // データ入力者
            document.dataEnterer = createDataEnterer(report);

            // 確定者
            document.legalAuthenticator = createLegalAuthenticator(report);

            // 承認者
            document.authenticator = createAuthenticators(report);

            // オーダ
            document.inFulfillmentOf = createInFulfillmentOfs(report);

            // メイン
            document.component = createComponent2(report);

            // At this point author and authenticator may be empty arrays, and dataEnterer and
            // legalAuthenticator may be null. The body always holds sections 0100, 0200, 0300,
            // 0400, 0500, 0600 and 9000, plus 5000 when there are appendixes.
            return document;
        }

        /// <summary>
        /// 患者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040RecordTarget createRecordTarget(Report report)
        {
            // Wraps the single patient role; the record target carries nothing else.
            return new POCD_MT000040RecordTarget()
            {
                patientRole = createPatientRole(report)
            };
        }

        /// <summary>
        /// 患者情報作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040PatientRole createPatientRole(Report report)
        {
            // The patient is reached through ExamResult.Order with no null checks, so the exam
            // result, the order and the patient must all be present.
            Patient patient = report.ExamResult.Order.Patient;

            POCD_MT000040PatientRole patientRole = new POCD_MT000040PatientRole();

            // 識別子
            patientRole.id = new II[1];
            patientRole.id[0] = new II();
            // Patient ID goes into id[0].extension, with the OID member as root.
            // createPatient(document) reads id[0].extension back as Patient.ID and does not look
            // at the root.
            patientRole.id[0].root = OID;
            patientRole.id[0].extension = patient.ID;
            // displayable is emitted only when displayableSpecified is also set; this is the
            // XmlSerializer pairing for optional value-type attributes.
            patientRole.id[0].displayable = true;
            patientRole.id[0].displayableSpecified = true;

            // 通信
            if (!string.IsNullOrEmpty(patient.Tel))
            {
                patientRole.telecom = new TEL[1];
                // Home-use telephone. createTel keeps only the digits, so punctuation in
                // Patient.Tel does not survive a round trip. Example: a stored '(01) 234-567' is
                // written as 'tel:01234567' and imported as '01234567'.
                patientRole.telecom[0] = createTel("HP", patient.Tel);
            }

            // 住所
            if (!string.IsNullOrEmpty(patient.Postal)
                || !string.IsNullOrEmpty(patient.AddressPref)
                || !string.IsNullOrEmpty(patient.AddressDet))
            {
                // An address is written when any one of postal code, prefecture or detail address
                // is non-empty, and createAddr leaves out each empty part. On import, postal code,
                // state and street line map back to Postal, AddressPref and AddressDet.
                patientRole.addr = new AD[1];
                patientRole.addr[0] = createAddr("HP", patient.Postal, ADDR_COUNTRY, patient.AddressPref, "", patient.AddressDet);
            }

            // 患者
            patientRole.patient = createPatient(report);

            // 患者所属組織
            patientRole.providerOrganization = createProviderOrganization(report);

            // Demographics and the provider organization are both built from the same Patient that
            // this method reads.
            return patientRole;
        }

        /// <summary>
        /// 患者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Patient createPatient(Report report)
        {
            // Builds the demographic part of the patient role: names, gender, birth date and
            // marital status, all read from the same Patient object as createPatientRole.
            POCD_MT000040Patient cdaPatient = new POCD_MT000040Patient();

            Patient patient = report.ExamResult.Order.Patient;

            // determinerCode is set to null after construction, so this object carries no
            // determiner value.
            cdaPatient.determinerCode = null;

            // 氏名
            List<PN> names = new List<PN>();
            // Names are added in the order ABC, IDE, SYL, each as a PN whose single use value
            // chooses the field group on import: ABC maps to the _E fields, IDE to the _S fields
            // and SYL to the _P fields.
            if (!string.IsNullOrEmpty(patient.LName_E)
                || !string.IsNullOrEmpty(patient.FName_E))
            {
                // ABC 氏名の表記上のコード表現を表す
                names.Add(createName("ABC", patient.LName_E, patient.FName_E));
            }
            if (!string.IsNullOrEmpty(patient.LName_S)
                || !string.IsNullOrEmpty(patient.FName_S))
            {
                // IDE 日常業務で用いられる名称
                names.Add(createName("IDE", patient.LName_S, patient.FName_S));
            }
            // SYL 公的な書類に記載される名称 例：戸籍名称
            names.Add(createName("SYL", patient.LName_P, patient.FName_P));

            // Unlike the ABC and IDE names, the SYL name is added even when both official parts
            // are empty, so the patient always has at least one name, possibly with no parts.
            // createPatient(document) skips a name whose Items are null.
            cdaPatient.name = names.ToArray();

            // 性別
            cdaPatient.administrativeGenderCode = new CE();
            // The gender code is copied unchanged, null included; only the display name is derived
            // from it.
            cdaPatient.administrativeGenderCode.code = patient.Sex;
            cdaPatient.administrativeGenderCode.codeSystem = "2.16.840.1.113883.5.1";
            // F and M get their own display names. UN and every other value share the unknown
            // display name. A switch on a null string falls through to default without throwing.
            switch (patient.Sex)
            {
                case "F":
                    cdaPatient.administrativeGenderCode.displayName = "女性";
                    break;
                case "M":
                    cdaPatient.administrativeGenderCode.displayName = "男性";
                    break;
                case "UN":
                    cdaPatient.administrativeGenderCode.displayName = "不明";
                    break;
                default:
                    cdaPatient.administrativeGenderCode.displayName = "不明";
                    break;
            }

            //生年月日
            if (patient.Birthday != null)
            {
                cdaPatient.birthTime = new TS();
                // Date only, as yyyyMMdd. createPatient(document) parses it back with the same
                // exact format, so any time of day on Birthday is dropped.
                cdaPatient.birthTime.value = ((DateTime)patient.Birthday).ToString("yyyyMMdd");
            }

            // The marital code is written only when present and copied unchanged, with no display
            // name.
            if (!string.IsNullOrEmpty(patient.Marital))
            {
                cdaPatient.maritalStatusCode = new CE();
                cdaPatient.maritalStatusCode.code = patient.Marital;
                cdaPatient.maritalStatusCode.codeSystem = "2.16.840.1.113883.5.2";
            }

            return cdaPatient;
        }

        /// <summary>
        /// 患者情報内の所属組織作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Organization createProviderOrganization(Report report)
        {
            // Builds the patient's organization. The id is always written, even when the patient
            // has no organization data, and its extension is always
            // PatientRoleProviderOrganizationID rather than a patient value. Import ignores this
            // id and reads only the name, phone and address.
            POCD_MT000040Organization organization = new POCD_MT000040Organization();

            Patient patient = report.ExamResult.Order.Patient;

            // 識別子
            organization.id = new II[1];
            organization.id[0] = new II();
            organization.id[0].root = OID;
            organization.id[0].extension = PatientRoleProviderOrganizationID;

            // 名称
            if (!string.IsNullOrEmpty(patient.BlngHosp))
            {
                // Name with use IDE and BlngHosp as text. The importer reads name[0].Text[0] into
                // BlngHosp and does not check the use value.
                organization.name = new ON[1];
                organization.name[0] = new ON();
                organization.name[0].use = new string[] { "IDE" };
                organization.name[0].Text = new string[] { patient.BlngHosp };
            }

            // 通信
            if (!string.IsNullOrEmpty(patient.BlngHospTel))
            {
                organization.telecom = new TEL[1];
                // Work-use phone, digits only after createTel.
                organization.telecom[0] = createTel("WP", patient.BlngHospTel);
            }

            // 住所
            if (!string.IsNullOrEmpty(patient.BlngHospZip)
                || !string.IsNullOrEmpty(patient.BlngHospAddrPref)
                || !string.IsNullOrEmpty(patient.BlngHospAddrDet))
            {
                organization.addr = new AD[1];
                // Same any-part rule as the patient's own address, but with work use. Import fills
                // BlngHospZip, BlngHospAddrPref and BlngHospAddrDet from the postal code, state
                // and street line parts.
                organization.addr[0] = createAddr("WP", patient.BlngHospZip, ADDR_COUNTRY, patient.BlngHospAddrPref, "", patient.BlngHospAddrDet);
            }
            return organization;
        }

        /// <summary>
        /// 担当者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Author[] createAuthors(Report report)
        {
            // Only the first report author is exported in the header. Every author's own ID also
            // appears as an 0306 item in section 0300, but createAuthor imports only the first
            // 0306. With no authors the array is empty.
            List<POCD_MT000040Author> authors = new List<POCD_MT000040Author>();

            Author author = report.Authors.FirstOrDefault();
            if (author != null)
            {
                POCD_MT000040Author cdaAuthor = new POCD_MT000040Author();
                // time is always created and gets a value only when DrawDate is set. createReport
                // dereferences author[0].time directly and tests only its value for null, so this
                // object is kept even without a date.
                cdaAuthor.time = new TS();
                if (report.DrawDate != null)
                {
                    // A full timestamp yyyyMMddHHmmss, unlike effectiveTime. This is where import
                    // recovers DrawDate with its time of day.
                    cdaAuthor.time.value = report.DrawDate.Value.ToString("yyyyMMddHHmmss");
                }
                cdaAuthor.assignedAuthor = createAssignedAuthor(author);
                authors.Add(cdaAuthor);
            }
            return authors.ToArray();
        }

        /// <summary>
        /// 作成者作成
        /// </summary>
        /// <param name="author"></param>
        /// <returns></returns>
        private POCD_MT000040AssignedAuthor createAssignedAuthor(Author author)
        {
            // Builds the author's organization and person. The id carries the author's HospitalID,
            // not the author's own ID; that ID travels as item 0306, and createAuthor reads it
            // from there.
            POCD_MT000040AssignedAuthor assignedAuthor = new POCD_MT000040AssignedAuthor();

            // 識別子
            assignedAuthor.id = new II[1];
            assignedAuthor.id[0] = new II();
            assignedAuthor.id[0].root = OID;
            assignedAuthor.id[0].extension = author.HospitalID;

            // Address with work use when any of the three hospital address fields is set.
            // createAuthor restores them from the postal code, state and street line parts.
            if (!string.IsNullOrEmpty(author.HospitalZip)
                || !string.IsNullOrEmpty(author.HospitalAddressPref)
                || !string.IsNullOrEmpty(author.HospitalAddressDet))
            {
                assignedAuthor.addr = new AD[1];
                assignedAuthor.addr[0] = createAddr("WP", author.HospitalZip, ADDR_COUNTRY, author.HospitalAddressPref, "", author.HospitalAddressDet);
            }

            if (!string.IsNullOrEmpty(author.HospitalTel))
            {
                assignedAuthor.telecom = new TEL[1];
                assignedAuthor.telecom[0] = createTel("WP", author.HospitalTel);
            }

            // Organization name without a use value; import reads name[0].Text[0] into Hospital.
            // Without a hospital name there is no represented organization at all, and Hospital
            // stays unset on import.
            if (!string.IsNullOrEmpty(author.Hospital))
            {
                assignedAuthor.representedOrganization = new POCD_MT000040Organization();

                assignedAuthor.representedOrganization.name = new ON[1];
                assignedAuthor.representedOrganization.name[0] = new ON();
                assignedAuthor.representedOrganization.name[0].Text = new string[] { author.Hospital };
            }

            // Item holds the assigned person. createAuthor casts Item straight back to
            // POCD_MT000040Person.
            assignedAuthor.Item = createAuthorAssignedPerson(author);

            return assignedAuthor;
        }

        /// <summary>
        /// 作成者＞人作成
        /// </summary>
        /// <param name="author"></param>
        /// <returns></returns>
        private POCD_MT000040Person createAuthorAssignedPerson(Author author)
        {
            // Each of the three name forms is added only when its family or given part is
            // non-empty, so a person with no name data gets an empty name array.
            POCD_MT000040Person person = new POCD_MT000040Person();

            // 氏名
            List<PN> names = new List<PN>();
            if (!string.IsNullOrEmpty(author.LName_E)
                || !string.IsNullOrEmpty(author.FName_E))
            {
                // ABC 氏名の表記上のコード表現を表す
                names.Add(createName("ABC", author.LName_E, author.FName_E));
            }
            if (!string.IsNullOrEmpty(author.LName_S)
                || !string.IsNullOrEmpty(author.FName_S))
            {
                // IDE 日常業務で用いられる名称
                names.Add(createName("IDE", author.LName_S, author.FName_S));
            }
            if (!string.IsNullOrEmpty(author.LName_P)
                || !string.IsNullOrEmpty(author.FName_P))
            {
                // SYL 公的な書類に記載される名称 例：戸籍名称
                names.Add(createName("SYL", author.LName_P, author.FName_P));
            }

            person.name = names.ToArray();

            return person;
        }

        /// <summary>
        /// 管理者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Custodian createCustodian(Report report)
        {
            // The custodian is always written, even when ResponsebleHospital is null.
            return new POCD_MT000040Custodian()
            {
                assignedCustodian = createAssignedCustodian(report)
            };
        }

        /// <summary>
        /// 管理者＞割り当て作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040AssignedCustodian createAssignedCustodian(Report report)
        {
            // The custodian organization is always created. createReport reads its name without a
            // null test on representedCustodianOrganization.
            POCD_MT000040AssignedCustodian ac = new POCD_MT000040AssignedCustodian();

            ac.representedCustodianOrganization = new POCD_MT000040CustodianOrganization();

            // 識別子
            ac.representedCustodianOrganization.id = new II[1];
            ac.representedCustodianOrganization.id[0] = new II();
            // The identifier carries only a no-information null flavor, with no root or extension.
            // Import reads only the name.
            ac.representedCustodianOrganization.id[0].nullFlavor = "NI";

            // 名称
            ac.representedCustodianOrganization.name = new ON();
            ac.representedCustodianOrganization.name.use = new string[] { "IDE" };
            // Text is the responsible hospital name with use IDE. createReport reads name.Text[0]
            // into ResponsebleHospital.
            ac.representedCustodianOrganization.name.Text = new String[] { report.ResponsebleHospital };

            return ac;
        }

        /// <summary>
        /// 情報受取人作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040InformationRecipient[] createInformationRecipients(Report report)
        {
            // Always exactly one recipient, marked as primary. createOrder reads only
            // informationRecipient[0].
            POCD_MT000040InformationRecipient[] recipients = new POCD_MT000040InformationRecipient[1];

            recipients[0] = new POCD_MT000040InformationRecipient();
            recipients[0].typeCode = x_InformationRecipient.PRCP; // primary recipient

            recipients[0].intendedRecipient = createIntendedRecipient(report);

            return recipients;
        }

        /// <summary>
        /// 情報受取人＞人作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040IntendedRecipient createIntendedRecipient(Report report)
        {
            // Describes the requesting side of the order: hospital id, name, address and phone,
            // and the requesting person. All of them are read from report.ExamResult.Order.
            POCD_MT000040IntendedRecipient intendedRecipient = new POCD_MT000040IntendedRecipient();

            Order order = report.ExamResult.Order;

            intendedRecipient.classCode = x_InformationRecipientRole.ASSIGNED; // information recipient is assigned.

            intendedRecipient.id = new II[1];
            intendedRecipient.id[0] = new II();
            intendedRecipient.id[0].root = OID;
            // The requesting hospital id becomes the recipient id. createOrder reads
            // intendedRecipient.id[0].extension back into RequestHospitalID.
            intendedRecipient.id[0].extension = order.RequestHospitalID;

            // A receiving organization is written only when the requesting hospital is named. Item
            // 0110 carries the same value, and createOrder reads 0110 after this organization, so
            // 0110 wins when both exist.
            if (!string.IsNullOrEmpty(order.RequestHospital))
            {
                intendedRecipient.receivedOrganization = new POCD_MT000040Organization();

                intendedRecipient.receivedOrganization.name = new ON[1];
                intendedRecipient.receivedOrganization.name[0] = new ON();
                intendedRecipient.receivedOrganization.name[0].use = new string[] { "IDE" };
                intendedRecipient.receivedOrganization.name[0].Text = new string[] { order.RequestHospital };
            }

            // Address with work use when any requesting-hospital address part is set. createOrder
            // maps the postal code, state and street line parts back.
            if (!string.IsNullOrEmpty(order.RequestHospitalZip)
                || !string.IsNullOrEmpty(order.RequestHospitalAddressPref)
                || !string.IsNullOrEmpty(order.RequestHospitalAddressDet))
            {
                intendedRecipient.addr = new AD[1];
                intendedRecipient.addr[0] = createAddr("WP", order.RequestHospitalZip, ADDR_COUNTRY, order.RequestHospitalAddressPref, "", order.RequestHospitalAddressDet);
            }

            // Work-use phone. createOrder strips the 'tel:' prefix, so only the digits come back.
            if (!string.IsNullOrEmpty(order.RequestHospitalTel))
            {
                intendedRecipient.telecom = new TEL[1];
                intendedRecipient.telecom[0] = createTel("WP", order.RequestHospitalTel);
            }

            // Here informationRecipient is the requesting person. createOrder reads
            // intendedRecipient.informationRecipient.name without testing the person itself, so
            // the person is always set, even when it has no names.
            intendedRecipient.informationRecipient = createInformationRecipient(order);

            return intendedRecipient;
        }

        /// <summary>
        /// 情報受取人＞人＞人作成
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private POCD_MT000040Person createInformationRecipient(Order order)
        {
            // Names of the requesting person in ABC, IDE, SYL order, each only when one of its
            // parts is set. createOrder maps them back by use value to the RequestPerson _E, _S
            // and _P fields.
            POCD_MT000040Person person = new POCD_MT000040Person();

            // 氏名
            List<PN> names = new List<PN>();
            if (!string.IsNullOrEmpty(order.RequestPersonLName_E)
                || !string.IsNullOrEmpty(order.RequestPersonFName_E))
            {
                // ABC 氏名の表記上のコード表現を表す
                names.Add(createName("ABC", order.RequestPersonLName_E, order.RequestPersonFName_E));
            }
            if (!string.IsNullOrEmpty(order.RequestPersonLName_S)
                || !string.IsNullOrEmpty(order.RequestPersonFName_S))
            {
                // IDE 日常業務で用いられる名称
                names.Add(createName("IDE", order.RequestPersonLName_S, order.RequestPersonFName_S));
            }
            if (!string.IsNullOrEmpty(order.RequestPersonLName_P)
                || !string.IsNullOrEmpty(order.RequestPersonFName_P))
            {
                // SYL 公的な書類に記載される名称 例：戸籍名称
                names.Add(createName("SYL", order.RequestPersonLName_P, order.RequestPersonFName_P));
            }

            person.name = names.ToArray();

            return person;
        }

        /// <summary>
        /// データ入力者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040DataEnterer createDataEnterer(Report report)
        {
            // Only the first transcriber is exported. With none, dataEnterer is null;
            // createTranscriber then returns a Transcriber with no fields set, which ImportCDA
            // still attaches to the report.
            Transcriber transcriber = report.Transcribers.FirstOrDefault();
            if (transcriber == null)
            {
                return null;
            }

            return new POCD_MT000040DataEnterer()
            {
                assignedEntity = createDataEntererAssignedEntity(transcriber)
            };
        }

        /// <summary>
        /// データ入力者＞会社作成
        /// </summary>
        /// <param name="transcriber"></param>
        /// <returns></returns>
        private POCD_MT000040AssignedEntity createDataEntererAssignedEntity(Transcriber transcriber)
        {
            // Builds the data enterer's organization, address, phone and person from one
            // transcriber.
            POCD_MT000040AssignedEntity ae = new POCD_MT000040AssignedEntity();

            // 識別子
            ae.id = new II[1];
            ae.id[0] = new II();
            ae.id[0].root = OID;
            // id carries the transcriber's HospitalID, which createTranscriber restores from
            // id[0].extension.
            ae.id[0].extension = transcriber.HospitalID;

            // The organization name uses IDE, like the custodian and recipient organizations and
            // unlike the author's organization.
            if (!string.IsNullOrEmpty(transcriber.Hospital))
            {
                ae.representedOrganization = new POCD_MT000040Organization();

                ae.representedOrganization.name = new ON[1];
                ae.representedOrganization.name[0] = new ON();
                ae.representedOrganization.name[0].use = new String[] { "IDE" };
                ae.representedOrganization.name[0].Text = new String[] { transcriber.Hospital };
            }

            if (!string.IsNullOrEmpty(transcriber.HospitalZip)
                || !string.IsNullOrEmpty(transcriber.HospitalAddressPref)
                || !string.IsNullOrEmpty(transcriber.HospitalAddressDet))
            {
                ae.addr = new AD[1];
                ae.addr[0] = createAddr("WP", transcriber.HospitalZip, ADDR_COUNTRY, transcriber.HospitalAddressPref, "", transcriber.HospitalAddressDet);
            }

            if (!string.IsNullOrEmpty(transcriber.HospitalTel))
            {
                ae.telecom = new TEL[1];
                ae.telecom[0] = createTel("WP", transcriber.HospitalTel);
            }

            // The person is set even when its name array ends up empty.
            ae.assignedPerson = createDataEntererAssignedPerson(transcriber);

            return ae;
        }

        /// <summary>
        /// データ入力者＞会社＞人作成
        /// </summary>
        /// <param name="transcriber"></param>
        /// <returns></returns>
        private POCD_MT000040Person createDataEntererAssignedPerson(Transcriber transcriber)
        {
            // Same three-form name rule as the author and the requesting person. createTranscriber
            // maps the use values ABC, SYL and IDE back to the _E, _P and _S fields.
            POCD_MT000040Person person = new POCD_MT000040Person();

            // 氏名
            List<PN> names = new List<PN>();
            if (!string.IsNullOrEmpty(transcriber.LName_E)
                || !string.IsNullOrEmpty(transcriber.FName_E))
            {
                // ABC 氏名の表記上のコード表現を表す
                names.Add(createName("ABC", transcriber.LName_E, transcriber.FName_E));
            }
            if (!string.IsNullOrEmpty(transcriber.LName_S)
                || !string.IsNullOrEmpty(transcriber.FName_S))
            {
                // IDE 日常業務で用いられる名称
                names.Add(createName("IDE", transcriber.LName_S, transcriber.FName_S));
            }
            if (!string.IsNullOrEmpty(transcriber.LName_P)
                || !string.IsNullOrEmpty(transcriber.FName_P))
            {
                // SYL 公的な書類に記載される名称 例：戸籍名称
                names.Add(createName("SYL", transcriber.LName_P, transcriber.FName_P));
            }

            person.name = names.ToArray();

            return person;
        }

        /// <summary>
        /// 確定者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040LegalAuthenticator createLegalAuthenticator(Report report)
        {
            // The last authenticator in the report becomes the legal authenticator, and
            // createAuthenticators exports all the earlier ones. Example: authenticators A, B, C
            // give authenticator entries A and B and legalAuthenticator C; createAuthenticator
            // then rebuilds A, B, C with No 1, 2, 3. With no authenticators this returns null and
            // no legal authenticator is written.
            Authenticator authenticator = report.Authenticators.LastOrDefault();
            if (authenticator == null)
            {
                return null;
            }
            POCD_MT000040LegalAuthenticator la = new POCD_MT000040LegalAuthenticator();

            // The signing time is AppDate with time of day, set only when AppDate is present.
            // Import does not read this time.
            if (report.AppDate != null)
            {
                la.time = new TS();
                la.time.value = report.AppDate.Value.ToString("yyyyMMddHHmmss");
            }

            // An empty signature code object is always attached, with no code value set.
            la.signatureCode = new CS();

            // Last() returns the same element tested above, and the list is known to be non-empty
            // here.
            la.assignedEntity = createLegalAuthenticatorAssignedEntity(report.Authenticators.Last());

            return la;
        }

        /// <summary>
        /// 確定者＞会社作成
        /// </summary>
        /// <param name="authenticator"></param>
        /// <returns></returns>
        private POCD_MT000040AssignedEntity createLegalAuthenticatorAssignedEntity(Authenticator authenticator)
        {
            // Unlike the author and the transcriber, the id extension here is the authenticator's
            // own ID. createAuthenticator reads it back into Authenticator.ID.
            POCD_MT000040AssignedEntity ae = new POCD_MT000040AssignedEntity();

            // 識別子
            ae.id = new II[1];
            ae.id[0] = new II();
            ae.id[0].root = OID;
            ae.id[0].extension = authenticator.ID;

            ae.assignedPerson = createAssignedPerson(authenticator);

            return ae;
        }

        /// <summary>
        /// 確定者＞会社＞人作成
        /// </summary>
        /// <param name="authenticator"></param>
        /// <returns></returns>
        private POCD_MT000040Person createAssignedPerson(Authenticator authenticator)
        {
            // Shared by legal and ordinary authenticators. It uses the same three-form name rule,
            // and createAuthenticator maps the forms back the same way for both.
            POCD_MT000040Person person = new POCD_MT000040Person();

            // 氏名
            List<PN> names = new List<PN>();
            if (!string.IsNullOrEmpty(authenticator.LName_E)
                || !string.IsNullOrEmpty(authenticator.FName_E))
            {
                // ABC 氏名の表記上のコード表現を表す
                names.Add(createName("ABC", authenticator.LName_E, authenticator.FName_E));
            }
            if (!string.IsNullOrEmpty(authenticator.LName_S)
                || !string.IsNullOrEmpty(authenticator.FName_S))
            {
                // IDE 日常業務で用いられる名称
                names.Add(createName("IDE", authenticator.LName_S, authenticator.FName_S));
            }
            if (!string.IsNullOrEmpty(authenticator.LName_P)
                || !string.IsNullOrEmpty(authenticator.FName_P))
            {
                // SYL 公的な書類に記載される名称 例：戸籍名称
                names.Add(createName("SYL", authenticator.LName_P, authenticator.FName_P));
            }

            person.name = names.ToArray();

            return person;
        }

        /// <summary>
        /// 承認者作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Authenticator[] createAuthenticators(Report report)
        {
            // Exports every authenticator except the last one, which createLegalAuthenticator
            // handles. With zero or one authenticator the result is an empty array.
            List<POCD_MT000040Authenticator> authenticators = new List<POCD_MT000040Authenticator>();

            POCD_MT000040Authenticator authenticator;
            foreach (Authenticator reportAuthenticator in report.Authenticators)
            {
                // Each element is compared with the last one, and the loop stops there; this
                // leaves the final element out. Last() is evaluated again on every pass.
                if (reportAuthenticator == report.Authenticators.Last())
                {
                    break;
                }
                authenticator = new POCD_MT000040Authenticator();
                // Every exported authenticator gets the report's AppDate as its time, not a time
                // of its own.
                if (report.AppDate != null)
                {
                    authenticator.time = new TS();
                    authenticator.time.value = report.AppDate.Value.ToString("yyyyMMddHHmmss");
                }
                // An empty signature code, as for the legal authenticator.
                authenticator.signatureCode = new CS();
                authenticator.assignedEntity = createAuthenticatorAssignedEntity(reportAuthenticator);
                authenticators.Add(authenticator);
            }

            return authenticators.ToArray();
        }

        /// <summary>
        /// 承認者＞会社作成
        /// </summary>
        /// <param name="authenticator"></param>
        /// <returns></returns>
        private POCD_MT000040AssignedEntity createAuthenticatorAssignedEntity(Authenticator authenticator)
        {
            POCD_MT000040AssignedEntity ae = new POCD_MT000040AssignedEntity();

            // 識別子
            ae.id = new II[1];
            ae.id[0] = new II();
            ae.id[0].root = OID;
            ae.id[0].extension = authenticator.ID;

            ae.assignedPerson = createAssignedPerson(authenticator);

            return ae;
        }

        /// <summary>
        /// オーダ作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040InFulfillmentOf[] createInFulfillmentOfs(Report report)
        {
            // One fulfilled order whose id extension is the order number. createOrder reads this
            // id into OrderNumber and then overwrites it from item 0101 when that item has text;
            // on export both carry the same value.
            POCD_MT000040InFulfillmentOf[] inFulfillmentOfs = new POCD_MT000040InFulfillmentOf[1];

            inFulfillmentOfs[0] = new POCD_MT000040InFulfillmentOf();
            inFulfillmentOfs[0].typeCode = ActRelationshipFulfills.FLFS;
            inFulfillmentOfs[0].typeCodeSpecified = true;

            inFulfillmentOfs[0].order = new POCD_MT000040Order();
            // moodCode is cleared after construction and classCode is set to ACT; neither is read
            // on import.
            inFulfillmentOfs[0].order.moodCode = null;
            inFulfillmentOfs[0].order.classCode = "ACT";

            inFulfillmentOfs[0].order.id = new II[1];
            inFulfillmentOfs[0].order.id[0] = new II();
            inFulfillmentOfs[0].order.id[0].root = OID;
            inFulfillmentOfs[0].order.id[0].extension = report.ExamResult.Order.OrderNumber;

            return inFulfillmentOfs;
        }

        /// <summary>
        /// メイン作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Component2 createComponent2(Report report)
        {
            // Wraps the structured body. typeCode and contextConductionInd are marked specified so
            // the serializer writes them.
            POCD_MT000040Component2 component2 = new POCD_MT000040Component2();

            component2.typeCode = ActRelationshipHasComponent.COMP;
            component2.typeCodeSpecified = true;
            component2.contextConductionInd = true;
            component2.contextConductionIndSpecified = true;
            // Item is typed loosely in the schema class. getTargetComponent and
            // getTargetComponents cast it back to POCD_MT000040StructuredBody, so the import side
            // expects only this body kind.
            component2.Item = createStructuredBody(report);

            return component2;
        }

        /// <summary>
        /// ボディ作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040StructuredBody createStructuredBody(Report report)
        {
            // Adds the sections in the constant order 0100, 0200, 0300, 0400, 0500, 0600, 5000,
            // 9000, and skips any builder that returns null; of these builders only
            // createSection5000 can return null. The order matters on import: getTargetComponent
            // returns the first match in this order, and getTargetComponents returns matches in
            // it.
            POCD_MT000040StructuredBody sbody = new POCD_MT000040StructuredBody();

            // Section0100
            List<POCD_MT000040Component3> components3 = new List<POCD_MT000040Component3>();
            POCD_MT000040Section sec = null;
            sec = createSection0100(report);
            if (sec != null)
            {
                // Each section gets a fresh Component3 from createComponent3, whose COMP type code
                // is what lets the import lookups see the section.
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section0200
            sec = createSection0200(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section0300
            sec = createSection0300(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section0400
            sec = createSection0400(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section0500
            sec = createSection0500(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section0600
            sec = createSection0600(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section5000
            sec = createSection5000(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }
            // Section9000
            sec = createSection9000(report);
            if (sec != null)
            {
                POCD_MT000040Component3 component3 = createComponent3();
                component3.section = sec;
                components3.Add(component3);
            }

            // The body always has at least seven sections, eight when there are appendixes.
            sbody.component = components3.ToArray();

            return sbody;
        }

        /// <summary>
        /// 6.01_コンポーネント３作成
        /// </summary>
        /// <returns></returns>
        private POCD_MT000040Component3 createComponent3()
        {
            // Shared wrapper for body sections. getTargetComponent and getTargetComponents search
            // only Component3 entries whose typeCode is COMP, so changing this value would hide
            // every item from import.
            POCD_MT000040Component3 component3 = new POCD_MT000040Component3();

            component3.typeCode = ActRelationshipHasComponent.COMP;
            component3.typeCodeSpecified = true;
            component3.contextConductionInd = true;
            component3.contextConductionIndSpecified = true;

            return component3;
        }

        /// <summary>
        /// セクション０１００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0100(Report report)
        {
            // Request section. Its items are built by createItemComponent5: optional items with
            // empty text are dropped, and required ones are always written. Dates use
            // yyyyMMddHHmmss to match the exact parses in createOrder and createExamResult.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            // Section codes share the code system of the item codes. On import only item codes
            // matter, because the lookups compare section.code.code of the Component5 items inside
            // each section, not of the sections themselves.
            section.code.code = "0100";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            // Section titles are written for readers of the document; no import method reads a
            // section title at this level.
            section.title.Text = new string[] { "検査依頼" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0101 オーダID 必須
            addComponent(components5, createItemComponent5("0101", "オーダID", report.ExamResult.Order.OrderNumber, true));
            //0102 目的 必須
            addComponent(components5, createItemComponent5("0102", report.ExamResult.Order.PurposeTitle, report.ExamResult.Order.Purpose, true));
            //0103 検査 必須
            addComponent(components5, createItemComponent5("0103", report.ExamResult.Order.ExamTitle, report.ExamResult.Order.Examination, true));
            //0104 臨床病名
            addComponent(components5, createItemComponent5("0104", "臨床病名", report.ExamResult.Order.InferenceDisease, false));
            //0105 依頼コメント
            addComponent(components5, createItemComponent5("0105", "依頼コメント", report.ExamResult.Order.RequestComment, false));
            //0106 検査条件
            addComponent(components5, createItemComponent5("0106", "検査条件", report.ExamResult.Order.ExamCondition, false));
            //0107 依頼日時 必須
            if (report.ExamResult.Order.RequestIssueDateTime != null)
            {
                // The text here is a full timestamp, so the required flag makes no difference. The
                // else branch writes the required empty placeholder, so 0107 is always present.
                addComponent(components5, createItemComponent5("0107", "依頼日時", ((DateTime)report.ExamResult.Order.RequestIssueDateTime).ToString("yyyyMMddHHmmss"), false));
            }
            else
            {
                // With no request date, the required item is still written with empty text. The
                // importer only parses it when the text is non-empty.
                addComponent(components5, createItemComponent5("0107", "依頼日時", "", true));
            }
            //0108 依頼科コード
            addComponent(components5, createItemComponent5("0108", "依頼科コード", report.ExamResult.Order.RequestDivID, false));
            //0109 依頼科名称
            addComponent(components5, createItemComponent5("0109", "依頼科名", report.ExamResult.Order.RequestDivision, false));
            //0110 紹介病院
            addComponent(components5, createItemComponent5("0110", "紹介病院", report.ExamResult.Order.RequestHospital, false));
            //0111 検査予定日時
            if (report.ExamResult.Order.ScheduledDateTime != null)
            {
                // 0111 is written only with a value. createOrder parses any 0111 it finds with
                // ParseExact and no emptiness test, so this item must never be written with empty
                // text.
                addComponent(components5, createItemComponent5("0111", "検査予定日時", ((DateTime)report.ExamResult.Order.ScheduledDateTime).ToString("yyyyMMddHHmmss"), false));
            }
            //0112 検査室コード
            addComponent(components5, createItemComponent5("0112", "検査室コード", report.ExamResult.ExamRoomID, false));
            //0113 検査室名
            addComponent(components5, createItemComponent5("0113", "検査室名", report.ExamResult.ExamRoomName, false));
            //0114 受付番号
            addComponent(components5, createItemComponent5("0114", "受付番号", report.ExamResult.ReceiptNumber, false));
            //0115 受付日時
            if (report.ExamResult.ReceiptDateTime != null)
            {
                // Same rule as 0111: createExamResult parses 0115 without an emptiness test, so
                // the item appears only with a real timestamp.
                addComponent(components5, createItemComponent5("0115", "受付日時", ((DateTime)report.ExamResult.ReceiptDateTime).ToString("yyyyMMddHHmmss"), false));
            }
            //0116 依頼優先度 必須
            addComponent(components5, createItemComponent5("0116", "オーダ優先度", report.ExamResult.Order.Priority, true));
            //0117 検査開始日時
            if (report.ExamResult.ExamStartDateTime != null)
            {
                // Added with components5.Add instead of addComponent. createItemComponent5 cannot
                // return null here because the text is a non-empty timestamp. createExamResult
                // parses 0117 without an emptiness test.
                components5.Add(createItemComponent5("0117", "検査開始日時", ((DateTime)report.ExamResult.ExamStartDateTime).ToString("yyyyMMddHHmmss"), false));
            }
            //0118 検査終了日時 必須
            if (report.ExamResult.ExamedDateTime != null)
            {
                // 0118 is either a timestamp or a required empty placeholder, so the item always
                // exists. createExamResult skips the parse for the empty text.
                addComponent(components5, createItemComponent5("0118", "検査終了日時", ((DateTime)report.ExamResult.ExamedDateTime).ToString("yyyyMMddHHmmss"), false));
            }
            else
            {
                addComponent(components5, createItemComponent5("0118", "検査終了日時", "", true));
            }

            //0119 検査実施コメント(必須)
            addComponent(components5, createItemComponent5("0119", "検査実施コメント", report.ExamResult.CommentOnExam, true));
            // 0119 is written even when the comment is empty, because it is required.
            section.component = components5.ToArray();

            return section;
        }

        /// <summary>
        /// セクション０２００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0200(Report report)
        {
            // Exam-detail section. Besides single items, it writes repeated items: one 0205 and
            // 0206 pair per procedure, four items 0207 to 0210 per locus, one 0212 per chemical
            // and one 0213 per equipment. Import rebuilds the child lists from these repetitions
            // in document order.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "0200";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "検査詳細" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0201 検査項目コード
            addComponent(components5, createItemComponent5("0201", "検査項目コード", report.ExamResult.ExamItemCode, false));
            //0202 検査項目名称
            addComponent(components5, createItemComponent5("0202", "検査項目名称", report.ExamResult.ExamItemName, false));
            //0203 検査種別コード
            addComponent(components5, createItemComponent5("0203", "検査種別コード", report.ExamResult.Order.ExamKindID, false));
            //0204 検査種別  (必須項目)
            addComponent(components5, createItemComponent5("0204", "検査種別", report.ExamResult.Order.ExamKind, true));
            //0205 手技（大分類） (必須項目)
            if (report.ExamResult.Procedures.Count() > 0)
            {
                // Each procedure writes its 0205 with a 0206 right after it. With no procedures, a
                // single empty 0205 is written instead, and createProcedures turns that into one
                // Procedure.
                foreach (var procedure in report.ExamResult.Procedures)
                {
                    // Only the name is written. On import a value containing "^" is split into
                    // code and name, and one without "^" is taken whole as the name. 0206 is
                    // written even when empty, so the importer pairs it with its own 0205.
                    addComponent(components5, createItemComponent5("0205", "手技（大分類）", procedure.ProcedureName, true));
                    //0206 手技（小分類）
                    addComponent(components5, createItemComponent5("0206", "手技（小分類）", procedure.DetailProcedureName ?? "", true));
                }
            }
            else
                addComponent(components5, createItemComponent5("0205", "手技（大分類）", "", true));

            // Each locus writes 0207 to 0210, the optional ones with empty text when they have no
            // value, because createLocus aligns the four lists by index.
            if (report.ExamResult.Loci.Count() > 0)
            {
                // With no loci, one required empty 0207 is written instead, and createLocus turns
                // it into a single Locus because it counts items, not texts.
                foreach (var locus in report.ExamResult.Loci)
                {
                    //0207 検査部位 (必須項目)
                    addComponent(components5, createItemComponent5("0207", "検査部位", locus.LocusName, true));
                    //0208 検査詳細部位
                    addComponent(components5, createItemComponent5("0208", "検査詳細部位", locus.DetailLocus, true));
                    //0209 検査方向
                    addComponent(components5, createItemComponent5("0209", "検査方向", locus.ExamDirection, true));
                    //0210 体位
                    addComponent(components5, createItemComponent5("0210", "体位", locus.Artitude, true));
                }
            }
            else
                addComponent(components5, createItemComponent5("0207", "検査部位", "", true));

            //0211 検査機器名称
            addComponent(components5, createItemComponent5("0211", "検査機器名称", report.ExamResult.DeviceName, false));
            //0212 使用薬剤
            foreach (var chemical in report.ExamResult.Chemicals)
            {
                // Each chemical is one item of four caret-separated parts plus a trailing caret,
                // and null parts format as empty. Example: code C1, name N, volume 10 and unit ml
                // give 'C1^N^10^ml^'. createChemicals splits this into five strings and reads the
                // first four.
                addComponent(components5, createItemComponent5("0212", "使用薬剤", string.Format("{0}^{1}^{2}^{3}^", chemical.ChemicalCode, chemical.ChemicalName, chemical.Volume, chemical.Unit), false));
            }

            // Equipment items use the same four-part caret layout as chemicals, and
            // createEquipments reads them back the same way.
            foreach (var equipment in report.ExamResult.Equipments)
            {
                //0213 使用機材
                addComponent(components5, createItemComponent5("0213", "使用機材", string.Format("{0}^{1}^{2}^{3}^", equipment.EquipmentCode, equipment.EquipmentName, equipment.Volume, equipment.Unit), false));
            }
            //0214 造影区分 （必須項目）
            addComponent(components5, createItemComponent5("0214", "造影区分", report.ExamResult.ContrastBolusFlag, true));
            //0215 造影剤
            addComponent(components5, createItemComponent5("0215", "造影剤", "", true));
            //0216 検査ID・検査番号
            addComponent(components5, createItemComponent5("0216", "検査ID・検査番号", report.ExamResult.RIS_ID, false));
            //0217 検査指示内容
            addComponent(components5, createItemComponent5("0217", "検査指示内容", report.ExamResult.Indication, false));

            // 0214 and 0215 are required. 0215 is always written with empty text, and no import
            // method here reads it.
            section.component = components5.ToArray();

            return section;
        }

        /// <summary>
        /// セクション０３００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0300(Report report)
        {
            // Report-content section. 0303 and 0304 take their titles from report fields, so
            // createReport reads both the title and the text of those two items. The other items
            // have constant titles, and only their text is read back.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "0300";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "レポート内容" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0301 所見 (必須)
            addComponent(components5, createItemComponent5("0301", "所見", report.Findings, true));
            //0302 診断 (必須)
            addComponent(components5, createItemComponent5("0302", "診断", report.Diagnosis, true));
            //0303 レポートコメントタイトル・レポートコメント
            addComponent(components5, createItemComponent5("0303", report.ReportCommentTitle, report.ReportComment, true));
            //0304 サマリータイトル・サマリー
            addComponent(components5, createItemComponent5("0304", report.ReportSummaryTitle, report.ReportSummary, true));
            //0305 版番号
            addComponent(components5, createItemComponent5("0305", "版番号", report.Revision.ToString(), true));

            // One 0306 per author holding the author's own ID, in report order. createAuthor reads
            // only the first 0306 it finds.
            foreach (var author in report.Authors)
            {
                //0306 作成者ID
                addComponent(components5, createItemComponent5("0306", "作成者ID", author.ID, false));
            }
            //0307 報告書タイトル
            addComponent(components5, createItemComponent5("0307", "報告書タイトル", report.ReportTitle, false));
            //0308 所見ラベル
            if (!string.IsNullOrEmpty(report.FindingsTitle))
            {
                // The findings and diagnosis labels are written only when set, so an absent label
                // imports as unset rather than as an empty string.
                addComponent(components5, createItemComponent5("0308", "所見部項目名", report.FindingsTitle, false));
            }
            //0309 診断ラベル
            if (!string.IsNullOrEmpty(report.DiagnosisTitle))
            {
                addComponent(components5, createItemComponent5("0309", "診断部項目名", report.DiagnosisTitle, false));
            }

            section.component = components5.ToArray();

            return section;
        }
        /// <summary>
        /// セクション０４００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0400(Report report)
        {
            // DICOM section. AccessionNumber and Study Instance UID are required. 0404 repeats
            // ExamKind, the same value as 0204, and import takes ExamKind from 0204 only.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "0400";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "DICOM情報" };

            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0401 AccessionNumber
            addComponent(components5, createItemComponent5("0401", "AccessionNumber", report.ExamResult.AccessionNumber, true));
            //0402 Study Instance UID
            addComponent(components5, createItemComponent5("0402", "Study Instance UID", report.ExamResult.StudyInstanceUID, true));
            //0403 AETitle
            addComponent(components5, createItemComponent5("0403", "AETitle", report.ExamResult.AETitle, false));
            //0404 Modality
            addComponent(components5, createItemComponent5("0404", "Modality", report.ExamResult.Order.ExamKind, false));
            //0405 Body Part
            addComponent(components5, createItemComponent5("0405", "Body Part of Examined", report.ExamResult.BodyPartOfExamined, false));
            // createExamResult reads 0401, 0402, 0403 and 0405 back; 0404 is not read.
            section.component = components5.ToArray();

            return section;
        }
        /// <summary>
        /// セクション０５００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0500(Report report)
        {
            // Staff section. The technologist, enforcing-doctor and enforcing-nurse lists are each
            // flattened into one comma-joined ID item and one comma-joined name item in list
            // order, so the i-th ID and the i-th name belong to the same person. Import does not
            // split them: each pair becomes one child object holding the joined strings.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "0500";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "医療関係者" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0501 主治医ID
            addComponent(components5, createItemComponent5("0501", "主治医ID", report.ExamResult.Order.ResponsibleDoctorID, false));
            //0502 主治医名　必須
            addComponent(components5, createItemComponent5("0502", "主治医名", report.ExamResult.Order.ResponsibleDoctor, true));
            //0503 依頼医ID
            addComponent(components5, createItemComponent5("0503", "依頼医ID", report.ExamResult.Order.RequestPersonID, false));
            //0504 依頼医名　必須
            addComponent(components5, createItemComponent5("0504", "依頼医名", createRequestPersonText(report), true));
            //0505 検査実施技師ID
            addComponent(components5, createItemComponent5("0505", "検査実施技師ID", createTechnologistIDText(report), false));
            //0506 検査実施技師名　必須
            addComponent(components5, createItemComponent5("0506", "検査実施技師名", createTechnologistText(report), true));
            //0507 検査実施医師ID
            addComponent(components5, createItemComponent5("0507", "検査実施医師ID", createEnforceDoctorIDText(report), false));
            //0508 検査実施医師名
            addComponent(components5, createItemComponent5("0508", "検査実施医師名", createEnforceDoctorText(report), false));
            //0509 検査実施看護師ID
            addComponent(components5, createItemComponent5("0509", "検査実施看護師ID", createEnforceNurseIDText(report), false));
            //0510 検査実施看護師名
            addComponent(components5, createItemComponent5("0510", "検査実施看護師名", createEnforceNurseText(report), false));
            //0511 検査指示医師ID
            addComponent(components5, createItemComponent5("0511", "検査指示医師ID", report.ExamResult.IndicateDoctorID, false));
            //0512 検査指示医師名
            addComponent(components5, createItemComponent5("0512", "検査指示医師名", report.ExamResult.IndicateDoctor, false));

            // 0590 is written only when there is at least one technologist. Its text is '0506,'
            // followed by the comma-joined hospitals. Example: hospitals H1 and H2 give
            // '0506,H1,H2'; createTechnologist finds the item by its 0506 prefix, drops the first
            // five characters and stores 'H1,H2' as one Hospital.
            if (report.ExamResult.Technologists.Count > 0)
            {
                StringBuilder hospitalSb = new StringBuilder();
                // cnt only records whether a separator is needed, so n hospitals give n-1 commas.
                Int32 cnt = 0;
                foreach (Technologist item in report.ExamResult.Technologists)
                {
                    if (cnt > 0)
                    {
                        hospitalSb.Append(",");
                    }
                    hospitalSb.Append(item.Hospital);
                    ++cnt;
                }

                //0590 （技師部署）
                addComponent(components5, createItemComponent5("0590", "医療関係者所属", "0506," + hospitalSb.ToString(), true));
            }

            // On import, items 0501 to 0504 go to Order, 0505 to 0510 to the three staff objects,
            // and 0511 and 0512 to ExamResult.
            section.component = components5.ToArray();

            return section;
        }

        /// <summary>
        /// 依頼医姓名文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createRequestPersonText(Report report)
        {
            // Joins the requesting person's family and given names without a separator, once for
            // the IDE form and once for the SYL form. String concatenation turns null parts into
            // nothing, so two null parts give an empty string.
            Order order = report.ExamResult.Order;

            string nameS = order.RequestPersonLName_S + order.RequestPersonFName_S;
            string nameP = order.RequestPersonLName_P + order.RequestPersonFName_P;

            // Example: IDE parts Ls and Fs and SYL parts Lp and Fp give 'LsFs=LpFp'. createOrder
            // reads 0504 only when no IDE family name came from the recipient person, and then
            // stores the text before the first comma, here the whole string, in
            // RequestPersonLName_S.
            return createPersonText(nameS, nameP);
        }

        /// <summary>
        /// 検査実施技師ID文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createTechnologistIDText(Report report)
        {
            // Joins technologist IDs with commas in list order. Example: IDs t1 and t2 give
            // 't1,t2'. An empty list gives an empty string, which drops the optional item 0505.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;

            foreach (var item in report.ExamResult.Technologists)
            {
                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(item.ID);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 検査実施技師姓名文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createTechnologistText(Report report)
        {
            // Builds one display name per technologist through createPersonText, so each entry is
            // 'IDE=SYL', the IDE form alone, the SYL form alone or empty. The entries are joined
            // with commas in the same order as createTechnologistIDText, and an empty entry still
            // keeps its slot. With no technologists the required 0506 is written with empty text.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;
            string nameS;
            string nameP;
            string person;

            foreach (var item in report.ExamResult.Technologists)
            {
                nameS = item.LName_S + item.FName_S;
                nameP = item.LName_P + item.FName_P;
                person = createPersonText(nameS, nameP);

                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(person);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 検査実施医師ID文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createEnforceDoctorIDText(Report report)
        {
            // Comma-joined enforcing-doctor IDs in list order, matching the name order of
            // createEnforceDoctorText.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;

            foreach (var item in report.ExamResult.EnforceDoctors)
            {
                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(item.EnforceDoctorID);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 検査実施医師姓名文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createEnforceDoctorText(Report report)
        {
            // Family and given names are joined without a separator and without createPersonText,
            // so each doctor has a single name form. createEnforceDoctor later stores the whole
            // joined text in EnforceDoctorLName.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;
            string name;

            foreach (var item in report.ExamResult.EnforceDoctors)
            {
                name = item.EnforceDoctorLName + item.EnforceDoctorFName;

                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(name);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 検査実施看護師ID文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createEnforceNurseIDText(Report report)
        {
            // Nurse IDs in the same comma-joined layout as the doctor IDs.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;

            foreach (var item in report.ExamResult.EnforceNurses)
            {
                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(item.EnforceNurseID);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 検査実施看護師姓名文字列作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private string createEnforceNurseText(Report report)
        {
            // Nurse names in the same layout as the doctor names. createEnforceNurse stores the
            // whole text in EnforceNurseLName.
            StringBuilder sb = new StringBuilder();
            Int32 cnt = 0;
            string name;

            foreach (var item in report.ExamResult.EnforceNurses)
            {
                name = item.EnforceNurseLName + item.EnforceNurseFName;

                if (cnt > 0)
                {
                    sb.Append(",");
                }
                sb.Append(name);
                cnt++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 人物の姓名文字列作成
        /// </summary>
        /// <param name="nameS"></param>
        /// <param name="nameP"></param>
        /// <returns></returns>
        private static string createPersonText(string nameS, string nameP)
        {
            // Combines the IDE and SYL forms of one name. Both set gives 'S=P', only one set gives
            // that one alone, and neither gives an empty string. Example: nameS 'LsFs' with an
            // empty nameP gives 'LsFs'.
            string person = "";
            if (!string.IsNullOrEmpty(nameS)
                && !string.IsNullOrEmpty(nameP))
            {
                person = nameS + "=" + nameP;
            }
            else if (!string.IsNullOrEmpty(nameS))
            {
                person = nameS;
            }
            else if (!string.IsNullOrEmpty(nameP))
            {
                person = nameP;
            }
            return person;
        }

        /// <summary>
        /// セクション０６００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection0600(Report report)
        {
            // Patient-supplement section. On import, items 0601 to 0604 and 0606 to 0612 go back
            // to ExamResult, and 0605, 0613 and 0615 go back to Patient. 0614 holds the
            // HospitalCode member and is not read back.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "0600";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "患者補足情報" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //0601 入院
            addComponent(components5, createItemComponent5("0601", "入院／外来", report.ExamResult.InOut, true));
            //0602 病棟コード
            addComponent(components5, createItemComponent5("0602", "病棟コード", report.ExamResult.WardID, false));
            //0603 病棟名
            addComponent(components5, createItemComponent5("0603", "病棟名", report.ExamResult.WardName, true));
            //0604 検査時年齢
            addComponent(components5, createItemComponent5("0604", "検査時年齢", report.ExamResult.PatientAge, true));
            //0605 血液型
            addComponent(components5, createItemComponent5("0605", "血液型", report.ExamResult.Order.Patient.BloodType, false));
            //0606 検査時身長
            addComponent(components5, createItemComponent5("0606", "検査時身長", report.ExamResult.PatientHeight, true));
            //0607 検査時体重
            addComponent(components5, createItemComponent5("0607", "検査時体重", report.ExamResult.PatientWeight, true));
            //0608 検査時障害情報
            addComponent(components5, createItemComponent5("0608", "検査時障害情報", report.ExamResult.Handicap, false));
            //0609 検査時感染予防情報
            addComponent(components5, createItemComponent5("0609", "検査時感染情報", report.ExamResult.Influence, false));
            //0610 検査時禁忌情報
            addComponent(components5, createItemComponent5("0610", "検査時禁忌情報", report.ExamResult.Allergy, false));
            //0611 妊娠情報
            addComponent(components5, createItemComponent5("0611", "検査時妊娠情報", report.ExamResult.Pregnancy, false));
            //0612 検査時移動情報
            addComponent(components5, createItemComponent5("0612", "検査時移動情報", report.ExamResult.Mobility, false));
            //0613 患者コメント
            addComponent(components5, createItemComponent5("0613", "患者コメント", report.ExamResult.Order.Patient.Comments, true));
            //0614 患者所属組織ID
            addComponent(components5, createItemComponent5("0614", "患者所属組織ID", HospitalCode, false));
            //0615 病歴
            addComponent(components5, createItemComponent5("0615", "病歴", report.ExamResult.Order.Patient.DiseaseHistory, false));

            // 0601, 0603, 0604, 0606, 0607 and 0613 are required and always present. Age, height
            // and weight are text on both sides, so no unit or number format is applied to them.
            section.component = components5.ToArray();

            return section;
        }

        /// <summary>
        /// セクション５０００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection5000(Report report)
        {
            // Without appendixes this returns null, and createStructuredBody leaves the section
            // out.
            if (report.ReportAppendixes.Count() == 0) return null;

            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "5000";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "画像情報" };

            List<POCD_MT000040Entry> entries = new List<POCD_MT000040Entry>();
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            // count numbers the appendixes from 1 and feeds both the media ID and the item code.
            Int32 count = 0;
            foreach (var item in report.ReportAppendixes)
            {
                // コンポーネント５作成
                POCD_MT000040Entry entry = new POCD_MT000040Entry();
                // Each appendix becomes one entry with an observation-media child and, when it has
                // file info, one item in the section's components.
                entry.typeCode = x_ActRelationshipEntry.COMP;
                entry.contextConductionIndSpecified = true;

                // 画像データ作成
                POCD_MT000040ObservationMedia media = new POCD_MT000040ObservationMedia();
                // The pre-increment makes the first media ID 'IMAGE1'.
                media.ID = "IMAGE" + (++count);
                media.classCode = "OBS";
                media.moodCode = "EVN";

                // 値作成
                media.value = new ED();
                // Every appendix is declared as JPEG and referenced only by file name; no image
                // bytes are embedded. On import, createReportAppendix ignores these entries and
                // finds the files in a folder by name pattern.
                media.value.mediaType = "image/jpeg";
                media.value.reference = new TEL();
                media.value.reference.value = item.FileName;
                entry.Item = media;
                entries.Add(entry);

                // Codes start at 5001 for the first appendix, and the count < 1000 guard keeps
                // them at 5999 or below. Appendix 1000 and later get a media entry but no info
                // item. Example: the third appendix gets code 5003 and a title containing 3.
                if (count < 1000)
                {
                    // Optional, so an empty FileInfo writes no item. createReportAppendix looks up
                    // 5001 + n, where n is the file's position among the kept files in the sorted
                    // folder listing, so file order must match export order.
                    addComponent(components5, createItemComponent5((5000 + count).ToString(), "添付画像" + count + "の付属情報", item.FileInfo, false));
                }
            }
            // The section holds two lists: entries for the images and components for their info
            // items.
            section.entry = entries.ToArray();
            section.component = components5.ToArray();

            return section;
        }
        /// <summary>
        /// セクション９０００作成
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private POCD_MT000040Section createSection9000(Report report)
        {
            // Other-information section: constant items 9001 to 9006, followed by up to twelve
            // private title and text items from the patient, order, exam result and report.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = "9000";
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { "その他情報" };

            // コンポーネント５作成
            List<POCD_MT000040Component5> components5 = new List<POCD_MT000040Component5>();
            //9001 読影依頼情報
            addComponent(components5, createItemComponent5("9001", "読影依頼情報", report.ExamResult.Order.NeedReportFlag, false));
            //9002 緊急読影情報
            addComponent(components5, createItemComponent5("9002", "緊急読影情報", report.ExamResult.Order.EmergencyFlag, false));
            //9003 報告書フォーマット情報
            addComponent(components5, createItemComponent5("9003", "報告書フォーマット情報", report.PrintFormName, false));
            //9004 所見入力 共有メモ情報
            addComponent(components5, createItemComponent5("9004", "共有メモ情報", report.CommonMemo, false));
            //9005 所見ステータス
            addComponent(components5, createItemComponent5("9005", "所見ステータス", report.ReportStatus, true));
            //9006 管理加算対象
            addComponent(components5, createItemComponent5("9006", "管理加算対象", report.AdditionFlag, false));

            // Private items are numbered from 9090 upward. createPrivateComponent5 advances the
            // counter only when it writes an item, so the codes stay consecutive. Example: if only
            // patient pair 1, order pair 3 and report pair 2 are set, they get 9090, 9091 and
            // 9092; all twelve set give 9090 to 9101. None of the import methods here look up
            // these codes.
            int cnt = 9090;

            // 患者のプライベート情報
            Patient pat = report.ExamResult.Order.Patient;
            // The patient pairs come first, then the order, exam result and report pairs. The call
            // order decides which code each written pair receives.
            addComponent(components5, createPrivateComponent5(ref cnt, pat.PrivateTitle1, pat.PrivateText1));
            addComponent(components5, createPrivateComponent5(ref cnt, pat.PrivateTitle2, pat.PrivateText2));
            addComponent(components5, createPrivateComponent5(ref cnt, pat.PrivateTitle3, pat.PrivateText3));

            // オーダのプライベート情報
            Order ord = report.ExamResult.Order;
            addComponent(components5, createPrivateComponent5(ref cnt, ord.PrivateTitle1, ord.PrivateText1));
            addComponent(components5, createPrivateComponent5(ref cnt, ord.PrivateTitle2, ord.PrivateText2));
            addComponent(components5, createPrivateComponent5(ref cnt, ord.PrivateTitle3, ord.PrivateText3));

            // 検査のプライベート情報
            ExamResult er = report.ExamResult;
            addComponent(components5, createPrivateComponent5(ref cnt, er.PrivateTitle1, er.PrivateText1));
            addComponent(components5, createPrivateComponent5(ref cnt, er.PrivateTitle2, er.PrivateText2));
            addComponent(components5, createPrivateComponent5(ref cnt, er.PrivateTitle3, er.PrivateText3));

            // 所見のプライベート情報
            addComponent(components5, createPrivateComponent5(ref cnt, report.PrivateTitle1, report.PrivateText1));
            addComponent(components5, createPrivateComponent5(ref cnt, report.PrivateTitle2, report.PrivateText2));
            addComponent(components5, createPrivateComponent5(ref cnt, report.PrivateTitle3, report.PrivateText3));

            section.component = components5.ToArray();

            return section;
        }

        /// <summary>
        /// プライベートコンポーネント作成
        /// </summary>
        /// <param name="code"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private POCD_MT000040Component5 createPrivateComponent5(ref int code, string title, string text)
        {
            // Writes an item only when both title and text are non-empty, and then increments the
            // caller's counter through ref. Otherwise it returns null, which addComponent
            // discards, and leaves the counter unchanged.
            POCD_MT000040Component5 component5 = null;
            if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(text))
            {
                component5 = createItemComponent5(code.ToString(), title, text, false);
                code += 1;
            }
            return component5;
        }

        #region コンポーネント作成

        /// <summary>
        /// レポートテキストコンポーネント作成
        /// </summary>
        /// <param name="code"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <param name="requiredTag"></param>
        /// <returns></returns>
        private POCD_MT000040Component5 createItemComponent5(String code, String title, String text, bool requiredTag = false)
        {
            // Optional items with null or empty text return null, so addComponent drops them.
            // Required items are always built and carry the text as given, so their presence in
            // the document does not depend on the value.
            if (!requiredTag && string.IsNullOrEmpty(text))
            {
                return null;
            }

            POCD_MT000040Component5 component5 = createComponent5();

            component5.section = createItemSection(code, title, text);

            return component5;
        }

        /// <summary>
        /// コンポーネント５作成
        /// </summary>
        /// <returns></returns>
        private POCD_MT000040Component5 createComponent5()
        {
            // Component5 wrapper for one item. typeCode and contextConductionInd are marked
            // specified so they are serialized. The import lookups look only at section.code.code
            // inside these wrappers.
            POCD_MT000040Component5 component5 = new POCD_MT000040Component5();

            component5.typeCode = ActRelationshipHasComponent.COMP;
            component5.typeCodeSpecified = true;
            component5.contextConductionInd = true;
            component5.contextConductionIndSpecified = true;

            return component5;
        }

        /// <summary>
        /// 汎用セクション作成
        /// </summary>
        /// <param name="code"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private POCD_MT000040Section createItemSection(String code, String title, String text)
        {
            // Each item is a nested section with its own templateId, code, title and narrative
            // text. Import finds it by code.code, reads text.Text[0] as the value and, for a few
            // codes, title.Text[0]. The text array always holds exactly one string.
            POCD_MT000040Section section = new POCD_MT000040Section();

            section.templateId = new II[1];
            section.templateId[0] = new II();
            section.templateId[0].root = "1.2.392.200036.8160.1000.1.1";
            section.code = new CE();
            section.code.code = code;
            section.code.codeSystem = "1.2.392.200036.8160.1000.1001";
            section.title = new ST();
            section.title.Text = new string[] { title };

            section.text = new StrucDocText();
            section.text.Text = new string[] { text };
            // mediaType is cleared after construction, so the narrative block carries no media
            // type value.
            section.text.mediaType = null;

            return section;
        }

        #endregion

        /// <summary>
        /// コンポーネントリストに追加
        /// </summary>
        /// <param name="components"></param>
        /// <param name="component"></param>
        private void addComponent(List<POCD_MT000040Component5> components, POCD_MT000040Component5 component)
        {
            // Discards the null results of builders that skipped an empty optional item.
            if (component != null)
            {
                components.Add(component);
            }
        }
        /// <summary>
        /// 姓名データ生成
        /// </summary>
        /// <param name="use"></param>
        /// <param name="family"></param>
        /// <param name="given"></param>
        /// <returns></returns>
        private PN createName(string use, string family, string given)
        {
            // Builds one PN with a single use value, placing the family part before the given
            // part, each only when non-empty; with both empty, Items is an empty array. Import
            // picks the field group from use[0] and the field from the part type, not from
            // position.
            PN pn = new PN();

            pn.use = new String[] { use };

            List<ENXP> list = new List<ENXP>();
            if (!string.IsNullOrEmpty(family))
            {
                enfamily f = new enfamily();
                f.Text = new String[] { family };
                list.Add(f);
            }
            if (!string.IsNullOrEmpty(given))
            {
                engiven g = new engiven();
                g.Text = new String[] { given };
                list.Add(g);
            }
            pn.Items = list.ToArray();

            return pn;
        }

        /// <summary>
        /// 住所データ生成
        /// </summary>
        /// <param name="use"></param>
        /// <param name="postal"></param>
        /// <param name="country"></param>
        /// <param name="state"></param>
        /// <param name="city"></param>
        /// <param name="streetAddressLine"></param>
        /// <returns></returns>
        private AD createAddr(string use, string postal, string country, string state, string city, string streetAddressLine)
        {
            // Parts are added in the order postal code, country, state, city, street line, each
            // only when non-empty; use is set only when non-empty. Import loops over Items and
            // picks postal code, state and street line by type, so part order does not matter
            // there.
            AD ad = new AD();
            if (!string.IsNullOrEmpty(use))
            {
                ad.use = new String[] { use };
            }

            List<ADXP> list = new List<ADXP>();
            if (!string.IsNullOrEmpty(postal))
            { // 郵便番号
                adxppostalCode adxp = new adxppostalCode();
                adxp.Text = new String[] { postal };
                list.Add(adxp);
            }
            if (!string.IsNullOrEmpty(country))
            { // 国
                adxpcountry adxp = new adxpcountry();
                adxp.Text = new String[] { country };
                list.Add(adxp);
            }
            if (!string.IsNullOrEmpty(state))
            { // 県
                adxpstate adxp = new adxpstate();
                adxp.Text = new String[] { state };
                list.Add(adxp);
            }
            if (!string.IsNullOrEmpty(city))
            { // 市区
                adxpcity adxp = new adxpcity();
                adxp.Text = new String[] { city };
                list.Add(adxp);
            }
            if (!string.IsNullOrEmpty(streetAddressLine))
            { // 番地等
                adxpstreetAddressLine adxp = new adxpstreetAddressLine();
                adxp.Text = new String[] { streetAddressLine };
                list.Add(adxp);
            }

            ad.Items = list.ToArray();

            return ad;
        }

        /// <summary>
        /// 電話番号データ生成
        /// </summary>
        /// <param name="use"></param>
        /// <param name="telNumber"></param>
        /// <returns></returns>
        private TEL createTel(string use, string telNumber)
        {
            // Returns null for a null or empty number; every caller here checks for non-empty
            // first. The value is 'tel:' plus the digits of the input, with every non-digit
            // removed by the regex. Example: '+81-1-234' becomes 'tel:811234'.
            TEL tel = null;
            if (!string.IsNullOrEmpty(telNumber))
            {
                tel = new TEL();
                tel.value = "tel:" + Regex.Replace(telNumber, "[^0-9]", string.Empty);
                tel.use = new String[] { use };
            }

            return tel;
        }

        #endregion

        #region ソフトウェアデータ生成

        /// <summary>
        /// CDAからのインポート
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public override Report ImportCDA(POCD_MT000040ClinicalDocument document, string fpath, string fPrefix, string reportID, int revision)
        {
            // 患者取得
            Patient patient = createPatient(document);
            // オーダ取得
            Order order = createOrder(document);
            // 検査結果取得
            ExamResult er = createExamResult(document);
            // T_LOCUS
            Locus[] loci = createLocus(document);
            // 使用薬剤T_CHEMICAL
            Chemical[] chemicals = createChemicals(document);
            // 使用機材T_EQUIPMENT
            Equipment[] equipments = createEquipments(document);
            // 手技T_PROCEDURE
            Procedure[] procedures = createProcedures(document);
            // 検査実施医師
            EnforceDoctor enfDoctor = createEnforceDoctor(document);
            // 検査実施看護師
            EnforceNurse enfNurse = createEnforceNurse(document);
            // 検査実施技師
            Technologist tech = createTechnologist(document);
            // レポート取得
            Report report = createReport(document, reportID, revision);
            // タイピスト
            Transcriber transcriber = createTranscriber(document);
            // 最終作成者
            Author author = createAuthor(document);
            // 確認者
            Authenticator[] authenticators = createAuthenticator(document);
            // レポート添付画像
            ReportAppendix[] repApps = createReportAppendix(document, fpath, fPrefix);

            // 親子関係の構築
            // Order
            patient.Orders.Add(order);
            // ImportCDA first extracts each object from the document on its own, then links them
            // starting here: patient to order, order to exam result, exam result to its child
            // lists and report, and report to transcriber, author, authenticators and appendixes.
            // revision becomes the starting Revision, which item 0305 replaces. fpath and fPrefix
            // locate the appendix images.
            order.Patient = patient;

            // Examination
            order.ExamResults.Add(er);
            // Both ends of each parent-child link are set by hand; nothing else keeps the
            // collections and the back references in step.
            er.Order = order;

            // Locus
            foreach (var locu in loci)
            {
                er.Loci.Add(locu);
                // Child ExamIDs are copied from er.ExamID, which createExamResult took from
                // document.id.extension.
                locu.ExamID = er.ExamID;
                locu.ExamResult = er;
            }

            foreach (var chemical in chemicals)
            {
                er.Chemicals.Add(chemical);
                chemical.ExamID = er.ExamID;
                chemical.ExamResult = er;
            }
            foreach (var equipment in equipments)
            {
                er.Equipments.Add(equipment);
                equipment.ExamID = er.ExamID;
                equipment.ExamResult = er;
            }

            // Procedure
            foreach (var procedure in procedures)
            {
                er.Procedures.Add(procedure);
                procedure.ExamID = er.ExamID;
                procedure.ExamResult = er;
            }

            // EnforceDoctor
            if (enfDoctor != null)
            {
                // createEnforceDoctor, createEnforceNurse and createTechnologist return null when
                // none of their items exist, so these children are optional. When present, each is
                // a single object holding the comma-joined strings from section 0500.
                er.EnforceDoctors.Add(enfDoctor);
                enfDoctor.ExamID = er.ExamID;
                enfDoctor.ExamResult = er;
            }

            // EnforceNurse
            if (enfNurse != null)
            {
                er.EnforceNurses.Add(enfNurse);
                enfNurse.ExamID = er.ExamID;
                enfNurse.ExamResult = er;
            }

            // Technologist
            if (tech != null)
            {
                er.Technologists.Add(tech);
                tech.ExamID = er.ExamID;
                tech.ExamResult = er;
            }

            // Report
            er.Reports.Add(report);
            // Report, exam result and order all carry the same ExamID from document.id.extension.
            // report.Revision at this point is the 0305 value when that item was present,
            // otherwise the revision argument.
            report.ExamID = er.ExamID;
            report.ExamResult = er;

            // Transcriber
            report.Transcribers.Add(transcriber);
            // The transcriber is always attached, including the empty one createTranscriber
            // returns when the document has no data enterer, and it takes ExamID and Revision from
            // the report.
            transcriber.ExamID = report.ExamID;
            transcriber.Revision = report.Revision;
            transcriber.Report = report;

            // author
            report.Authors.Add(author);
            // The author is always attached too; it carries HospitalID from the header and ID from
            // the first 0306 item.
            author.ExamID = report.ExamID;
            author.Revision = report.Revision;
            author.Report = report;

            // Authenticator
            report.Authenticators = authenticators;
            // The authenticators replace the report's collection as an array, ordinary ones first
            // and the legal one last, and each is stamped with the report's ExamID and Revision.
            for (int i = 0; i < authenticators.Count(); i++)
            {
                authenticators[i].ExamID = report.ExamID;
                authenticators[i].Revision = report.Revision;
                authenticators[i].Report = report;
            }

            // ReportAppendix
            report.ReportAppendixes = repApps;
            // Each appendix Revision parsed from its file name is overwritten here with the
            // report's revision.
            for (int i = 0; i < repApps.Count(); i++)
            {
                repApps[i].ExamID = report.ExamID;
                repApps[i].Revision = report.Revision;
                repApps[i].Report = report;
            }

            return report;
        }

        /// <summary>
        /// コンポーネント取得
        /// </summary>
        /// <param name="document"></param>
        /// <param name="tgtCode"></param>
        /// <returns></returns>
        private POCD_MT000040Component5 getTargetComponent(POCD_MT000040ClinicalDocument document, string tgtCode)
        {
            // Returns the first item whose code equals tgtCode, searching sections in body order
            // and items in section order, or null when none matches. Only COMP-typed sections that
            // have components are searched. A code written several times, such as 0306 or 0207,
            // yields only its first occurrence. Each call walks the whole body again.
            POCD_MT000040Component5 retCom = null;

            POCD_MT000040Component2 c2 = document.component;
            POCD_MT000040StructuredBody sb = (POCD_MT000040StructuredBody)c2.Item;
            POCD_MT000040Component5 com5 = null;

            for (int i3 = 0; i3 < sb.component.Count(); i3++)
            {
                POCD_MT000040Component3 com3 = sb.component[i3];

                // Sections wrapped by createComponent3 always pass this test.
                if (com3.typeCode == ActRelationshipHasComponent.COMP)
                {
                    POCD_MT000040Section sec = com3.section;
                    if (sec.component != null)
                    {
                        for (int i5 = 0; i5 < sec.component.Count(); i5++)
                        {
                            com5 = sec.component[i5];
                            // String.Equals here is an ordinal, case-sensitive match on the
                            // four-digit code. The item's section and code are used directly;
                            // createItemSection always sets both.
                            if (com5.section.code.code.Equals(tgtCode))
                            {
                                retCom = com5;
                                break;
                            }
                        }
                    }
                }
                // Stops scanning further sections once a match is found.
                if (retCom != null)
                {
                    break;
                }
            }

            return retCom;
        }

        /// <summary>
        /// コンポーネント取得
        /// </summary>
        /// <param name="document"></param>
        /// <param name="tgtCode"></param>
        /// <returns></returns>
        private POCD_MT000040Component5[] getTargetComponents(POCD_MT000040ClinicalDocument document, string tgtCode)
        {
            // Like getTargetComponent, but collects every match in body order, which is the order
            // in which the Convert side wrote repeated items. createLocus, createChemicals,
            // createEquipments and createProcedures rely on that order. No match gives an empty
            // array, not null.
            List<POCD_MT000040Component5> retComs = new List<POCD_MT000040Component5>();

            POCD_MT000040Component2 c2 = document.component;
            POCD_MT000040StructuredBody sb = (POCD_MT000040StructuredBody)c2.Item;
            POCD_MT000040Component5 com5 = null;

            for (int i3 = 0; i3 < sb.component.Count(); i3++)
            {
                POCD_MT000040Component3 com3 = sb.component[i3];

                if (com3.typeCode == ActRelationshipHasComponent.COMP)
                {
                    POCD_MT000040Section sec = com3.section;
                    if (sec.component != null)
                    {
                        for (int i5 = 0; i5 < sec.component.Count(); i5++)
                        {
                            com5 = sec.component[i5];
                            if (com5.section.code.code.Equals(tgtCode))
                            {
                                retComs.Add(com5);
                            }
                        }
                    }
                }
            }

            return retComs.ToArray();
        }

        /// <summary>
        /// 患者取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Patient createPatient(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds Patient from recordTarget[0].patientRole and from items 0605, 0613 and
            // 0615. Returns null when there is no record target or no patient role; otherwise any
            // field not found stays at its default.
            Patient p = new Patient();

            POCD_MT000040RecordTarget rt = null;
            POCD_MT000040PatientRole pr = null;
            if (document.recordTarget.Count() > 0)
            {
                rt = document.recordTarget[0];
                pr = rt.patientRole;
            }
            else
            {
                return null;
            }
            if (pr == null) return null;

            // ID
            if (pr.id.Count() > 0)
            {
                // Only the extension of the first id is taken, and its root is not checked.
                p.ID = pr.id[0].extension;
            }

            string tel;
            // 通信
            if (pr.telecom != null)
            {
                if (pr.telecom.Count() > 0)
                {
                    // A leading 'tel:' is removed and anything else is kept as written. Only the
                    // first telecom is read.
                    tel = pr.telecom[0].value;
                    if (tel.StartsWith("tel:"))
                    {
                        tel = tel.Substring(4);
                    }
                    p.Tel = tel;
                }
            }

            // 住所
            if (pr.addr != null)
            {
                if (pr.addr.Count() > 0)
                {
                    // Only the first address is read. Each part is matched by its type, and parts
                    // other than postal code, state and street line, such as country, are ignored.
                    // A later part of the same type overwrites an earlier one.
                    for (int j = 0; j < pr.addr[0].Items.Count(); j++)
                    {
                        ADXP item = pr.addr[0].Items[j];

                        if (item is adxppostalCode)
                        {
                            p.Postal = item.Text[0];
                        }
                        else if (item is adxpstate)
                        {
                            p.AddressPref = item.Text[0];
                        }
                        else if (item is adxpstreetAddressLine)
                        {
                            p.AddressDet = item.Text[0];
                        }
                    }
                }
            }

            // 患者補足情報取得
            POCD_MT000040Patient pa = pr.patient;

            // 姓名
            for (int k0 = 0; k0 < pa.name.Count(); k0++)
            {
                // A name without parts, such as <name use="SYL"/>, has no Items.
                if (pa.name[k0].Items == null)
                {
                    continue;
                }
                // For each part, use[0] of its name picks the field group (ABC to _E, SYL to _P,
                // IDE to _S), and the part type picks family or given. Names with any other use
                // value are ignored.
                for (int k = 0; k < pa.name[k0].Items.Count(); k++)
                {
                    ENXP e = pa.name[k0].Items[k];
                    // A part with no text is stored as an empty string, so it clears the field
                    // rather than leaving it null.
                    string s = e.Text != null ? e.Text[0] : "";
                    if (pa.name[k0].use[0].Equals("ABC"))
                    {
                        if (e is enfamily)
                        {
                            p.LName_E = s;
                        }
                        else if (e is engiven)
                        {
                            p.FName_E = s;
                        }
                    }
                    else if (pa.name[k0].use[0].Equals("SYL"))
                    {
                        if (e is enfamily)
                        {
                            p.LName_P = s;
                        }
                        else if (e is engiven)
                        {
                            p.FName_P = s;
                        }
                    }
                    else if (pa.name[k0].use[0].Equals("IDE"))
                    {
                        if (e is enfamily)
                        {
                            p.LName_S = s;
                        }
                        else if (e is engiven)
                        {
                            p.FName_S = s;
                        }
                    }
                }
            }

            // 性別
            p.Sex = pa.administrativeGenderCode.code;

            // 生年月日
            if (pa.birthTime != null)
            {
                // Exact yyyyMMdd parse with the current culture as provider, the same format
                // createPatient writes. A value of any other shape makes ParseExact throw a
                // FormatException.
                p.Birthday = DateTime.ParseExact(pa.birthTime.value, "yyyyMMdd", null);
            }

            // 配偶者の有無
            if (pa.maritalStatusCode != null)
            {
                // The marital code is copied unchanged when present.
                p.Marital = pa.maritalStatusCode.code;
            }

            // 患者所属組織
            if (pr.providerOrganization != null)
            {
                // Only the name, phone and address of the provider organization are read; its id
                // is not.
                POCD_MT000040Organization org = pr.providerOrganization;
                // 名称
                if (org.name != null)
                {
                    if (org.name.Count() > 0)
                    {
                        ON on = org.name[0];
                        // The first text of the first name becomes BlngHosp; the use value is not
                        // checked.
                        p.BlngHosp = on.Text[0];
                    }
                }
                // 電話
                if (org.telecom != null)
                {
                    if (org.telecom.Count() > 0)
                    {
                        tel = org.telecom[0].value;
                        if (tel.StartsWith("tel:"))
                        {
                            tel = tel.Substring(4);
                        }
                        p.BlngHospTel = tel;
                    }
                }
                // 住所
                if (org.addr != null)
                {
                    if (org.addr.Count() > 0)
                    {
                        for (int j = 0; j < org.addr[0].Items.Count(); j++)
                        {
                            ADXP item = org.addr[0].Items[j];

                            string s = item.Text[0];
                            if (item is adxppostalCode)
                            {
                                p.BlngHospZip = s;
                            }
                            else if (item is adxpstate)
                            {
                                p.BlngHospAddrPref = s;
                            }
                            else if (item is adxpstreetAddressLine)
                            {
                                p.BlngHospAddrDet = s;
                            }
                        }
                    }
                }
            }

            // 血液型
            POCD_MT000040Component5 com5 = null;
            // The remaining patient fields come from body items: blood type from 0605, comment
            // from 0613 and history from 0615. Each nested test guards against an absent section,
            // text block or text array and then leaves the field unset.
            com5 = getTargetComponent(document, "0605");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            p.BloodType = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 患者コメント
            com5 = null;
            com5 = getTargetComponent(document, "0613");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            p.Comments = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 病歴
            com5 = null;
            com5 = getTargetComponent(document, "0615");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            p.DiseaseHistory = com5.section.text.Text[0];
                        }
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// オーダ取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Order createOrder(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds Order from the primary recipient, the fulfilled order and many body items.
            // Later sources overwrite earlier ones: OrderNumber comes from inFulfillmentOf and
            // then from 0101, and RequestHospital from the recipient organization and then from
            // 0110.
            Order o = new Order();
            o.ExamID = document.id.extension;

            // 依頼者取得
            if ((document.informationRecipient != null)
                    && (document.informationRecipient.Count() > 0))
            {
                // Only the first recipient is read.
                POCD_MT000040InformationRecipient ir = document.informationRecipient[0];
                {
                    // The inner braces are only scopes. intendedRecipient is assumed non-null.
                    POCD_MT000040IntendedRecipient intendedRecipient = ir.intendedRecipient;
                    {
                        // 識別子
                        if (intendedRecipient.id.Count() > 0)
                        {
                            II ii = intendedRecipient.id[0];
                            // The recipient id extension becomes RequestHospitalID, the value
                            // createIntendedRecipient wrote there.
                            o.RequestHospitalID = ii.extension;
                        }

                        // 依頼もとの病院
                        if (intendedRecipient.receivedOrganization != null)
                        {
                            if (intendedRecipient.receivedOrganization.name != null)
                            {
                                if (intendedRecipient.receivedOrganization.name.Count() > 0)
                                {
                                    ON on = intendedRecipient.receivedOrganization.name[0];
                                    // The first text of the receiving organization's first name;
                                    // the IDE use value is not checked.
                                    o.RequestHospital = on.Text[0];
                                }
                            }
                        }

                        // 住所
                        if (intendedRecipient.addr != null)
                        {
                            if (intendedRecipient.addr.Count() > 0)
                            {
                                // Address parts are matched by type, and only postal code, state
                                // and street line are used.
                                for (int j = 0; j < intendedRecipient.addr[0].Items.Count(); j++)
                                {
                                    ADXP item = intendedRecipient.addr[0].Items[j];

                                    string s = item.Text[0];
                                    if (item is adxppostalCode)
                                    {
                                        o.RequestHospitalZip = s;
                                    }
                                    else if (item is adxpstate)
                                    {
                                        o.RequestHospitalAddressPref = s;
                                    }
                                    else if (item is adxpstreetAddressLine)
                                    {
                                        o.RequestHospitalAddressDet = s;
                                    }
                                }
                            }
                        }

                        // 通信
                        if (intendedRecipient.telecom != null)
                        {
                            if (intendedRecipient.telecom.Count() > 0)
                            {
                                // The phone without its 'tel:' prefix. It is digits only, because
                                // createTel removed everything else on export.
                                string tel = intendedRecipient.telecom[0].value;
                                if (tel.StartsWith("tel:"))
                                {
                                    tel = tel.Substring(4);
                                }
                                o.RequestHospitalTel = tel;
                            }
                        }

                        // 依頼元の医師
                        POCD_MT000040Person m = intendedRecipient.informationRecipient;
                        // The requesting person's names are mapped by use value in the same way as
                        // the patient's, and names with no parts are skipped.
                        if (m.name != null)
                        {
                            for (int j = 0; j < m.name.Count(); j++)
                            {
                                // 姓名
                                if (m.name[j].Items != null)
                                {
                                    for (int k = 0; k < m.name[j].Items.Count(); k++)
                                    {
                                        ENXP e = m.name[j].Items[k];
                                        string s = e.Text != null ? e.Text[0] : "";
                                        if (m.name[j].use[0].Equals("ABC"))
                                        {
                                            if (e is enfamily)
                                            {
                                                o.RequestPersonLName_E = s;
                                            }
                                            else if (e is engiven)
                                            {
                                                o.RequestPersonFName_E = s;
                                            }
                                        }
                                        else if (m.name[j].use[0].Equals("SYL"))
                                        {
                                            if (e is enfamily)
                                            {
                                                o.RequestPersonLName_P = s;
                                            }
                                            else if (e is engiven)
                                            {
                                                o.RequestPersonFName_P = s;
                                            }
                                        }
                                        else if (m.name[j].use[0].Equals("IDE"))
                                        {
                                            if (e is enfamily)
                                            {
                                                o.RequestPersonLName_S = s;
                                            }
                                            else if (e is engiven)
                                            {
                                                o.RequestPersonFName_S = s;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (document.inFulfillmentOf != null)
            {
                if (document.inFulfillmentOf.Count() > 0)
                {
                    POCD_MT000040InFulfillmentOf ff = document.inFulfillmentOf[0];
                    if ((ff.order != null) && (ff.order.id != null) && (ff.order.id.Count() > 0))
                    {
                        II oi = ff.order.id[0];
                        // The first fulfilled order's id extension; item 0101 below replaces it
                        // when present.
                        o.OrderNumber = oi.extension;
                    }
                }
            }

            // 補足情報
            POCD_MT000040Component5 com5 = null;
            // オーダ番号
            com5 = getTargetComponent(document, "0101");
            if (com5 != null)
            {
                if ((com5.section != null) && (com5.section.text != null) && (com5.section.text.Text != null))
                {
                    // 0101 is required on export, so it is normally present and wins over the
                    // inFulfillmentOf value.
                    o.OrderNumber = com5.section.text.Text[0];
                }
            }
            // 目的
            com5 = getTargetComponent(document, "0102");
            if (com5 != null)
            {
                if ((com5.section != null) && (com5.section.title != null) && (com5.section.title.Text != null))
                {
                    // For 0102 and 0103 the title is read as well, because the export takes it
                    // from PurposeTitle and ExamTitle. Title and text are checked separately.
                    o.PurposeTitle = com5.section.title.Text[0];
                }
                if ((com5.section != null) && (com5.section.text != null) && (com5.section.text.Text != null))
                {
                    o.Purpose = com5.section.text.Text[0];
                }
            }
            // 検査項目
            com5 = getTargetComponent(document, "0103");
            if (com5 != null)
            {
                if ((com5.section != null) && (com5.section.title != null) && (com5.section.title.Text != null))
                {
                    o.ExamTitle = com5.section.title.Text[0];
                }
                if ((com5.section != null) && (com5.section.text != null) && (com5.section.text.Text != null))
                {
                    o.Examination = com5.section.text.Text[0];
                }
            }
            // 臨床病名
            com5 = null;
            com5 = getTargetComponent(document, "0104");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.InferenceDisease = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼コメント
            com5 = null;
            com5 = getTargetComponent(document, "0105");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.RequestComment = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査条件
            com5 = null;
            com5 = getTargetComponent(document, "0106");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.ExamCondition = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼日時
            com5 = null;
            com5 = getTargetComponent(document, "0107");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null && !string.IsNullOrEmpty(com5.section.text.Text[0]))
                        {
                            // Exact yyyyMMddHHmmss parse. The empty required placeholder leaves
                            // the date unset.
                            o.RequestIssueDateTime = DateTime.ParseExact(com5.section.text.Text[0], "yyyyMMddHHmmss", null);
                        }
                    }
                }
            }
            // 依頼科コード
            com5 = null;
            com5 = getTargetComponent(document, "0108");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.RequestDivID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼科
            com5 = null;
            com5 = getTargetComponent(document, "0109");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.RequestDivision = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼病院
            com5 = null;
            com5 = getTargetComponent(document, "0110");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.RequestHospital = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査予定日時
            com5 = null;
            com5 = getTargetComponent(document, "0111");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // Exact yyyyMMddHHmmss parse, matching the format written for 0111.
                            o.ScheduledDateTime = DateTime.ParseExact(com5.section.text.Text[0], "yyyyMMddHHmmss", null);
                        }
                    }
                }
            }
            // 検査依頼優先度
            com5 = null;
            com5 = getTargetComponent(document, "0116");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.Priority = com5.section.text.Text[0];
                        }
                    }
                }
            }

            // 検査種別コード
            com5 = null;
            com5 = getTargetComponent(document, "0203");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // ExamKindID and ExamKind belong to the order on import, even though
                            // section 0200 is where they are written.
                            o.ExamKindID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査種別
            com5 = null;
            com5 = getTargetComponent(document, "0204");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.ExamKind = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 主治医ID
            // ★旧いバージョンとの互換性なので
            com5 = null;
            com5 = getTargetComponent(document, "0501");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.ResponsibleDoctorID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 主治医名
            // ★旧いバージョンとの互換性なので
            com5 = null;
            com5 = getTargetComponent(document, "0502");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.ResponsibleDoctor = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼医ID
            // ★旧いバージョンとの互換性なので
            com5 = null;
            com5 = getTargetComponent(document, "0503");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.RequestPersonID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 依頼医姓名
            // ★旧いバージョンとの互換性なので
            com5 = null;
            com5 = getTargetComponent(document, "0504");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // 0504 holds createPersonText output such as 'LsFs=LpFp'. It is used
                            // only when the recipient person gave no IDE family name. In that case
                            // the text before the first comma goes into RequestPersonLName_S
                            // whole, without splitting the '=' forms.
                            string[] name = com5.section.text.Text[0].Split(new char[] { ',' });
                            if (string.IsNullOrEmpty(o.RequestPersonLName_S))
                            {
                                if (name.Count() > 0)
                                {
                                    o.RequestPersonLName_S = name[0];
                                }
                                else
                                {
                                    o.RequestPersonLName_S = com5.section.text.Text[0];
                                }
                            }
                        }
                    }
                }
            }
            //読影依頼有無
            com5 = null;
            com5 = getTargetComponent(document, "9001");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // The flags are copied as text, exactly as section 9000 wrote them.
                            o.NeedReportFlag = com5.section.text.Text[0];
                        }
                    }
                }
            }
            //緊急要請
            com5 = null;
            com5 = getTargetComponent(document, "9002");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            o.EmergencyFlag = com5.section.text.Text[0];
                        }
                    }
                }
            }

            return o;
        }

        /// <summary>
        /// 検査結果取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private ExamResult createExamResult(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds ExamResult fields from items in sections 0100, 0200, 0400, 0500 and 0600.
            // The list children, such as loci and chemicals, are built by separate methods and
            // attached in ImportCDA.
            ExamResult er = new ExamResult();
            er.ExamID = document.id.extension;

            POCD_MT000040Component5 com5 = null;
            // 検査室コード
            com5 = getTargetComponent(document, "0112");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.ExamRoomID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査室
            com5 = null;
            com5 = getTargetComponent(document, "0113");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.ExamRoomName = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // ReceiptNumber
            com5 = null;
            com5 = getTargetComponent(document, "0114");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.ReceiptNumber = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 受付日時
            com5 = null;
            com5 = getTargetComponent(document, "0115");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // Exact yyyyMMddHHmmss parse of the 0115 text, which the export writes
                            // only with a timestamp.
                            er.ReceiptDateTime = DateTime.ParseExact(com5.section.text.Text[0], "yyyyMMddHHmmss", null);
                        }
                    }
                }
            }
            // 検査開始日時
            com5 = null;
            com5 = getTargetComponent(document, "0117");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // Exact parse of 0117, which the export writes only when
                            // ExamStartDateTime is set.
                            er.ExamStartDateTime = DateTime.ParseExact(com5.section.text.Text[0], "yyyyMMddHHmmss", null);
                        }
                    }
                }
            }
            // 検査終了日時
            com5 = null;
            com5 = getTargetComponent(document, "0118");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null && !string.IsNullOrEmpty(com5.section.text.Text[0]))
                        {
                            // 0118 is written with empty text when the exam has not ended, which
                            // leaves the date unset.
                            er.ExamedDateTime = DateTime.ParseExact(com5.section.text.Text[0], "yyyyMMddHHmmss", null);
                        }
                    }
                }
            }
            // 検査実施コメント
            com5 = null;
            com5 = getTargetComponent(document, "0119");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.CommentOnExam = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査項目コード
            com5 = null;
            com5 = getTargetComponent(document, "0201");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.ExamItemCode = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査項目名称
            com5 = null;
            com5 = getTargetComponent(document, "0202");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.ExamItemName = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査機器名称
            com5 = null;
            com5 = getTargetComponent(document, "0211");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.DeviceName = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 造影剤使用区分
            com5 = null;
            com5 = getTargetComponent(document, "0214");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // The contrast flag is kept as text; 0215 is not read.
                            er.ContrastBolusFlag = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査ID
            com5 = null;
            com5 = getTargetComponent(document, "0216");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.RIS_ID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査指示内容
            com5 = null;
            com5 = getTargetComponent(document, "0217");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Indication = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // AccessionNumber
            com5 = null;
            com5 = getTargetComponent(document, "0401");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.AccessionNumber = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // Study Instance UID
            com5 = null;
            com5 = getTargetComponent(document, "0402");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.StudyInstanceUID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // AETitle
            com5 = null;
            com5 = getTargetComponent(document, "0403");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.AETitle = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // Body Part
            com5 = null;
            com5 = getTargetComponent(document, "0405");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.BodyPartOfExamined = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 指示医師ID
            com5 = null;
            com5 = getTargetComponent(document, "0511");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.IndicateDoctorID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 指示医師
            com5 = null;
            com5 = getTargetComponent(document, "0512");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.IndicateDoctor = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // In or Out
            com5 = null;
            com5 = getTargetComponent(document, "0601");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.InOut = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // WardID
            com5 = null;
            com5 = getTargetComponent(document, "0602");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.WardID = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // WardName
            com5 = null;
            com5 = getTargetComponent(document, "0603");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.WardName = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時年齢
            com5 = null;
            com5 = getTargetComponent(document, "0604");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // Age, height and weight stay strings and are copied without parsing.
                            er.PatientAge = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時身長
            com5 = null;
            com5 = getTargetComponent(document, "0606");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.PatientHeight = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時体重
            com5 = null;
            com5 = getTargetComponent(document, "0607");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.PatientWeight = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時障害情報
            com5 = null;
            com5 = getTargetComponent(document, "0608");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Handicap = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時感染予防情報
            com5 = null;
            com5 = getTargetComponent(document, "0609");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Influence = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時禁忌情報
            com5 = null;
            com5 = getTargetComponent(document, "0610");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Allergy = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時妊娠情報
            com5 = null;
            com5 = getTargetComponent(document, "0611");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Pregnancy = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 検査時移動情報
            com5 = null;
            com5 = getTargetComponent(document, "0612");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            er.Mobility = com5.section.text.Text[0];
                        }
                    }
                }
            }

            return er;
        }
        
        /// <summary>
        /// Locus取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Locus[] createLocus(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds loci from the repeated 0207 to 0210 items. The number of loci is the
            // largest count among the four codes, numbered from 1, and the i-th item of each code
            // fills the i-th locus. Example: two exported loci give two items of each code, so two
            // Locus objects with No 1 and 2.
            List<Locus> loci = new List<Locus>();

            POCD_MT000040Component5[] locusNames = getTargetComponents(document, "0207");
            POCD_MT000040Component5[] detailLocusNames = getTargetComponents(document, "0208");
            POCD_MT000040Component5[] directions = getTargetComponents(document, "0209");
            POCD_MT000040Component5[] attitudes = getTargetComponents(document, "0210");
            int max = locusNames.Length;
            max = detailLocusNames.Length > max ? detailLocusNames.Length : max;
            max = directions.Length > max ? directions.Length : max;
            max = attitudes.Length > max ? attitudes.Length : max;
            // All loci are created before any field is filled, so a code with fewer items simply
            // leaves the later loci without that field.
            Int32 no = 1;
            for (int i = 0; i < max; i++)
            {
                loci.Add(new Locus() { No = no++ });
            }

            for (int i = 0; i < locusNames.Length; i++)
            {
                POCD_MT000040Component5 item = locusNames[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            // The i-th item of each code goes to the i-th locus, so a document
                            // must write empty optional items rather than drop them.
                            Locus l = loci[i];
                            l.LocusName = item.section.text.Text[0];
                        }
                    }
                }
            }
            for (int i = 0; i < detailLocusNames.Length; i++)
            {
                POCD_MT000040Component5 item = detailLocusNames[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            Locus l = loci[i];
                            l.DetailLocus = item.section.text.Text[0];
                        }
                    }
                }
            }
            for (int i = 0; i < directions.Length; i++)
            {
                POCD_MT000040Component5 item = directions[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            Locus l = loci[i];
                            l.ExamDirection = item.section.text.Text[0];
                        }
                    }
                }
            }
            for (int i = 0; i < attitudes.Length; i++)
            {
                POCD_MT000040Component5 item = attitudes[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            Locus l = loci[i];
                            l.Artitude = item.section.text.Text[0];
                        }
                    }
                }
            }
            
            return loci.ToArray();
        }

        /// <summary>
        /// 使用薬剤取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Chemical[] createChemicals(POCD_MT000040ClinicalDocument document)
        {
            // Each 0212 item becomes one Chemical, numbered from 1 in document order. The text is
            // split on '^'. With at least four parts, the first four fill code, name, volume and
            // unit; otherwise only No is set. Example: 'C1^N^10^ml^' splits into five parts and
            // fills all four fields.
            List<Chemical> chems = new List<Chemical>();

            Int32 no = 1;
            POCD_MT000040Component5[] chemicalCodes = getTargetComponents(document, "0212");
            foreach (var item in chemicalCodes)
            {
                Chemical chem = new Chemical();
                chem.No = no++;
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            string text = item.section.text.Text[0];
                            string[] values = text.Split('^');
                            if (values != null)
                            {
                                if (values.Count() >= 4)
                                {
                                    chem.ChemicalCode = values[0];
                                    chem.ChemicalName = values[1];
                                    chem.Volume = values[2];
                                    chem.Unit = values[3];
                                }
                            }
                        }
                    }
                }
                chems.Add(chem);
            }

            return chems.ToArray();
        }
        /// <summary>
        /// 使用機材取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Equipment[] createEquipments(POCD_MT000040ClinicalDocument document)
        {
            // Same layout and rules as createChemicals, applied to the 0213 items.
            List<Equipment> equips = new List<Equipment>();

            Int32 no = 1;
            POCD_MT000040Component5[] equipmentCodes = getTargetComponents(document, "0213");
            foreach (var item in equipmentCodes)
            {
                Equipment equip = new Equipment();
                equip.No = no++;
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            string text = item.section.text.Text[0];
                            string[] values = text.Split('^');
                            if (values != null)
                            {
                                if (values.Count() >= 4)
                                {
                                    equip.EquipmentCode = values[0];
                                    equip.EquipmentName = values[1];
                                    equip.Volume = values[2];
                                    equip.Unit = values[3];
                                }
                            }
                        }
                    }
                }
                equips.Add(equip);
            }

            return equips.ToArray();
        }
        /// <summary>
        /// 手技取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Procedure[] createProcedures(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds procedures from 0205 and 0206 items paired by index. The number of
            // procedures is the larger of the two counts, numbered from 1. The export writes one
            // 0205 and one 0206 per procedure, so the pairs line up.
            List<Procedure> procs = new List<Procedure>();

            POCD_MT000040Component5[] procedureNames = getTargetComponents(document, "0205");
            POCD_MT000040Component5[] detailProcedureNames = getTargetComponents(document, "0206");
            int max = procedureNames.Length;
            max = detailProcedureNames.Length > max ? detailProcedureNames.Length : max;
            Int32 no = 1;
            for (int i = 0; i < max; i++)
            {
                procs.Add(new Procedure() { No = no++ });
            }

            for (int i = 0; i < procedureNames.Length; i++)
            {
                POCD_MT000040Component5 item = procedureNames[i];
                var proc = procs[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            string text = item.section.text.Text[0];
                            string[] values = text.Split('^');
                            if (values != null)
                            {
                                // Text with a caret splits into code and name, and text without
                                // one becomes the name alone. Example: 'P1^Name' sets code P1 and
                                // name Name, while a plain 'Name', which is what the export
                                // writes, sets only the name.
                                if (values.Count() >= 2)
                                {
                                    proc.ProcedureCode = values[0];
                                    proc.ProcedureName = values[1];
                                }
                                else
                                {
                                    proc.ProcedureName = text;
                                }
                            }
                        }
                    }
                }
            }
            // 0206 follows the same caret rule and fills the detail code and name of the procedure
            // at the same index.
            for (int i = 0; i < detailProcedureNames.Length; i++)
            {
                POCD_MT000040Component5 item = detailProcedureNames[i];
                var proc = procs[i];
                if (item.section != null)
                {
                    if (item.section.text != null)
                    {
                        if (item.section.text.Text != null)
                        {
                            string text = item.section.text.Text[0];
                            string[] values = text.Split('^');
                            if (values != null)
                            {
                                if (values.Count() >= 2)
                                {
                                    proc.DetailProcedureCode = values[0];
                                    proc.DetailProcedureName = values[1];
                                }
                                else
                                {
                                    proc.DetailProcedureName = text;
                                }
                            }
                        }
                    }
                }
            }

            return procs.ToArray();
        }

        /// <summary>
        /// EnforceDoctor取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private EnforceDoctor createEnforceDoctor(POCD_MT000040ClinicalDocument document)
        {
            // Returns one EnforceDoctor with No 1 when 0507 or 0508 exists, otherwise null. The
            // texts are stored whole, so two exported doctors come back as one object whose ID
            // holds the comma-joined value, for example 'd1,d2'.
            EnforceDoctor enfDoctor = new EnforceDoctor();
            enfDoctor.No = 1;

            POCD_MT000040Component5 com5 = null;
            bool isReported = false;
            // 検査実施医師ID
            com5 = getTargetComponent(document, "0507");
            if (com5 != null)
            {
                enfDoctor.EnforceDoctorID = com5.section.text.Text[0];
                isReported = true;
            }
            // 検査実施医師姓名
            com5 = getTargetComponent(document, "0508");
            if (com5 != null)
            {
                enfDoctor.EnforceDoctorLName = com5.section.text.Text[0];
                isReported = true;
            }
            if (!isReported)
            {
                enfDoctor = null;
            }
            return enfDoctor;
        }

        /// <summary>
        /// EnforceNurse取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private EnforceNurse createEnforceNurse(POCD_MT000040ClinicalDocument document)
        {
            // Same shape as createEnforceDoctor, for items 0509 and 0510.
            EnforceNurse enfNurse = new EnforceNurse();
            enfNurse.No = 1;

            POCD_MT000040Component5 com5 = null;
            bool isReported = false;
            // 検査実施看護師ID
            com5 = getTargetComponent(document, "0509");
            if (com5 != null)
            {
                enfNurse.EnforceNurseID = com5.section.text.Text[0];
                isReported = true;
            }
            // 検査実施看護師
            com5 = getTargetComponent(document, "0510");
            if (com5 != null)
            {
                enfNurse.EnforceNurseLName = com5.section.text.Text[0];
                isReported = true;
            }
            if (!isReported)
            {
                enfNurse = null;
            }
            return enfNurse;
        }

        /// <summary>
        /// Technologist取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Technologist createTechnologist(POCD_MT000040ClinicalDocument document)
        {
            // Returns one Technologist with No 1 when 0505, 0506 or a 0506-tagged item in the 0590
            // series exists, otherwise null. ID and LName_S take the whole comma-joined texts.
            Technologist tech = new Technologist();
            tech.No = 1;

            POCD_MT000040Component5 com5 = null;
            bool isReported = false;
            // 検査実施技師ID
            com5 = getTargetComponent(document, "0505");
            if (com5 != null)
            {
                tech.ID = com5.section.text.Text[0];
                isReported = true;
            }
            // 検査実施技師
            com5 = getTargetComponent(document, "0506");
            if (com5 != null)
            {
                if ((com5.section != null) && (com5.section.text != null) && (com5.section.text.Text != null))
                {
                    tech.LName_S = com5.section.text.Text[0];
                    isReported = true;
                }
            }
            // 技師所属
            for (int i = 590; i < 600; i++)
            {
                // Scans codes 0590 to 0599, formatted to four digits so that 590 becomes '0590',
                // and takes the first one whose text starts with '0506'. Substring(5) drops '0506'
                // and the comma after it. Example: '0506,H1,H2' gives Hospital 'H1,H2'.
                string itemCode = i.ToString("0000");
                com5 = getTargetComponent(document, itemCode);
                if (com5 != null)
                {
                    if ((com5.section != null) && (com5.section.text != null) && (com5.section.text.Text != null))
                    {
                        string hospital = com5.section.text.Text[0];
                        if (hospital.StartsWith("0506"))
                        {
                            hospital = hospital.Substring(5);
                            tech.Hospital = hospital;
                            isReported = true;
                            break;
                        }
                    }
                }
            }

            if (!isReported)
            {
                tech = null;
            }
            return tech;
        }

        /// <summary>
        /// Report取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Report createReport(POCD_MT000040ClinicalDocument document, string reportID, int revision)
        {
            // Rebuilds the report header and the 0300 and 9000 items. ExamID comes from
            // document.id.extension. Revision starts as the argument and is replaced by 0305 when
            // that item is present.
            Report report = new Report();

            report.ExamID = document.id.extension;
            report.Revision = revision;
            // AppDate
            if (document.effectiveTime != null)
            {
                if (document.effectiveTime.value != null)
                {
                    // effectiveTime holds a date only, so an AppDate imported from it has no time
                    // of day.
                    report.AppDate = DateTime.ParseExact(document.effectiveTime.value, "yyyyMMdd", null);
                }
            }

            // DrawDate
            if ((document.author != null) && (document.author.Count() > 0))
            {
                // author[0].time is used directly; createAuthors always creates it, and only its
                // value may be null.
                if (document.author[0].time.value != null)
                {
                    report.DrawDate = DateTime.ParseExact(document.author[0].time.value, "yyyyMMddHHmmss", null);
                }
            }
            // When effectiveTime gave no AppDate, the author timestamp fills it as well. Example:
            // a document exported with neither AppDate nor DrawDate imports with both unset.
            if (report.AppDate != null)
            {
                // なにもしない
            }
            else if (report.DrawDate != null)
            {
                report.AppDate = report.DrawDate;
            }

            // 管理者
            POCD_MT000040Custodian cust = document.custodian;
            POCD_MT000040AssignedCustodian ac = cust != null ? cust.assignedCustodian : null;
            if (ac != null)
            {
                // The custodian organization's name is read without testing
                // representedCustodianOrganization; createAssignedCustodian always creates it.
                ON on = ac.representedCustodianOrganization.name;
                if (on != null)
                {
                    if (on.Text != null)
                    {
                        report.ResponsebleHospital = on.Text[0];
                    }
                }
            }


            //----------
            // 補足情報
            //----------
            POCD_MT000040Component5 com5 = null;
            // 所見所見
            com5 = getTargetComponent(document, "0301");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.Findings = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 診断
            com5 = null;
            com5 = getTargetComponent(document, "0302");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.Diagnosis = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // レポートコメントタイトル
            com5 = null;
            com5 = getTargetComponent(document, "0303");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.title != null)
                    {
                        if (com5.section.title.Text != null)
                        {
                            // 0303 and 0304 are the only report items whose title is read, since
                            // their titles come from report fields on export.
                            report.ReportCommentTitle = com5.section.title.Text[0];
                        }
                    }
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.ReportComment = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // サマリータイトルタイトル
            com5 = null;
            com5 = getTargetComponent(document, "0304");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.title != null)
                    {
                        if (com5.section.title.Text != null)
                        {
                            report.ReportSummaryTitle = com5.section.title.Text[0];
                        }
                    }
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.ReportSummary = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 版番号
            com5 = null;
            com5 = getTargetComponent(document, "0305");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            // int.Parse of 0305, which was written from Revision.ToString(); this
                            // value replaces the revision argument.
                            report.Revision = int.Parse(com5.section.text.Text[0]);
                        }
                    }
                }
            }
            // 報告書タイトル
            com5 = null;
            com5 = getTargetComponent(document, "0307");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.ReportTitle = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 所見ラベル
            com5 = null;
            com5 = getTargetComponent(document, "0308");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.FindingsTitle = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 診断ラベル
            com5 = null;
            com5 = getTargetComponent(document, "0309");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.DiagnosisTitle = com5.section.text.Text[0];
                        }
                    }
                }
            }

            // 報告書フォーマット情報
            com5 = null;
            com5 = getTargetComponent(document, "9003");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.PrintFormName = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 共有メモ情報
            com5 = null;
            com5 = getTargetComponent(document, "9004");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.CommonMemo = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 所見ステータス
            com5 = null;
            com5 = getTargetComponent(document, "9005");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.ReportStatus = com5.section.text.Text[0];
                        }
                    }
                }
            }
            // 管理加算対象
            com5 = null;
            com5 = getTargetComponent(document, "9006");
            if (com5 != null)
            {
                if (com5.section != null)
                {
                    if (com5.section.text != null)
                    {
                        if (com5.section.text.Text != null)
                        {
                            report.AdditionFlag = com5.section.text.Text[0];
                        }
                    }
                }
            }

            return report;
        }

        /// <summary>
        /// タイピスト取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Transcriber createTranscriber(POCD_MT000040ClinicalDocument document)
        {
            // Always returns a Transcriber. When the document has a data enterer with an assigned
            // entity, No is set to 1 and its id, organization, address, phone and names are
            // copied; otherwise every field stays at its default.
            Transcriber t = new Transcriber();

            // タイピスト取得
            POCD_MT000040DataEnterer d = document.dataEnterer;
            POCD_MT000040AssignedEntity e = d != null ? d.assignedEntity : null;
            if (e != null)
            {
                t.No = 1;

                // ID
                if (e.id != null)
                {
                    if (e.id.Count() > 0)
                    {
                        // The id extension becomes HospitalID, matching
                        // createDataEntererAssignedEntity.
                        t.HospitalID = e.id[0].extension;
                    }
                }

                // 会社
                if (e.representedOrganization != null)
                {
                    if (e.representedOrganization.name != null)
                    {
                        if (e.representedOrganization.name.Count() > 0)
                        {
                            ON on = e.representedOrganization.name[0];
                            t.Hospital = on.Text[0];
                        }
                    }
                }

                // 住所
                if (e.addr != null)
                {
                    if (e.addr.Count() > 0)
                    {
                        for (int j = 0; j < e.addr[0].Items.Count(); j++)
                        {
                            ADXP item = e.addr[0].Items[j];

                            if (item is adxppostalCode)
                            {
                                t.HospitalZip = item.Text[0];
                            }
                            else if (item is adxpstate)
                            {
                                t.HospitalAddressPref = item.Text[0];
                            }
                            else if (item is adxpstreetAddressLine)
                            {
                                t.HospitalAddressDet = item.Text[0];
                            }
                        }
                    }
                }

                // 通信
                if (e.telecom != null)
                {
                    if (e.telecom.Count() > 0)
                    {
                        string tel = e.telecom[0].value;
                        if (tel.StartsWith("tel:"))
                        {
                            tel = tel.Substring(4);
                        }
                        t.HospitalTel = tel;
                    }
                }

                // 人
                if ((e.assignedPerson != null) && (e.assignedPerson.name != null))
                {
                    POCD_MT000040Person p = e.assignedPerson;

                    // 姓名
                    for (int j = 0; j < p.name.Count(); j++)
                    {
                        // Same use-value mapping as the other name readers: ABC to _E, SYL to _P,
                        // IDE to _S.
                        for (int k = 0; k < p.name[j].Items.Count(); k++)
                        {
                            ENXP item = p.name[j].Items[k];
                            string s = item.Text != null ? item.Text[0] : "";
                            if (p.name[j].use[0].Equals("ABC"))
                            {
                                if (item is enfamily)
                                {
                                    t.LName_E = s;
                                }
                                else if (item is engiven)
                                {
                                    t.FName_E = s;
                                }
                            }
                            else if (p.name[j].use[0].Equals("SYL"))
                            {
                                if (item is enfamily)
                                {
                                    t.LName_P = s;
                                }
                                else if (item is engiven)
                                {
                                    t.FName_P = s;
                                }
                            }
                            else if (p.name[j].use[0].Equals("IDE"))
                            {
                                if (item is enfamily)
                                {
                                    t.LName_S = s;
                                }
                                else if (item is engiven)
                                {
                                    t.FName_S = s;
                                }
                            }
                        }
                    }
                }
            }

            return t;
        }

        /// <summary>
        /// 最終作成人取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Author createAuthor(POCD_MT000040ClinicalDocument document)
        {
            // Always returns an Author. The header fields come from author[0] when present, and ID
            // comes from the first 0306 item, which the export wrote from the first author's ID.
            Author a = new Author();

            // 作成者取得
            if ((document.author != null) && (document.author.Count() > 0))
            {
                // 会社
                POCD_MT000040AssignedAuthor aa = document.author[0].assignedAuthor;
                {
                    // No is set to 1 only when the document has an author.
                    a.No = 1;

                    // ID
                    if (aa.id != null)
                    {
                        if (aa.id.Count() > 0)
                        {
                            II ii = aa.id[0];
                            a.HospitalID = ii.extension;
                        }
                    }

                    // 住所
                    if (aa.addr != null)
                    {
                        if (aa.addr.Count() > 0)
                        {
                            for (int j = 0; j < aa.addr[0].Items.Count(); j++)
                            {
                                ADXP item = aa.addr[0].Items[j];

                                if (item is adxppostalCode)
                                {
                                    a.HospitalZip = item.Text[0];
                                }
                                else if (item is adxpstate)
                                {
                                    a.HospitalAddressPref = item.Text[0];
                                }
                                else if (item is adxpstreetAddressLine)
                                {
                                    a.HospitalAddressDet = item.Text[0];
                                }
                            }
                        }
                    }

                    // 通信 電話
                    if (aa.telecom != null)
                    {
                        if (aa.telecom.Count() > 0)
                        {
                            string tel = aa.telecom[0].value;
                            if (tel.StartsWith("tel:"))
                            {
                                tel = tel.Substring(4);
                            }
                            a.HospitalTel = tel;
                        }
                    }

                    // 会社名
                    if (aa.representedOrganization != null)
                    {
                        if (aa.representedOrganization.name != null)
                        {
                            if (aa.representedOrganization.name.Count() > 0)
                            {
                                ON on = aa.representedOrganization.name[0];
                                a.Hospital = on.Text[0];
                            }
                        }
                    }

                    // 人
                    POCD_MT000040Person p = (POCD_MT000040Person)aa.Item;
                    // Item was filled with a POCD_MT000040Person by createAssignedAuthor. The cast
                    // is a direct cast, so any other type in Item would throw.
                    if ((p != null) && (p.name != null))
                    {
                        // 姓名
                        for (int j = 0; j < p.name.Count(); j++)
                        {
                            for (int k = 0; k < p.name[j].Items.Count(); k++)
                            {
                                ENXP item = p.name[j].Items[k];
                                string s = item.Text != null ? item.Text[0] : "";
                                if (p.name[j].use[0].Equals("ABC"))
                                {
                                    if (item is enfamily)
                                    {
                                        a.LName_E = s;
                                    }
                                    else if (item is engiven)
                                    {
                                        a.FName_E = s;
                                    }
                                }
                                else if (p.name[j].use[0].Equals("SYL"))
                                {
                                    if (item is enfamily)
                                    {
                                        a.LName_P = s;
                                    }
                                    else if (item is engiven)
                                    {
                                        a.FName_P = s;
                                    }
                                }
                                else if (p.name[j].use[0].Equals("IDE"))
                                {
                                    if (item is enfamily)
                                    {
                                        a.LName_S = s;
                                    }
                                    else if (item is engiven)
                                    {
                                        a.FName_S = s;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            POCD_MT000040Component5 com5 = null;
            // 作成者ID
            com5 = getTargetComponent(document, "0306");
            if (com5 != null)
            {
                // Only the text of the first 0306 is read; the IDs of further authors are not.
                a.ID = com5.section.text.Text[0];
            }

            return a;
        }

        /// <summary>
        /// 確認者取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Authenticator[] createAuthenticator(POCD_MT000040ClinicalDocument document)
        {
            // Rebuilds authenticators: every authenticator entry first, then the legal
            // authenticator last, numbered from 1 across both. This restores the export order, in
            // which the last report authenticator became the legal one.
            int no = 1;
            Authenticator item = null;
            List<Authenticator> items = new List<Authenticator>();

            if ((document.authenticator != null))
            {
                // Authenticator取得
                for (int i = 0; i < document.authenticator.Count(); i++)
                {
                    item = new Authenticator();
                    item.No = no++;
                    // 承認者
                    POCD_MT000040AssignedEntity a = document.authenticator[i].assignedEntity;
                    // ID is the assigned entity's id extension, which on export was the
                    // authenticator's own ID.
                    if ((a != null) && (a.id != null))
                    {
                        if (a.id.Count() > 0)
                        {
                            item.ID = a.id[0].extension;
                        }
                    }
                    // Each entity's person names are mapped by use value: ABC to _E, SYL to _P,
                    // IDE to _S.
                    POCD_MT000040Person p = a.assignedPerson;
                    if ((p != null) && (p.name != null))
                    {
                        for (int j = 0; j < p.name.Count(); j++)
                        {
                            for (int k = 0; k < p.name[j].Items.Count(); k++)
                            {
                                ENXP e = p.name[j].Items[k];
                                string s = e.Text != null ? e.Text[0] : "";
                                if (p.name[j].use[0].Equals("ABC"))
                                {
                                    if (e is enfamily)
                                    {
                                        item.LName_E = s;
                                    }
                                    else if (e is engiven)
                                    {
                                        item.FName_E = s;
                                    }
                                }
                                else if (p.name[j].use[0].Equals("SYL"))
                                {
                                    if (e is enfamily)
                                    {
                                        item.LName_P = s;
                                    }
                                    else if (e is engiven)
                                    {
                                        item.FName_P = s;
                                    }
                                }
                                else if (p.name[j].use[0].Equals("IDE"))
                                {
                                    if (e is enfamily)
                                    {
                                        item.LName_S = s;
                                    }
                                    else if (e is engiven)
                                    {
                                        item.FName_S = s;
                                    }
                                }
                            }
                        }
                    }
                    items.Add(item);
                }
            }

            // 登録
            if (document.legalAuthenticator != null)
            {
                // The legal authenticator takes the next number after the ordinary ones. Example:
                // two authenticator entries and a legal one give No 1, 2 and 3.
                item = new Authenticator();
                item.No = no++;
                // 承認者
                POCD_MT000040AssignedEntity a = document.legalAuthenticator.assignedEntity;
                if ((a != null) && (a.id != null))
                {
                    if (a.id.Count() > 0)
                    {
                        item.ID = a.id[0].extension;
                    }
                }
                POCD_MT000040Person p = a.assignedPerson;
                if ((p != null) && (p.name != null))
                {
                    for (int j = 0; j < p.name.Count(); j++)
                    {
                        for (int k = 0; k < p.name[j].Items.Count(); k++)
                        {
                            ENXP e = p.name[j].Items[k];
                            string s = e.Text != null ? e.Text[0] : "";
                            if (p.name[j].use[0].Equals("ABC"))
                            {
                                if (e is enfamily)
                                {
                                    item.LName_E = s;
                                }
                                else if (e is engiven)
                                {
                                    item.FName_E = s;
                                }
                            }
                            else if (p.name[j].use[0].Equals("SYL"))
                            {
                                if (e is enfamily)
                                {
                                    item.LName_P = s;
                                }
                                else if (e is engiven)
                                {
                                    item.FName_P = s;
                                }
                            }
                            else if (p.name[j].use[0].Equals("IDE"))
                            {
                                if (e is enfamily)
                                {
                                    item.LName_S = s;
                                }
                                else if (e is engiven)
                                {
                                    item.FName_S = s;
                                }
                            }
                        }
                    }
                }
                items.Add(item);
            }

            return items.ToArray();
        }
        /// <summary>
        /// ReportAppendix 取得
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private ReportAppendix[] createReportAppendix(POCD_MT000040ClinicalDocument document, string filePath, string filePrefix)
        {
            // Rebuilds appendixes from image files in filePath whose names start with filePrefix
            // and an underscore, followed by '?' wildcards and a .jpg or .jpeg ending. The files
            // are sorted by name, and each name must split into exactly seven underscore parts, of
            // which parts 5 and 6 (counting from 0) give Revision and No. File info comes from
            // item 5001 plus the number of files already kept.
            List<ReportAppendix> items = new List<ReportAppendix>();

            ReportAppendix item = new ReportAppendix();
            // File-info items were written as 5000 + position from 1, so the n-th kept file (from 0)
            // maps to 5001 + n.
            Int32 comIndex = 5001;
            string[] jpgFiles = Directory.GetFiles(filePath, filePrefix + "_???.jpg");
            string[] jpegFiles = Directory.GetFiles(filePath, filePrefix + "_???.jpeg");
            // The .jpg and .jpeg listings are joined and then sorted together, so the two kinds
            // interleave by name.
            string[] repappFiles = jpgFiles.Concat(jpegFiles).ToArray();

            if (repappFiles != null)
            {
                if (repappFiles.Count() > 0)
                {
                    // string.Compare is culture-sensitive, not ordinal. The sorted position
                    // decides which 5000-series item a file gets, so it has to match the order in
                    // which the appendixes were exported.
                    Array.Sort(repappFiles, delegate(string a, string b) { return string.Compare(a, b); });

                    for (int i = 0; i < repappFiles.Count(); i++)
                    {
                        string f = Path.GetFileName(repappFiles[i]);
                        string ff = null;
                        if (f.EndsWith(".jpg"))
                        {
                            ff = f.Replace(".jpg", string.Empty);
                        }
                        else if (f.EndsWith(".jpeg"))
                        {
                            ff = f.Replace(".jpeg", string.Empty);
                        }
                        else
                        {
                            // An upper-case ending such as .JPG, which the search pattern also
                            // finds where file names ignore case.
                            ff = Path.GetFileNameWithoutExtension(f);
                        }
                        // Example: prefix 'a_b_c_d_e_2' and file 'a_b_c_d_e_2_003.jpg' give ff
                        // 'a_b_c_d_e_2_003', which has seven parts, so Revision is 2 and No is 3
                        // (int.Parse accepts the leading zeros).
                        string[] fs = ff.Split('_');
                        if (fs != null)
                        {
                            // Names with any other number of parts are skipped and do not use up
                            // an item code.
                            if (fs.Count() == 7)
                            {
                                item = new ReportAppendix();
                                item.FileName = f;
                                // The Revision parsed here is later overwritten with the report's
                                // revision in ImportCDA.
                                item.Revision = int.Parse(fs[5]);
                                item.No = int.Parse(fs[6]);

                                POCD_MT000040Component5 com5 = null;
                                // Uses the position among the kept files; skipped files do not count.
                                com5 = getTargetComponent(document, (comIndex + items.Count).ToString());
                                if (com5 != null)
                                {
                                    // An item without text leaves FileInfo unset, and the appendix
                                    // is still kept.
                                    if ((com5.section.text != null) && (com5.section.text.Text != null))
                                    {
                                        item.FileInfo = com5.section.text.Text[0];
                                    }
                                }
                                items.Add(item);
                            }
                        }
                    }
                }
            }
            

            return items.ToArray();
        }

        #endregion
    }

}
