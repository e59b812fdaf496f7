/*
 * A WPF view model that lists transfer filing records (转院备案) one page at a time and lets the user
 * search, add, edit, delete and file or cancel them. Search, paging and every successful callback
 * end in LoadData. LoadData queries ZyPatientZybaApi.List with the hospital code, Key, PageSize
 * and a page index, then replaces the paging state and RecList. Add, edit and the filing toggle do
 * not call the API themselves; each builds a YBCommandParameter for the insurance plugin's
 * OnYiBaoCommand, and its callback reloads the current page. The selected record's status,
 * compared with the lookup 804 string, chooses the toggle's label and command and blocks deletion.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    // 转院备案管理
    public class TransferFilingViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Sets the default date range, creates every command and gives the toggle button its
        /// filing label before any record is selected.
        /// </summary>
        public TransferFilingViewModel()
        {
            // 初始化数据
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;

            // 按钮绑定事件初始化
            SearchCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            BeiAnCommandName = "转院备案";
            BeiAnCommand = new ActionCommand(OnBeiAnCommand);
        }

        public HuaXinMgrPanelVM MgrPanelVm { get; set; }

        public DateTime? Begin
        {
            get
            {
                return (DateTime?)GetValue("Begin");
            }

            set
            {
                SetValue(value, "Begin");
            }
        }

        public DateTime? End
        {
            get
            {
                return (DateTime?)GetValue("End");
            }

            set
            {
                SetValue(value, "End");
            }
        }

        // 社会个人编号
        public string Key
        {
            get
            {
                // Key is the only user filter sent to the list query; the read-card command also
                // fills it.
                return GetString("Key");
            }

            set
            {
                SetValue(value, "Key");
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue("SearchCommand");
            }

            set
            {
                SetValue(value, "SearchCommand");
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return (ICommand)GetValue("AddCommand");
            }

            set
            {
                SetValue(value, "AddCommand");
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return (ICommand)GetValue("EditCommand");
            }

            set
            {
                SetValue(value, "EditCommand");
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return (ICommand)GetValue("DeleteCommand");
            }

            set
            {
                SetValue(value, "DeleteCommand");
            }
        }

        public ICommand CommandPage
        {
            get
            {
                return (ICommand)GetValue("CommandPage");
            }

            set
            {
                SetValue(value, "CommandPage");
            }
        }

        public ICommand ReadCardCommand
        {
            get
            {
                return (ICommand)GetValue("ReadCardCommand");
            }

            set
            {
                SetValue(value, "ReadCardCommand");
            }
        }

        public List<object> RecList
        {
            get
            {
                // RecList is replaced as a whole by each successful LoadData and is never edited
                // in place.
                return (List<object>)GetValue("RecList");
            }

            set
            {
                SetValue(value, "RecList");
            }
        }

        public dynamic SelectedRec
        {
            get
            {
                return GetValue("SelectedRec");
            }

            set
            {
                // The value is stored before the label is worked out, so the label always matches
                // the record just selected.
                SetValue(value, "SelectedRec");
                string text;
                // The lookup string is on the left of Equals so a null selection or null status
                // gives false and falls back to the filing label.
                if (StringTable.StringLookup.Lookup(804).Equals(value?.status))
                {
                    text = "取消转院备案";
                }
                else
                {
                    text = "转院备案";
                }

                BeiAnCommandName = text;
            }
        }

        public string BeiAnCommandName
        {
            get
            {
                return GetString("BeiAnCommandName");
            }

            set
            {
                SetValue(value, "BeiAnCommandName");
            }
        }

        public ICommand BeiAnCommand
        {
            get
            {
                return (ICommand)GetValue("BeiAnCommand");
            }

            set
            {
                SetValue(value, "BeiAnCommand");
            }
        }

        /// <summary>
        /// The pager may pass anything; only a boxed int is used as the page index, and any other
        /// value, including null, loads page 0.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            // 只处理int类型的页数
            if (parameter is int)
            {
                int index = (int)parameter;
                LoadData(index);
            }
            else
            {
                LoadData(0);
            }
        }

        /// <summary>
        /// Delete runs only when a record is selected, its status is not the lookup 804 value and
        /// the user confirms; otherwise it shows a message and does nothing.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("没有选择转院备案。", IconType.Error);
            }
            else if (StringTable.StringLookup.Lookup(804).Equals(SelectedRec?.status))
            {
                // The status checked here is the one under which the toggle offers cancellation,
                // so deletion is refused for such records.
                ShowErrorMsg(StringTable.StringLookup.Lookup(405402), IconType.Error);
            }
            // 弹出提示信息，确认后执行删除操作
            else if (WdWinUtils.AskYesNo("【确认操作】\r\n确定要取消转院备案吗?", "尊敬的用户") == MessageBoxResult.Yes)
            {
                // Delete is awaited before the success alert and reload, and a failed delete skips
                // both. LoadData reports its own errors, so only the delete's errors reach this
                // catch.
                try
                {
                    // 删除转院备案
                    await ZyPatientZybaApi.Delete(SelectedRec.id);
                    // 操作成功提示
                    WdWinUtils.Alert("【操作提示】\r\n取消转院备案，操作成功。", "尊敬的用户");
                    // 刷新页面
                    LoadData(PageIndex);
                }
                catch (Exception ex)
                {
                    // 返回错误信息
                    ShowErrorMsg("【异常提示】\r\n取消转院备案，操作失败。" + ex.Message, IconType.Error);
                }
            }
        }

        /// <summary>
        /// 修改转院备案
        /// </summary>
        /// <param name="obj"></param>
        private void OnEditCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("没有选择转院备案。", IconType.Error);
            }
            else
            {
                // The selected record itself is handed to the plugin's editor. OnEditCallback
                // reloads the list once the plugin reports success.
                var commandParameter = new YBCommandParameter()
                {
                    Option = YBCommand.转院备案信息编辑,
                    Data = SelectedRec
                };
                commandParameter.Callback = OnEditCallback;
                // A plugin service is created for each command rather than kept in a field.
                YBService.New(HuaXinYbPlug.ID, true).Interface.OnYiBaoCommand(commandParameter);
            }
        }

        /// <summary>
        /// 新增转院备案
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCommand(object obj)
        {
            // Reads the patient first, so if the card read throws, no editor opens and the error
            // goes to the catch below. It then sends a new record, pre-filled from the patient, to
            // the same editor used for editing.
            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                var patient = service.GetPatient(null, null);

                var des = new ExpandoObject();
                // The IDictionary view of the ExpandoObject lets field names come from runtime
                // lookup strings, which dynamic member syntax cannot do.
                IDictionary<string, object> fields = des;

                fields[StringTable.StringLookup.Lookup(209280)] = "";

                // 医院编码
                fields[StringTable.StringLookup.Lookup(219710)] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;

                // 新记录编号
                fields[StringTable.StringLookup.Lookup(219732)] = SnowflakeTool.NextId().ToString();

                fields[StringTable.StringLookup.Lookup(226922)] = "";
                fields[StringTable.StringLookup.Lookup(226944)] = "";
                // Unlike the empty fields around it, this field starts with the lookup 798 string.
                fields[StringTable.StringLookup.Lookup(219760)] = StringTable.StringLookup.Lookup(798);
                fields[StringTable.StringLookup.Lookup(219094)] = "";
                fields[StringTable.StringLookup.Lookup(219130)] = "";
                fields[StringTable.StringLookup.Lookup(218346)] = "";
                fields[StringTable.StringLookup.Lookup(219668)] = "";
                fields[StringTable.StringLookup.Lookup(219200)] = "";
                fields[StringTable.StringLookup.Lookup(219270)] = "";
                fields[StringTable.StringLookup.Lookup(219292)] = "";
                fields[StringTable.StringLookup.Lookup(219312)] = "";
                fields[StringTable.StringLookup.Lookup(205814)] = "";
                fields[StringTable.StringLookup.Lookup(205852)] = "";
                fields[StringTable.StringLookup.Lookup(219594)] = "";
                fields[StringTable.StringLookup.Lookup(226962)] = "";
                fields[StringTable.StringLookup.Lookup(226986)] = "";

                // 患者编号
                fields[StringTable.StringLookup.Lookup(204574)] = patient.Id;

                // 医保类型
                fields[StringTable.StringLookup.Lookup(205300)] = patient.InsureType;

                fields[StringTable.StringLookup.Lookup(205384)] = "";
                fields[StringTable.StringLookup.Lookup(205406)] = "";

                // 医保地区编码
                fields[StringTable.StringLookup.Lookup(205444)] = patient.CenterCode;

                fields[StringTable.StringLookup.Lookup(219428)] = "";
                fields[StringTable.StringLookup.Lookup(219450)] = "";
                fields[StringTable.StringLookup.Lookup(219472)] = "";

                // 姓名
                fields[StringTable.StringLookup.Lookup(219504)] = patient.Name;

                fields[StringTable.StringLookup.Lookup(210812)] = "";

                var commandParameter = new YBCommandParameter()
                {
                    Option = YBCommand.转院备案信息编辑,
                    Data = des
                };
                // On success the reload uses the current PageIndex, not the page where the new
                // record lands.
                commandParameter.Callback = OnAddCallback;
                service.Interface.OnYiBaoCommand(commandParameter);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("新增转院备案发生的错误：" + ex.Message, IconType.Error);
            }
        }

        private void OnSearchCommand(object obj)
        {
            // A new search always restarts at page 0, so a narrower Key cannot leave the view on a
            // page past the new total.
            LoadData(0);
        }


        private void OnReadCardCommand(object obj)
        {
            try
            {
                // Reading the card only fills Key; the list is not reloaded until the user
                // searches.
                var patient = YBService.New(HuaXinYbPlug.ID, true).GetPatient(null, null);
                Key = patient.Id;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读卡出错" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 加载页面数据(查询数据)
        /// </summary>
        /// <param name="index"></param>
        private async void LoadData(int index)
        {
            // Loads one page. Because this method is async void, callers cannot await it, so its
            // errors are shown here instead of being thrown.
            try
            {
                Task<Paged<object>> task = (Task<Paged<object>>)ZyPatientZybaApi.List(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, Key, PageSize, index);
                var result = await task;
                // PageIndex, PageTotal and RecList change only after the await succeeds, so a
                // failed load keeps the previous page on screen.
                PageIndex = index;
                PageTotal = result.Total;
                RecList = result.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载转院备案列表失败。" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// The same button both files and cancels a filing, and the selected record's status
        /// chooses which.
        /// </summary>
        private void OnBeiAnCommand(object obj)
        {
            if (SelectedRec == null)
            {
                // 返回错误信息
                ShowErrorMsg("没有选择转院备案。", IconType.Error);
                return;
            }

            // 未备案时执行备案，已备案时取消备案
            YBCommandParameter parameter = new YBCommandParameter()
            {
                Option = !StringTable.StringLookup.Lookup(804).Equals(SelectedRec.status) ? YBCommand.转院备案 : YBCommand.转院备案撤销,
                Data = SelectedRec
            };
            // The callback captures parameter so a failure message can name the command that
            // failed. The list is reloaded only on success.
            parameter.Callback = o =>
            {
                if (!o.IsOk)
                {
                    ShowErrorMsg($"【错误提示】\r\n执行 {parameter.Option} 命令失败：{o.Exception.Message}", IconType.Error);
                    return;
                }

                LoadData(PageIndex);
            };
            YBService.New(HuaXinYbPlug.ID, true).Interface.OnYiBaoCommand(parameter);
        }

        /// <summary>
        /// Failure shows the plugin's exception message and leaves the list as it was; success
        /// reloads the current page so edited values appear.
        /// </summary>
        private void OnEditCallback(YBCallbackObject o)
        {
            if (!o.IsOk)
            {
                ShowErrorMsg("修改转院备案发生的错误：" + o.Exception.Message, IconType.Error);
            }
            else
            {
                LoadData(PageIndex);
            }
        }

        /// <summary>
        /// Works like OnEditCallback but with the add error text; on success the current page is
        /// reloaded.
        /// </summary>
        private void OnAddCallback(YBCallbackObject o)
        {
            if (!o.IsOk)
            {
                ShowErrorMsg("新增转院备案发生的错误：" + o.Exception.Message, IconType.Error);
            }
            else
            {
                LoadData(PageIndex);
            }
        }

    }
}
