/*
 * Stores, searches and loads reports with Entity Framework through one context field that the
 * constructor opens and Dispose closes, so every call must fall between those two points. A search
 * first narrows three separate queries over orders, exam results and reports using the search
 * parameter. It then joins them on ExamID into SearchResultItem rows. A single report is loaded
 * with its exam, order and patient and handed to ReportDelegate for conversion. Saving a report
 * runs inside one transaction: it deletes the stored rows for that exam and revision, converts the
 * domain report into a new entity graph, optionally imports attachment files as bytes, and inserts
 * the graph. Stored attachment bytes can be written back out to a file, and a database import
 * procedure can be run for one report revision.
 */
using ReportAppendixAccess;
using ReportSystemAccess;
using ReportSystemDomain;
using CDALogger;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using log4net;
using System.Data.Entity;

using Equipment = ReportSystemAccessEF.Equipment;
using Order = ReportSystemAccessEF.Order;
using Procedure = ReportSystemAccessEF.Procedure;
using Patient = ReportSystemAccessEF.Patient;
namespace ReportSystemAccessEF
{
    public partial class ReportDBAccessEF : IReportDBAccess, IReportAppendixWriter, IDisposable
    {
        //EntityFrameworkのデータベースへのアクセス
        private ReportSystemEntities context;

        //ログ用
        private ILog logger;


        /// <summary>
        /// When the constructor returns, the object already holds a logger and an open context. It
        /// can be queried at once, and Init adds nothing to this setup.
        /// </summary>
        public ReportDBAccessEF()
        {
            // The logger is created before connecting, so it is ready for every operation that
            // follows.
            CDALoggerCreator creator = new CDALoggerCreator();
            // This logger receives the search-condition lines written by CreateQuery and the error
            // entries written by WriterAppendixFile, SetReport and
            // ExecuteImportProprietarySystemProcedure.
            logger = creator.CreateOperationLogger();

            // The context is opened in the constructor and kept for the life of this object.
            // Dispose must be called to release it.
            Connect();
        }

        /// <summary>
        /// This method does nothing. Configuration passed in is ignored, and the connection depends
        /// only on Connect.
        /// </summary>
        public void Init(NameValueCollection config)
        {
        }

        // ReportDBAccessEFクラスの破棄
        public void Dispose()
        {

            //シングルトンをリセット
            ReportSystemDomainDelegate.ClearInstance();
            // The singleton reset runs before the context is closed. Because Close checks for
            // null, a second Dispose leaves the context alone, but the reset call still runs
            // again.
            Close();
        }

        //コネクション接続
        public void Connect()
        {
            // Every later data method reaches the database through this field. Each call assigns a
            // fresh context, and this method does not dispose a context the field already holds.
            context = new ReportSystemEntities();
        }

        //コネクションCLose
        public void Close()
        {
            // The null check and reset make Close safe to call more than once. After Close, every
            // data method fails until a new context is made.
            if (context != null)
            {
                // Disposing the context releases its connection. Entities it tracked are no longer
                // attached to any context afterwards.
                context.Dispose();
                context = null;
            }
        }

        //検索件数
        public int CountReports(ReportSearchParameter param)
        {

            //クエリ作成
            IQueryable<SearchResultItem> query = CreateQuery(param);

            //カウントを返す
            return query.Count();
        }

        // 検索
        public IEnumerable<SearchResultItem> FindReports(ReportSearchParameter param)
        {
            // The result is the live query, so each enumeration runs it again against this
            // context. The context must stay open while the result is in use.
            return CreateQuery(param);
        }

