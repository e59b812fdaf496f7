/*
 * Code-behind for a modal dialog fragment whose constructor only builds the layout defined in its
 * XAML.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Policy;
using System.Windows.Forms;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// GzOrg3505YiDianFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GzOrg3505YiDianFgm : DialogFragmentModal
    {
        /// <summary>
        /// InitializeComponent loads the XAML markup; without it the dialog has no visual content.
        /// </summary>
        public GzOrg3505YiDianFgm()
        {
            InitializeComponent();
        }
    }
}
