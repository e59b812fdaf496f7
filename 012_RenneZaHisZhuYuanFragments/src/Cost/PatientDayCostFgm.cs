using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.Common.Model.View;
using RenneZa.Common.Model;
using RenneZa.His.Models;


namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public class PatientDayCostFgmVM : ModalViewModel
    {
        public PatientDayCostFgmVM()
            : base()
        {
            base.Title = "\u60A3\u8005\u6BCF\u65E5\u5955\u994C\u5217\u5370";
            PrintDate = DateTime.Now;
            Copies = 1;
        }

        public DateTime PrintDate
        {
            get { return (DateTime)GetValue("\u5370\u8868\u65E5\u671F"); }
            set { SetValue(value, "\u5370\u8868\u65E5\u671F"); }
        }

        public int Copies
        {
            get { return (int)GetValue("\u6253\u5370\u4EFD\u6570"); }
            set { SetValue(value, "\u6253\u5370\u4EFD\u6570"); }
        }

        /// <summary>
        /// Validate
        /// </summary>
        public override bool Validate()
        {
            if (Copies < 1)
            {
                ClearError();
                AddError("\u6253\u5370\u4EFD\u6570\u5FC5\u987B\u5927\u4E8E\u7B49\u4E8E1", "\u6253\u5370\u4EFD\u6570");
                return false;
            }

            return true;
        }
    }

    public class PatientDayCostFgm : DialogFragmentModal, System.Windows.Markup.IComponentConnector
    {
        public static readonly int MODULE_ID = -1;

        internal PatientDayCostFgmVM Model;

        private bool _contentLoaded;

        public PatientDayCostFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/RenneZa.His.ZhuYuan;component/fragments/cost/patientdaycostfgm.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.Model = ((RenneZa.His.ZhuYuan.Fragments.Cost.PatientDayCostFgmVM)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}