        // 照会のクエリ作成
        private IQueryable<SearchResultItem> CreateQuery(ReportSystemAccess.ReportSearchParameter param)
        {

            //EFのクエリ
            IQueryable<Order> orderQuery;
            // Each table gets its own query so that each filter lands on the table that owns the
            // column: patient ID and modality on orders, exam date and accession number on exam
            // results, update date and status on reports. The three are joined only at the end.
            IQueryable<ExamResult> examQuery;
            IQueryable<Report> reportQuery;
            // AsQueryable keeps each set as a deferred query. No database call happens until
            // CountReports counts the result or the caller enumerates it.
            orderQuery = context.Orders.AsQueryable();
            examQuery = context.ExamResults.AsQueryable();
            reportQuery = context.Reports.AsQueryable();


            // Search conditions are logged only when they are set, so the log shows exactly which
            // filters were applied.
            logger.Info("検索条件");
            // 患者ID
            if (!string.IsNullOrWhiteSpace(param.PatientID))
            {
                // The value is logged as typed, with its stars, before any of them are removed for
                // matching.
                logger.InfoFormat("  患者ID: {0}", param.PatientID);
                // Text filters follow one rule. A star at both ends means contains, a leading star
                // means ends with, and a trailing star means starts with. With no stars the match
                // is exact. Every star is removed before matching, including inner ones: for
                // *12*3, the query matches entries that contain 123.
                if (param.PatientID.StartsWith("*") && param.PatientID.EndsWith("*"))
                {
                    //前後方一致検索
                    string removeWildCards = Regex.Replace(param.PatientID, @"\*", string.Empty);
                    // Entity Framework turns Contains, EndsWith and StartsWith into SQL LIKE
                    // patterns. The lambda captures the local removeWildCards, so the text goes to
                    // the database as a parameter. A lone star counts as both leading and
                    // trailing, so it takes this branch with an empty search text.
                    orderQuery = orderQuery.Where(o => o.Patient.ID.Contains(removeWildCards));
                }
                else if (param.PatientID.StartsWith("*"))
                {
                    //後方一致検索
                    string removeWildCards = Regex.Replace(param.PatientID, @"\*", string.Empty);
                    // For *123, removeWildCards becomes 123, and patient IDs ending in 123 match.
                    orderQuery = orderQuery.Where(o => o.Patient.ID.EndsWith(removeWildCards));
                }
                else if (param.PatientID.EndsWith("*"))
                {
                    //前方一致検索
                    string removeWildCards = Regex.Replace(param.PatientID, @"\*", string.Empty);
                    // For 123*, removeWildCards becomes 123, and patient IDs beginning with 123
                    // match.
                    orderQuery = orderQuery.Where(o => o.Patient.ID.StartsWith(removeWildCards));
                }
                else
                {
                    //完全一致検索
                    orderQuery = orderQuery.Where(o => o.Patient.ID == param.PatientID);
                }
            }
            // 検査日From-To
            if (param.ExamDateFrom.HasValue)
            {
                // The date filter has four cases: both bounds, only From, only To, or neither,
                // which adds no condition at all.
                if (param.ExamDateTo.HasValue)
                {
                    // Both dates are logged as yyyy/MM/dd, so the log hides any time of day on
                    // From even though the filter uses that time.
                    logger.InfoFormat("  検査日: {0} ～ {1}", ((DateTime)param.ExamDateFrom).ToString("yyyy/MM/dd"), ((DateTime)param.ExamDateTo).ToString("yyyy/MM/dd"));
                    // The upper date is treated as inclusive by moving it to the start of the next
                    // day. With To = 2020/05/10, exams before 2020/05/11 00:00 match, which covers
                    // the whole of May 10 whatever the time.
                    DateTime examDateTo = ((DateTime)param.ExamDateTo).AddDays(1);
                    // ExamDateFrom is compared with its time of day intact. It is not truncated to
                    // midnight.
                    examQuery = examQuery.Where(e => e.ExamedDateTime >= param.ExamDateFrom && e.ExamedDateTime < examDateTo);
                }
                else
                {
                    logger.InfoFormat("  検査日: {0} ～", ((DateTime)param.ExamDateFrom).ToString("yyyy/MM/dd"));
                    // With only From set, the range has no upper limit.
                    examQuery = examQuery.Where(e => e.ExamedDateTime >= param.ExamDateFrom);
                }
            }
            else
            {
                // With only To set, every exam up to the end of that day matches, with no lower
                // limit.
                if (param.ExamDateTo.HasValue)
                {
                    logger.InfoFormat("  検査日: ～ {0}", ((DateTime)param.ExamDateTo).ToString("yyyy/MM/dd"));
                    DateTime examDateTo = ((DateTime)param.ExamDateTo).AddDays(1);
                    // This follows the same rule as the two-sided case. For To on day D, exams
                    // before midnight at the start of day D+1 match.
                    examQuery = examQuery.Where(e => e.ExamedDateTime < examDateTo);
                }
            }
            // 受付番号
            if (!string.IsNullOrWhiteSpace(param.AccessionNo))
            {
                // Accession numbers use the same star rules as patient IDs, but the filter applies
                // to the exam result table.
                logger.InfoFormat("  AccessionNo: {0}", param.AccessionNo);
                if (param.AccessionNo.StartsWith("*") && param.AccessionNo.EndsWith("*"))
                {
                    //前後方一致検索
                    string removeWildCards = Regex.Replace(param.AccessionNo, @"\*", string.Empty);
                    // A value starting and ending with a star matches accession numbers that
                    // contain the remaining text.
                    examQuery = examQuery.Where(e => e.AccessionNumber.Contains(removeWildCards));
                }
                else if (param.AccessionNo.StartsWith("*"))
                {
                    //後方一致検索
                    string removeWildCards = Regex.Replace(param.AccessionNo, @"\*", string.Empty);
                    // A leading star only matches accession numbers that end with the remaining
                    // text.
                    examQuery = examQuery.Where(e => e.AccessionNumber.EndsWith(removeWildCards));

                }
                else if (param.AccessionNo.EndsWith("*"))
                {
                    //前方一致検索
                    string removeWildCards = Regex.Replace(param.AccessionNo, @"\*", string.Empty);
                    // A trailing star only matches accession numbers that start with the remaining
                    // text.
                    examQuery = examQuery.Where(e => e.AccessionNumber.StartsWith(removeWildCards));
                }
                else
                {
                    //完全一致検索
                    examQuery = examQuery.Where(e => e.AccessionNumber == param.AccessionNo);
                }
            }
            // 最終更新日時
            if (param.LastUpdateDateFrom.HasValue)
            {
                // The last-update filter has the same four cases as the exam date, but the bounds
                // go on the report table.
                if (param.LastUpdateDateTo.HasValue)
                {
                    // As with exam dates, only the date part is logged, while the filter keeps any
                    // time of day on From.
                    logger.InfoFormat("  最終更新日: {0} ～ {1}", ((DateTime)param.LastUpdateDateFrom).ToString("yyyy/MM/dd"), ((DateTime)param.LastUpdateDateTo).ToString("yyyy/MM/dd"));
                    // This uses the same inclusive-day rule as the exam date, applied to DrawDate.
                    DateTime dateTo = ((DateTime)param.LastUpdateDateTo).AddDays(1);
                    // The last-update criteria filter the DrawDate column, and that same column
                    // appears as DrawDate in each result row.
                    reportQuery = reportQuery.Where(r => r.DrawDate >= param.LastUpdateDateFrom && r.DrawDate < dateTo);
                }
                else
                {
                    logger.InfoFormat("  最終更新日: {0} ～", ((DateTime)param.LastUpdateDateFrom).ToString("yyyy/MM/dd"));
                    // With only From set, every report drawn at or after that moment matches.
                    reportQuery = reportQuery.Where(r => r.DrawDate >= param.LastUpdateDateFrom);
                }
            }
            else
            {
                if (param.LastUpdateDateTo.HasValue)
                {
                    logger.InfoFormat("  最終更新日: ～ {0}", ((DateTime)param.LastUpdateDateTo).ToString("yyyy/MM/dd"));
                    DateTime dateTo = ((DateTime)param.LastUpdateDateTo).AddDays(1);
                    // With only To set, reports drawn before midnight at the start of the
                    // following day match.
                    reportQuery = reportQuery.Where(r => r.DrawDate < dateTo);
                }
            }
            // ステータス
            if (!string.IsNullOrWhiteSpace(param.Status))
            {
                // Status uses the same star rules and is compared with ReportStatus on the report
                // table.
                logger.InfoFormat("  ステータス: {0}", param.Status);
                if (param.Status.StartsWith("*") && param.Status.EndsWith("*"))
                {
                    //前後方一致検索
                    string removeWildCards = Regex.Replace(param.Status, @"\*", string.Empty);
                    // The contains branch is reached whenever the status both starts and ends with
                    // a star.
                    reportQuery = reportQuery.Where(r => r.ReportStatus.Contains(removeWildCards));
                }
                else if (param.Status.StartsWith("*"))
                {
                    //後方一致検索
                    string removeWildCards = Regex.Replace(param.Status, @"\*", string.Empty);
                    reportQuery = reportQuery.Where(r => r.ReportStatus.EndsWith(removeWildCards));

                }
                else if (param.Status.EndsWith("*"))
                {
                    //前方一致検索
                    string removeWildCards = Regex.Replace(param.Status, @"\*", string.Empty);
                    reportQuery = reportQuery.Where(r => r.ReportStatus.StartsWith(removeWildCards));
                }
                else
                {
                    //完全一致検索
                    reportQuery = reportQuery.Where(r => r.ReportStatus == param.Status);
                }
            }
            // モダリティ
            if (!string.IsNullOrWhiteSpace(param.Modality))
            {
                // The modality parameter is compared with the order's ExamKind column, the same
                // column that fills Modality in the result rows.
                logger.InfoFormat("  モダリティ: {0}", param.Modality);
                if (param.Modality.StartsWith("*") && param.Modality.EndsWith("*"))
                {
                    //前後方一致検索
                    string removeWildCards = Regex.Replace(param.Modality, @"\*", string.Empty);
                    // The star rules work as they do for the other text filters. For *CT*, order
                    // rows whose ExamKind contains CT match.
                    orderQuery = orderQuery.Where(o => o.ExamKind.Contains(removeWildCards));
                }
                else if (param.Modality.StartsWith("*"))
                {
                    //後方一致検索
                    string removeWildCards = Regex.Replace(param.Modality, @"\*", string.Empty);
                    orderQuery = orderQuery.Where(o => o.ExamKind.EndsWith(removeWildCards));
                }
                else if (param.Modality.EndsWith("*"))
                {
                    //前方一致検索
                    string removeWildCards = Regex.Replace(param.Modality, @"\*", string.Empty);
                    orderQuery = orderQuery.Where(o => o.ExamKind.StartsWith(removeWildCards));
                }
                else
                {
                    //完全一致検索
                    orderQuery = orderQuery.Where(o => o.ExamKind == param.Modality);
                }
            }
            // 以下、JOINSQL

            // Report Join Exam
            var reportExamQuery = reportQuery.Join(examQuery,
                report => report.ExamID, exam => exam.ExamID,
                (report, exam) => new { Report = report, Exam = exam });
            // reportExamQuery Join Order
            var searchQuery = reportExamQuery.Join(orderQuery,
                reportAndExam => reportAndExam.Exam.ExamID, order => order.ExamID,
                (reportAndExam, order) => new SearchResultItem
                {
                    ReportID = reportAndExam.Report.ExamID,
                    Revision = reportAndExam.Report.Revision,
                    PatientID = order.Patient.ID,
                    ExamDate = reportAndExam.Exam.ExamedDateTime,
                    DrawDate = reportAndExam.Report.DrawDate,
                    AccessionNo = reportAndExam.Exam.AccessionNumber,
                    Status = reportAndExam.Report.ReportStatus,
                    Modality = order.ExamKind
                });

            // Both joins are inner joins on ExamID. A report appears only if a matching exam
            // passes the exam filters and a matching order passes the order filters, and a report
            // lacking either row is dropped. Each stored revision of a report gives its own row,
            // and ReportID in the result is the report's ExamID.
            return searchQuery;
        }

