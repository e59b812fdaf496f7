namespace RenneZa.His.ZhuYuan.Fragments.Fare {
    using Microsoft.CSharp.RuntimeBinder;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using RenneZa.Common;
    using RenneZa.Common.Controls;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model.View;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.View;
    using RenneZa.His.Models.Model;
    using RenneZa.His.Common;
    
    
    /// <summary>
    /// ZyTuiYaoFragment
    /// </summary>
    public class ZyTuiYaoFragment : FragmentList, System.Windows.Markup.IComponentConnector {
        
        public static int MODULE_ID;
        
        internal ZyTuiYaoViewModel Model;
        
        internal RenneZa.Common.Controls.PaginationControl Pagination;
        
        internal System.Windows.Controls.DataGrid DataGrid;
        
        internal System.Windows.Controls.DataGrid DataGridDetail;
        
        internal System.Windows.Controls.DataGrid TuiYao;
        
        private bool _contentLoaded;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZyTuiYaoFragment(string patientCode) {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.PatientCode = patientCode;
            this.Model.Fragment = this;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitialCommand() {
            base.InitialCommand();
            this.Model.CommandClear = new ActionCommand(OnCommandClear, 500);
            this.Model.CommandSubmit = new ActionCommand(OnCommandSubmit, 500);
            this.Model.CommandAllRows = new ActionCommand(OnCommandAllRows, 500);
            this.Model.CommandLostFocus = new ActionCommand(this.Model.BackDrugLostFocus, 500);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitData();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommandAllRows(object sender) {
            this.Model.OnRowSelectCountCommand(true);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommandClear(object sender) {
            this.Model.TuiYaoDatas.Clear();
            foreach (ZyYaoFangPrescriptionDetail item in (this.Model.PrescriptionDetailDatas ?? (new System.Collections.Generic.List<ZyYaoFangPrescriptionDetail>()))) {
                item.BackCount = 0;
            }
            this.Model.PrescriptionDetailRow = null;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected async void OnCommandSubmit(object parameter) {
            try {
                try {
                    this.Loading?.Show();
                    var details = this.Model.PrescriptionDetailDatas;
                    var datas = this.Model.TuiYaoDatas;
                    if ((((details == null) 
                                || (details.Count == 0)) 
                                || ((datas == null) 
                                || (datas.Count == 0)))) {
                        WdWinUtils.Alert(this.Messager, "尚未选择退药处方", RenneZa.Common.Constant.IconType.Warning);
                        return;
                    }
                    var prescription = this.Model.PatientPrescriptionRow;
                    if ((!prescription.PrescriptNo.Equals(details[0].PrescriptNo))) {
                        WdWinUtils.Alert(this.Messager, "请点击搜索按钮后重试，以免处方发生错误", RenneZa.Common.Constant.IconType.Warning);
                        return;
                    }
                    if (WdWinUtils.AlertConfirm(string.Concat("确认退药处方：", prescription.Name, " 吗?"))) {
                        return;
                    }
                    List<dynamic> parameters = new System.Collections.Generic.List<dynamic>();
                    List<ZyYaoFangPrescriptionDetail> backDetails = new System.Collections.Generic.List<ZyYaoFangPrescriptionDetail>();
                    foreach (var item in datas) {
                        dynamic param = new ExpandoObject();
                        param.Id = item.Id;
                        param.BackCount = item.DrugBackCount;
                        parameters.Add(param);
                        if ((prescription.ChnFlag == 0)) {
                            var detail = item.DetailRow();
                            backDetails.Add(detail);
                        }
                    }
                    if (((backDetails.Count > 0) 
                                && (this.Model.UseTracingCode && (this.Model.TracingBindingBack(prescription.PatientCode, prescription.Name, backDetails) == 2)))) {
                        return;
                    }
                    await this.Model.ZyBackDrug(parameters, prescription.PatientCode, prescription.PrescriptNo);
                    WdWinUtils.Alert(this.Messager, "退药成功", RenneZa.Common.Constant.IconType.Success);
                }
                catch (Exception ex) {
                    WdWinUtils.Alert(this.Messager, ex.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
            finally {
                this.Model.TuiYaoDatas.Clear();
                this.Loading?.Hide();
            }
            this.Model.PrescriptionDetailRow = null;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool OnFocusMoveOutside() {
            this.Model.SearchKeyFocus = true;
            return true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Fragments/Fare/ZyTuiYaoFragment.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.Model = ((ZyTuiYaoViewModel)(target));
                return;
            case 2:
                this.Pagination = ((RenneZa.Common.Controls.PaginationControl)(target));
                this.Pagination.PageIndexChanged += new System.Windows.RoutedEventHandler(this.Pagination_PageIndexChanged);
                return;
            case 3:
                this.DataGrid = ((System.Windows.Controls.DataGrid)(target));
                this.DataGrid.LoadingRow += new System.EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.DataGrid_LoadingRow);
                return;
            case 4:
                this.DataGridDetail = ((System.Windows.Controls.DataGrid)(target));
                this.DataGridDetail.LoadingRow += new System.EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.DataGrid_LoadingRow);
                return;
            case 5:
                this.TuiYao = ((System.Windows.Controls.DataGrid)(target));
                this.TuiYao.LoadingRow += new System.EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.DataGrid_LoadingRow);
                return;
            }
            this._contentLoaded = true;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ZyTuiYaoFragment() {
            MODULE_ID = 804110;
        }
    }
}
