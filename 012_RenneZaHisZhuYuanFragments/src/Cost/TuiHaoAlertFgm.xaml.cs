using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.Common.Model.View;
using System.Runtime.CompilerServices;
using System.Windows.Threading;


namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public class TuiHaoAlertFgmVM : ModalViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TuiHaoAlertFgmVM()
            : base()
        {
            base.Title = "\u6B64\u635F\u8017\u5DF2\u624B\u5DE5\u958B\u55AE\u4E00\u6B21\uFF01";
        }

        public string AlertText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("\u66F4\u65B0\u81F3HIS");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, "\u66F4\u65B0\u81F3HIS");
            }
        }

        public string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("\u5099\u8A3B");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, "\u5099\u8A3B");
            }
        }
    }

    /// <summary>
    /// 是否需要退号算费
    /// </summary>
    public class TuiHaoAlertFgm : DialogFragmentModal, System.Windows.Markup.IComponentConnector
    {
        internal TuiHaoAlertFgmVM Model;

        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TuiHaoAlertFgm()
            : base()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AskTuiHao(string message, out string remark)
        {
            remark = "";

            TuiHaoAlertFgm tuiHaoAlertFgm = new TuiHaoAlertFgm();
            tuiHaoAlertFgm.Model.AlertText = message;

            FragmentDialogWindow dialogWindow = new FragmentDialogWindow(tuiHaoAlertFgm);
            if (dialogWindow.ShowDialog() == true)
            {
                remark = tuiHaoAlertFgm.Model.Remark;
                return true;
            }

            return false;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/RenneZa.His.ZhuYuan;component/fragments/cost/tuihaoalertfgm.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.Model = ((TuiHaoAlertFgmVM)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}