        /// <summary>
        /// 照会詳細を取得する
        /// </summary>
        /// <param name="reportID">レポートID</param>
        /// <param name="revision">改訂番号</param>
        /// <returns>照会情報</returns>
        public ReportSystemDomain.Report GetReport(string reportID, int revision)
        {

            //Reportの詳細情報をEF経由で取得
            var query = context.Reports

                // ExamResult Orderも検索する
                .Include(r => r.ExamResult)
                .Include(r => r.ExamResult.Order)
                .Include(r => r.ExamResult.Order.Patient)

                // IDとリビジョンで検索 
                .Where(r => r.ExamID == reportID && r.Revision == revision);

            //ドメイン層に変換して返す
            return ReportDelegate.Instance(query.FirstOrDefault());
        }


        // 添付ファイルの出力
        public bool WriterAppendixFile(ReportSystemDomain.ReportAppendix appendix, string filePath)
        {
            // Query and file errors are logged and passed on to the caller. Only a missing data
            // row produces false.
            try
            {
                // The bytes are looked up by the same three-part key of exam ID, revision and No
                // that ReadAppendixFile uses when it stores them.
                var query = context.ReportAppendixDatas
                    .Where(d => (d.ExamID == appendix.ExamID)
                        && (d.Revision == appendix.Revision)
                        && (d.No == appendix.No));

                // クエリ実行
                ReportAppendixData data = query.FirstOrDefault();
                // When no data row exists, false is returned before the file is opened, so no file
                // is created at filePath.
                if (data == null)
                {
                    return false;
                }

                // ファイルに出力
                using (FileStream fs = new FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // The stream was opened with FileMode.Create, so any existing file at filePath
                    // is truncated. The whole byte array is then written in one call.
                    fs.Write(data.FileData, 0, data.FileData.Length);
                }

                // True means the stored bytes were written to filePath.
                return true;
            }
            catch (Exception exception)
            {
                // The failure is logged here before the caller sees the exception.
                logger.Error("添付ファイルの出力に失敗しました", exception);
                throw exception;
            }
        }

        #region 登録系


        /// <summary>
        /// Patientをドメインからデータアクセスに変換する
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        Patient ConvertPatient(ReportSystemDomain.Patient patient)
        {
            // This is a field-by-field copy into a new entity that is not yet attached. The Orders
            // navigation is left empty, and ConvertEF links the patient to its order later.
            Patient ef = new Patient
            {
                ID = patient.ID,
                LName_E = patient.LName_E,
                FName_E = patient.FName_E,
                LName_S = patient.LName_S,
                FName_S = patient.FName_S,
                LName_P = patient.LName_P,
                FName_P = patient.FName_P,
                Sex = patient.Sex,
                Birthday = patient.Birthday,
                Tel = patient.Tel,
                Postal = patient.Postal,
                AddressPref = patient.AddressPref,
                AddressDet = patient.AddressDet,
                Marital = patient.Marital,
                BlngHosp = patient.BlngHosp,
                BlngHospTel = patient.BlngHospTel,
                BlngHospZip = patient.BlngHospZip,
                BlngHospAddrPref = patient.BlngHospAddrPref,
                BlngHospAddrDet = patient.BlngHospAddrDet,
                BloodType = patient.BloodType,
                Comments = patient.Comments,
                DiseaseHistory = patient.DiseaseHistory,
                PrivateText1 = patient.PrivateText1,
                PrivateText2 = patient.PrivateText2,
                PrivateText3 = patient.PrivateText3,
                PrivateTitle1 = patient.PrivateTitle1,
                PrivateTitle2 = patient.PrivateTitle2,
                PrivateTitle3 = patient.PrivateTitle3
            };

            return ef;
        }

