/*
 * A WPF fragment that hosts a patient medical-record document editor and wires it to its view
 * model. Init sets the module id, builds the EMR view model over the EmrView control and links
 * that view model, this fragment and Model to each other before calling Model.Init. If an external
 * provider supplies an object that is both a Fragment and an IRemoteInterface, it is shown in
 * alyiji with a context menu of Model commands. The EMR view model can veto closing, and
 * ClosedEvent fires after a close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Commons;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditPatientBLDocFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatientBLDocFgm
    {
        /// <summary>
        /// Static and writable, and Init copies it into Model.ModuleId on every run.
        /// </summary>
        public static int MODULE_ID = 901004;

        /// <summary>
        /// A public delegate field that OnClosed invokes with this fragment as sender and null
        /// event args.
        /// </summary>
        public EventHandler ClosedEvent;

        /// <summary>
        /// The parameterless path passes false, so Init does not run and Model stays unwired unless
        /// NewDocView is called later.
        /// </summary>
        public EditPatientBLDocFgm() : this(false)
        {
        }

        public EditPatientBLDocFgm(bool init = false)
        {
            InitializeComponent();
            if (init)
                Init();
        }

        private void Init()
        {
            this.Model.ModuleId = MODULE_ID;
            // These links are set before Model.Init runs, and EmrVM must exist before its
            // FragmentModal and FragmentVM can be assigned.
            this.Model.EmrVM = new PatientBingLiDocumentEmrVM(EmrView);
            this.Model.EmrVM.FragmentModal = this;
            this.Model.EmrVM.FragmentVM = this.Model;

            this.Model.Init();
            // When no handler is attached, the remote panel is neither filled nor made visible.
            if (EmrAdapter.OnGetYiJiRemoteInterfaceEvent != null)
            {
                object obj = EmrAdapter.OnGetYiJiRemoteInterfaceEvent();
                // Both type checks must pass; an object that is only one of the two is ignored.
                if (obj is Fragment fg)
                {
                    // 从远处** 使用接口IRemoteInterface与YiJi模块通讯
                    if (obj is IRemoteInterface iri)
                    {
                        // 这里使用IRemoteInterface所以不要引入WuDi.Emr.YiJi.Fraqments

                        this.Model.YiJiRemoteInterface = iri;
                        alyiji.Content = fg;
                        alyiji.IsVisible = true;
                        // Each insert item passes its own code string to InsertYiJiCommand, while
                        // the item with no CommandParameter sends null.
                        ContextMenu cmenu = new ContextMenu();
                        cmenu.Items.Add(new MenuItem() { Header = "医嘱文本议程", Command = Model.InsertYiJiCommand, CommandParameter = "yjwbyc" });
                        cmenu.Items.Add(new MenuItem() { Header = "长期医嘱文本统计", Command = Model.InsertYiJiCommand, CommandParameter = "cqyzwbtj" });
                        cmenu.Items.Add(new MenuItem() { Header = "常规医嘱文本统计", Command = Model.InsertYiJiCommand, CommandParameter = "cgyzwbtj" });
                        cmenu.Items.Add(new Separator());
                        cmenu.Items.Add(new MenuItem() { Header = "长期医嘱用药监测", Command = Model.InsertYiJiCommand, CommandParameter = "cqyzywjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "长期医嘱护理监测", Command = Model.InsertYiJiCommand, CommandParameter = "cqyzhljc" });
                        cmenu.Items.Add(new MenuItem() { Header = "长期医嘱检验监测", Command = Model.InsertYiJiCommand, CommandParameter = "cqyzjyjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "长期医嘱检查监测", Command = Model.InsertYiJiCommand, CommandParameter = "cqyzjcjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "常规医嘱用药监测", Command = Model.InsertYiJiCommand, CommandParameter = "cgyzywjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "常规医嘱护理监测", Command = Model.InsertYiJiCommand, CommandParameter = "cgyzhljc" });
                        cmenu.Items.Add(new MenuItem() { Header = "常规医嘱检验监测", Command = Model.InsertYiJiCommand, CommandParameter = "cgyzjyjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "常规医嘱检查监测", Command = Model.InsertYiJiCommand, CommandParameter = "cgyzjcjc" });
                        cmenu.Items.Add(new MenuItem() { Header = "护理文本统计", Command = Model.InsertYiJiCommand });
                        cmenu.Items.Add(new Separator());
                        // All three selection commands receive the same parameter, "all".
                        cmenu.Items.Add(new MenuItem() { Header = "全选", Command = Model.SelectAllCommand, CommandParameter = "all" });
                        cmenu.Items.Add(new MenuItem() { Header = "反选", Command = Model.InvertSelectCommand, CommandParameter = "all" });
                        cmenu.Items.Add(new MenuItem() { Header = "取消选择", Command = Model.CancelSelectAllCommand, CommandParameter = "all" });
                        cmenu.Items.Add(new Separator());
                        // Refresh is bound to a command on EmrVM, while every other item uses a
                        // Model command.
                        cmenu.Items.Add(new MenuItem() { Header = "刷新", Command = Model.EmrVM.RefreshYiJiCommand });
                        fg.ContextMenu = cmenu;
                    }
                }
            }
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // A false result from the EMR view model keeps the fragment open.
            if (!Model.EmrVM.OnClosing())
            {
                e.Cancel = true;
            }
        }
        public override void OnClosed(EventArgs e)
        {
            // The base close logic runs first, and subscribers are notified after it.
            base.OnClosed(e);
            if (ClosedEvent != null)
                ClosedEvent(this, null);
        }

        /// <summary>
        /// 创建新的Document的View
        /// </summary>
        /// <returns></returns>
        internal EditPatientBLDocFgm NewDocView()
        {
            // 隐藏自己
            Model.BLDocViewModel?.HiddenDoc();

            // 构建新的病历View
            Model = new EditPatientBLDocFgmVM();
            // Init wires the fresh view model into this same instance, so the returned view is
            // this fragment reused, not a new object.
            Init();

            return this;
        }
    }
}
