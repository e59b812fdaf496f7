/*
 * Code-behind that connects the outpatient registration fragment to its Model: the constructor
 * stamps the model with the module id and a back-reference to this fragment, loading asks the
 * model to initialise its data, and command setup binds each button command to a model handler
 * through an ActionCommand with the same 500L argument.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Runtime.CompilerServices;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊挂号Fragment
    /// </summary>
    public partial class MenZhenGuaHaoFragment
    {
        /// <summary>
        /// Hides an inherited MODULE_ID; the constructor copies it into Model.ModuleId, so
        /// reassigning it later leaves existing instances unchanged.
        /// </summary>
        public new static int MODULE_ID = 101000;

        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenZhenGuaHaoFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // Gives the model a reference back to this fragment.
            Model.Fragment = this;
        }

        /// <summary>
        /// 加载窗体
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling has completed.
            Model.InitData();
        }

        /// <summary>
        /// 注册窗口所有按钮命令
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandQuery = new ActionCommand(Model.OnCommandQuery, 500L, null);
            Model.CommandExtract = new ActionCommand(Model.OnCommandExtract, 500L, null);
            Model.CommandGenerate = new ActionCommand(Model.OnCommandGenerate, 500L, null);
            Model.CommandRegister = new ActionCommand(Model.OnCommandRegister, 500L, null);
            Model.CommandEditRegister = new ActionCommand(Model.OnCommandEditRegister, 500L, null);
            Model.CommandReRegister = new ActionCommand(Model.OnCommandReRegister, 500L, null);
            Model.CommandGzHealthCodeRegister = new ActionCommand(Model.GzHealthCodeRegister, 500L, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Passes the original sender and event args through unchanged, so the model handles
            // the grid double-click.
            Model.DataGrid_OnMouseDoubleClick(sender, e);
        }
    }
}