        /// <summary>
        /// Orderをドメインからデータアクセスに変換する
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        Order ConvertOrder(ReportSystemDomain.Order order)
        {
            // The order is keyed by ExamID, the same value the exam result and report carry.
            // ClearReport deletes the order by that value and CreateQuery joins on it. The Patient
            // link is set afterwards in ConvertEF.
            Order ef = new Order
            {

                ExamID = order.ExamID,
                RequestPersonID = order.RequestPersonID,
                ScheduledDateTime = order.ScheduledDateTime,
                RequestPersonLName_E = order.RequestPersonLName_E,
                RequestPersonFName_E = order.RequestPersonFName_E,
                RequestPersonLName_S = order.RequestPersonLName_S,
                RequestPersonFName_S = order.RequestPersonFName_S,
                RequestPersonLName_P = order.RequestPersonLName_P,
                RequestPersonFName_P = order.RequestPersonFName_P,
                RequestIssueDateTime = order.RequestIssueDateTime,
                RequestDivID = order.RequestDivID,
                RequestDivision = order.RequestDivision,
                RequestHospitalID = order.RequestHospitalID,
                RequestHospital = order.RequestHospital,
                RequestHospitalTel = order.RequestHospitalTel,
                RequestHospitalZip = order.RequestHospitalZip,
                RequestHospitalAddressPref = order.RequestHospitalAddressPref,
                RequestHospitalAddressDet = order.RequestHospitalAddressDet,
                PurposeTitle = order.PurposeTitle,
                Purpose = order.Purpose,
                ExamTitle = order.ExamTitle,
                Examination = order.Examination,
                ExamKindID = order.ExamKindID,
                ExamKind = order.ExamKind,
                NeedReportFlag = order.NeedReportFlag,
                EmergencyFlag = order.EmergencyFlag,
                OrderNumber = order.OrderNumber,
                Priority = order.Priority,
                ResponsibleDoctorID = order.ResponsibleDoctorID,
                ResponsibleDoctor = order.ResponsibleDoctor,
                InferenceDisease = order.InferenceDisease,
                ExamCondition = order.ExamCondition,
                RequestComment = order.RequestComment,
                PrivateTitle1 = order.PrivateTitle1,
                PrivateText1 = order.PrivateText1,
                PrivateTitle2 = order.PrivateTitle2,
                PrivateText2 = order.PrivateText2,
                PrivateTitle3 = order.PrivateTitle3,
                PrivateText3 = order.PrivateText3

            };

            return ef;
        }

        /// <summary>
        /// Only scalar fields are copied. The Order link and every child collection are attached
        /// afterwards in ConvertEF.
        /// </summary>
        ExamResult ConvertExamResult(ReportSystemDomain.ExamResult examResult)
        {
            ExamResult ef = new ExamResult
            {

                ExamID = examResult.ExamID,
                ExamStartDateTime = examResult.ExamStartDateTime,
                ExamedDateTime = examResult.ExamedDateTime,
                RIS_ID = examResult.RIS_ID,
                ReceiptNumber = examResult.ReceiptNumber,
                ReceiptDateTime = examResult.ReceiptDateTime,
                ExamItemCode = examResult.ExamItemCode,
                ExamItemName = examResult.ExamItemName,
                AETitle = examResult.AETitle,
                DeviceName = examResult.DeviceName,
                ContrastBolusFlag = examResult.ContrastBolusFlag,
                ExamRoomID = examResult.ExamRoomID,
                ExamRoomName = examResult.ExamRoomName,
                PatientAge = examResult.PatientAge,
                PatientHeight = examResult.PatientHeight,
                PatientWeight = examResult.PatientWeight,
                InOut = examResult.InOut,
                WardID = examResult.WardID,
                WardName = examResult.WardName,
                Handicap = examResult.Handicap,
                Influence = examResult.Influence,
                Mobility = examResult.Mobility,
                Allergy = examResult.Allergy,
                Pregnancy = examResult.Pregnancy,
                StudyInstanceUID = examResult.StudyInstanceUID,
                AccessionNumber = examResult.AccessionNumber,
                BodyPartOfExamined = examResult.BodyPartOfExamined,
                IndicateDoctorID = examResult.IndicateDoctorID,
                IndicateDoctor = examResult.IndicateDoctor,
                Indication = examResult.Indication,
                CommentOnExam = examResult.CommentOnExam,
                PrivateTitle1 = examResult.PrivateTitle1,
                PrivateText1 = examResult.PrivateText1,
                PrivateTitle2 = examResult.PrivateTitle2,
                PrivateText2 = examResult.PrivateText2,
                PrivateTitle3 = examResult.PrivateTitle3,
                PrivateText3 = examResult.PrivateText3

            };
            return ef;
        }


        /// <summary>
        /// Exam-level children carry ExamID and No. Both are copied unchanged from the domain
        /// object.
        /// </summary>
        Locus ConvertLocus(ReportSystemDomain.Locus locus)
        {
            Locus ef = new Locus
            {

                ExamID = locus.ExamID,
                No = locus.No,
                LocusCode = locus.LocusCode,
                LocusName = locus.LocusName,
                DetailLocus = locus.DetailLocus,
                ExamDirection = locus.ExamDirection,
                Artitude = locus.Artitude

            };

            return ef;
        }
        /// <summary>
        /// Chemicalをドメインからデータアクセスに変換する
        /// </summary>
        /// <param name="chemical"></param>
        /// <returns></returns>
        Chemical ConvertChemical(ReportSystemDomain.Chemical chemical)
        {
            // This follows the same pattern as the other exam-level children: exam ID and No, plus
            // code, name, volume and unit.
            Chemical ef = new Chemical
            {
                ExamID = chemical.ExamID,
                No = chemical.No,
                ChemicalCode = chemical.ChemicalCode,
                ChemicalName = chemical.ChemicalName,
                Volume = chemical.Volume,
                Unit = chemical.Unit
            };

            return ef;
        }

        /// <summary>
        /// Equipment, Order, Procedure and Patient resolve to the Entity Framework types through
        /// the using aliases at the top. That keeps them apart from the ReportSystemDomain types of
        /// the same names, which this file also imports.
        /// </summary>
        Equipment ConvertEquipment(ReportSystemDomain.Equipment equipment)
        {
            Equipment ef = new Equipment
            {
                ExamID = equipment.ExamID,
                No = equipment.No,
                EquipmentCode = equipment.EquipmentCode,
                EquipmentName = equipment.EquipmentName,
                Volume = equipment.Volume,
                Unit = equipment.Unit
            };

            return ef;
        }
        /// <summary>
        /// Procedure keeps both the main code and name and the detailed code and name as separate
        /// columns.
        /// </summary>
        Procedure ConvertProcedure(ReportSystemDomain.Procedure procedure)
        {
            Procedure ef = new Procedure
            {
                ExamID = procedure.ExamID,
                No = procedure.No,
                ProcedureCode = procedure.ProcedureCode,
                ProcedureName = procedure.ProcedureName,
                DetailProcedureCode = procedure.DetailProcedureCode,
                DetailProcedureName = procedure.DetailProcedureName
            };

            return ef;
        }



        /// <summary>
        /// Enforce doctors are keyed by exam and No, like the other exam-level children, so
        /// ClearReport removes them by ExamID alone.
        /// </summary>
        EnforceDoctor ConvertEnforceDoctor(ReportSystemDomain.EnforceDoctor enforceDoctor)
        {
            EnforceDoctor ef = new EnforceDoctor
            {
                ExamID = enforceDoctor.ExamID,
                No = enforceDoctor.No,
                EnforceDoctorID = enforceDoctor.EnforceDoctorID,
                EnforceDoctorLName = enforceDoctor.EnforceDoctorLName,
                EnforceDoctorFName = enforceDoctor.EnforceDoctorFName
            };

            return ef;
        }

