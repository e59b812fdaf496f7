/*
 * Ties this list fragment to its Model: the constructor gives the model the fragment and module
 * id, loading runs the model's Init, and InitialCommand binds each command property to a model
 * handler so view actions run in the model.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using System.Windows;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// Interaction logic for MenZhenZhenShiWeiHuFragment.xaml
    /// </summary>
    public partial class MenZhenZhenShiWeiHuFragment : FragmentList
    {
        /// <summary>
        /// Module id
        /// </summary>
        public static int MODULE_ID = 208000;


        /// <summary>
        /// MenZhenZhenShiWeiHuFragment
        /// </summary>
        public MenZhenZhenShiWeiHuFragment()
        {
            InitializeComponent();
            // Gives the model the fragment itself and the module id in the constructor, before
            // load, so Model.Init already sees both.
            Model.RoomFragment = this;
            Model.ModuleId = MODULE_ID;
        }


        #region 初始化

        /// <summary>
        /// Fragment Initialize
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEventArgs</param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base load logic runs first, and the model initializes after it.
            base.OnFragmentLoaded(sender, e);
            Model.Init();
        }

        /// <summary>
        /// Initial Command
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Each ActionCommand wraps a model handler, so commands bound to these properties call
            // straight into the model.
            Model.CommandAdd = new ActionCommand(Model.OnCommandAdd);


            Model.CommandModify = new ActionCommand(Model.OnCommandModify);
            Model.CommandSave = new ActionCommand(Model.OnCommandSave);
            Model.CommandUseOrNot = new ActionCommand(Model.OnCommandUseOrNot);
            Model.CommandSearch = new ActionCommand(Model.OnCommandSearch);
            Model.CommandCancel=new ActionCommand(Model.OnCommandCancel);
            Model.CommandFindDocTemplate = new ActionCommand(Model.OnFindDocTemplate);
        }

        #endregion


    }
}
