/*
 * A plain WPF window whose only code-behind logic, besides loading its XAML, closes the window
 * from the close button's click handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// CaseDocFinderWnd.xaml 的交互逻辑
    /// </summary>
    public partial class CaseDocFinderWnd : Window
    {
        public CaseDocFinderWnd()
        {
            InitializeComponent();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