        /// <summary>
        /// Enforce nurses mirror the doctor layout: exam ID, No, a person ID and two name fields.
        /// </summary>
        EnforceNurse ConvertEnforceNurse(ReportSystemDomain.EnforceNurse enforceNurse)
        {
            EnforceNurse ef = new EnforceNurse
            {
                ExamID = enforceNurse.ExamID,
                No = enforceNurse.No,
                EnforceNurseID = enforceNurse.EnforceNurseID,
                EnforceNurseLName = enforceNurse.EnforceNurseLName,
                EnforceNurseFName = enforceNurse.EnforceNurseFName
            };

            return ef;
        }

        /// <summary>
        /// A technologist carries its own ID column besides ExamID and No, plus the three name
        /// pairs and the hospital fields.
        /// </summary>
        Technologist ConvertTechnologist(ReportSystemDomain.Technologist technologist)
        {
            Technologist ef = new Technologist
            {
                ExamID = technologist.ExamID,
                No = technologist.No,
                ID = technologist.ID,
                LName_E = technologist.LName_E,
                FName_E = technologist.FName_E,
                LName_S = technologist.LName_S,
                FName_S = technologist.FName_S,
                LName_P = technologist.LName_P,
                FName_P = technologist.FName_P,
                HospitalID = technologist.HospitalID,
                Hospital = technologist.Hospital,
                HospitalTel = technologist.HospitalTel,
                HospitalZip = technologist.HospitalZip,
                HospitalAddressPref = technologist.HospitalAddressPref,
                HospitalAddressDet = technologist.HospitalAddressDet
            };

            return ef;
        }

        /// <summary>
        /// REPORTをドメインからデータアクセスに変換する
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        Report ConvertReport(ReportSystemDomain.Report report)
        {
            // Revision is part of what identifies a report. Each revision of an exam is a separate
            // row, and ClearReport and ExistReport match on both ExamID and Revision.
            Report ef = new Report
            {
                ExamID = report.ExamID,
                Revision = report.Revision,
                DrawDate = report.DrawDate,
                AppDate = report.AppDate,
                ResponsibleHospitalID = report.ResponsibleHospitalID,
                ResponsebleHospital = report.ResponsebleHospital,
                FindingsTitle = report.FindingsTitle,
                Findings = report.Findings,
                DiagnosisTitle = report.DiagnosisTitle,
                Diagnosis = report.Diagnosis,
                ReportCommentTitle = report.ReportCommentTitle,
                ReportComment = report.ReportComment,
                ReportSummaryTitle = report.ReportSummaryTitle,
                ReportSummary = report.ReportSummary,
                ReportTitle = report.ReportTitle,
                PrintFormName = report.PrintFormName,
                PrintComment = report.PrintComment,
                ReportStatus = report.ReportStatus,
                CommonMemo = report.CommonMemo,
                AdditionFlag = report.AdditionFlag,
                PrivateTitle1 = report.PrivateTitle1,
                PrivateText1 = report.PrivateText1,
                PrivateTitle2 = report.PrivateTitle2,
                PrivateText2 = report.PrivateText2,
                PrivateTitle3 = report.PrivateTitle3,
                PrivateText3 = report.PrivateText3
            };

            return ef;
        }


        /// <summary>
        /// Report-level children carry Revision as well as ExamID, unlike the exam-level children.
        /// That is why ClearReport deletes them per revision.
        /// </summary>
        Author ConvertAuthor(ReportSystemDomain.Author author)
        {
            Author ef = new Author
            {
                ExamID = author.ExamID,
                Revision = author.Revision,
                No = author.No,
                ID = author.ID,
                LName_E = author.LName_E,
                FName_E = author.FName_E,
                LName_S = author.LName_S,
                FName_S = author.FName_S,
                LName_P = author.LName_P,
                FName_P = author.FName_P,
                HospitalID = author.HospitalID,
                Hospital = author.Hospital,
                HospitalTel = author.HospitalTel,
                HospitalZip = author.HospitalZip,
                HospitalAddressPref = author.HospitalAddressPref,
                HospitalAddressDet = author.HospitalAddressDet
            };

            return ef;
        }

        /// <summary>
        /// Authenticators use the same column layout as authors, with the ExamID, Revision and No
        /// key.
        /// </summary>
        Authenticator ConvertAuthenticator(ReportSystemDomain.Authenticator authenticator)
        {
            Authenticator ef = new Authenticator
            {
                ExamID = authenticator.ExamID,
                Revision = authenticator.Revision,
                No = authenticator.No,
                ID = authenticator.ID,
                LName_E = authenticator.LName_E,
                FName_E = authenticator.FName_E,
                LName_S = authenticator.LName_S,
                FName_S = authenticator.FName_S,
                LName_P = authenticator.LName_P,
                FName_P = authenticator.FName_P,
                HospitalID = authenticator.HospitalID,
                Hospital = authenticator.Hospital,
                HospitalTel = authenticator.HospitalTel,
                HospitalZip = authenticator.HospitalZip,
                HospitalAddressPref = authenticator.HospitalAddressPref,
                HospitalAddressDet = authenticator.HospitalAddressDet
            };

            return ef;
        }

        /// <summary>
        /// Transcribers use the same column layout as authors and authenticators.
        /// </summary>
        Transcriber ConvertTranscriber(ReportSystemDomain.Transcriber transcriber)
        {
            Transcriber ef = new Transcriber
            {
                ExamID = transcriber.ExamID,
                Revision = transcriber.Revision,
                No = transcriber.No,
                ID = transcriber.ID,
                LName_E = transcriber.LName_E,
                FName_E = transcriber.FName_E,
                LName_S = transcriber.LName_S,
                FName_S = transcriber.FName_S,
                LName_P = transcriber.LName_P,
                FName_P = transcriber.FName_P,
                HospitalID = transcriber.HospitalID,
                Hospital = transcriber.Hospital,
                HospitalTel = transcriber.HospitalTel,
                HospitalZip = transcriber.HospitalZip,
                HospitalAddressPref = transcriber.HospitalAddressPref,
                HospitalAddressDet = transcriber.HospitalAddressDet
            };

            return ef;
        }

        // ReportAppendixをドメインからデータアクセスに変換する
        ReportAppendix ConvertReportAppendix(ReportSystemDomain.ReportAppendix appendix)
        {
            // Only the attachment metadata is copied here. The file bytes live in a
            // ReportAppendixData row, which ReadAppendixFile writes under the same key.
            ReportAppendix reportAppendix = new ReportAppendix
            {
                ExamID = appendix.ExamID,
                Revision = appendix.Revision,
                No = appendix.No,
                FileName = appendix.FileName,
                FileInfo = appendix.FileInfo
            };

            return reportAppendix;
        }
        #endregion
        #region 登録処理（EF版)


