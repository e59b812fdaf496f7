/*
 * A list fragment that copies the static module id into its model when built, loads the model's
 * data once the fragment has loaded, and binds the query and TuiHao commands to the model's own
 * handlers.
 */
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Interaction logic for MenZhenTuiHaoFragment.xaml
    /// </summary>
    public partial class MenZhenTuiHaoFragment : FragmentList
    {
        public static int MODULE_ID = -1;

        public MenZhenTuiHaoFragment()
        {
            InitializeComponent();
            // The id is read when the instance is built, so a later change to MODULE_ID reaches
            // only fragments created afterwards.
            this.Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // This runs after the base load handler has finished.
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
