/*
 * Backs the report edit dialog. Init loads report types and existing reports, and in edit mode
 * splits a hospital suffix off Code. The user can filter the loaded reports by Key and pick one as
 * parent, reference or template. BuildFinalCode adds the hospital suffix when a hospital is set,
 * and Validate rejects that final code on create if a loaded report already uses it. Init must run
 * before Validate's duplicate check can find anything, because that check reads ReportList.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Common.Api;
using System;
using RenneZa.His.Models;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.His.Common.Fragments.Report
{
    public class EditReportInfoFgmVM : ModalViewModel
    {
        public EditReportInfoFgmVM()
        {
            Title = "编辑报告";
            SetParentCommand = new ActionCommand(OnSetParentCommand, 500);
            SetTemplateCommand = new ActionCommand(OnSetTemplateCommand, 500);
            SetReferenceCommand = new ActionCommand(OnSetReferenceCommand, 500);
        }

        [Validate]
        public string Name { get => GetString(); set { SetValue(value); Validate(() => !string.IsNullOrEmpty(value), "请输入报告名称", nameof(Name)); } }
        [Validate]
        public string Code { get => GetString(); set { SetValue(value); Validate(() => !string.IsNullOrEmpty(value), "请输入报告代码", nameof(Code)); } }
        public bool IsEdit { get => GetBool(); set => SetValue(value); }
        public bool IsUseByHospital { get => GetBool(); set => SetValue(value); }
        public string HospName { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// A non-empty hospital code turns hospital mode on, and an empty or null one turns it off.
        /// </summary>
        public string HospCode { get => GetString(); set { SetValue(value); IsUseByHospital = !string.IsNullOrEmpty( value); } }
        public List<BaseReportType> TypeList { get => (List<BaseReportType>)GetValue(); set => SetValue(value); }
        [Validate]
        public string Type { get => GetString(); set { SetValue(value); Validate(() => !string.IsNullOrEmpty(value), "请选择报告类型", nameof(Type)); } }
        public bool IsReportEnable { get => GetBool(); set => SetValue(value); }
        public string Key { get => GetString(); set { SetValue(value);
                // An empty key shows the full list. With a key and an empty or null ReportList,
                // ShowReportList is left as it was.
                if (string.IsNullOrEmpty(value)) ShowReportList = ReportList;
                else if (ReportList?.Count > 0)
                {
                    // Name, Code and Remark are each upper-cased, so matching ignores case; null
                    // fields count as no match.
                    var upKey = value.ToUpper();
                    ShowReportList = ReportList?.FindAll(r => (r.Name?.ToUpper().Contains(upKey) ?? false) ||
                                                                   (r.Code?.ToUpper().Contains(upKey) ?? false) ||
                                                                   (r.Remark?.ToUpper().Contains(upKey) ?? false));
                }
            } }

        public List<BaseReport> ReportList { get => (List<BaseReport>)GetValue(); set => SetValue(value); }
        public List<BaseReport> ShowReportList { get => (List<BaseReport>)GetValue(); set => SetValue(value); }

        public BaseReport Report { get => (BaseReport)GetValue(); set => SetValue(value); }
        public string Remark { get => GetString(); set => SetValue(value); }
        public long? PId { get => (long?)GetValue(); set => SetValue(value); }
        public long? ReferenceId { get => (long?)GetValue(); set => SetValue(value); }
        public ICommand SetParentCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand SetTemplateCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand SetReferenceCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 首次初始化：将所有状态欸账赋值到ViewModel对象
        /// </summary>
        public async void Init() 
        {
            try
            {
                // Both lists load before the edit split runs, so setting Key below filters a list
                // that is already loaded.
                TypeList = await BaseReportTypeApi.List();
                ReportList = await BaseReportApi.List(new Dictionary<string, object>());
                ShowReportList = ReportList;
                if (IsEdit)
                {
                    // The last separator marks the hospital suffix. For example, "ABC<sep>H01"
                    // gives hospCode "H01" and Key "ABC".
                    var lastLine = Code.LastIndexOf(MyApplication.HOSPITAL_SEPARATOR, System.StringComparison.Ordinal);
                    // This needs a separator that is present (index above -1) and not the final
                    // character, so the suffix is non-empty.
                    if (lastLine < Code.Length - 1 && lastLine > -1)
                    {
                        var hospCode = Code.Substring(lastLine + 1);
                        var hosp = await GyDictHospitalInfoAutoApi.Get(hospCode);
                        // If the hospital is not found, the hospital fields stay unset and Code is
                        // kept whole.
                        if (hosp != null)
                        {
                            HospName = hosp.HospitalName;
                            HospCode = hospCode;
                            IsUseByHospital = true;
                            Key = Code.Substring(0, lastLine);
                        }

                        hospCode = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the awaited calls, or in the code split, ends here, because the
                // method is async void and no caller can catch it.
                this.ShowErrorMsg("初始化过程出现异常" + e.Message);
            }
        }
        /// <summary>
        /// 数据校验
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The duplicate check runs only when creating a hospital-specific report, and it
            // compares the suffixed code against the loaded reports.
            if(!IsEdit && IsUseByHospital && !string.IsNullOrEmpty(HospCode))
            {
                var code = BuildFinalCode();
                var r = ReportList?.Find(report => report.Code.Equals(code));
                if (r != null)
                {
                    // Earlier errors are cleared so that only the duplicate message shows, and the
                    // base checks are skipped for this call.
                    ClearError();
                    AddError($"代码{r.Code}已存在", nameof(Code));
                    return false;
                }
            }
            return base.Validate();
        }
        /// <summary>
        /// 完善code
        /// </summary>
        /// <returns></returns>
        public string BuildFinalCode()
        {
            if (IsUseByHospital && !string.IsNullOrEmpty(HospCode) )
            {
                var str = MyApplication.HOSPITAL_SEPARATOR + HospCode;
                var code = Code;
                // Contains checks anywhere in Code, so code that already carries "<sep>H01" is
                // returned unchanged. Otherwise "ABC" becomes "ABC<sep>H01".
                if (!Code.Contains(str))
                {
                    code += str;
                }
                return code;
            }
            return  Code; 
        }
        /// <summary>
        /// A null selection sets PId to null, which clears the parent.
        /// </summary>
        private void OnSetParentCommand(object obj) => PId = Report?.Id;
        private void OnSetReferenceCommand(object obj) =>ReferenceId = Report?.Id;
        private void OnSetTemplateCommand(object obj) =>SetTemplate(Report);

        private void SetTemplate(BaseReport report)
        {
            if (report == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(HospCode))
            {
                // The template's code is copied without a suffix; BuildFinalCode adds the hospital
                // part later.
                Name = report.Name + MyApplication.HOSPITAL_NAME_SEPARATOR + HospName;
                Remark = HospName + MyApplication.HOSPITAL_SEPARATOR;
            }else{
                Name = report.Name;
            }
            Code = report.Code;
            // A template that has no parent becomes the parent itself.
            PId = report.Pid ?? report.Id;
        }
    }
}