        /// <summary>
        /// レポート情報をクリアする。
        /// </summary>
        /// <param name="report">レポート情報</param>
        private void ClearReport(ReportSystemDomain.Report report)
        {


            //パラメータのIDと一致する患者情報を削除
            // templeteの場合はnull
            string patientID = report.ExamResult?.Order?.Patient?.ID;
            // A patient that other orders still use is kept; ConvertEF updates it in place.
            var patients = context.Patients

                .Where(d => d.ID == patientID && d.Orders.All(o => o.ExamID == report.ExamID));

            // RemoveRange runs the query and marks the found rows deleted. No row is removed until
            // SaveChanges below.
            context.Patients.RemoveRange(patients);

            //パラメータのIDと一致するオーダ情報を削除
            var orders = context.Orders
                .Where(d => d.ExamID == report.ExamID);

            // Exam-level rows, from the order down to the technologists, match ExamID alone.
            // Saving any revision therefore replaces them for the whole exam.
            context.Orders.RemoveRange(orders);

            //パラメータのIDと一致する検査情報を削除
            var exams = context.ExamResults
                .Where(d => d.ExamID == report.ExamID);

            // Every marked deletion is sent by the single SaveChanges at the end. Entity Framework
            // derives the delete order from the relationships in its model.
            context.ExamResults.RemoveRange(exams);

            //パラメータのIDと一致する部位を削除
            var loci = context.Loci
                .Where(d => d.ExamID == report.ExamID);

            context.Loci.RemoveRange(loci);

            //パラメータのIDと一致するケミカルを削除
            var chemicals = context.Chemicals
                .Where(d => d.ExamID == report.ExamID);

            context.Chemicals.RemoveRange(chemicals);

            //パラメータのIDと一致する機器情報を削除
            var equipments = context.Equipments
                .Where(d => d.ExamID == report.ExamID);

            context.Equipments.RemoveRange(equipments);

            //パラメータのIDと一致するプロシージャを削除
            var procedures = context.Procedures
                .Where(d => d.ExamID == report.ExamID);

            context.Procedures.RemoveRange(procedures);

            //パラメータのIDと一致する医師を削除
            var enforceDoctors = context.EnforceDoctors
                .Where(d => d.ExamID == report.ExamID);

            context.EnforceDoctors.RemoveRange(enforceDoctors);

            //パラメータのIDと一致する看護師を削除
            var enforceNurses = context.EnforceNurses
                .Where(d => d.ExamID == report.ExamID);

            context.EnforceNurses.RemoveRange(enforceNurses);

            //パラメータのIDと一致する技師を削除
            var technologists = context.Technologists
                .Where(d => d.ExamID == report.ExamID);

            context.Technologists.RemoveRange(technologists);

            //パラメータのIDと一致するレポートを削除
            var reports = context.Reports
                .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            // From here on, rows match both ExamID and Revision. Other revisions of the same
            // report, with their authors, authenticators, transcribers and attachments, stay
            // stored.
            context.Reports.RemoveRange(reports);

            //パラメータのIDと一致する作成者を削除
            var authors = context.Authors
                .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            context.Authors.RemoveRange(authors);

            //パラメータのIDと一致する認証者を削除
            var authenticators = context.Authenticators
                .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            context.Authenticators.RemoveRange(authenticators);


            //パラメータのIDと一致する文書作成者を削除
            var transcribers = context.Transcribers
                .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            context.Transcribers.RemoveRange(transcribers);

            //パラメータのIDと一致する添付ファイルを削除
            var reportappendixes = context.ReportAppendixes
                .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            // Only the attachment metadata rows are removed here. This method never touches the
            // ReportAppendixData rows that hold the bytes, which ReadAppendixFile replaces one
            // appendix at a time.
            context.ReportAppendixes.RemoveRange(reportappendixes);

            //削除をSAVE
            context.SaveChanges();
        }

