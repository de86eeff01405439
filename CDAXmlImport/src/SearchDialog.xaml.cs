/*
 * Window that shows the search hit count passed to its constructor and closes when its button is
 * clicked.
 */
using System.Windows;

namespace CDAXmlImport
{
    public partial class SearchDialog : Window
    {
        public SearchDialog(int searchResult)
        {
            InitializeComponent();
            this.tboxSearchResult.Text = string.Format("検索件数 {0} 件", searchResult);


        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
