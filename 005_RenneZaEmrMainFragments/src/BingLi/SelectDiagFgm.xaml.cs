/*
 * Code-behind for the diagnosis dialog: after the XAML is built, it copies the static MODULE_ID
 * into the model and calls the model's Init, so MODULE_ID must be set before construction to take
 * effect.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.Common.Helper;
using System.Windows.Controls.Primitives;
using RenneZa.Common;
using System.Windows.Threading;
using RenneZa.Controls;
using RenneZa.Common.Command;
using System.Drawing.Imaging;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// SelectDiagFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDiagFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public SelectDiagFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Init();
        }
    }
}