        /// <summary>
        /// レポート情報をレポート情報(Entity Framework版)に変換する
        /// </summary>
        /// <param name="report">レポート情報</param>
        /// <returns>レポート情報(Entity Framework版)</returns>
        private ReportSystemAccessEF.Report ConvertEF(ReportSystemDomain.Report report)
        {
            // 各変換メソッドで作成した子オブジェクトを設定するために用意しておく
            Patient patient = null;
            // Builds a new entity graph from the domain report. Parents and children are linked
            // through navigation properties, so a single Add of the report inserts everything.
            Order order = null;
            ExamResult examResult = null;
            Locus locus = null;
            Chemical chemical = null;
            Equipment equipment = null;
            Procedure procedure = null;
            EnforceDoctor enforceDoctor = null;
            EnforceNurse enforceNurse = null;
            Technologist technologist = null;
            Report efReport = null;
            Author author = null;
            Authenticator authenticator = null;
            Transcriber transcriber = null;
            ReportAppendix reportAppendix = null;

            // With no ExamResult, the report is built on its own, with no exam, order or patient
            // attached.
            if (report.ExamResult != null)
            {
                // The order and patient are built only when the exam result has an order. Without
                // one, the exam result is saved with a null Order.
                if (report.ExamResult.Order != null)
                {
                    // Orderからみたら親であるPatientを作成
                    if (report.ExamResult.Order.Patient != null)
                    {
                        // Patientが存在する場合のみ作成
                        patient = ConvertPatient(report.ExamResult.Order.Patient);
                        // A stored patient, kept by ClearReport for its other orders, takes the new
                        // values instead of being inserted a second time.
                        Patient stored = context.Patients.Find(patient.ID);
                        // Find looks among the context's tracked entities first and then in the
                        // database. ClearReport has already saved its deletes, so a patient whose
                        // only orders were this exam's is not found here and is inserted anew.
                        if (stored != null)
                        {
                            // SetValues copies the converted patient's scalar values onto the
                            // tracked row. Only the columns whose values differ are marked
                            // modified.
                            context.Entry(stored).CurrentValues.SetValues(patient);
                            // The tracked instance takes the place of the converted one. The order
                            // then links to the existing row, and no second Patient with the same
                            // ID is inserted.
                            patient = stored;
                        }
                    }
                    // ExamResultからみたら親であるOrderを作成
                    order = ConvertOrder(report.ExamResult.Order);

                    // patientがnullでも、そのままセットする
                    order.Patient = patient;
                }
            // Reportからみたら親であるExamResultを作成
            examResult = ConvertExamResult(report.ExamResult);

            // The order can be null here if the domain exam result had no order.
            examResult.Order = order;

            // Each child collection is optional; a null collection adds nothing. Child key values
            // such as No are copied from the domain objects as they are, with no renumbering.
            if (report.ExamResult.Loci != null)
            {
                // 親に登録するために一時オブジェクトに変換する
                foreach (ReportSystemDomain.Locus domainLocus in report.ExamResult.Loci)
                {
                    // Each converted child goes into a shared local that is overwritten on the
                    // next pass. What keeps the child is the Add into the collection below.
                    locus = ConvertLocus(domainLocus);
                    // Adding a child to the collection is what ties it to the exam. When the
                    // report graph is added in RegisterRecord, Entity Framework inserts each child
                    // with its link.
                    examResult.Loci.Add(locus);
                }
            }

            // Chemicals are attached the same way as loci, in the order the domain collection
            // gives them.
            if (report.ExamResult.Chemicals != null)
            {
                // 親に登録するために一時オブジェクトに変換する
                foreach (ReportSystemDomain.Chemical domainChemical in report.ExamResult.Chemicals)
                {
                    chemical = ConvertChemical(domainChemical);
                    examResult.Chemicals.Add(chemical);
                }
            }

            // Equipment entries attach to the same exam result, and a null collection adds none.
            if (report.ExamResult.Equipments != null)
            {
                foreach (ReportSystemDomain.Equipment domainEquipment in report.ExamResult.Equipments)
                {
                    equipment = ConvertEquipment(domainEquipment);
                    examResult.Equipments.Add(equipment);
                }
            }
            // Procedures follow the same pattern, with the No values kept exactly as given.
            if (report.ExamResult.Procedures != null)
            {
                foreach (ReportSystemDomain.Procedure domainProcedure in report.ExamResult.Procedures)
                {
                    procedure = ConvertProcedure(domainProcedure);
                    examResult.Procedures.Add(procedure);
                }
            }
            // Enforce doctors are attached to the exam result, so ClearReport deletes them by
            // ExamID alone.
            if (report.ExamResult.EnforceDoctors != null)
            {
                foreach (ReportSystemDomain.EnforceDoctor domainEnforceDoctor in report.ExamResult.EnforceDoctors)
                {
                    enforceDoctor = ConvertEnforceDoctor(domainEnforceDoctor);
                    examResult.EnforceDoctors.Add(enforceDoctor);
                }
            }
            // Enforce nurses are attached exactly as the enforce doctors are.
            if (report.ExamResult.EnforceNurses != null)
            {
                foreach (ReportSystemDomain.EnforceNurse domainEnforceNurse in report.ExamResult.EnforceNurses)
                {
                    enforceNurse = ConvertEnforceNurse(domainEnforceNurse);
                    examResult.EnforceNurses.Add(enforceNurse);
                }
            }
            // Technologists are the last exam-level collection. After this, only report-level
            // children remain.
            if (report.ExamResult.Technologists != null)
            {
                foreach (ReportSystemDomain.Technologist domainTechnologist in report.ExamResult.Technologists)
                {
                    technologist = ConvertTechnologist(domainTechnologist);
                    examResult.Technologists.Add(technologist);
                }
            }
        }

            // The report is converted whether or not an exam result exists. With no exam it is
            // saved as a lone report graph.
            efReport = ConvertReport(report);
            // The link is set on both sides so the graph stays consistent before it is saved.
            if (examResult != null)
            {
                // 親（ExamResult)に子（Reportを登録）
                examResult.Reports.Add(efReport);
                // 子に親（ExamResult)を登録
                efReport.ExamResult = examResult;
            }

            // Authors, authenticators, transcribers and appendix metadata hang off the report
            // itself. They are keyed by exam ID and revision, and ClearReport clears them the same
            // way.
            if (report.Authors != null)
            {
                // Each author is converted and added to the report, keeping the ExamID, Revision
                // and No from the domain object.
                foreach (ReportSystemDomain.Author domainAuthor in report.Authors)
                {
                    author = ConvertAuthor(domainAuthor);
                    // 親（Report）に子（Author）を登録
                    efReport.Authors.Add(author);
                }
            }
            // Authenticators are attached to the report the same way as authors.
            if (report.Authenticators != null)
            {
                foreach (ReportSystemDomain.Authenticator domainAuthenticator in report.Authenticators)
                {
                    // The converted authenticator keeps the domain's ExamID, Revision and No.
                    authenticator = ConvertAuthenticator(domainAuthenticator);
                    efReport.Authenticators.Add(authenticator);
                }
            }
            if (report.Transcribers != null)
            {
                // Transcribers are the last person collection on the report.
                foreach (ReportSystemDomain.Transcriber domainTranscriber in report.Transcribers)
                {
                    transcriber = ConvertTranscriber(domainTranscriber);
                    // 親（Report）に子（Transcriber）を登録
                    efReport.Transcribers.Add(transcriber);
                }
            }
            // Only appendix metadata enters the graph here. RegisterRecord imports the bytes
            // separately when it is asked to.
            if (report.ReportAppendixes != null)
            {
                foreach (ReportSystemDomain.ReportAppendix domainReportAppendix in report.ReportAppendixes)
                {
                    // The FileName copied here is the name that ReadAppendixFile later joins to
                    // the import folder.
                    reportAppendix = ConvertReportAppendix(domainReportAppendix);
                    // 親（Report）に子（ReportAppendix）を登録
                    efReport.ReportAppendixes.Add(reportAppendix);
                }
            }

            // The returned graph is not yet tracked by the context. RegisterRecord adds it, and
            // that Add inserts it.
            return efReport;
        }

