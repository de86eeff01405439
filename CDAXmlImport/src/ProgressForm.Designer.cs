namespace CDAXmlImport
{
    partial class ProgressForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timeCountLabel = new System.Windows.Forms.Label();
            this.errorCountLabel = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.countLabel = new System.Windows.Forms.Label();
            this.progressLabel = new System.Windows.Forms.Label();
            this.MessagePanel = new System.Windows.Forms.Panel();
            this.MessageLabel_TakeinOwn = new System.Windows.Forms.Label();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.MessageLabel3 = new System.Windows.Forms.Label();
            this.MessageLabel2 = new System.Windows.Forms.Label();
            this.MessageLabel1 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.panel1.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.White;
            this.progressBar.Location = new System.Drawing.Point(35, 106);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(320, 19);
            this.progressBar.Step = 0;
            this.progressBar.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.timeCountLabel);
            this.panel1.Controls.Add(this.errorCountLabel);
            this.panel1.Controls.Add(this.CancelBtn);
            this.panel1.Controls.Add(this.CloseBtn);
            this.panel1.Controls.Add(this.countLabel);
            this.panel1.Controls.Add(this.progressLabel);
            this.panel1.Controls.Add(this.MessagePanel);
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(377, 164);
            this.panel1.TabIndex = 1;
            // 
            // timeCountLabel
            // 
            this.timeCountLabel.AutoSize = true;
            this.timeCountLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.timeCountLabel.Location = new System.Drawing.Point(97, 131);
            this.timeCountLabel.Name = "timeCountLabel";
            this.timeCountLabel.Size = new System.Drawing.Size(129, 16);
            this.timeCountLabel.TabIndex = 7;
            this.timeCountLabel.Text = "経過時間:00:00:00";
            // 
            // errorCountLabel
            // 
            this.errorCountLabel.AutoSize = true;
            this.errorCountLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.errorCountLabel.Location = new System.Drawing.Point(273, 75);
            this.errorCountLabel.Name = "errorCountLabel";
            this.errorCountLabel.Size = new System.Drawing.Size(78, 16);
            this.errorCountLabel.TabIndex = 6;
            this.errorCountLabel.Text = "エラー 0 件";
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(289, 131);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "キャンセル";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.Location = new System.Drawing.Point(289, 131);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(75, 23);
            this.CloseBtn.TabIndex = 5;
            this.CloseBtn.Text = "閉じる";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
            // 
            // countLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.countLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.countLabel.Location = new System.Drawing.Point(142, 75);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(84, 16);
            this.countLabel.TabIndex = 4;
            this.countLabel.Text = "（ 0 / 0 件）";
            // 
            // progressLabel
            // 
            this.progressLabel.AutoSize = true;
            this.progressLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.progressLabel.Location = new System.Drawing.Point(85, 75);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(29, 16);
            this.progressLabel.TabIndex = 3;
            this.progressLabel.Text = "0 %";
            // 
            // MessagePanel
            // 
            this.MessagePanel.Controls.Add(this.MessageLabel_TakeinOwn);
            this.MessagePanel.Controls.Add(this.MessageLabel);
            this.MessagePanel.Controls.Add(this.MessageLabel3);
            this.MessagePanel.Controls.Add(this.MessageLabel2);
            this.MessagePanel.Controls.Add(this.MessageLabel1);
            this.MessagePanel.Location = new System.Drawing.Point(29, 20);
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size(322, 42);
            this.MessagePanel.TabIndex = 1;
            // 
            // MessageLabel_TakeinOwn
            // 
            this.MessageLabel_TakeinOwn.AutoSize = true;
            this.MessageLabel_TakeinOwn.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.MessageLabel_TakeinOwn.Location = new System.Drawing.Point(57, 14);
            this.MessageLabel_TakeinOwn.Name = "MessageLabel_TakeinOwn";
            this.MessageLabel_TakeinOwn.Size = new System.Drawing.Size(194, 16);
            this.MessageLabel_TakeinOwn.TabIndex = 4;
            this.MessageLabel_TakeinOwn.Text = "テーブルへ取り込み中です・・・";
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.MessageLabel.Location = new System.Drawing.Point(54, 12);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(174, 16);
            this.MessageLabel.TabIndex = 2;
            this.MessageLabel.Text = "CDAを取り込み中です・・・";
            // 
            // MessageLabel3
            // 
            this.MessageLabel3.AutoSize = true;
            this.MessageLabel3.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.MessageLabel3.Location = new System.Drawing.Point(54, 12);
            this.MessageLabel3.Name = "MessageLabel3";
            this.MessageLabel3.Size = new System.Drawing.Size(112, 16);
            this.MessageLabel3.TabIndex = 3;
            this.MessageLabel3.Text = "error message3";
            // 
            // MessageLabel2
            // 
            this.MessageLabel2.AutoSize = true;
            this.MessageLabel2.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.MessageLabel2.Location = new System.Drawing.Point(3, 20);
            this.MessageLabel2.Name = "MessageLabel2";
            this.MessageLabel2.Size = new System.Drawing.Size(112, 16);
            this.MessageLabel2.TabIndex = 1;
            this.MessageLabel2.Text = "error message2";
            // 
            // MessageLabel1
            // 
            this.MessageLabel1.AutoSize = true;
            this.MessageLabel1.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.MessageLabel1.Location = new System.Drawing.Point(4, 4);
            this.MessageLabel1.Name = "MessageLabel1";
            this.MessageLabel1.Size = new System.Drawing.Size(112, 16);
            this.MessageLabel1.TabIndex = 0;
            this.MessageLabel1.Text = "error message1";
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(384, 172);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.Text = "進捗状況";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloseBtn_Click);
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.MessagePanel.ResumeLayout(false);
            this.MessagePanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel MessagePanel;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.Label MessageLabel1;
        private System.Windows.Forms.Label MessageLabel2;
        private System.Windows.Forms.Label MessageLabel;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label timeCountLabel;
        private System.Windows.Forms.Label errorCountLabel;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.Windows.Forms.Label MessageLabel3;
        private System.Windows.Forms.Label MessageLabel_TakeinOwn;
    }
}
