/*
 * Finds CDA XML files under one or more root folders, lists them in a grid, checks each file
 * against an XML schema, and imports the valid ones into a report database. It then runs an import
 * procedure for the local system on each imported report. A search walks root, then eight-digit
 * date folder, then report folder, then file, and keeps only names that pass filterCDA; the paths
 * go into searchDirList and the rows into tableResult. Both import buttons open a ProgressForm
 * whose BackgroundWorker runs ProgressForm_DoWork or ProgressForm_TakeinOwnSystem_DoWork. Each run
 * writes to one log pair per search root and writes a status back to each row. The window position
 * is restored and saved through user32.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Configuration;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.WindowsAPICodePack.Dialogs;
using ReportSystemAccess;
using ReportSystemDomain;
using CDASchema;
using System.Xml.Serialization;
using CDAReportMapping;
using log4net;
using CDALogger;
using System.ComponentModel;
using CDAXmlCheckLib;
using System.Reflection;
namespace CDAXmlImport
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Cached answer of IsDgridResultSelected. The two import workers and their launchers use
		/// it together with _rbtnSearchOnly_IsChecked to choose between every searched file and
		/// only the ticked grid rows.
		/// </summary>
		private bool _isDgridResultSelected = false;

		/// <summary>
		/// Used in OnSourceInitialized, so that a window saved while minimized reopens in its
		/// normal state.
		/// </summary>
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWMINIMIZED = 2;

		/// <summary>
		/// Positions of the underscore-separated fields in a CDA file name. For "h_p_d_a_r_3.xml"
		/// the split gives six fields, and field 5 is "3.xml", so the revision still has to be
		/// split on '.' before parsing.
		/// </summary>
		private const int CDA_NAME_HOS_CODE = 0;
		private const int CDA_NAME_PATIENT_ID = 1;
		private const int CDA_NAME_EXAM_DATE = 2;
		private const int CDA_NAME_ACCESSION_NO = 3;
		private const int CDA_NAME_REPORT_ID = 4;
		private const int CDA_NAME_REVISION = 5;

		/// <summary>
		/// Joins several root folders in tboxSearchDir into one string, for example "C:\a|C:\b".
		/// </summary>
		private const char DIR_NAME_SEPARATE_CHAR = '|';

		private const int DGRID_RESULT_EXAM_DATE_NUM = 3;
		private const int DGRID_RESULT_TARGET_DIR_NUM = 7;
		private const int DIR_POS_EXAM_DATE_FROM_SPLIT_ARRAY_LENGTH = -3;
		/// <summary>
		/// Number of trailing path parts that getSearchRootFromXMLFullPath drops to get from a CDA
		/// file back to its search root: the file name, the report folder and the date folder.
		/// </summary>
		private const int DIR_POS_SEARCH_DIR_ROOT = -3;

		/// <summary>
		/// Created anew by inputCDAFiles or takeinOwnSystem for each run. The worker thread reads
		/// and writes it for the pause flag, the error count, the start time and the final
		/// finishProgress call.
		/// </summary>
		private ProgressForm progressForm;

		/// <summary>
		/// Built once by InitResultData. resultClear empties its rows but keeps the table, so the
		/// same columns stay in use for the whole session.
		/// </summary>
		private DataTable tableResult = null;
		private ILog operationLogger;
		private DataRow beginDataRow;
		private ILog normalLogger;
		private ILog errorLogger;
		/// <summary>
		/// totalCount counts every file the CDA worker visits, including badly named ones. The
		/// worker methods declare local successCount and errorCount that hide these two fields.
		/// </summary>
		private int totalCount;
		private int successCount;
		private int errorCount;
		/// <summary>
		/// Set by CDACheck and by the catch blocks for the current file. Reset before each file and
		/// read when the error log entry is written.
		/// </summary>
		private string errorReason;
		private Exception errorReasonException;

		//検索を押下のタイミングで変えない
		private bool _rbtnSearchOnly_IsChecked = true;

		/// <summary>
		/// Full paths of the files that passed filterCDA in the last search. Replaced with a new
		/// list on each search and on Clear.
		/// </summary>
		private List<string> searchDirList = new List<string>();

		public MainWindow()
		{
			InitializeComponent();
			cboxChoseAll.IsEnabled = false;

			// 起動ログ出力
			CDALoggerCreator loggerCreator = new CDALoggerCreator();
			// One operation logger for the whole session. The per-root normal and error loggers
			// are created only for the length of an import run.
			this.operationLogger = loggerCreator.CreateOperationLogger();
			this.operationLogger.Info("#### CDA取込ツール起動 ####");

			// 同一キー登録上書き設定
			this.operationLogger.InfoFormat("同一レポート時 : {0}", ConfigurationManager.AppSettings["SameReportIdOverwriteMode"]);

			// 検索結果初期化
			InitResultData();

			// 各アクセス先出力
			if (this.operationLogger.IsDebugEnabled)
			{
				// Runs only when debug logging is on. Each section names the assembly and type
				// that are later loaded by reflection, the first one through
				// CreateReportSystemAccess.
				NameValueCollection appSection = (NameValueCollection)ConfigurationManager.GetSection("reportSystemAccessConfig");

				this.operationLogger.DebugFormat("レポートデータベースアクセス : アセンブリ[{0}] タイプ[{1}]",
								appSection["assembly"],
								appSection["type"]
								);

				NameValueCollection appendixSection = (NameValueCollection)ConfigurationManager.GetSection("reportAppendixConfig");

				this.operationLogger.DebugFormat("添付ファイルアクセス : アセンブリ[{0}] タイプ[{1}]",
								appendixSection["assembly"],
								appendixSection["type"]
								);
			}
		}

		//参照ボタン
		private void btnRef_Click(object sender, RoutedEventArgs e)
		{
			// With an empty box, the picked folder becomes the whole value. Otherwise the existing
			// folders are re-joined with '|' and the picked one is added only if it is not already
			// listed.
			string str = "";

			if (tboxSearchDir.Text == null || tboxSearchDir.Text.Equals(""))
			{
				str = this.OpenDialog();
			}
			else
			{
				string[] dirArray = SeparateDir(tboxSearchDir.Text);
				bool isJoin = false;
				string dialogStr = this.OpenDialog();
				foreach (string dir in dirArray)
				{
					if (dir.Equals(dialogStr))
					{
						isJoin = true;
						break;
					}
				}

				for (int i = 0; i < dirArray.Length; i++)
				{
					str += dirArray[i];
					if (i != dirArray.Length - 1)
					{
						str += DIR_NAME_SEPARATE_CHAR;
					}
				}

				if (!isJoin)
				{
					str += DIR_NAME_SEPARATE_CHAR + dialogStr;
				}
			}

			//臨床データのルート格納フォルダ
			tboxSearchDir.Text = str;
		}

		private void btnClear_Click(object sender, RoutedEventArgs e)
		{
			allClear();
		}

		private void mitemVersion_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// バージョン情報ダイアログ表示
				Window versionDialog = new VersionDialog();
				versionDialog.Owner = this;
				versionDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		private void mitemOpenWebJIRA_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Hands the address held in the resources to the shell to open. Failures are
				// logged and shown in a message box.
				System.Diagnostics.Process.Start(Properties.Resources.jiraUrl);
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		//検索ボタン
		private void btnSearch_Click(object sender, RoutedEventArgs e)
		{
			// Zero found leaves the status text and the import buttons as they were.
			int searchResultNum = ShowSearchResultList();
			if (searchResultNum == 0)
			{
				return;
			}

			tblockStatus.Text = "検索完了しました。";

			//検索専用の場合に取込可に
			if (rbtnSeachOnly.IsChecked.Value)
			{
				btnTakeinCDA.IsEnabled = true;
				btnTakeinOwnSystem.IsEnabled = true;
			}
		}

		//データグリッド上の左上にあるチェックボタン
		private void cboxChoseAll_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				//データのすべて選択　非選択処理
				bool isSelectAll = (bool)cboxChoseAll.IsChecked;
				// Sets every row's select flag to the box's value, and sets both import buttons to
				// the same value. With no rows, the buttons keep their state.
				foreach (DataRowView dr in dgridResult.Items)
				{
					dr.Row["select"] = isSelectAll;
					//取込処理ボタン　使用可　不可
					this.btnTakeinOwnSystem.IsEnabled = isSelectAll;
					this.btnTakeinCDA.IsEnabled = isSelectAll;
				}
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		private void statusChangeBlankAll()
		{
			try
			{
				// Clears the status only on ticked rows, so an earlier result stays on rows this
				// run will not touch.
				foreach (DataRowView dr in dgridResult.Items)
				{
					if ((bool)dr.Row["select"])
					{
						dr.Row["Status"] = "";
					}
				}
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		private void rbtnShowList_Checked(object sender, RoutedEventArgs e)
		{
			// The worker methods read this field, not the radio button, because the button belongs
			// to the UI thread.
			_rbtnSearchOnly_IsChecked = false;
		}

		private void rbtnSeachOnly_Checked(object sender, RoutedEventArgs e)
		{
			_rbtnSearchOnly_IsChecked = true;
		}

		private void btnTakeinOwnSystem_Click(object sender, RoutedEventArgs e)
		{
			statusChangeBlankAll();
			this.takeinOwnSystem();
		}

		private void btnTakeinCDA_Click(object sender, RoutedEventArgs e)
		{
			statusChangeBlankAll();
			// In search-only mode with nothing ticked, the grid is emptied. The worker then
			// appends one row per processed file through setSearchResultRowFromFullPath.
			// IsDgridResultSelected also refreshes _isDgridResultSelected, which inputCDAFiles and
			// the worker read.
			if (rbtnSeachOnly.IsChecked.Value && !IsDgridResultSelected())
			{
				resultClear();
			}
			this.inputCDAFiles();
		}
		// 処理本体
		private void ProgressForm_DoWork(object sender, DoWorkEventArgs e)
		{
			this.operationLogger.Info("## CDA取込開始 ##");

			// Runs on the BackgroundWorker thread. Grid updates go through Dispatcher.Invoke,
			// except the status written on an existing row view.
			BackgroundWorker worker = (BackgroundWorker)sender;
			progressForm.startTime = DateTime.Now;

			List<string> choseItemDirList = null;

			int itemCount = 0;
			int successCount = 0;
			int errorCount = 0;
			bool isNotSelected = false;

			// Search-only mode with no ticked row processes every searched file. Otherwise the
			// loop walks every grid row and skips unticked ones, so itemCount is the row count,
			// and tgtXmlFiles holds only the ticked paths, which are used for the logger tables.
			if (_rbtnSearchOnly_IsChecked && !_isDgridResultSelected)
			{
				choseItemDirList = searchDirList;
				itemCount = searchDirList.Count;
				isNotSelected = true;
			}
			else
			{
				choseItemDirList = getChoseItemDir();
				itemCount = dgridResult.Items.Count;
				isNotSelected = false;
			}

			if (itemCount == 0)
			{
				return;
			}

			string[] tgtXmlFiles = choseItemDirList.ToArray();
			if (isNotSelected)
			{
				// Orders files by the exam-date field. Eight-digit yyyyMMdd strings compare in
				// date order, so older examinations are imported first. Every entry passed
				// filterCDA, so index 2 exists.
				Array.Sort(tgtXmlFiles, (a, b) =>
				{
					string cda1Name = System.IO.Path.GetFileName(a);
					string cda2Name = System.IO.Path.GetFileName(b);
					string[] cda1NameSeparated = SeparateUnderscore(cda1Name);
					string[] cda2NameSeparated = SeparateUnderscore(cda2Name);
					return cda1NameSeparated[CDA_NAME_EXAM_DATE].CompareTo(cda2NameSeparated[CDA_NAME_EXAM_DATE]);
				});
			}

			NameValueCollection appSettings = (NameValueCollection)ConfigurationManager.GetSection("appSettings");
			string sameReportIdOverwriteModeConfig = appSettings["SameReportIdOverwriteMode"];

			string appendixImgMethod = appSettings["AppendixImgMethod"];
			string appendixImgMoveTarget = appSettings["AppendixImgMoveTarget"];

			string checkErrCDASaveTarget = appSettings["CheckErrCDASaveTarget"];
			// The copy target for files that fail the check is created once, before the loop.
			// Later copies only create the two subfolders beneath it.
			Directory.CreateDirectory(checkErrCDASaveTarget);

			bool isSameReportIdOverwrite = false;
			// Only "overwrite", in any letter case, turns overwriting on. "skip", any other value,
			// or a missing key leaves existing reports untouched.
			if (sameReportIdOverwriteModeConfig != null)
			{
				if (sameReportIdOverwriteModeConfig.ToLower().Equals("overwrite"))
				{
					isSameReportIdOverwrite = true;
				}
				else if (sameReportIdOverwriteModeConfig.ToLower().Equals("skip"))
				{
					isSameReportIdOverwrite = false;
				}
			}

			// Only "db", in any letter case, stores appendix images through the database. Any
			// other value uses file mode, where images are copied under AppendixImgMoveTarget.
			bool isAppendixImageDb = false;
			if (appendixImgMethod != null)
			{
				if (appendixImgMethod.ToLower().Equals("db"))
				{
					isAppendixImageDb = true;
				}
				else if (appendixImgMethod.ToLower().Equals("file"))
				{
					isAppendixImageDb = false;
				}
			}

			// One logger of each kind per distinct search root, keyed by
			// getSearchRootFromXMLFullPath. They are built from the same list the loop walks, so
			// every lookup below finds its key. They are closed in the outer finally.
			Dictionary<string, ILog> normalLoggerTable = this.createNormalLoggerTable(tgtXmlFiles);
			Dictionary<string, ILog> errorLoggerTable = this.createErrorLoggerTable(tgtXmlFiles);

			IReportDBAccess reportDBAccess = null;
			POCD_MT000040ClinicalDocument cda = null;

			CDAReportMapper cdaMapper = new CDAReportMapperImpl();
			CDAReader cdaReader = new CDAReader();

			string fileNameWithoutExtension = null;
			string[] splitUnderscore;

			bool skipFlag = false;
			bool reportExists = false;

			bool isSuccess = true;

			bool formatResult;

			this.errorReason = null;
			this.errorReasonException = null;

			try
			{
				DateTime startTime = DateTime.Now;

				this.totalCount = 0;
				successCount = 0;
				errorCount = 0;

				for (int i = 0; i < itemCount; i++)
				{
					MethodInvoker sri = null;
					MethodInvoker scroll = null;

					string inputStatus = "";
					string tgtXmlFile = null;
					DataRowView currentRowView = null;

					if (isNotSelected)
					{
						tgtXmlFile = tgtXmlFiles[i];
					}
					else
					{
						currentRowView = (DataRowView)dgridResult.Items[i];

						if (!(bool)(currentRowView.Row["select"]))
						{
							continue;
						}

						tgtXmlFile = (string)currentRowView.Row["_TargetXMLPath"];
					}

					string tgtRootDir = this.getSearchRootFromXMLFullPath(tgtXmlFile);

					this.operationLogger.InfoFormat("CDAファイル[{0}]", tgtXmlFile);

					// The instance fields point at this file's root loggers, so the error logging
					// below writes into that root's log.
					this.normalLogger = normalLoggerTable[tgtRootDir];
					this.errorLogger = errorLoggerTable[tgtRootDir];

					this.errorReason = null;
					this.errorReasonException = null;

					//waitFlg == trueの場合に取込一時停止
					if (this.progressForm._waitFlg)
					{
						// Polls every 100 ms until the progress form clears the flag. Cancellation
						// is checked only after such a pause ends, at the start of the next file.
						// It logs the counts so far and sets e.Cancel, and the outer finally still
						// closes the loggers.
						while (this.progressForm._waitFlg)
						{
							Thread.Sleep(100);
						}

						if (worker.CancellationPending)
						{
							TimeSpan ts = DateTime.Now - startTime;
							this.operationLogger.InfoFormat(
								"CDA取込 処理件数[{0}] 出力件数[{1}] エラー件数[{2}] 処理時間[{3:dd\\.hh\\:mm\\:ss\\.FFF}]",
								totalCount,
								successCount,
								errorCount,
								ts);
							this.operationLogger.Info("## CDA取込中止 ##");

							e.Cancel = true;
							return;
						}
					}

					string directoryName = Path.GetDirectoryName(tgtXmlFile);
					fileNameWithoutExtension = Path.GetFileNameWithoutExtension(tgtXmlFile);

					splitUnderscore = fileNameWithoutExtension.Split('_');

					this.totalCount += 1;

					// A name that does not split into exactly six parts is only logged. It counts
					// in totalCount, but not as an error or a success, and it gets no grid row or
					// progress report.
					if (splitUnderscore == null || splitUnderscore.Count() != 6)
					{
						this.operationLogger.ErrorFormat("CDA取込 対象ファイル[{0}]はファイル命名規則が不正なため無視されます。", tgtXmlFile);
					}
					else
					{
						try
						{
							// Any exception while checking is treated as a failed check.
							formatResult = CDACheck(tgtXmlFile);
						}
						catch (Exception e1)
						{
							// A file that can't be checked fails alone, as one that fails the check.
							this.operationLogger.Error("CDA取込中にエラーが発生しました。", e1);
							this.errorReason = e1.Message;
							this.errorReasonException = e1;
							formatResult = false;
						}
						if (!formatResult)
						{
							this.operationLogger.ErrorFormat("CDA取込 対象ファイル[{0}]は不正データのため無視されます。", tgtXmlFile);
							// Copies the failed file under the target, keeping its last two
							// folders. For example, root\D\R\f.xml goes to target\D\R\f.xml. A
							// path with fewer than two parts goes straight under target. Copy
							// failures are logged and do not stop the run.
							if (checkErrCDASaveTarget != null)
							{
								try
								{
									String fileName = System.IO.Path.GetFileName(tgtXmlFile);
									String directPath = System.IO.Path.GetDirectoryName(tgtXmlFile);
									String[] dirPaths = directPath.Split('\\');

									String subPath = string.Empty;
									if (dirPaths != null && dirPaths.Count() >= 2)
									{
										subPath = "\\"
												+ dirPaths[dirPaths.Count() - 2]
												+ "\\"
												+ dirPaths[dirPaths.Count() - 1];

										Directory.CreateDirectory(checkErrCDASaveTarget + subPath);
									}

									String copyPath = checkErrCDASaveTarget + subPath + "\\" + fileName;
									File.Copy(tgtXmlFile, copyPath, true);
									this.operationLogger.InfoFormat("チェックエラーのレポート[{0}](CDA)を[{1}]にコピーしました。", fileName, copyPath);
								}
								catch (Exception)
								{
									this.operationLogger.Error("チェックエラーレポート(CDA)のコピーに失敗しました。");
								}
							}
						}

						// Reset for each file, so a status or report from the previous file does
						// not carry over.
						isSuccess = true;
						Report report = null;
						inputStatus = "";

						if (formatResult)
						{
							this.operationLogger.InfoFormat("CDA取込 対象ファイル[{0}]を処理します。", tgtXmlFile);
							skipFlag = false;

							try
							{
								// A new database access object for each file. The finally below
								// disposes it and sets it to null, whatever the outcome.
								reportDBAccess = CreateReportSystemAccess();

								cda = cdaReader.ReadCDA(tgtXmlFile);

								splitUnderscore = fileNameWithoutExtension.Split('_');
								string reportId = splitUnderscore[CDA_NAME_REPORT_ID];
								// The report ID and revision come from the file name, not the
								// document. For "h_p_d_a_r_3", field 4 gives "r" and field 5
								// parses to 3.
								int revision = int.Parse(splitUnderscore[CDA_NAME_REVISION]);

								report = cdaMapper.ImportCDA(cda, directoryName, fileNameWithoutExtension, reportId, revision);

								// If the report already exists, the overwrite setting decides.
								// Skipping still counts as success, with the status "スキップ".
								reportExists = reportDBAccess.ExistReport(report);
								skipFlag = false;
								if (reportExists)
								{
									if (isSameReportIdOverwrite)
									{
										skipFlag = false;
										operationLogger.InfoFormat("レポートID[{0}]版番号[{1}]が既に存在しますが、上書きして登録します。",
											report.ExamID, report.Revision);
									}
									else
									{
										skipFlag = true;
										operationLogger.InfoFormat("レポートID[{0}]版番号[{1}]が既に存在するため、登録をスキップします。",
											report.ExamID, report.Revision);
									}
								}

								if (!skipFlag)
								{
									// Before SetReport, each appendix FileName is rewritten to its
									// target path under AppendixImgMoveTarget. The layout is
									// fields 2, 3, and 4 of the image name, with ".1.4" and ".1.8"
									// added to the first two. Example: "a_b_c_d_e.jpg" becomes
									// target\c.1.4\d.1.8\e\a_b_c_d_e.jpg. Any other extension,
									// such as .JPG, is dropped from its own name in the same way.
									if (appendixImgMoveTarget != null && !isAppendixImageDb && report.ReportAppendixes != null)
									{
										String filenameSimple = null;
										foreach (ReportAppendix rapp in report.ReportAppendixes)
										{
											if (rapp.FileName.EndsWith(".jpg"))
											{
												filenameSimple = rapp.FileName.Replace(".jpg", string.Empty);
											}
											else if (rapp.FileName.EndsWith(".jpeg"))
											{
												filenameSimple = rapp.FileName.Replace(".jpeg", string.Empty);
											}
											else
											{
												filenameSimple = Path.GetFileNameWithoutExtension(rapp.FileName);
											}

											splitUnderscore = filenameSimple.Split('_');

											string imgTgt = appendixImgMoveTarget;

											if (!imgTgt.EndsWith("\\"))
											{
												imgTgt = imgTgt + "\\";
											}

											imgTgt = imgTgt + splitUnderscore[CDA_NAME_EXAM_DATE] + ".1.4" + "\\" + splitUnderscore[CDA_NAME_ACCESSION_NO] + ".1.8" + "\\" + splitUnderscore[CDA_NAME_REPORT_ID];
											String imgTgtName = imgTgt + "\\" + rapp.FileName;
											rapp.FileName = imgTgtName;
										}
									}

									// SetReport receives the rewritten appendix names. The copy
									// below uses each name's file part as the source in the CDA's
									// folder, and the rewritten name as the destination.
									isSuccess = reportDBAccess.SetReport(report, directoryName, isAppendixImageDb);

									if (isSuccess && appendixImgMoveTarget != null && !isAppendixImageDb && report.ReportAppendixes != null)
									{
										foreach (ReportAppendix rapp in report.ReportAppendixes)
										{
											String srcName = directoryName + "\\" + Path.GetFileName(rapp.FileName);

											String dirName = Path.GetDirectoryName(rapp.FileName);

											try
											{
												Directory.CreateDirectory(dirName);

												String copyName = rapp.FileName;
												// Overwrites an existing copy. A failed copy is
												// logged, but the report still counts as imported.
												File.Copy(srcName, copyName, true);
												this.operationLogger.InfoFormat("添付画像[{0}]を[{1}]にコピーしました。", rapp.FileName, dirName);
											}
											catch (Exception)
											{
												this.operationLogger.Error("添付画像のコピーに失敗しました。");
											}
										}
									}

									//自システム取込を直接呼び出し
									try
									{
										// Runs once the report write has been attempted, including
										// when SetReport returned false. A negative result, or an
										// exception, marks the file as a local-system import
										// error. An InvalidOperationException is also shown in a
										// message box.
										decimal res = reportDBAccess.ExecuteImportProprietarySystemProcedure(report.ExamID, report.Revision);

										this.operationLogger.InfoFormat("自システム取込プロシージャ実行結果 : {0}", res);

										if (res < 0)
										{
											operationLogger.Error("自システム取込中にエラーが発生しました。");

											this.operationLogger.ErrorFormat("プロシージャ実行結果 : {0}", res);

											this.errorReason = string.Format("自システム取込に失敗しました。\nプロシージャ実行結果 : {0}", res);
											isSuccess = false;
											inputStatus = "自システム取込エラー";
										}
									}
									catch (Exception e1)
									{
										this.operationLogger.Error("自システム取込中にエラーが発生しました。", e1);
										this.errorReason = e1.Message;
										this.errorReasonException = e1;
										if (e1 is InvalidOperationException)
										{
											this.ShowExceptionMessage(e1);
										}
										isSuccess = false;
										inputStatus = "自システム取込エラー";
									}
								}
								else
								{
									isSuccess = true;
								}
							}
							catch (Exception e1)
							{
								// Catches failures from reading, mapping or writing the report.
								// The error message and exception are kept for the error log
								// below.
								this.operationLogger.Error("CDA取込中にエラーが発生しました。", e1);
								this.errorReason = e1.Message;
								this.errorReasonException = e1;
								if (e1 is InvalidOperationException)
								{
									this.ShowExceptionMessage(e1);
								}
								isSuccess = false;
								inputStatus = "CDA取込エラー";
							}
							finally
							{
								if (reportDBAccess != null)
								{
									reportDBAccess.Dispose();
									reportDBAccess = null;
								}
							}
						}
						else
						{
							isSuccess = false;
							inputStatus = "CDA取込エラー";
						}

						if (!isSuccess)
						{
							string fileName = Path.GetFileName(tgtXmlFile);
							string[] fileNameSeparated = SeparateUnderscore(fileName);
							string reportId = fileNameSeparated[CDA_NAME_REPORT_ID];
							string[] extSeparated = fileNameSeparated[CDA_NAME_REVISION].Split('.');
							// Rebuilds the report ID and revision from the full file name. For
							// "h_p_d_a_r_3.xml", "3.xml" splits on '.' and gives revision 3. The
							// error log gets a header line, then the reason with or without its
							// exception, then a blank separator line.
							int revision = int.Parse(extSeparated[0]);

							this.errorLogger.ErrorFormat("レポートID[{0}] 改版番号[{1}] ({2})", reportId, revision, tgtXmlFile);
							if (this.errorReasonException != null)
							{
								this.errorLogger.Error(this.errorReason, this.errorReasonException);
							}
							else if (this.errorReason != null)
							{
								this.errorLogger.Error(this.errorReason);
							}

							this.errorLogger.Error("");
							errorCount += 1;
							progressForm._errorCount = errorCount;
						}
						else
						{
							if (skipFlag)
							{
								inputStatus = "スキップ";
							}
							else
							{
								this.operationLogger.InfoFormat("レポートID[{0}] 版番号[{1}] を正常に取り込みました。", report.ExamID, report.Revision);
								this.normalLogger.InfoFormat("レポートID[{0}] 版番号[{1}] を正常に取り込みました。", report.ExamID, report.Revision);
								inputStatus = "OK";
							}
							successCount += 1;
						}

						// In search-only mode with nothing ticked, the grid was emptied, so a row
						// is appended on the UI thread and the view jumps to the last row.
						// Otherwise the existing row's status is set and the view scrolls to it.
						if (isNotSelected)
						{
							this.Dispatcher.Invoke(sri = () =>
							{
								this.setSearchResultRowFromFullPath(tgtXmlFile, inputStatus);
							});
							this.Dispatcher.Invoke(scroll = () =>
							{
								//最下行までスクロール
								dgridResult.ScrollIntoView(dgridResult.Items.GetItemAt(dgridResult.Items.Count - 1));
							});
						}
						else
						{
							currentRowView["Status"] = inputStatus;
							this.Dispatcher.Invoke(scroll = () =>
							{
								dgridResult.ScrollIntoView(currentRowView);
							});
						}
						// The progress value is the count of files handled so far, errors plus
						// successes. Badly named files are not included.
						worker.ReportProgress(errorCount + successCount, (errorCount + successCount).ToString() + "% 終了しました");

					}
				}

				// Reached only when the loop completes. A cancel returns earlier with its own
				// summary, and an unexpected exception goes to the catch below.
				TimeSpan elapsed = DateTime.Now - startTime;
				this.operationLogger.InfoFormat(
					"CDA取込 処理件数[{0}] 取込件数[{1}] エラー件数[{2}] 処理時間[{3:dd\\.hh\\:mm\\:ss\\.FFF}]",
					totalCount,
					successCount,
					errorCount,
					elapsed);
				this.operationLogger.Info("## CDA取込終了 ##");

			}
			catch (Exception e1)
			{
				this.operationLogger.Error("CDA取込中にエラーが発生しました。", e1);
			}
			finally
			{
				foreach (KeyValuePair<string, ILog> normalLogger in normalLoggerTable)
				{
					this.CloseNormalLogger(normalLogger.Key, normalLogger.Value);
				}

				foreach (KeyValuePair<string, ILog> errorLogger in errorLoggerTable)
				{
					this.CloseErrorLogger(errorLogger.Key, errorLogger.Value);
				}
			}

			// The finish call comes after all loggers are closed. If the user paused at that
			// moment, the worker waits until the pause is released before returning.
			progressForm.finishProgress();
			//一時停止中は待機
			if (progressForm._waitFlg)
			{
				while (progressForm._waitFlg)
				{
					Thread.Sleep(100);
				}
			}

			if (reportDBAccess != null)
			{
				reportDBAccess.Dispose();
				reportDBAccess = null;
			}
		}

		private void ProgressForm_TakeinOwnSystem_DoWork(object sender, DoWorkEventArgs e)
		{
			this.operationLogger.Info("## 自システム取込開始 ##");

			BackgroundWorker worker = (BackgroundWorker)sender;
			progressForm.startTime = DateTime.Now;

			List<string> choseItemDirList = null;

			// One database access object serves the whole run. It is disposed on the empty-list
			// return or in the finally.
			IReportDBAccess reportDBAccess = this.CreateReportSystemAccess();

			int itemCount = 0;
			int successCount = 0;
			int errorCount = 0;
			bool isNotSelected = false;

			DateTime startTime = DateTime.Now;

			// Chooses files the same way ProgressForm_DoWork does: every searched file, or only
			// the ticked grid rows.
			if (_rbtnSearchOnly_IsChecked && !_isDgridResultSelected)
			{
				choseItemDirList = searchDirList;
				itemCount = searchDirList.Count;
				isNotSelected = true;
			}
			else
			{
				choseItemDirList = getChoseItemDir();
				itemCount = dgridResult.Items.Count;
				isNotSelected = false;
			}

			if (itemCount == 0)
			{
				reportDBAccess.Dispose();
				return;
			}

			string[] cdaFileNamesFull = choseItemDirList.ToArray();
			if (isNotSelected)
			{
				Array.Sort(cdaFileNamesFull, (a, b) =>
				{
					string cda1Name = System.IO.Path.GetFileName(a);
					string cda2Name = System.IO.Path.GetFileName(b);
					string[] cda1NameSeparated = SeparateUnderscore(cda1Name);
					string[] cda2NameSeparated = SeparateUnderscore(cda2Name);
					return cda1NameSeparated[CDA_NAME_EXAM_DATE].CompareTo(cda2NameSeparated[CDA_NAME_EXAM_DATE]);
				});
			}

			Dictionary<string, ILog> normalLoggerTable = this.createNormalLoggerTable(cdaFileNamesFull);
			Dictionary<string, ILog> errorLoggerTable = this.createErrorLoggerTable(cdaFileNamesFull);

			try
			{
				for (int i = 0; i < itemCount; i++)
				{
					MethodInvoker sri = null;
					MethodInvoker scroll = null;

					string inputStatus = "";
					string cdaFileNameFull = null;
					DataRowView currentRowView = null;

					if (isNotSelected)
					{
						cdaFileNameFull = cdaFileNamesFull[i];
					}
					else
					{
						currentRowView = (DataRowView)dgridResult.Items[i];

						if (!(bool)(currentRowView.Row["select"]))
						{
							continue;
						}
						cdaFileNameFull = (string)currentRowView.Row["_TargetXMLPath"];
					}

					string fileName = Path.GetFileName(cdaFileNameFull);
					string[] fileNameSeparated = SeparateUnderscore(fileName);
					string reportId = fileNameSeparated[CDA_NAME_REPORT_ID];
					// No XML is read here. The report ID and revision come from the name alone.
					// For "h_p_d_a_r_3.xml", reportId is "r" and revision is 3.
					int revision = int.Parse(fileNameSeparated[CDA_NAME_REVISION].Split('.')[0]);

					decimal result = 0;

					string tgtRootDir = this.getSearchRootFromXMLFullPath(cdaFileNameFull);

					normalLogger = normalLoggerTable[tgtRootDir];
					errorLogger = errorLoggerTable[tgtRootDir];

					this.errorReason = null;
					this.errorReasonException = null;

					//自システム取込を直接呼び出し
					try
					{
						result = reportDBAccess.ExecuteImportProprietarySystemProcedure(reportId, revision);
						this.operationLogger.InfoFormat("自システム取込プロシージャ実行結果 : {0}", result);
					}
					catch (Exception e1)
					{
						// An exception becomes result -1, so it takes the same error branch as a
						// negative procedure result.
						result = -1;
						this.operationLogger.Error("エラーが発生しました", e1);
						this.errorReason = e1.Message;
						this.errorReasonException = e1;
					}
					finally
					{
						// A negative result logs the exception, the message, or the bare result,
						// in that order of preference. A zero or positive result counts as success
						// with status "OK".
						if (result < 0)
						{
							inputStatus = "自システム取込エラー";

							errorCount++;
							errorLogger.ErrorFormat("レポートID[{0}] 改版番号[{1}]", reportId, revision);
							if (this.errorReasonException != null)
							{
								this.errorLogger.Error(this.errorReason, this.errorReasonException);
							}
							else if (this.errorReason != null)
							{
								this.errorLogger.Error(this.errorReason);
							}
							else
							{
								this.errorLogger.ErrorFormat("自システム取込に失敗しました。\nプロシージャ実行結果 : {0}", result);
							}

							this.errorLogger.Error("");

							progressForm._errorCount = errorCount;
						}
						else
						{
							successCount++;
							inputStatus = "OK";
							this.operationLogger.InfoFormat("レポートID[{0}] 版番号[{1}] を正常に格納しました。", reportId, revision);
							this.normalLogger.InfoFormat("レポートID[{0}] 版番号[{1}] を正常に格納しました。", reportId, revision);
						}

						if (isNotSelected)
						{
							this.Dispatcher.Invoke(sri = () =>
							{
								this.setSearchResultRowFromFullPath(cdaFileNameFull, inputStatus);
							});
							this.Dispatcher.Invoke(scroll = () =>
							{
								//最下行までスクロール
								dgridResult.ScrollIntoView(dgridResult.Items.GetItemAt(dgridResult.Items.Count - 1));
							});
						}
						else
						{
							currentRowView["Status"] = inputStatus;
							this.Dispatcher.Invoke(scroll = () =>
							{
								dgridResult.ScrollIntoView(currentRowView);
							});
						}
						worker.ReportProgress(errorCount + successCount, (errorCount + successCount).ToString() + "% 終了しました");
					}

					//waitFlg == trueの場合に取込一時停止
					if (this.progressForm._waitFlg)
					{
						while (this.progressForm._waitFlg)
						{
							Thread.Sleep(100);
						}

						if (worker.CancellationPending)
						{
							TimeSpan ts = DateTime.Now - startTime;
							this.operationLogger.InfoFormat(
								"自システム取込 処理件数[{0}] 出力件数[{1}] エラー件数[{2}] 処理時間[{3:dd\\.hh\\:mm\\:ss\\.FFF}]",
								successCount + errorCount,
								successCount,
								errorCount,
								ts);
							this.operationLogger.Info("## 自システム取込中止 ##");

							e.Cancel = true;
							return;
						}
					}
				}
			}
			finally
			{
				foreach (KeyValuePair<string, ILog> normalLogger in normalLoggerTable)
				{
					this.CloseNormalLogger(normalLogger.Key, normalLogger.Value);
				}

				foreach (KeyValuePair<string, ILog> errorLogger in errorLoggerTable)
				{
					this.CloseErrorLogger(errorLogger.Key, errorLogger.Value);
				}
				reportDBAccess.Dispose();
			}
			progressForm.finishProgress();
			//一時停止中は待機
			if (progressForm._waitFlg)
			{
				while (progressForm._waitFlg)
				{
					Thread.Sleep(100);
				}
			}
		}

		/// <summary>
		/// CDAファイルの形式チェック
		/// </summary>
		/// <param name="fpath"></param>
		/// <returns></returns>
		private bool CDACheck(string fpath)
		{
			// Returns false when the schema check reports any error row, and stores the CSV of the
			// results in errorReason. Warnings are only logged. Exceptions reach the caller, which
			// treats them as a failed check.
			bool ret = true;
			var location = Assembly.GetEntryAssembly().Location;
			// The schema path is taken from settings, relative to the folder of the running
			// executable, and is then registered for the check library.
			var schemaFilePathFull = Path.GetFullPath(Path.GetDirectoryName(location) + @"\" + Properties.Settings.Default.defaultSchemaFilePath);
			operationLogger.InfoFormat("XMLスキーマ [{0}]", schemaFilePathFull);

			string schemaFilePath = Path.GetFullPath(schemaFilePathFull);
			//スキーマファイルパスを登録
			//appsettingsにスキーマパスがなくても保存はされないので注意
			XmlCheckInfo.SetSchemaFilePathWithoutSave(schemaFilePath);

			//チェック開始
			CDAXmlCheckLib.XmlCheck check = new CDAXmlCheckLib.XmlCheck();

			check.InitResultDataTable();

			System.Console.WriteLine(Properties.Resources.validateMessageBeginning);

			string xmlFile = "";
			using (StreamReader stream = new StreamReader(fpath, Encoding.GetEncoding("UTF-8")))
			{
				xmlFile = stream.ReadToEnd();
			}
			string styleSheet = "";


			// Takes the href value that follows the first "<?xml-stylesheet". For
			// `href="CDA.xsl"?>`, begin lands on the opening quote, end is the next quote, and the
			// substring `"CDA.xsl` is trimmed to CDA.xsl. An unquoted value ends at the next space
			// or, failing that, at the next '?'.
			if (xmlFile.IndexOf("<?xml-stylesheet") >= 0)
			{
				int begin = xmlFile.IndexOf("<?xml-stylesheet") + ("<?xml-stylesheet").Length;
				//xmlを<?xml-stylesheet が見つかった場所から検索する
				//xml-stylesheetが見つからなかった場合は-1が返ってくることを前提としている
				if (xmlFile.IndexOf("href=", begin) >= 0)
				{
					begin = xmlFile.IndexOf("href=", begin) + ("href=").Length;
					int end = -1;
					if (xmlFile[begin] == '"')
					{
						end = xmlFile.IndexOf("\"", begin + 1);
					}
					else
					{
						end = xmlFile.IndexOf(" ", begin);
						if (end < 0)
						{
							end = xmlFile.IndexOf("?", begin);
						}
					}

					string styleTag = "";
					if (begin < end)
					{
						styleTag = xmlFile.Substring(begin, end - begin);
						//前後だけトリムする
						styleTag = styleTag.Trim(new char[] { ' ' ,'"'});
						styleSheet = styleTag;
					}
				}
			}

			// A relative href is resolved against the XML file's folder by changing the process
			// current folder for a moment. It is put back before DoCheck, also when GetFullPath
			// throws.
			string currentDirectory = Directory.GetCurrentDirectory();
			//スタイルシートの存在チェックのためにカレントディレクトリを変更
			Directory.SetCurrentDirectory(Path.GetDirectoryName(fpath));

			try
			{
			if (!string.IsNullOrEmpty(styleSheet))
			{
				//絶対パスに整形
				string stylePath = Path.GetFullPath(styleSheet);
				//ファイルが存在しなかったらエラーメッセージ
				if (!File.Exists(stylePath))
				{
					// A missing stylesheet is only reported on the console. It does not change the
					// result.
					System.Console.WriteLine(Properties.Resources.styleSheetNotFoundMessage);
				}
			}
			}
			finally
			{
			//カレントディレクトリを戻す
			Directory.SetCurrentDirectory(currentDirectory);
			}

			// Validation runs on the original path after the current folder has been restored.
			DataTable resultTable = check.DoCheck(fpath);
			if (resultTable.Rows.Count > 0)
			{
				System.Console.Write(XmlCheckCommon.ResultDataTableToCSV(resultTable));
				if (XmlCheckCommon.ExistsError(resultTable))
				{
					errorReason = XmlCheckCommon.ResultDataTableToCSV(resultTable);
					operationLogger.Error(errorReason);
					ret = false;
				}       // エラーがあるかをチェック
				else if (XmlCheckCommon.ExistsWarning(resultTable))
				{
					operationLogger.Warn(XmlCheckCommon.ResultDataTableToCSV(resultTable));
				}       // ワーニングがあるかをチェック
			}
			else
			{
				System.Console.WriteLine(Properties.Resources.validateMessageCompletedNormally);
			}
			System.Console.WriteLine(Properties.Resources.validateMessageCompleted);

			return ret;
		}

		private IReportDBAccess CreateReportSystemAccess()
		{
			IReportDBAccess reportDBAccess = null;
			// The config section names an assembly file, without ".dll", in the executable's
			// folder, and the full type name to create from it.
			NameValueCollection appSection = (NameValueCollection)ConfigurationManager.GetSection("reportSystemAccessConfig");
			reportDBAccess = this.CreateInstance<IReportDBAccess>(appSection["assembly"], appSection["type"]);

			return reportDBAccess;
		}

		private T CreateInstance<T>(string assemblyName, string typeName)
			where T : class
		{
			string myDir = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
			string path = Path.Combine(myDir, assemblyName + ".dll");

			Assembly lib = Assembly.LoadFrom(path);
			// Assembly.CreateInstance returns null when the type is not found. The `as` cast also
			// gives null when the type does not implement T, so callers can receive null.
			T instance = lib.CreateInstance(typeName) as T;
			return instance;
		}

		private ILog CreateNormalLogger(string rootFolder)
		{
			CDALoggerCreator creator = new CDALoggerCreator();
			// Each call uses a new creator. The root folder picks the log location, and the second
			// argument names the log.
			return creator.CreateNormalLogger(rootFolder, "CDAImport");
		}

		private ILog CreateErrorLogger(string rootFolder)
		{
			CDALoggerCreator creator = new CDALoggerCreator();
			return creator.CreateErrorLogger(rootFolder, "CDAImportError");
		}

		private void CloseNormalLogger(string rootFolder, ILog logger)
		{
			CDALoggerCreator creator = new CDALoggerCreator();
			creator.CloseNormalLogger(rootFolder, logger);
		}

		private void CloseErrorLogger(string rootFolder, ILog logger)
		{
			CDALoggerCreator creator = new CDALoggerCreator();
			creator.CloseErrorLogger(rootFolder, logger);
		}

		//チェックが付いたら取込ボタンの使用不可　使用可処理
		private void select_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				DataRowView view = (DataRowView)dgridResult.CurrentItem;
				// The new value is the opposite of the current row's flag, and it is applied to
				// every selected row, so a multi-row selection toggles together. After unticking,
				// the buttons stay enabled only if some row is still ticked.
				bool select = !((bool)view.Row["select"]);

				foreach (object obj in dgridResult.SelectedItems)
				{
					DataRowView dv = (DataRowView)obj;
					DataRow dr = dv.Row;
					dr["select"] = select;
				}

				if (select)
				{
					this.btnTakeinOwnSystem.IsEnabled = select;
					this.btnTakeinCDA.IsEnabled = select;
				}
				else
				{
					bool isSelected = false;
					foreach (DataRowView dr in dgridResult.Items)
					{
						if ((bool)dr["select"] == true)
						{
							isSelected = true;
							break;
						}
					}
					this.btnTakeinOwnSystem.IsEnabled = isSelected;
					this.btnTakeinCDA.IsEnabled = isSelected;
				}
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		private void mitemExit_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		private void dgridResult_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Opens the viewer for the selected row. Nothing happens when no row is selected and
			// the index is -1.
			var dependencyObject = e.MouseDevice.DirectlyOver as FrameworkElement;
			//元々の親のデータグリッドがダブルクリックされた時の処理
			if (dependencyObject != null)
			{
				//選択しているデータグリッドの行　ここだと検索結果に選んだ行を表示
				int index = dgridResult.Items.IndexOf(dgridResult.SelectedItem);
				if (index >= 0)
				{
					//DataRowViewで全センテンスの値を集める
					DataRowView rowView = (DataRowView)dgridResult.Items[index];

					//パス取得
					string xmlPath = (string)rowView["_TargetXMLPath"];

					showCDAViewer(xmlPath);
				}
			}
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			try
			{
				WINDOWPLACEMENT winPlacement = Properties.Settings.Default.windowPlacement;
				// SetWindowPlacement needs length set to the structure size. Flags are cleared,
				// and a saved minimized state is turned into the normal state so the window does
				// not open minimized.
				winPlacement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
				winPlacement.flags = 0;
				winPlacement.showCmd = (winPlacement.showCmd == SW_SHOWMINIMIZED) ? SW_SHOWNORMAL : winPlacement.showCmd;
				IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
				SetWindowPlacement(hwnd, ref winPlacement);
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The base call raises Closing, which runs Window_Closing's Yes/No question before
			// this check.
			base.OnClosing(e);
			// The user answered No in Window_Closing, so the window stays open.
			if (e.Cancel)
			{
				return;
			}

			this.operationLogger.Info("#### CDA取込ツール終了 ####\n");

			try
			{
				// Stores the current placement in user settings, which OnSourceInitialized reads
				// at the next start.
				WINDOWPLACEMENT winPlacement;
				winPlacement = new WINDOWPLACEMENT();
				IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
				GetWindowPlacement(hwnd, out winPlacement);
				Properties.Settings.Default.windowPlacement = winPlacement;
				Properties.Settings.Default.Save();
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		#region Win32API

		[DllImport("user32.dll")]
		private static extern Boolean SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		private static extern Boolean GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

		#endregion

		private void resultClear()
		{
			// Empties the rows but keeps the table and its columns. Unbinding the grid and
			// disabling the buttons forces a new search or a tick before the next import.
			tableResult.Rows.Clear();
			this.dgridResult.DataContext = null;
			this.btnTakeinOwnSystem.IsEnabled = false;
			this.btnTakeinCDA.IsEnabled = false;
			this.cboxChoseAll.IsEnabled = false;
		}

		private void allClear()
		{
			tboxSearchDir.Text = "";
			tblockStatus.Text = "";
			cboxChoseAll.IsChecked = false;
			// InitResultData creates the table only while tableResult is null, so after the first
			// call it leaves the existing table alone.
			searchDirList = new List<string>();

			// 検索結果初期化
			InitResultData();

			tboxSearchResultNum.Text = string.Format("検索件数 0 件");
			resultClear();
		}

		private bool IsDgridResultSelected()
		{
			bool select;
			// Returns at the first ticked row. The cached field is updated on both paths, so later
			// checks of _isDgridResultSelected match this scan.
			foreach (DataRowView dr in dgridResult.Items)
			{
				select = (bool)dr.Row["select"];
				if (select)
				{
					this._isDgridResultSelected = true;
					return true;
				}
			}

			this._isDgridResultSelected = false;
			return false;
		}

		private List<string> getChoseItemDir()
		{
			List<string> choseItemDirList = new List<string>();
			bool select;
			string tgtDir;
			try
			{
				foreach (DataRowView dr in dgridResult.Items)
				{
					select = (bool)dr.Row["select"];
					if (select)
					{
						tgtDir = (string)dr.Row["_TargetXMLPath"];
						choseItemDirList.Add(tgtDir);
					}
				}
			}
			catch (Exception e)
			{
				operationLogger.Error("エラーが発生しました", e);
				// 例外メッセージ表示
				this.ShowExceptionMessage(e);
				// On failure, null is returned instead of a partial list.
				return null;
			}

			return choseItemDirList;
		}

		private string OpenDialog()
		{
			string str = "";

			// Returns the chosen folder, or an empty string if the dialog is not confirmed with
			// OK.
			CommonOpenFileDialog dlg = new CommonOpenFileDialog();
			dlg.IsFolderPicker = true;
			dlg.EnsureReadOnly = false;
			dlg.AllowNonFileSystemItems = false;
			CommonFileDialogResult result = dlg.ShowDialog();

			if (result == CommonFileDialogResult.Ok)
			{
				str = dlg.FileName;
			}

			return str;
		}

		private string[] getDirChildren(string dir)
		{
			string[] children = null;
			try
			{
				// Any exception while listing, such as a missing or denied folder, leaves the
				// result null. Callers skip that folder.
				children = Directory.GetDirectories(dir);
			}
			catch
			{
			}

			return children;
		}

		/// <summary>
		/// Returns null when the folder cannot be listed, as getDirChildren does.
		/// </summary>
		private string[] getDirFiles(string dir)
		{
			string[] children = null;
			try
			{
				children = Directory.GetFiles(dir);
			}
			catch
			{
			}
			return children;
		}

		private void InitResultData()
		{
			if (tableResult == null)
			{
				tableResult = new DataTable("result_table");
				// Other code reads this column as "select". DataColumnCollection looks up names
				// without regard to case when only one column matches, so both spellings reach
				// this column.
				tableResult.Columns.Add("Select", typeof(bool));
				tableResult.Columns.Add("PatientID", typeof(string));
				tableResult.Columns.Add("ExamDate", typeof(string));
				tableResult.Columns.Add("ReportID", typeof(string));
				tableResult.Columns.Add("Revision", typeof(int));
				tableResult.Columns.Add("AccessionNo", typeof(string));
				tableResult.Columns.Add("Status", typeof(string));
				tableResult.Columns.Add("_TargetXMLPath", typeof(string));
			}
		}

		//CDAファイルのフィルタリング処理
		private bool filterYYYYMMDD(string str)
		{
			// Accepts eight digits with month 01 to 12 and day 01 to 31. The day is not checked
			// against the length of the month.
			Regex regex = new Regex(@"^(\d{4})(0[1-9]|1[0-2])(0[1-9]|[12][0-9]|3[01])$");
			return regex.IsMatch(str);
		}

		private bool filterDummyYYYYMMDD(string str)
		{
			// Date folder names only need to be eight digits, so a folder that is not a valid
			// calendar date is still searched.
			Regex regex = new Regex(@"^(\d{8})$");
			return regex.IsMatch(str);
		}

		private bool filterReportID(string str)
		{
			return str.Length > 0;
		}

		private bool filterCDA(string[] cdaNameSeparated)
		{
			//ファイル形式チェック
			if (cdaNameSeparated == null || cdaNameSeparated.Length != 6)
			{
				return false;
			}

			string[] extSeparated = cdaNameSeparated[CDA_NAME_REVISION].Split('.');
			string cmpCdaNameSeparated = extSeparated[0];

			//ファイル命名規則チェック
			if (!(extSeparated.Length > 1
				&& extSeparated[1].Equals("xml")
				&& this.filterHospitalCode(cdaNameSeparated[CDA_NAME_HOS_CODE])
				&& this.filterPatientID(cdaNameSeparated[CDA_NAME_PATIENT_ID])
				&& this.filterExamDate(cdaNameSeparated[CDA_NAME_EXAM_DATE])
				&& this.filterReportID(cdaNameSeparated[CDA_NAME_REPORT_ID])
				&& this.filterAccessionNo(cdaNameSeparated[CDA_NAME_ACCESSION_NO])
				&& this.filterRevision(cmpCdaNameSeparated)))
			{
				return false;
			}

			return true;
		}

		private bool filterExamDate(string str)
		{
			return this.filterYYYYMMDD(str);
		}

		private bool filterRevision(string str)
		{
			return this.filterOnlyNumbers(str);
		}

		private bool filterTenNumbers(string str)
		{
			Regex regex = new Regex("^(\\d{10})$");
			return regex.IsMatch(str);
		}

		private bool filterOnlyNumbers(string str)
		{
			Regex regex = new Regex("^(\\d+)$");
			return regex.IsMatch(str);
		}

		private bool filterHospitalCode(string str)
		{
			return str.Length > 0;
		}

		private bool filterPatientID(string str)
		{
			return str.Length > 0;
		}

		private bool filterAccessionNo(string str)
		{
			// 29.10	filter対象から除外
			return true;
		}

		private bool isDirNameNeedSeparate(string str)
		{
			return str.IndexOf(DIR_NAME_SEPARATE_CHAR) >= 0;
		}

		private string[] SeparateUnderscore(string str)
		{
			return str.Split('_');
		}

		private string[] SeparateDir(string str)
		{
			return str.Split(DIR_NAME_SEPARATE_CHAR);
		}

		/// <summary>
		/// 検索結果リストを表示
		/// </summary>
		/// <returns></returns>
		private int ShowSearchResultList()
		{
			// ret counts the files added to searchDirList across all roots. Grid rows are added
			// only in list mode. In search-only mode, the count is shown in a SearchDialog
			// instead.
			int ret = 0;

			this.cboxChoseAll.IsChecked = false;
			searchDirList = new List<string>();

			//ルートフォルダ設定
			string[] srcDirs = SeparateDir(tboxSearchDir.Text);
			//検索結果を初期化
			resultClear();
			foreach (string srcDir in srcDirs)
			{
				ret += this.addSearchDirListFromPath(srcDir);
			}

			string[] tgtXmlPaths = searchDirList.ToArray();
			// Same exam-date ordering the import workers use, so the list and the import order
			// agree.
			Array.Sort(tgtXmlPaths, (a, b) =>
			{
				string cda1Name = System.IO.Path.GetFileName(a);
				string cda2Name = System.IO.Path.GetFileName(b);
				string[] cda1NameSeparated = SeparateUnderscore(cda1Name);
				string[] cda2NameSeparated = SeparateUnderscore(cda2Name);
				return cda1NameSeparated[CDA_NAME_EXAM_DATE].CompareTo(cda2NameSeparated[CDA_NAME_EXAM_DATE]);
			});

			this.setSearchResultListFromFullPath(tgtXmlPaths);

			if (this.rbtnShowList.IsChecked.Value)
			{
				this.dgridResult.DataContext = tableResult;
				this.tboxSearchResultNum.Text = string.Format("検索件数 {0} 件", ret);
			}
			else
			{
				this.tboxSearchResultNum.Text = string.Format("検索件数 {0} 件", ret);

				Window searchDialog = new SearchDialog(ret);
				searchDialog.Owner = this;
				searchDialog.ShowDialog();
			}
			return ret;
		}

		private void setResultRow(
			bool select,
			string accessionNo,
			string examDate,
			string patientID,
			string reportID,
			int revision,
			string status,
			string cdaFileNameFullPath)
		{
			if (tableResult == null)
			{
				InitResultData();
			}

			// The select-all box follows whether the window is enabled as soon as any row is
			// added. Until then, it stays disabled.
			this.cboxChoseAll.IsEnabled = this.IsEnabled;

			// beginDataRow always holds the last row added, and it is built and added within this
			// call.
			this.beginDataRow = this.tableResult.NewRow();
			this.beginDataRow["Select"] = select;
			this.beginDataRow["ReportID"] = reportID;
			this.beginDataRow["Revision"] = revision;
			this.beginDataRow["ExamDate"] = examDate;
			this.beginDataRow["PatientID"] = patientID;
			this.beginDataRow["AccessionNo"] = accessionNo;
			this.beginDataRow["Status"] = status;
			this.beginDataRow["_TargetXMLPath"] = cdaFileNameFullPath;
			this.tableResult.Rows.Add(this.beginDataRow);
		}

		private int setSearchResultListFromFullPath(string[] cdaFileNamesFull)
		{
			int ret = 0;
			foreach (string cdaFileNameFull in cdaFileNamesFull)
			{
				string cdaFileName = System.IO.Path.GetFileName(cdaFileNameFull);
				string[] cdaFileNameSeparated = SeparateUnderscore(cdaFileName);
				if (this.filterCDA(cdaFileNameSeparated))
				{
					if (this.rbtnShowList.IsChecked.Value)
					{
						string examDate = cdaFileNameSeparated[CDA_NAME_EXAM_DATE];
						string reportID = cdaFileNameSeparated[CDA_NAME_REPORT_ID];
						string accessionNo = cdaFileNameSeparated[CDA_NAME_ACCESSION_NO];
						string patientID = cdaFileNameSeparated[CDA_NAME_PATIENT_ID];
						string format = "yyyyMMdd";
						// The date is parsed as yyyyMMdd and shown in the current culture's short
						// date format.
						DateTime dt = System.DateTime.ParseExact(examDate, format, null);
						int revision = int.Parse(cdaFileNameSeparated[CDA_NAME_REVISION].Split('.')[0]);

						this.setResultRow(false, accessionNo, dt.ToShortDateString(), patientID, reportID, revision, "", cdaFileNameFull);
					}
					ret += 1;
				}
			}
			return ret;
		}

		/// <summary>
		/// Called through Dispatcher from the import workers. It appends one row with the given
		/// status and rebinds the grid, so rows show up one by one in the emptied grid.
		/// </summary>
		private int setSearchResultRowFromFullPath(string cdaFileNameFull, String state)
		{
			int ret = 0;
			string cdaFileName = System.IO.Path.GetFileName(cdaFileNameFull);
			string[] cdaFileNameSeparated = SeparateUnderscore(cdaFileName);
			if (this.filterCDA(cdaFileNameSeparated))
			{
				string examDate = cdaFileNameSeparated[CDA_NAME_EXAM_DATE];
				string reportID = cdaFileNameSeparated[CDA_NAME_REPORT_ID];
				string accessionNo = cdaFileNameSeparated[CDA_NAME_ACCESSION_NO];
				string patientID = cdaFileNameSeparated[CDA_NAME_PATIENT_ID];
				string format = "yyyyMMdd";
				DateTime dt = System.DateTime.ParseExact(examDate, format, null);
				int revision = int.Parse(cdaFileNameSeparated[CDA_NAME_REVISION].Split('.')[0]);

				this.setResultRow(false, accessionNo, dt.ToShortDateString(), patientID, reportID, revision, state, cdaFileNameFull);
				ret += 1;
				this.dgridResult.DataContext = tableResult;
			}
			return ret;
		}

		/// <summary>
		/// 検索結果リストにCDAの情報を持つ行を構築/表示、対象リストを構築する
		/// </summary>
		/// <param name="baseDir"></param>
		/// CDAファイルの情報を取得（セット）するための基準パス
		/// <returns>
		/// 新規検索結果リストにセットした行（要素）数
		/// </returns>
		private int addSearchDirListFromPath(string baseDir)
		{
			int ret = 0;

			// Expected layout is root, eight-digit date folder, report folder with a non-empty
			// name, then CDA files. A level that cannot be listed is skipped, and only names that
			// pass filterCDA are counted and collected.
			string[] dateDirs = getDirChildren(baseDir);

			if (dateDirs != null)
			{
				foreach (string dateDir in dateDirs)
				{
					string dateDirName = System.IO.Path.GetFileName(dateDir);
					if (this.filterDummyYYYYMMDD(dateDirName))
					{
						string[] reportDirs = getDirChildren(dateDir);
						if (reportDirs == null)
						{
							continue;
						}
						//日付からさらに子ディレクトリ
						foreach (string reportDir in reportDirs)
						{
							string reportDirName = System.IO.Path.GetFileName(reportDir);
							//レポートIDの表示ができているか確認
							if (this.filterReportID(reportDirName))
							{
								// A report folder that cannot be read is skipped.
								string[] fileNamePaths = getDirFiles(reportDir);
								if (fileNamePaths == null)
								{
									continue;
								}
								//ディレクトリ内のファイル数検索
								foreach (string filePath in fileNamePaths)
								{
									string fileName = System.IO.Path.GetFileName(filePath);
									string[] fileNameSeparated = SeparateUnderscore(fileName);
									if (this.filterCDA(fileNameSeparated))
									{
										this.searchDirList.Add(filePath);
										ret += 1;
									}
								}
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// 例外メッセージを表示します
		/// </summary>
		/// <param name="ex"></param>
		private void ShowExceptionMessage(Exception ex)
		{
			// Shows the full exception text, including its stack trace, under the resource error
			// message.
			System.Windows.MessageBox.Show(Properties.Resources.errorMessage + "\r\n" + ex.ToString(), Properties.Resources.appTitleShort, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		/// <summary>
		/// CDAファイルをCDAビューア表示する
		/// </summary>
		/// <param name="xmlPath">CDAファイルパス</param>
		private void showCDAViewer(string xmlPath)
		{
			//XMLファイルの存在チェック
			if (File.Exists(xmlPath))
			{
				//XSLファイルとXSDファイルのファイルパス取得
				string xslPath = this.getSchemaFilePathFull();

				//XSLファイルの存在チェック
				if (File.Exists(xslPath))
				{
					//CDAビューア表示
					Window cdaViewer = new CDAViewer(xmlPath);
					cdaViewer.Owner = this;

					try
					{
						cdaViewer.Show();
					}
					catch
					{ }
				}
				else
				{
					//Messageボードに「XSLファイルまたはXSDファイルが存在しません」と表示
					System.Windows.Forms.MessageBox.Show("CDA.xsl もしくは CDA.xsdが存在しません。", "XSLT読み込みエラー"
						, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return;
				}
			}
			else
			{
				//Messageボードに「XMLファイルが存在しません」と表示
				System.Windows.Forms.MessageBox.Show("XMLファイルが存在しません。", "XML読み込みエラー"
								, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		private void inputCDAFiles()
		{
			// The count sets the progress form's maximum and uses the same file choice the worker
			// makes. ShowDialog returns once the form closes. After a cancel, the pause flag is
			// cleared so that a waiting worker loop can end.
			using (progressForm = new ProgressForm(new DoWorkEventHandler(ProgressForm_DoWork), 100))
			{
				progressForm.CancelDialogMessageString = "CDA取込を中止しますか？";
				progressForm.CancelDialogButtonString = "CDA取込の中断";
				//取込対象ファイルの件数取得
				int maxCount = 0;
				if (_rbtnSearchOnly_IsChecked && !_isDgridResultSelected)
				{
					maxCount = this.searchDirList.Count;
				}
				else
				{
					maxCount = this.getChoseItemDir().Count;
				}

				this.progressForm._maxCount = maxCount;
				this.progressForm.MessageCDATakein_Visible();
				//progressForm(プログレスバー）の表示開始
				DialogResult result = this.progressForm.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.Cancel)
				{
					this.progressForm._waitFlg = false;
				}

				progressForm.Dispose();
			}
		}

		private void takeinOwnSystem()
		{
			// Refreshes _isDgridResultSelected before the file count and the worker read it. The
			// CDA path does this only in search-only mode.
			IsDgridResultSelected();
			using (progressForm = new ProgressForm(new DoWorkEventHandler(ProgressForm_TakeinOwnSystem_DoWork), 100))
			{
				this.progressForm.MessageTakeinOwn_Visible();
				this.progressForm.CancelDialogMessageString = "自システム取込を中止しますか？";
				this.progressForm.CancelDialogButtonString = "自システム取込の中断";
				//取込対象ファイルの件数取得
				int maxCount = 0;
				if (_rbtnSearchOnly_IsChecked && !_isDgridResultSelected)
				{
					maxCount = this.searchDirList.Count;
				}
				else
				{
					maxCount = this.getChoseItemDir().Count;
				}
				this.progressForm._maxCount = maxCount;
				//progressForm(プログレスバー）の表示開始
				DialogResult result = this.progressForm.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.Cancel)
				{
					this.progressForm._waitFlg = false;
				}

				progressForm.Dispose();
			}
		}

		#region WindowClose

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (System.Windows.MessageBox.Show(Properties.Resources.exitMessage, Properties.Resources.appTitleShort,
								MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				{
					// Answering No cancels the close, and OnClosing then returns without saving
					// the placement.
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				operationLogger.Error("エラーが発生しました", ex);
				// 例外メッセージ表示
				this.ShowExceptionMessage(ex);
			}
		}

		#endregion

		public string getSchemaFilePath()
		{
			return Properties.Settings.Default.defaultSchemaFilePath;
		}

		public string getSchemaFilePathFull()
		{
			var location = Assembly.GetEntryAssembly().Location;
			string filePath = this.getSchemaFilePath();

			// Resolves the schema setting against the executable's folder, the same way CDACheck
			// does.
			return Path.GetFullPath(Path.GetDirectoryName(location) + @"\" + filePath);
		}

		public ILog createErrorLoggerFromXMLFullPath(string xmlFullPath)
		{
			string tgtRootDir = this.getSearchRootFromXMLFullPath(xmlFullPath);

			// Creates the root folder if it is missing, so the logger can write its file there.
			if (!Directory.Exists(tgtRootDir))
			{
				Directory.CreateDirectory(tgtRootDir);
			}

			return this.CreateErrorLogger(tgtRootDir);
		}

		public ILog createNormalLoggerFromXMLFullPath(string xmlFullPath)
		{
			string tgtRootDir = this.getSearchRootFromXMLFullPath(xmlFullPath);

			if (!Directory.Exists(tgtRootDir))
			{
				Directory.CreateDirectory(tgtRootDir);
			}

			return this.CreateNormalLogger(tgtRootDir);
		}

		public string getSearchRootFromXMLFullPath(string xmlFullPath)
		{
			// Drops the last three parts and joins the rest with a trailing backslash. For
			// "C:\root\D\R\f.xml", the five parts give length 2 and the result is "C:\root\". The
			// path needs at least three parts.
			string[] pathParts = xmlFullPath.Split('\\');

			int length = pathParts.Length + DIR_POS_SEARCH_DIR_ROOT;

			string[] rootParts = new string[length];

			Array.Copy(pathParts, 0, rootParts, 0, length);

			string ret = "";

			foreach (string str in rootParts)
			{
				ret += str + '\\';
			}
			return ret;
		}

		public Dictionary<string, ILog> createErrorLoggerTable(string[] tgtXmls)
		{
			Dictionary<string, ILog> errorLoggers = new Dictionary<string, ILog>();

			foreach (string s in tgtXmls)
			{
				string tgtRootDir = this.getSearchRootFromXMLFullPath(s);

				// Files under the same root share one logger, so each root gets exactly one log of
				// each kind per run.
				if (!errorLoggers.ContainsKey(tgtRootDir))
				{
					errorLoggers[tgtRootDir] = this.createErrorLoggerFromXMLFullPath(s);
				}
			}

			return errorLoggers;
		}

		public Dictionary<string, ILog> createNormalLoggerTable(string[] tgtXmls)
		{
			Dictionary<string, ILog> normalLoggers = new Dictionary<string, ILog>();

			foreach (string s in tgtXmls)
			{
				string tgtRootDir = this.getSearchRootFromXMLFullPath(s);

				if (!normalLoggers.ContainsKey(tgtRootDir))
				{
					normalLoggers[tgtRootDir] = this.createNormalLoggerFromXMLFullPath(s);
				}
			}

			return normalLoggers;
		}
	}
}
