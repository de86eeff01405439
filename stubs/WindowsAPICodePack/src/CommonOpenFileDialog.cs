// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog, with the members that
// CDAXmlImport's MainWindow.OpenDialog uses: it picks a folder with the Windows Forms
// FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>ダイアログの結果</summary>
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    /// <summary>フォルダを選ぶダイアログ</summary>
    public class CommonOpenFileDialog
    {
        /// <summary>フォルダを選ぶかどうか（このスタンドインはフォルダだけを選ぶ）</summary>
        public bool IsFolderPicker { get; set; }

        /// <summary>読み取り専用で開くかどうか（フォルダ選択では使わない）</summary>
        public bool EnsureReadOnly { get; set; }

        /// <summary>ファイルシステム以外の項目を選べるかどうか（選べるのはフォルダだけ）</summary>
        public bool AllowNonFileSystemItems { get; set; }

        /// <summary>選ばれたフォルダのパス</summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Always picks a folder and ignores the option properties, unlike the Code Pack class,
        /// which picks files unless IsFolderPicker is set.
        /// </summary>
        public CommonFileDialogResult ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return CommonFileDialogResult.Cancel;
                }
                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
