/*
 * Provides a web viewer page and its view model. WnShowDocument sets WebSite on a new model for
 * each page it shows. DebugCommand inverts IsShowAddressBar each time it runs, so the view can
 * show or hide an address bar.
 */
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using Wpf = System.Windows;

namespace RenneZa.ThirdParty.Interface.WnDip
{
    /// <summary>
    /// WnWebViewer.xaml 的交互逻辑
    /// </summary>
    public partial class WnWebViewer : Fragment
    {       
        public WnWebViewer()
        {
            InitializeComponent();
        }
    }

    public class WnWebViewerVM : ModalViewModel
    {
        public WnWebViewerVM()
        {
            DebugCommand = new ActionCommand(o =>
            {
                this.IsShowAddressBar = !IsShowAddressBar;
            });
        }
        public string WebSite
        {
            get => GetString();
            set => SetValue(value);
        }

        public bool IsShowAddressBar
        {
            get => GetBool();
            set => SetValue(value);
        }
        
        public ICommand DebugCommand { get; set; }
    }
}
