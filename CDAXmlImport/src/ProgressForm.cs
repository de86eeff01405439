/*
 * Shows progress for a caller-supplied job that runs on a BackgroundWorker, which starts when the
 * form is first shown and receives the constructor's argument. The job reports a processed-item
 * count through ReportProgress, and ProgressChanged turns it into a percent of _maxCount while
 * refreshing the error count and elapsed time. Cancelling from the cancel button or the window's
 * close box goes through the same confirmation dialog and calls CancelAsync. When the worker ends,
 * RunWorkerCompleted records Error or Result, sets DialogResult and closes the form;
 * finishProgress swaps in the success or error text beforehand.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CDAXmlImport
{
    /// <summary>
    /// 進捗状況を表示するフォーム
    /// </summary>
    public partial class ProgressForm : Form
    {

        /// <summary>
        /// 処理中断用フラグ
        /// </summary>
        public bool _waitFlg = false;

        /// <summary>
        /// 処理件数　エラー件数
        /// </summary>
        public int _errorCount
        {
            get { return errorCount; }
            // Only stores the value; the error label shows it at the next progress report, and
            // finishProgress uses it to choose between the success and error text.
            set { errorCount = value; }
        }
        private int errorCount = 0;

        /// <summary>
        /// 処理件数　最大値
        /// </summary>
        public int _maxCount
        {
            get { return maxCount; }
            set
            {
                maxCount = value;
                // Resets the count label to zero of the new maximum, so this setter touches a
                // control and belongs on the UI thread; it needs a nonzero value before the first
                // progress report, since ProgressChanged divides by it.
                countLabel.Text = string.Format("( 0 / {0,0:D} 件)", maxCount);
            }
        }
        private int maxCount;

        //BackgroundWorkerコンポーネントに渡された引数
        private object workerArgument;
        //処理結果
        private object _result;
        //発生した例外オブジェクト
        private Exception _error;

        /// <summary>
        /// 処理結果を取得する
        /// </summary>
        public object Result
        {
            get { return _result; }
        }
        /// <summary>
        /// 発生した例外オブジェクトを取得する
        /// </summary>
        public Exception Error
        {
            get { return _error; }
        }
        public BackgroundWorker BackgroundWorker
        {
            // Exposes the worker so code outside the form can call ReportProgress or read
            // CancellationPending.
            get { return backgroundWorker1; }
        }

        /// <summary>
        /// Progress処理開始時刻
        /// </summary>
        public DateTime startTime = DateTime.Now;    // 開始時刻

        /// <summary>
        /// Cancleのメッセージ
        /// </summary>
        public string CancelDialogMessageString = "CDA取込を中止しますか？";
        /// <summary>
        /// Text and caption of the confirmation dialog used by both the cancel button and the close
        /// box; as public fields, callers can replace them before showing the form.
        /// </summary>
        public string CancelDialogButtonString = "CDA取込の中断";

        //引数：doWork=(実行したい作業を行うメソッド）,argument =(workerArgumentに渡される引数)
        public ProgressForm(DoWorkEventHandler doWork, object argument)
        {
            // Runs first because the steps below set properties on the controls it creates.
            InitializeComponent();

            //作業の実行に必要な引数を保存しておく
            this.workerArgument = argument;

            //画面表示時に最大化されないように設定する
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;

            //ReportProgressメソッドを呼び出して
            //ProgressChangedイベントを発生させれるようにする
            backgroundWorker1.WorkerReportsProgress = true;
            //処理の中断をできるようにする
            backgroundWorker1.WorkerSupportsCancellation = true;

            // Start state: only the import message and the cancel button show. The result labels
            // stay hidden until SetMessage, SetErrorMessage or a confirmed cancel.
            this.MessageLabel.Visible = true;
            this.MessageLabel_TakeinOwn.Visible = false;
            this.MessageLabel1.Visible = false;
            this.MessageLabel2.Visible = false;
            this.MessageLabel3.Visible = false;
            this.CancelBtn.Visible = true;
            this.CloseBtn.Visible = false;

            //作業を開始する前に実行するメソッドをイベントハンドラに登録する
            //イベントハンドラとはイベント発生時に実行されるメソッドのこと
            this.Shown += new EventHandler(ProgressForm_Shown);

            //イベントを起こす原因となるメソッドをBackgroundWorkerに登録する
            backgroundWorker1.DoWork += doWork;
            //進捗状況が更新された時のイベントハンドラを追加
            backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            //別スレッドの処理が終了した時のイベントハンドラを追加
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
        }

        /// <summary>
        /// 処理開始時のメッセージ変更（CDA取り込み）
        /// </summary>
        public void MessageCDATakein_Visible()
        {
            // MessageLabel and MessageLabel_TakeinOwn sit at nearly the same spot, so these two
            // methods show one and hide the other.
            this.MessageLabel.Visible = true;
            this.MessageLabel_TakeinOwn.Visible = false;
        }
        /// <summary>
        /// 処理開始時のメッセージ変更（自施設取り込み）
        /// </summary>
        public void MessageTakeinOwn_Visible()
        {
            // Shows the alternate starting text and hides the CDA one.
            this.MessageLabel.Visible = false;
            this.MessageLabel_TakeinOwn.Visible = true;
        }
              
        /// <summary>
        /// 進捗フォームが表示された時に発生する処理
        /// </summary>
        private void ProgressForm_Shown(object sender, System.EventArgs e)
        {
            // BackgroundWorkerを画面表示時に実行
            backgroundWorker1.RunWorkerAsync(workerArgument);
        }

        /// <summary>
        /// 中止ボタンのクリックされた時に発生する処理
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // The button is disabled and _waitFlg raised while the dialog is open, so a second
            // click cannot open another dialog.
            this.CancelBtn.Enabled = false;
            _waitFlg = true;

            //確認ダイアログ表示
            DialogResult dResult = MessageBox.Show(this, CancelDialogMessageString, CancelDialogButtonString, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2);

            // CancelAsync only sets CancellationPending; the form stays open until the job notices
            // it and ends, and RunWorkerCompleted reports Cancelled only if the job sets e.Cancel.
            if (dResult == DialogResult.OK)
            {

                this.MessageLabel3.Text = CDAXmlImport.Properties.Resources.outputErrorMessage3;
                this.MessageLabel3.Visible = true;
                this.MessageLabel_TakeinOwn.Visible = false;
                this.MessageLabel.Visible = false;
                this.MessageLabel1.Visible = false;
                this.MessageLabel2.Visible = false;

                this.CancelBtn.Visible = false;
                this.CloseBtn.Visible = true;

                // BackgroundWorkerの処理中断
                backgroundWorker1.CancelAsync();
            }
            else if (dResult == DialogResult.Cancel)
            {
                // Dismissing the dialog restores the running state so cancel can be tried again.
                _waitFlg = false;
                this.CancelBtn.Enabled = true;
            }
        }

        /// <summary>
        /// May be called from the worker thread, since SetMessage and SetErrorMessage marshal onto
        /// the UI thread; it does not close the form. For example, with _errorCount at 3 the first
        /// error line is outputErorrMessage1 formatted with 3.
        /// </summary>
        public void finishProgress()
        {
            _waitFlg = true;

            if (this.errorCount == 0)
            {
                //正常終了
                SetMessage(CDAXmlImport.Properties.Resources.outputSuccessMessage);
            }
            else
            {
                //ERROR
                SetErrorMessage(String.Format(CDAXmlImport.Properties.Resources.outputErorrMessage1, _errorCount),
                    CDAXmlImport.Properties.Resources.outputErorrMessage2);
            }
        }

        /// <summary>
        /// メッセージ変更用デリゲート
        /// </summary>
        private delegate void delSetMessage(string msg);

        /// <summary>
        /// エラーメッセージ変更用デリゲート
        /// </summary>
        private delegate void delSetErrorMessage(string msg1, string msg2);

        /// <summary>
        /// 任意のスレッドのラベルを安全に変更する処理
        /// </summary>
        /// <param name="msg"></param>
        private void SetMessage(string msg)
        {
            // Off the UI thread InvokeRequired is true, so the call is re-run through Invoke on
            // the UI thread and lands in the else branch; Invoke blocks the caller until the
            // labels are updated.
            if (MessageLabel.InvokeRequired)
            {
                delSetMessage del = new delSetMessage(SetMessage);
                this.Invoke(del, new object[] { msg });
            }
            else
            {
                // The final text reuses MessageLabel, replacing the starting text, and the close
                // button takes the cancel button's place.
                this.MessageLabel.Text = msg;
                this.MessageLabel.Visible = true;
                this.MessageLabel_TakeinOwn.Visible = false;
                this.MessageLabel1.Visible = false;
                this.MessageLabel2.Visible = false;

                this.CancelBtn.Visible = false;
                this.CloseBtn.Visible = true;
            }
        }


        /// <summary>
        /// 任意のスレッドのラベルを安全に変更する処理
        /// </summary>
        /// <param name="msg"></param>
        private void SetErrorMessage(string msg1, string msg2)
        {
            // Same marshalling as SetMessage; both labels belong to this form, so either check
            // gives the same answer.
            if (MessageLabel1.InvokeRequired || MessageLabel2.InvokeRequired)
            {
                delSetErrorMessage del = new delSetErrorMessage(SetErrorMessage);
                this.Invoke(del, new object[] { msg1 , msg2});
            }
            else
            {

                // MessageLabel1 and MessageLabel2 sit one above the other as two lines, while the
                // starting and cancel texts are hidden.
                this.MessageLabel1.Text = msg1;
                this.MessageLabel2.Text = msg2;
                this.MessageLabel.Visible = false;
                this.MessageLabel_TakeinOwn.Visible = false;
                this.MessageLabel3.Visible = false;
                this.MessageLabel1.Visible = true;
                this.MessageLabel2.Visible = true;

                this.CancelBtn.Visible = false;
                this.CloseBtn.Visible = true;
            }
        }
        /// <summary>
        /// 進捗状況が更新された時に発生する処理
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //引数から、処理件数をパーセントに変換する
            int progressVal = e.ProgressPercentage;

            // The reported value is a processed count, not a percent. The product is divided as
            // ints before widening, so 37 of 150 gives 3700 / 150 = 24, not 24.67.
            double progressPercent = progressVal * 100 / maxCount;

            //progressCounterを精査
            if (progressPercent < progressBar.Minimum)
            {
                // Clamping keeps Value inside the bar's range, since assigning outside it throws;
                // 160 of 150 gives 106 and is shown as the maximum.
                progressBar.Value = progressBar.Minimum;
            }
            else if (progressBar.Maximum < progressPercent)
            {
                progressBar.Value = progressBar.Maximum;
            }
            else
            {
                progressBar.Value = (int)progressPercent;
            }

            //処理件数最大値表示を更新
            this.countLabel.Text = String.Format("( {0,0:D} / {1,0:D} 件)", progressVal, maxCount);
            //プロセスウィンドウに進捗をパーセントで表示する
            this.progressLabel.Text = String.Format("{0,0:D} %",(int)progressPercent);
            // Error count and elapsed time change only here, so they stay unchanged between
            // progress reports.
            this.errorCountLabel.Text = String.Format("エラー {0,0:D} 件", errorCount);
            // Elapsed time counts from startTime, set when the form was constructed; hh shows only
            // the hours part, so whole days are dropped.
            this.timeCountLabel.Text = String.Format("経過時間 {0:hh\\:mm\\:ss} ", DateTime.Now - startTime);

        }

        /// <summary>
        /// 別スレッドの処理が終了した時に発生する処理
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked first and Result is read only in the success branch, because
            // reading e.Result when the job threw or was cancelled throws.
            if (e.Error != null)
            {
                //エラーが発生した時
                MessageBox.Show(this, "エラーが発生しました。\n\n"
                        + e.Error.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                this._error = e.Error;

                // The caller reads DialogResult together with Error or Result: Abort with Error
                // set, Cancel, or OK with Result.
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this._result = e.Result;
                this.DialogResult = DialogResult.OK;
            }

            //ダイアログを閉じる
            this.Close();
        }

        /// <summary>
        /// 閉じるボタンのクリックされた時に発生する処理
        /// </summary>
        private void CloseBtn_Click(object sender, EventArgs e)
        {
            // Only clears the flag; the form closes when the worker ends or through the window's
            // close box.
            _waitFlg = false;
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            // Reset on Load so the flag starts lowered whatever was assigned after construction.
            this._waitFlg = false;      // 初期値設定
        }

        /// <summary>
        /// フォームの閉じるボタンが押されたとき
        /// </summary>
        private void FormCloseBtn_Click(object sender, FormClosingEventArgs e)
        {

            // 処理中なら確認ダイアログ表示
            if (CloseBtn.Visible == false && backgroundWorker1.IsBusy)
            {
                // Asks for confirmation only while the import is still running. Once a result or
                // cancel message shows, or the worker has ended (the close from
                // RunWorkerCompleted), closing goes ahead without a prompt.
                this.CancelBtn.Enabled = false;
                _waitFlg = true;

                //確認ダイアログ表示
                DialogResult dResult = MessageBox.Show(this, CancelDialogMessageString, CancelDialogButtonString, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);

                // Unlike the cancel button, confirming here lets the close go ahead right after
                // CancelAsync, without waiting for the worker to end.
                if (dResult == DialogResult.OK)
                {

                    this.MessageLabel3.Text = CDAXmlImport.Properties.Resources.outputErrorMessage3;
                    this.MessageLabel3.Visible = true;
                    this.MessageLabel_TakeinOwn.Visible = false;
                    this.MessageLabel.Visible = false;
                    this.MessageLabel1.Visible = false;
                    this.MessageLabel2.Visible = false;
                    this.CancelBtn.Visible = false;
                    this.CloseBtn.Visible = true;
                    // BackgroundWorkerの処理中断
                    backgroundWorker1.CancelAsync();

                }
                else if (dResult == DialogResult.Cancel)
                {
                    _waitFlg = false;
                    this.CancelBtn.Enabled = true;
                    // Setting e.Cancel keeps the form open and the job running.
                    e.Cancel = true;
                }

            }
            
        }

    }
}
