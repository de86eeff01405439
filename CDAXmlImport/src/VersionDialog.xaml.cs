using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace CDAXmlImport {
    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public partial class VersionDialog : Window {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VersionDialog() {

            InitializeComponent();
        }

        /// <summary>
        /// ウィンドウが初期化された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Initialized(object sender, EventArgs e) {

            //アプリケーション名
            textBlockAppName.Text = Properties.Resources.appTitle;
            //実行ファイルからバージョン情報を取得
            Assembly exe = Assembly.GetExecutingAssembly();
            // Version prints all four parts, for example 1.2.0.0.
            textBlockVersion.Text = exe.GetName().Version.ToString();
            // 実行ファイルから著作権情報を取得
            AssemblyCopyrightAttribute ac =
                Attribute.GetCustomAttribute(exe,
                    typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
            textBlockCopyright.Text = ac.Copyright;
        }

        /// <summary>
        /// OKボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e) {

            // Closes without setting DialogResult.
            this.Close();
        }
    }
}
