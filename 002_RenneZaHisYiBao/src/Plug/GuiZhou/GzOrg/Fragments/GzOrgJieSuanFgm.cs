/*
 * Backs a modal settlement dialog in which the user picks a personal settlement method and a
 * diagnosis before a save. Every bindable value is stored with SetValue and read with GetValue or
 * GetString under its property name. Picking a settlement method validates it and sets
 * IsShowBingZhong; picking a diagnosis copies its type into DiagType. Submitting sends RegisterId
 * together with DiagCode, DiagName and DiagType to SaveZyBingZhong, then runs CommandSubmit. The
 * dialog class only sets its model's ModuleId from MODULE_ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using W = System.Windows;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public class GzOrgJieSuanFgmVM : ModalViewModel {
        public GzOrgJieSuanFgmVM() { 
            Title = "医保结算";
            
            SubmitCommand = new ActionCommand(OnSubmitCommand, 2000); 
        }
        /// <summary>
        /// 个人结算方式
        /// </summary>
        [Validate]
        public string GeRenJieSuanType {
            get { return GetString(nameof(GeRenJieSuanType)); }
            set { SetValue(value, nameof(GeRenJieSuanType));
                // The error is keyed to the property name, the same key that stores the value.
                Validate(() => !string.IsNullOrEmpty(value), "请选择个人结算方式", nameof(GeRenJieSuanType));
                // Wrapping the value in pipes matches only whole codes: "12" becomes "|12|" and is
                // found, giving true, while "1" becomes "|1|" and is not found, giving false.
                IsShowBingZhong = !string.IsNullOrEmpty(value) && "|11|12|13|".Contains("|" + value + "|");
            }
        }
        /// <summary>
        /// 个人结算方式列表
        /// </summary>
        public Dictionary<string,string> GeRenJieSuanTypeMap {
            get { return (Dictionary<string, string>)GetValue("GeRenJieSuanTypeMap"); }
            set { SetValue(value, "GeRenJieSuanTypeMap"); }
        }
        /// <summary>
        /// 是否使用个人结算方式
        /// </summary>
        public bool IsUseGeRen {
            get { return GetBool("IsUseGeRen"); }
            set { SetValue(value, "IsUseGeRen"); }
        }
        /// <summary>
        /// 诊断列表
        /// </summary>
        public List<object> DiagList {
            get { return (List<object>)GetValue(nameof(DiagList)); }
            set { SetValue(value, nameof(DiagList)); }
        }
        /// <summary>
        /// 选择的诊断
        /// </summary>
        public object SelectedDiag {
            get { return GetValue(nameof(SelectedDiag)); }
            set {
                // The list's rows carry the type under DiseaseType (GzOrgYbPlug builds them), so it
                // is read under that name; a row without it throws here.
                dynamic diag = value;
                SetValue(diag, nameof(SelectedDiag));
                // Clearing the selection sets DiagType to an empty string rather than leaving the
                // previous row's type.
                if (diag != null)
                    DiagType = diag.DiseaseType;
                else
                    DiagType = "";
            }
        }
        public string DiagName {
            get { return GetString(nameof(DiagName)); }
            set { SetValue(value, nameof(DiagName)); }
        }
        /// <summary>
        /// The setter is internal, so code in the same assembly must set this before a submit,
        /// because the save sends it as given.
        /// </summary>
        public string RegisterId { get; internal set; }
        public string DiagCode {
            get { return GetString(nameof(DiagCode)); }
            set { SetValue(value, nameof(DiagCode)); }
        }
        public string DiagType {
            get { return GetString(nameof(DiagType)); }
            set { SetValue(value, nameof(DiagType)); }
        }
        public ICommand SubmitCommand {
            get { return (ICommand)GetValue("SubmitCommand"); }
            set { SetValue(value, "SubmitCommand"); }
        }
        private bool IsSaving {
            get; set;
        }
        public bool IsShowBingZhong {
            get { return GetBool("IsShowBingZhong"); }
            set { SetValue(value, "IsShowBingZhong"); }
        }
        /// <summary>
        /// The method is async void, so the try block catches every failure from the save; none
        /// reaches the command.
        /// </summary>
        private async void OnSubmitCommand(dynamic obj) {
            // When Validate() fails, the method returns before the save guard is set, so nothing
            // is sent.
            if (!Validate())
                return;
            // The flag is set before the await, so a second click while the save runs gets the
            // warning instead of a duplicate save.
            if (IsSaving) {
                ShowErrorMsg("提交数据中，请稍等...", IconType.Warning);
                return;
            }
          
            try {
                IsSaving = true;
                await Api.HisYiBaoApi.SaveZyBingZhong(new Models.Db.ZyRegisterInfo() { 
                    HospitalCode = global::RenneZa.His.Common.His.his.HospitalCode, 
                    RegisterId = RegisterId,
                    BingZhongCode = DiagCode,
                    BingZhongName = DiagName,
                    BingZhongType = DiagType,
                });
                // This runs only after the save completes without throwing; when the save fails,
                // the alert shows and CommandSubmit is not run.
                CommandSubmit?.Execute(this); 
            } catch (Exception ex) {
                WdWinUtils.Alert("尝试更新病种编码失败,"+ex.Message,"错误");
            } finally {
                // Clearing the flag in finally lets the user submit again after a failed save.
                IsSaving = false;
            }
        }
    }

    public partial class GzOrgJieSuanFgm : DialogFragmentModal {
        public static new int MODULE_ID = -1;

        public GzOrgJieSuanFgm() {
            InitializeComponent();
            // This runs after InitializeComponent, so the value set here is the one the model
            // holds after construction.
            Model.ModuleId = MODULE_ID;
        }
    }
}
