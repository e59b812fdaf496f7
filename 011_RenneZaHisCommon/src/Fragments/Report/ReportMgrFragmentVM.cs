/*
 * Backs a report management screen that lists reports, lets the user create, edit, design, enable,
 * disable, delete, import and export them, and refreshes the list after each change. Init fills
 * the report type map and then calls LoadData, which runs the search using Key and reselects the
 * previously selected report. Most commands act on the selected Report and return early when
 * nothing is selected. Add and Edit open an editing fragment and save through the report API when
 * it submits. Import and export move a full report record through a JSON file with the .hrpt
 * extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace RenneZa.His.Common.Fragments.Report
{
    public class ReportMgrFragmentVM : ModalViewModel
    {
        public ReportMgrFragmentVM()
        {
            // Keys are the strings "0" and "1", so a bound value must be a string to find its
            // label (disabled and enabled).
            EnableMap = new Dictionary<object, object>
            {
                {"0", "禁用"},
                {"1", "启用"}
            };
            // The empty-string key is the "all" entry; this map offers only "all" and "enabled",
            // with no disabled option.
            StatusMap = new Dictionary<object, object>
            {
                {"", "全部"},
                {"1", "启用"}
            };

            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DesignCommand = new ActionCommand(OnDesignCommand);
            ImportCommand = new ActionCommand(OnImportCommand);
            ExportCommand = new ActionCommand(OnExportCommand);
            SearchCommand = new ActionCommand(OnSearchCommand);
            // Does nothing when no report is selected; otherwise it copies the selected report's
            // Code to the clipboard and confirms with a message.
            CopyCodeCommand = new ActionCommand((o) => {
                if (Report != null)
                {
                    Clipboard.SetText(Report.Code);
                    ShowInfoMsg("报告编码 [" + Report.Code + "] 已复制到剪贴板");
                }
            });
            EnableCommand = new ActionCommand(OnEnableCommand);
            DisableCommand = new ActionCommand(OnDisableCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }

        public ICommand AddCommand { get => (ICommand)GetValue(nameof(AddCommand)); set => SetValue(value, nameof(AddCommand)); }
        public ICommand EditCommand { get => (ICommand)GetValue(nameof(EditCommand)); set => SetValue(value, nameof(EditCommand)); }
        public ICommand DesignCommand { get => (ICommand)GetValue(nameof(DesignCommand)); set => SetValue(value, nameof(DesignCommand)); }
        public ICommand CopyCodeCommand { get => (ICommand)GetValue(nameof(CopyCodeCommand)); set => SetValue(value, nameof(CopyCodeCommand)); }
        public ICommand ImportCommand { get => (ICommand)GetValue(nameof(ImportCommand)); set => SetValue(value, nameof(ImportCommand)); }
        public ICommand ExportCommand { get => (ICommand)GetValue(nameof(ExportCommand)); set => SetValue(value, nameof(ExportCommand)); }
        public ICommand SearchCommand { get => (ICommand)GetValue(nameof(SearchCommand)); set => SetValue(value, nameof(SearchCommand)); }
        public ICommand EnableCommand { get => (ICommand)GetValue(nameof(EnableCommand)); set => SetValue(value, nameof(EnableCommand)); }
        public ICommand DisableCommand { get => (ICommand)GetValue(nameof(DisableCommand)); set => SetValue(value, nameof(DisableCommand)); }
        public ICommand DeleteCommand { get => (ICommand)GetValue(nameof(DeleteCommand)); set => SetValue(value, nameof(DeleteCommand)); }
        public string Key { get => GetString(nameof(Key)); set => SetValue(value, nameof(Key)); }
        public List<BaseReport> ReportList { get => (List<BaseReport>)GetValue(nameof(ReportList)); set => SetValue(value, nameof(ReportList)); }
        public BaseReport Report { get => (BaseReport)GetValue(nameof(Report)); set => SetValue(value, nameof(Report)); }
        public Dictionary<object, object> StatusMap { get => (Dictionary<object, object>)GetValue(nameof(StatusMap)); set => SetValue(value, nameof(StatusMap)); }
        public Dictionary<object, object> TypeMap { get => (Dictionary<object, object>)GetValue(nameof(TypeMap)); set => SetValue(value, nameof(TypeMap)); }
        public ReportMgrFragment Fragment { get; set; }
        public Dictionary<object, object> EnableMap { get => (Dictionary<object, object>)GetValue(nameof(EnableMap)); set => SetValue(value, nameof(EnableMap)); }

        /// <summary>
        /// Fragment 打开时调用
        /// </summary>
        public async void Init()
        {
            // WaitMessage covers only loading the types; LoadData is not awaited, so the finally
            // block clears WaitMessage while the list may still be loading under its own Loading
            // indicator.
            try
            {
                WaitMessage = "正在加载报告类型...";
                List<BaseReportType> types = await BaseReportTypeApi.List();
                // The map is rebuilt from scratch on each call; if two types share a Code, the
                // later Name wins because the indexer overwrites it. A null result leaves the map
                // empty.
                TypeMap = new Dictionary<object, object>();
                types?.ForEach(type =>
                {
                    TypeMap[type.Code] = type.Name;
                });

                // 加载列表数据
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化报告管理模块时发生了异常：" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 加载列表数据
        /// </summary>
        private async void LoadData()
        {
            try
            {
                Loading?.Show("正在加载报告列表...");
                // The Id is captured before ReportList is replaced so the same report can be found
                // in the new list by Id.
                long? selectedId = Report?.Id;

                Dictionary<string, object> pairs = new Dictionary<string, object>();
                // One search text feeds both criteria: "123" sends Id 123 and Nkey "123", while
                // "abc" sends a null Id and Nkey "abc".
                pairs.Add("Id", long.TryParse(Key, out long id) ? id : (long?)null);
                pairs.Add("Nkey", Key);
                ReportList = await BaseReportApi.List(pairs);

                // When the previous report is not in the new list, Find returns null and the
                // selection is cleared. When nothing was selected, Report is left as it was.
                if (selectedId != null)
                {
                    // 根据之前选中的报告 ID 重新选中
                    Report = ReportList?.Find(r => r.Id.Equals(selectedId));
                }

                ShowErrorMsg("共加载报告类型：" + ReportList?.Count + "条纪录。", IconType.Info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载并初始化报告管理模块时发生了异常：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }

        private void OnAddCommand(object obj)
        {
            // Title and Init are set before the submit handler is attached and the fragment is
            // pushed, so the form is ready when it is shown.
            EditReportInfoFgm fragment = new EditReportInfoFgm();
            fragment.Model.Title = "新建";
            fragment.Model.Init();
            fragment.ActionSubmited += async (vm) =>
            {
                EditReportInfoFgmVM model = (EditReportInfoFgmVM)vm;

                try
                {
                    // 同时保存一份引用数据，编码为生成的编码前缀加上当前机构的代码
                    // 当调用界面(LIS)传入试验室的中机构的机构代码，编码不足的数据将使用传入的机构的代码对编码进行补全
                    // 保证我们全局引用的报告都是以机构代码为前缀，防止出现冲突
                    string finalCode = model.BuildFinalCode();
                    BaseReport reportData = null;
                    // Content, script and query configuration are copied from an existing report
                    // only when the form has both a Key and a chosen Report; otherwise they stay
                    // null, and QueryConf falls back to an empty configuration.
                    if (!string.IsNullOrEmpty(model.Key) && model.Report != null)
                    {
                        reportData = await BaseReportAutoApi.Get(model.Report.Id);
                    }

                    // Id 0 is sent so the record is inserted as new. UseType becomes "1" only when
                    // the hospital option is on and a hospital code is given; otherwise it is "0".
                    await BaseReportAutoApi.Insert(new BaseReport
                    {
                        Id = 0,
                        Name = model.Name,
                        ReportContent = reportData?.ReportContent,
                        UseType = model.IsUseByHospital && !string.IsNullOrEmpty(model.HospCode) ? "1" : "0",
                        CreateTime = DateTime.Now,
                        CreateUserId = His.his.UserId.ToString(),
                        Code = finalCode,
                        Type = model.Type,
                        Remark = model.Remark,
                        Script = reportData?.Script,
                        QueryConf = reportData?.QueryConf ?? ReportQueryDesignFgmVM.BuildEmptyData(),
                        IsEnable = model.IsReportEnable ? 1 : 0,
                        Pid = model.PId,
                        ReferenceId = model.ReferenceId,
                    });

                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("保存报告信息时发生了异常：" + ex.Message, IconType.Error);
                }
            };

            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        private void OnEditCommand(object obj)
        {
            // Editing needs a selection, because both the form defaults and the record fetched on
            // submit come from Report.
            if (Report == null)
            {
                ShowErrorMsg("未选中要编辑的纪录！", IconType.Error);
                return;
            }

            EditReportInfoFgm fragment = new EditReportInfoFgm();
            fragment.Model.Name = Report.Name;
            fragment.Model.Code = Report.Code;
            fragment.Model.Type = Report.Type;
            fragment.Model.Remark = Report.Remark;
            fragment.Model.IsReportEnable = Report.IsEnable == 1;
            fragment.Model.IsEdit = true;
            fragment.Model.PId = Report.Pid;
            fragment.Model.ReferenceId = Report.ReferenceId;
            // Init runs after all fields are copied from the selected report, so it sees the
            // existing values.
            fragment.Model.Init();
            fragment.ActionSubmited += async (vm) => {

                EditReportInfoFgmVM model = (EditReportInfoFgmVM)vm;

                try
                {
                    // The full record is fetched again when the form is submitted, using Report as
                    // it is at that moment. Fields the form does not change, such as Code and the
                    // report content, keep their stored values.
                    BaseReport data = await BaseReportAutoApi.Get(Report.Id);
                    data.Name = model.Name;
                    data.Type = model.Type;
                    data.Remark = model.Remark;
                    data.IsEnable = model.IsReportEnable ? 1 : 0;
                    data.UpdateTime = DateTime.Now;
                    data.UpdateUserId = His.his.UserId;
                    data.Pid = model.PId;
                    data.ReferenceId = model.ReferenceId;
                    await BaseReportAutoApi.Update(data);
                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("保存报告信息时发生了异常：" + ex.Message, IconType.Error);
                }
            };

            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private async Task Import(BaseReport report)
        {
            // The Id is checked as text, so it counts as missing only when it converts to an empty
            // string.
            if (string.IsNullOrEmpty(report.Code) || string.IsNullOrEmpty(report.Id + ""))
            {
                WdWinUtils.Alert("导入的数据中报告ID或编码为空，无法导入。", "错误");
                return;
            }

            // 插入前设置当前更新时间和更新人为导入者和导入时间
            report.CreateTime = DateTime.Now;
            // CreateUserId is stored as a string, while UpdateUserId takes the id value directly.
            report.CreateUserId = His.his.UserId.ToString();
            report.UpdateTime = DateTime.Now;
            report.UpdateUserId = His.his.UserId;

            // 检测编码是否重复
            List<BaseReport> eqDatas = await BaseReportApi.ListByIdCode(report.Id, report.Code);
            // Yes resets Id to 0 and inserts a new record, as the prompt says. No keeps isUpdate
            // true and overwrites the local record with the file's data under the file's Id. With
            // no match, the record is inserted with the Id it carried in the file.
            bool isUpdate = true;
            // Cancel returns before anything is written, so the import message is not shown.
            if (eqDatas.Count > 0)
            {
                BaseReport data = eqDatas.FirstOrDefault();
                MessageBoxResult r = MessageBox.Show("要导入的数据中报告 " + data.Name + "[" + data.Code + "] 与本地数据中的报告 " + report.Name + "[" + report.Code + "]编码存在冲突，是否要生成新的数据？点击 [是] 将使用新编码替代原始编码并导入，点击 [否] 将更新原始数据之后导入，点击 [取消] 则取消当前报告的导入。", "提示", MessageBoxButton.YesNoCancel);
                if (r == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (r == MessageBoxResult.Yes)
                {
                    isUpdate = false;
                    report.Id = 0;
                }
            }
            else
            {
                isUpdate = false;
            }

            if (!isUpdate)
            {
                await BaseReportAutoApi.Insert(report);
            }
            else
            {
                await BaseReportAutoApi.Update(report);
            }

            ShowErrorMsg(report.Name + "[" + report.Code + "]导入成功！", IconType.Info);
        }

        private async void OnDesignCommand(object obj)
        {
            // Shows an error instead of opening the designer when nothing is selected.
            if (Report == null)
            {
                ShowErrorMsg("未选中要设计的纪录", IconType.Error);
                return;
            }

            try
            {
                ReportDesignFragment fragment = new ReportDesignFragment();
                fragment.Model.ReportId = Report.Id;
                // Init is awaited before the tab is pushed, so if loading fails the exception goes
                // to the catch block and no tab is opened.
                await fragment.Model.Init();
                Fragment.FragmentPushTab(fragment);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("打开报告设计窗口时发生了异常：" + ex.Message, IconType.Error);
            }
        }

        private async void OnExportCommand(object obj)
        {
            // Export silently does nothing when no report is selected.
            if (Report == null)
            {
                return;
            }

            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog
            {
                Title = "选择保存地址",
                RestoreDirectory = true,
                Filter = "医院报告导出(.hrpt)|*.hrpt",
                FileName = Report.Name + "[" + Report.Code + "]" + ".hrpt"
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = sfd.FileName;
                // The check is case-sensitive, so "a.txt" becomes "a.txt.hrpt" and "A.HRPT"
                // becomes "A.HRPT.hrpt".
                if (!fileName.EndsWith(".hrpt"))
                {
                    fileName += ".hrpt";
                }

                // The record is fetched again by Id instead of serializing the list item, so the
                // file holds the record exactly as the API returns it.
                BaseReport data = await BaseReportAutoApi.Get(Report.Id);
                File.WriteAllText(fileName, JsonConvert.SerializeObject(data));
                ShowErrorMsg("导出成功！", IconType.Info);
            }
        }

        private async void OnImportCommand(object obj)
        {
            System.Windows.Forms.OpenFileDialog sfd = new System.Windows.Forms.OpenFileDialog
            {
                Title = "选择保存地址",
                RestoreDirectory = true,
                Filter = "医院导出文件(*.hrpt)|*.hrpt"
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The file is read and deserialized before the try block, so only exceptions from
                // Import and LoadData reach the error message shown here.
                BaseReport data = JsonConvert.DeserializeObject<BaseReport>(File.ReadAllText(sfd.FileName));
                try
                {
                    await Import(data);
                    // The list is reloaded after Import returns, including when Import stopped
                    // early for a missing Code or a cancelled conflict.
                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg(ex.Message, IconType.Error);
                }
            }
        }

        private async void OnDisableCommand(object obj)
        {
            try
            {
                if (Report == null)
                {
                    return;
                }

                // Sends a new object that carries only the Id, the enable flag and the update
                // stamp; other fields are not filled in here. The list is then reloaded to show
                // the change.
                await BaseReportAutoApi.Update(new BaseReport
                {
                    Id = Report.Id,
                    IsEnable = 0,
                    UpdateTime = DateTime.Now,
                    UpdateUserId = His.his.UserId
                });
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("更新状态时发生了异常：" + ex.Message, IconType.Error);
            }
        }

        private async void OnEnableCommand(object obj)
        {
            try
            {
                if (Report == null)
                {
                    return;
                }

                // Mirrors the disable command with IsEnable set to 1, using the same Id-only
                // object and the same reload.
                await BaseReportAutoApi.Update(new BaseReport
                {
                    Id = Report.Id,
                    IsEnable = 1,
                    UpdateTime = DateTime.Now,
                    UpdateUserId = His.his.UserId
                });
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("更新状态时发生了异常：" + ex.Message, IconType.Error);
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            if (Report == null)
            {
                return;
            }

            // Only a report with Status 1 can be deleted. Any other status, for example 2, takes
            // this branch, which is described to the user as published. After confirmation, the
            // report is updated back to Status 1 instead of being removed.
            if (Report.Status != 1)
            {
                if (WdWinUtils.AskYesNo("报告：" + Report.Name + "[" + Report.Code + "]" + "处于已发布状态无法删除，将删除行为转为删除发布前的设置，是否要继续？", "提示") != MessageBoxResult.Yes)
                {
                    return;
                }

                try
                {
                    await BaseReportAutoApi.Update(new BaseReport
                    {
                        Id = Report.Id,
                        Status = 1,
                        UpdateTime = DateTime.Now,
                        UpdateUserId = His.his.UserId
                    });
                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("删除数据时发生了异常：" + ex.Message, IconType.Error);
                }

                // Returning here means a published report is never deleted in the same action;
                // deleting it needs a second delete command once its Status is 1.
                return;
            }


            if (WdWinUtils.AskYesNo("选中的报告：" + Report.Name + "[" + Report.Code + "]" + "将要从数据库中永久删除，确定要继续吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // Permanent deletion is by Code, not by Id, and runs only after the user answers
                // Yes.
                await BaseReportAutoApi.Delete(Report.Code);
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除数据时发生了异常：" + ex.Message, IconType.Error);
            }
        }
    }
}
