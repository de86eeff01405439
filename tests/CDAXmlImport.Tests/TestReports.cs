/*
 * Builds one fully linked Report graph in which every domain part the mapper carries is filled.
 * The chain runs patient, order, exam result and report, with links set both ways. Each child
 * collection gets one entry, except authenticators, which get two. The exam ID and revision are
 * copied into every child's key fields, so separate calls with different IDs give independent
 * graphs and separate CDA files.
 */
using System;
using ReportSystemDomain;

namespace CDAXmlImport.Tests
{
    /// <summary>Builds domain reports with every part the mapper carries.</summary>
    internal static class TestReports
    {
        /// <summary>
        /// examId becomes the ExamID of the order, exam, report and all children, and it also forms
        /// OrderNumber and AccessionNumber. patientId sets only Patient.ID, and revision goes to
        /// the report and its people entries.
        /// </summary>
        public static Report Create(string examId, string patientId, int revision)
        {
            // The name parts follow the character classes the CheckCharType rule wants: English
            // letters in _E, kanji in _S and half-width kana in _P. The seven-digit postal code
            // passes the postal-code pattern, which keeps an unedited Check free of rows.
            Patient patient = new Patient
            {
                ID = patientId, LName_E = "Yamada", FName_E = "Taro", LName_S = "山田", FName_S = "太郎",
                LName_P = "ﾔﾏﾀﾞ", FName_P = "ﾀﾛｳ", Sex = "M", Birthday = new DateTime(1970, 4, 1), Tel = "0312345678",
                Postal = "1000001", AddressPref = "東京都", AddressDet = "千代田区1-1", Marital = "M",
                BlngHosp = "中央病院", BlngHospTel = "0311112222", BlngHospZip = "1000002", BlngHospAddrPref = "東京都",
                BlngHospAddrDet = "港区2-2", BloodType = "A", Comments = "特記なし", DiseaseHistory = "高血圧",
                PrivateTitle1 = "患者メモ", PrivateText1 = "p1"
            };
            // The order refers to its patient here; the reverse link is added after the exam is
            // attached.
            Order order = new Order
            {
                ExamID = examId, Patient = patient, RequestPersonID = "D001", RequestPersonLName_S = "佐藤",
                RequestPersonFName_S = "一郎", RequestIssueDateTime = new DateTime(2024, 1, 10, 9, 30, 0),
                ScheduledDateTime = new DateTime(2024, 1, 15, 10, 0, 0), RequestDivID = "01", RequestDivision = "内科",
                RequestHospitalID = "H100", RequestHospital = "北病院", RequestHospitalTel = "0322223333",
                RequestHospitalZip = "1500001", RequestHospitalAddressPref = "東京都", RequestHospitalAddressDet = "渋谷区3-3",
                PurposeTitle = "検査目的", Purpose = "精査", ExamTitle = "検査内容", Examination = "胸部CT",
                ExamKindID = "CT01", ExamKind = "CT", NeedReportFlag = "1", EmergencyFlag = "0", OrderNumber = "ORD-" + examId,
                Priority = "通常", ResponsibleDoctorID = "D002", ResponsibleDoctor = "鈴木", InferenceDisease = "肺炎疑い",
                ExamCondition = "造影", RequestComment = "至急"
            };
            // The exam result points to its order; the reverse link is added after the object is
            // built.
            ExamResult exam = new ExamResult
            {
                ExamID = examId, Order = order, ExamStartDateTime = new DateTime(2024, 1, 15, 10, 5, 0),
                ExamedDateTime = new DateTime(2024, 1, 15, 10, 30, 0), RIS_ID = "RIS1", ReceiptNumber = "R55",
                ReceiptDateTime = new DateTime(2024, 1, 15, 9, 50, 0), ExamItemCode = "E1", ExamItemName = "胸部",
                AETitle = "CT_AE", DeviceName = "CT-1", ContrastBolusFlag = "1", ExamRoomID = "RM1", ExamRoomName = "CT室",
                PatientAge = "53", PatientHeight = "170", PatientWeight = "65", InOut = "外来", WardID = "W1", WardName = "東病棟",
                Handicap = "なし", Influence = "なし", Mobility = "独歩", Allergy = "なし", Pregnancy = "なし",
                StudyInstanceUID = "1.2.3.4", AccessionNumber = "ACC-" + examId, BodyPartOfExamined = "CHEST",
                IndicateDoctorID = "D003", IndicateDoctor = "高橋", Indication = "通常撮影", CommentOnExam = "問題なし"
            };
            // The back-links give each parent its child, so the graph can be walked from the
            // patient down as well as from the report up.
            order.ExamResults.Add(exam);
            patient.Orders.Add(order);
            // Each child row repeats ExamID and is numbered from 1 within its collection.
            exam.Loci.Add(new Locus { ExamID = examId, No = 1, LocusName = "胸部", DetailLocus = "右肺", ExamDirection = "AP", Artitude = "仰臥位" });
            exam.Chemicals.Add(new Chemical { ExamID = examId, No = 1, ChemicalCode = "C1", ChemicalName = "造影剤A", Volume = "100", Unit = "ml" });
            exam.Equipments.Add(new Equipment { ExamID = examId, No = 1, EquipmentCode = "Q1", EquipmentName = "注射器", Volume = "1", Unit = "本" });
            exam.Procedures.Add(new Procedure { ExamID = examId, No = 1, ProcedureName = "単純", DetailProcedureName = "造影" });
            exam.EnforceDoctors.Add(new EnforceDoctor { ExamID = examId, No = 1, EnforceDoctorID = "D004", EnforceDoctorLName = "伊藤" });
            exam.EnforceNurses.Add(new EnforceNurse { ExamID = examId, No = 1, EnforceNurseID = "N001", EnforceNurseLName = "渡辺" });
            exam.Technologists.Add(new Technologist { ExamID = examId, No = 1, ID = "T001", LName_S = "中村", Hospital = "中央病院" });

            // The report joins the graph both through ExamResult and through exam.Reports below.
            Report report = new Report
            {
                ExamID = examId, Revision = revision, ExamResult = exam, DrawDate = new DateTime(2024, 1, 16, 11, 22, 33),
                AppDate = new DateTime(2024, 1, 17), ResponsebleHospital = "中央病院", FindingsTitle = "所見", Findings = "右肺に陰影",
                DiagnosisTitle = "診断", Diagnosis = "肺炎", ReportCommentTitle = "コメント", ReportComment = "経過観察",
                ReportSummaryTitle = "サマリ", ReportSummary = "要再検", ReportTitle = "CT報告書", PrintFormName = "F1",
                CommonMemo = "memo", ReportStatus = "確定", AdditionFlag = "0"
            };
            exam.Reports.Add(report);
            // People attached to the report carry ExamID, Revision and No as their key, matching
            // the report they belong to.
            report.Authors.Add(new Author
            {
                ExamID = examId, Revision = revision, No = 1, ID = "A001", LName_S = "小林", FName_S = "花子", HospitalID = "H001",
                Hospital = "中央病院", HospitalTel = "0399998888", HospitalZip = "1000003", HospitalAddressPref = "東京都", HospitalAddressDet = "中央区4-4"
            });
            // Two authenticators, numbered 1 and 2, test that a collection with more than one
            // entry is written and checked.
            report.Authenticators.Add(new Authenticator { ExamID = examId, Revision = revision, No = 1, ID = "V001", LName_S = "加藤" });
            report.Authenticators.Add(new Authenticator { ExamID = examId, Revision = revision, No = 2, ID = "V002", LName_S = "吉田" });
            report.Transcribers.Add(new Transcriber
            {
                ExamID = examId, Revision = revision, No = 1, HospitalID = "H002", Hospital = "入力センター", LName_S = "山本",
                HospitalTel = "0377776666", HospitalZip = "1000004", HospitalAddressPref = "東京都", HospitalAddressDet = "新宿区5-5"
            });
            // Callers reach the rest of the graph through report.ExamResult.Order.Patient.
            return report;
        }
    }
}
