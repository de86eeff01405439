using System;

namespace ReportSystemAccess
{
    /// <summary>
    /// 報告書検索条件
    /// </summary>
    public class ReportSearchParameter
    {
        /// <summary>
        /// 患者ID
        /// </summary>
        public string PatientID { set; get; }
        /// <summary>
        /// 検査日（開始）
        /// </summary>
        public DateTime? ExamDateFrom { set; get; }
        /// <summary>
        /// 検査日（終了）
        /// </summary>
        public DateTime? ExamDateTo { set; get; }
        /// <summary>
        /// 受付番号
        /// </summary>
        public string AccessionNo { set; get; }
        /// <summary>
        /// 最終更新日（開始）
        /// </summary>
        public DateTime? LastUpdateDateFrom { set; get; }
        /// <summary>
        /// 最終更新日（終了）
        /// </summary>
        public DateTime? LastUpdateDateTo { set; get; }
        /// <summary>
        /// 状態
        /// </summary>
        public string Status { set; get; }
        /// <summary>
        /// 検査モダリティ
        /// </summary>
        public string Modality { set; get; }
    }

    /// <summary>
    /// 報告書検索結果行
    /// </summary>
    public class SearchResultItem
    {
        /// <summary>
        /// 報告書ID
        /// </summary>
        public string ReportID { set; get; }
        /// <summary>
        /// リビジョン
        /// </summary>
        public int Revision { set; get; }
        /// <summary>
        /// 患者ID
        /// </summary>
        public string PatientID { set; get; }
        /// <summary>
        /// 検査日
        /// </summary>
        public DateTime? ExamDate { set; get; }
        /// <summary>
        /// 作成日時
        /// </summary>
        public DateTime? DrawDate { set; get; }
        /// <summary>
        /// 受付番号
        /// </summary>
        public string AccessionNo { set; get; }
        /// <summary>
        /// 状態
        /// </summary>
        public string Status { set; get; }
        /// <summary>
        /// 検査モダリティ
        /// </summary>
        public string Modality { set; get; }
    }
}
