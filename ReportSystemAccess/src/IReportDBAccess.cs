using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using ReportSystemDomain;

namespace ReportSystemAccess
{
    /// <summary>
    /// 文書管理システムからアクセスするための機能を提供
    ///
    /// IReportDBAccessを実装したもの(DLL化)と、文書管理システムdllとを組み合わせ
    /// て動作する。
    /// </summary>
    public interface IReportDBAccess : IDisposable
    {
        /// <summary>
        /// 文書管理システム連携の初期化を行う
        /// ※文書DBと接続するためのパラメータ
        /// </summary>
        void Init(NameValueCollection config);

        /// <summary>
        /// 検索条件に該当する報告書の件数を取得する
        /// </summary>
        /// <param name="param">検索条件</param>
        int CountReports(ReportSearchParameter param);

        /// <summary>
        /// 検索条件に該当する報告書を取得する
        /// </summary>
        /// <param name="param">検索条件</param>
        IEnumerable<SearchResultItem> FindReports(ReportSearchParameter param);

        /// <summary>
        /// 指定したIDの報告書を取得する
        /// </summary>
        /// <param name="reportID">報告書ID</param>
        /// <param name="revision">リビジョン</param>
        /// <returns>報告書インスタンス。報告書を取得できない場合はnull</returns>
        Report GetReport(string reportID, int revision);

        /// <summary>
        /// 報告書を文書管理に登録する
        /// </summary>
        /// <param name="report">報告書インスタンス</param>
        /// <param name="fPath">アップロードされたファイルのパス</param>
        /// <param name="apdxDbImport">参照権限設定。false：参照権限なし/true：参照権限あり</param>
        /// <returns>報告書登録結果(true:正常/false:異常)</returns>
        bool SetReport(Report report, string fPath, bool apdxDbImport);

        /// <summary>
        /// 報告書の存在チェック
        /// </summary>
        /// <param name="report">存在確認したい報告書エンティティ</param>
        /// <returns>報告書が存在したらtrue</returns>
        bool ExistReport(Report report);

        /// <summary>
        /// 自社システムの登録プロシージャー呼び出し
        /// </summary>
        /// <param name="reportID">報告書ID</param>
        /// <param name="revision">リビジョン番号</param>
        /// <returns>ID（正常時）</returns>
        decimal ExecuteImportProprietarySystemProcedure(string reportID, int revision);
    }
}