        /// <summary>
        /// 添付ファイルの読込を行う（ＦＩＬＥを探して、BLOBにインポートする)
        /// </summary>
        /// <param name="reportAppendix"></param>
        /// <param name="filePath"></param>
        private bool ReadAppendixFile(ReportAppendix reportAppendix, string filePath)
        {
            // パラメータの添付ファイル情報でレポート添付ファイルデータを作成
            ReportAppendixData reportAppendixData = new ReportAppendixData
            {
                ExamID = reportAppendix.ExamID,
                Revision = reportAppendix.Revision,
                No = reportAppendix.No
            };

            // 既存のデータがあれば削除する。
            var query = context.ReportAppendixDatas
                    .Where(d => (d.ExamID == reportAppendix.ExamID)
                        && (d.Revision == reportAppendix.Revision)
                        && (d.No == reportAppendix.No));
            // クエリ実行
            ReportAppendixData data = query.FirstOrDefault();
            // A data row keyed the same way as an existing one would clash on insert. The old row
            // is therefore removed and saved before the new one is added.
            if (data != null)
            {
                context.ReportAppendixDatas.Remove(data);
                // This save runs inside the transaction opened by SetReport, so the deletion is
                // undone if a later step fails.
                context.SaveChanges();
            }

            // BLOB型検査添付を追加
            byte[] fileData = null;
            // FileName is appended to filePath with a backslash. For filePath C:\in and FileName
            // a.pdf, fullPath is C:\in\a.pdf.
            string fullPath = filePath + @"\" + reportAppendix.FileName;

            FileStream fs = null;
            try
            {

                // The trailing separator makes the prefix check compare whole folder names. With
                // base C:\a, the path C:\ab\x.pdf does not start with C:\a\, so a sibling folder
                // whose name merely begins the same way is refused.
                string baseFullPath = Path.GetFullPath(filePath + @"\");
                // Both paths are made absolute before the prefix comparison, so relative folders
                // and .. segments are compared in resolved form.
                string targetFullPath = Path.GetFullPath(fullPath);
                // GetFullPath resolves ".." segments in FileName before this check runs. A name
                // like ..\x.pdf resolves outside the base folder and is rejected here.
                if (!targetFullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    // This exception is raised inside the try block, so the catch block also
                    // receives it and passes it on.
                    throw new IOException("添付ファイルのパスが基準フォルダの外を指しています: " + reportAppendix.FileName);
                }

                // The file is read whole into a single array sized from the stream length. Memory
                // use therefore grows with the attachment size.
                fs = new FileStream(targetFullPath, FileMode.Open);
                // The array is sized from the file length at the moment the file is opened.
                fileData = new byte[fs.Length];
                // The whole file is requested in a single Read call into the array, starting at
                // offset 0.
                fs.Read(fileData, 0, fileData.Length);
                // データベースに登録
                reportAppendixData.FileData = fileData;
                // The stream is closed on this path only after the bytes have been placed on the
                // data row.
                fs.Close();
            }
            catch (Exception e)
            {
                // These messages go only to the console. The exception itself is rethrown without
                // change.
                Console.WriteLine("画像読み込みに失敗？");
                Console.WriteLine(e.StackTrace);
                // SetReport rolls the report back rather than store it without the image.
                throw;
            }
            // The data row is added only after the file read succeeded, and it is saved at once,
            // before RegisterRecord saves the report graph.
            context.ReportAppendixDatas.Add(reportAppendixData);
            context.SaveChanges();
            // Success always gives true. A failure leaves this method by exception instead of
            // returning a value.
            return true;
        }

        /// <summary>
        /// レポート情報の登録処理を行う。
        /// </summary>
        /// <param name="report">レポート情報(Entity Framework版)</param>
        /// <param name="filePath">ＦＩＬＥパス</param>
        /// <param name="apdxDbImport"></param>
        private void RegisterRecord(ReportSystemAccessEF.Report report, string filePath, bool apdxDbImport)
        {
            // 検査画像(BLOB型)の登録処理


            if (report.ReportAppendixes != null)
            {
                // Attachment bytes are imported only when apdxDbImport is true. Otherwise only the
                // ReportAppendix metadata rows are inserted, through the report graph below.
                if (apdxDbImport)
                {
                    // Each appendix's bytes are stored and saved before the report graph is added,
                    // using the FileName from its metadata row.
                    foreach (ReportAppendix reportAppendix in report.ReportAppendixes)
                    {
                        // The true result goes unused. A failed read or path check throws, which
                        // stops the registration and reaches SetReport's rollback.
                        ReadAppendixFile(reportAppendix, filePath);
                    }
                }
            }
            // Adding the root report adds its whole graph to the context, including ExamResult,
            // Order, Patient and every child collection, so one SaveChanges inserts them all.
            context.Reports.Add(report);
            // This save inserts the whole graph in one call. Because it runs inside SetReport's
            // transaction, it stays uncommitted until Commit.
            context.SaveChanges();
        }
        #endregion

        // 検査IDと改訂番号でReportの存在を確認する
        public bool ExistReport(ReportSystemDomain.Report report)
        {

            // The existence check uses the same key, exam ID and revision, that ClearReport
            // deletes by.
            var query = context.Reports
                    .Where(d => d.ExamID == report.ExamID && d.Revision == report.Revision);

            Report storedReport = query.FirstOrDefault();
            // Loading the first match is enough to answer the question, since any matching row
            // means the revision exists.
            if (storedReport != null)
            {
                return true;
            }
            return false;
        }

        // レポート情報の登録を行う
        public bool SetReport(ReportSystemDomain.Report report, string fPath, bool apdxDbImport)
        {

            // The variable starts as true. The catch block sets false but then throws, so only the
            // success path reaches the return.
            bool result = true;
            // ClearReport and RegisterRecord both call SaveChanges several times, so their deletes
            // and inserts become permanent only when this transaction commits. A failure in any
            // step rolls back every earlier save, so the old report is never left half deleted.
            using (System.Data.Entity.DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // 既存のレポート情報を削除する
                    ClearReport(report);

                    // レポート情報(Entity Framework版)に変換する
                    var efReport = ConvertEF(report);

                    // レポート情報(Entity Framework版)に読み込んだ情報を登録する
                    RegisterRecord(efReport, fPath, apdxDbImport);

                    // Commit is reached only after ClearReport, ConvertEF and RegisterRecord have
                    // all finished without an exception.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // The original exception is logged and kept as the inner exception of the one
                    // rethrown below.
                    logger.Error("標準テーブルへの取込に失敗しました。", e);
                    // EntityFrameworkの内部Exceptionをロギングする
                    Console.Write("DB登録でエラーが発生しました");
                    Console.Write(e.StackTrace);
                    // Rolling back undoes every SaveChanges made in this transaction, including
                    // the deletes from ClearReport and any attachment data rows already saved.
                    transaction.Rollback();
                    result = false;
                    // Callers never see false from this method. Every failure is rethrown as
                    // ReportSystemAccessException after the rollback, so result only ever returns
                    // true.
                    throw new ReportSystemAccessException("標準テーブルへの取込に失敗しました。", e);
                }
            }
            return result;
        }

        // 標準テーブルに取込処理を実行する
        public decimal ExecuteImportProprietarySystemProcedure(string reportID, int revision)
        {
            // The output value replaces this starting value only after the procedure and the
            // commit have both succeeded.
            decimal result = 0;

            using (System.Data.Entity.DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // This is an output parameter for the procedure's result. Its value can be
                    // read only after the call returns.
                    System.Data.Entity.Core.Objects.ObjectParameter returnValue = new System.Data.Entity.Core.Objects.ObjectParameter("p_result", typeof(decimal));

                    // The context's ImportProprietary call receives the report ID, the revision
                    // and the output parameter, inside the transaction opened above.
                    context.ImportProprietary(reportID, revision, returnValue);
                    // Committing makes whatever the procedure changed permanent. A failure before
                    // this point is rolled back in the catch block.
                    transaction.Commit();
                    // The value is read after the commit. A failure in the call or the commit is
                    // rethrown, so -1 is never returned to the caller.
                    result = (decimal)returnValue.Value;
                } 
                catch (Exception e)
                {
                    logger.Error("自システム取込プロシージャの実行に失敗しました。", e);
                    // The rollback runs before the exception is wrapped and rethrown, so nothing
                    // from a failed call is kept.
                    transaction.Rollback();
                    result = -1;
                    throw new ReportSystemAccessException("自システム取込プロシージャの実行に失敗しました。", e);
                }
            }
            // On success, this returns the p_result value that the procedure reported, as a
            // decimal.
            return result;
        }
    }
}
