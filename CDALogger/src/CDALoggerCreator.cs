/*
 * Builds log4net loggers for the import tool. The operation logger comes from the configuration
 * file, which is loaded once under a shared lock. Each file logger is keyed by name and root
 * folder, loses any earlier appender and gets a new appender writing name.log in that folder.
 * Closing a file logger detaches its appender and releases the file.
 */
using System.IO;
using System.Reflection;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace CDALogger
{
    /// <summary>
    /// CDA取込ツールとデータアクセスが使うロガーを作成する。
    /// 操作ログはアプリケーション構成ファイルの log4net セクションに従い、
    /// 正常ログとエラーログは検索ルートフォルダごとにそのフォルダへファイルを書く。
    /// </summary>
    public class CDALoggerCreator
    {
        /// <summary>操作ログのロガー名（構成ファイルの logger name）</summary>
        private const string OperationLoggerName = "OperationLogger";

        /// <summary>
        /// A single lock guards both the configuration flag and appender changes on file loggers,
        /// so concurrent callers neither configure twice nor attach duplicate appenders.
        /// </summary>
        private static readonly object lockObject = new object();

        private static bool configured = false;

        /// <summary>
        /// 操作ログ用ロガーを作成する。初回に構成ファイルから log4net を構成する。
        /// </summary>
        public ILog CreateOperationLogger()
        {
            lock (lockObject)
            {
                if (!configured)
                {
                    // Loads the log4net section of the configuration file into this assembly's
                    // repository. The flag keeps later calls from loading it again.
                    XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()));
                    configured = true;
                }
            }
            return LogManager.GetLogger(Assembly.GetExecutingAssembly(), OperationLoggerName);
        }

        /// <summary>
        /// 正常ログ用ロガーを作成する（rootFolder\name.log）
        /// </summary>
        public ILog CreateNormalLogger(string rootFolder, string name)
        {
            return CreateFileLogger(rootFolder, name);
        }

        /// <summary>
        /// エラーログ用ロガーを作成する（rootFolder\name.log）
        /// </summary>
        public ILog CreateErrorLogger(string rootFolder, string name)
        {
            return CreateFileLogger(rootFolder, name);
        }

        /// <summary>
        /// 正常ログ用ロガーのファイルを閉じる
        /// </summary>
        public void CloseNormalLogger(string rootFolder, ILog logger)
        {
            CloseFileLogger(logger);
        }

        /// <summary>
        /// エラーログ用ロガーのファイルを閉じる
        /// </summary>
        public void CloseErrorLogger(string rootFolder, ILog logger)
        {
            CloseFileLogger(logger);
        }

        /// <summary>
        /// Dots in the folder become underscores because log4net reads dots in a logger name as
        /// hierarchy levels. For example, name "error" with root C:\data\v1.2 gives the logger
        /// "error@C:\data\v1_2".
        /// </summary>
        private ILog CreateFileLogger(string rootFolder, string name)
        {
            // フォルダと名前の組ごとに別のロガーにする
            ILog log = LogManager.GetLogger(Assembly.GetExecutingAssembly(), name + "@" + rootFolder.Replace('.', '_'));
            Logger logger = (Logger)log.Logger;

            lock (lockObject)
            {
                // Removes the appender from any earlier call with the same name and folder, so
                // creating the logger again does not write each line twice.
                CloseFileLogger(log);

                PatternLayout layout = new PatternLayout("%date [%level] %message%newline%exception");
                layout.ActivateOptions();

                FileAppender appender = new FileAppender();
                appender.Name = name;
                appender.File = Path.Combine(rootFolder, name + ".log");
                appender.AppendToFile = true;
                appender.Encoding = Encoding.UTF8;
                // MinimalLock opens the file only for each write, so the file is not held open
                // between log calls.
                appender.LockingModel = new FileAppender.MinimalLock();
                appender.Layout = layout;
                appender.ActivateOptions();

                logger.AddAppender(appender);
                // With additivity off, these lines stay out of appenders on ancestor loggers, such
                // as those configured for the operation log.
                logger.Additivity = false;
                logger.Level = Level.All;
                // Marks the repository as configured so that file logging works even when
                // CreateOperationLogger has never run.
                logger.Repository.Configured = true;
            }
            return log;
        }

        private void CloseFileLogger(ILog log)
        {
            // 取り外したアペンダーは閉じられ、ファイルが解放される
            ((Logger)log.Logger).RemoveAllAppenders();
        }
    }
}
