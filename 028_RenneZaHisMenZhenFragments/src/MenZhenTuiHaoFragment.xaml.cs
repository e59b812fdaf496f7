using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using RenneZa.Common.Command;
using RenneZa.Common.Files;
using RenneZa.Common.Model.DataMapping;
using RenneZa.Common.Fragments;
using RenneZa.Common.Service;
using RenneZa.Common.Utility;
using RenneZa.Common.Windows;
using RenneZa.His.Common.Utility;
using RenneZa.His.Common.Windows;
using RenneZa.His.MenZhen.Windows;
using RenneZa.His.Models.MenZhen.Models;
using RenneZa.His.Models.Base.Constants;
using RenneZa.Common.Model.View;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Interaction logic for MenZhenTuiHaoFragment.xaml
    /// </summary>
    public partial class MenZhenTuiHaoFragment : FragmentList
    {
        /// <summary>
        /// Read once per instance in the constructor, so set it before creating the fragment; later
        /// changes do not reach existing instances.
        /// </summary>
        public static int MODULE_ID = -1;

        public MenZhenTuiHaoFragment()
        {
            InitializeComponent();
            // Model is the view model declared as DataContext in the XAML, so it exists only after
            // InitializeComponent.
            this.Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitData();
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            this.Model.CommandQuery = new ActionCommand(this.Model.OnCommandQuery);
            this.Model.CommandTuiHao = new ActionCommand(this.Model.OnCommandTuiHao);
        }
    }
}
