using System;
using System.Collections.Specialized;

namespace ReportAppendixAccess
{
    /// <summary>
    /// 添付ファイル取得を行うインターフェース
    /// </summary>
    public interface IReportAppendixWriter : IDisposable
    {

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        void Init(System.Collections.Specialized.NameValueCollection config);

        /// <summary>
        /// ファイルをダウンロードします
        /// </summary>
        /// <param name="appendix">添付ファイル</param>
        /// <param name="filePath">ダウンロード先のパス</param>
        bool WriterAppendixFile(ReportSystemDomain.ReportAppendix appendix, string filePath); 
    }
}
