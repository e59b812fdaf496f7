/*
 * Hosts a window whose only behavior is closing itself when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;


namespace RenneZa.DocView.Fragments
{
    public partial class DocFinderWnd : Window
    {
        public DocFinderWnd()
        {
            InitializeComponent();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
