/*
 * Copies a report appendix from the file system to a destination path the caller gives. Init must
 * run first: it stores the root folder from the "imageRootPath" setting and creates the logger
 * that WriterAppendixFile relies on. When that setting is missing or empty, each appendix FileName
 * is taken as a full source path; otherwise it is joined to the root. The result is true after a
 * copy and false for an empty name or a missing source, while copy failures are logged and then
 * rethrown.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace ReportAppendixAccess
{
    /// <summary>
    /// ファイルシステムにアクセスして添付ファイルをダウンロードします
    /// </summary>
    public class FileReportAppendixWriter : IReportAppendixWriter
    {
        private string imageRootPath;

        /// <summary>
        /// Init sets this to true only when no root folder is configured; otherwise it keeps its
        /// default of false.
        /// </summary>
        private bool absoluteAppendixPath;

        private log4net.ILog logger;
        /// <summary>
        /// ファイルシステムによるアクセスの場合の初期化を行います。
        /// </summary>
        /// <param name="config"></param>
        public void Init(System.Collections.Specialized.NameValueCollection config)
        {
            // 添付ファイル ルートフォルダ
            this.imageRootPath = config["imageRootPath"];

            // 添付ファイルを絶対パスで保持しているかどうかのフラグ
            if (string.IsNullOrEmpty(this.imageRootPath))
            {
                this.absoluteAppendixPath = true;
            }

            // logger 取得
            CDALogger.CDALoggerCreator creator = new CDALogger.CDALoggerCreator();
            logger = creator.CreateOperationLogger();

            logger.InfoFormat("添付ファイルルートフォルダ : {0}", this.imageRootPath);
        }

        /// <summary>
        /// ファイルをダウンロードします
        /// </summary>
        /// <param name="appendix">添付ファイル</param>
        /// <param name="filePath">ダウンロード先のパス</param>
        public bool WriterAppendixFile(ReportSystemDomain.ReportAppendix appendix, string filePath)
        {
            if (String.IsNullOrEmpty(appendix.FileName))
            {
                logger.Error("コピー元添付ファイル名が空です");
                return false;
            }

            string fromFilePath = null;

            // imageRootPath と fileName を PathCombine で結合した値がコピー元のパス
            if (!this.absoluteAppendixPath)
            {
                // For example, root C:\img and FileName a\b.png give C:\img\a\b.png; a rooted
                // FileName replaces the root entirely under Path.Combine.
                fromFilePath = Path.Combine(this.imageRootPath, appendix.FileName);
            }
            // fileName が絶対パスの場合
            else
            {
                fromFilePath = appendix.FileName;
            }

            logger.InfoFormat("コピー元ファイル: {0}", fromFilePath);

            if (File.Exists(fromFilePath))
            {
                try
                {
                    // Overwrite is true, so an existing file at the destination is replaced rather
                    // than causing an exception.
                    File.Copy(fromFilePath, filePath, true);
                }
                catch (Exception ex)
                {
                    logger.Error("コピー元ファイルのコピーに失敗しました。", ex);
                    throw ex;
                }

                return true;
            }
            else
            {
                logger.Error("コピー元ファイルが存在しません");
                return false;
            }
        }

        #region Dispose
        public void Dispose()
        {
        }

        #endregion
    }
}
