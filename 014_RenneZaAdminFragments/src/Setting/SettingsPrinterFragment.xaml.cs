/*
 * Code-behind for a printer settings fragment; its constructor only loads the XAML layout, adding
 * nothing to Fragment.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// SettingsPrinterFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsPrinterFragment : Fragment
    {
        public SettingsPrinterFragment() : base()
        {
            InitializeComponent();
        }

    }
}
