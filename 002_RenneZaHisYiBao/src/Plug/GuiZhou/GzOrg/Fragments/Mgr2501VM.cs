/*
 * A view model for a paged list of transfer filing records, fetched through ZyPatientZybaApi.List
 * and filtered by the hospital code and Key. Search and paging both go through LoadData, which
 * updates PageIndex, PageTotal and RecList only after a successful fetch. Add, edit and BeiAn
 * build a YBCommandParameter and pass it to a YBService created for GzOrgYbPlug.ID. Their
 * callbacks, like a successful delete, reload the current page. The SelectedRec setter keeps
 * BeiAnCommandName in step with the selected record's IsBeian flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// PageIndex, PageSize, PageTotal, GetValue, SetValue, GetString and ShowErrorMsg are inherited
    /// from ListViewModel, so paging state is shared with the base class.
    /// </summary>
    public class Mgr2501VM : ListViewModel<object>
    {
        public GzOrgMgrPanelVM MgrPanelVm { get; set; }
        public DateTime? Begin
        {
            get => (DateTime?)GetValue(nameof(Begin));
            set => SetValue(value, nameof(Begin));
        }
        public DateTime? End
        {
            get => (DateTime?)GetValue(nameof(End));
            set => SetValue(value, nameof(End));
        }
        /// <summary>
        /// The search filter passed to List along with the hospital code. Besides being typed in,
        /// it is filled by the read-card command with the patient Id.
        /// </summary>
        public string Key
        {
            get => GetString(nameof(Key));
            set => SetValue(value, nameof(Key));
        }
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(nameof(SearchCommand));
            set => SetValue(value, nameof(SearchCommand));
        }
        public ICommand AddCommand
        {
            get => (ICommand)GetValue(nameof(AddCommand));
            set => SetValue(value, nameof(AddCommand));
        }
        public ICommand EditCommand
        {
            get => (ICommand)GetValue(nameof(EditCommand));
            set => SetValue(value, nameof(EditCommand));
        }
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(nameof(DeleteCommand));
            set => SetValue(value, nameof(DeleteCommand));
        }
        public ICommand CommandPage
        {
            get => (ICommand)GetValue(nameof(CommandPage));
            set => SetValue(value, nameof(CommandPage));
        }

        public ICommand ReadCardCommand
        {
            get => (ICommand)GetValue(nameof(ReadCardCommand));
            set => SetValue(value, nameof(ReadCardCommand));
        }

        public List<object> RecList {
            get => (List<object>)GetValue(nameof(RecList));
            set => SetValue(value, nameof(RecList));
        }
        /// <summary>
        /// Records are dynamic, so IsBeian is read at runtime. Only the string "True" counts as
        /// filed, because "True".Equals on a boolean true returns false.
        /// </summary>
        public dynamic SelectedRec
        {
            get => GetValue(nameof(SelectedRec));
            set
            {
                SetValue(value, nameof(SelectedRec));
                // With no selection, value?.IsBeian is null, the comparison fails, and the label
                // falls back to 新增备案.
                BeiAnCommandName = "True".Equals(value?.IsBeian) ? "修改备案" : "新增备案";
            }
        }
        public string BeiAnCommandName
        {
            get => GetString(nameof(BeiAnCommandName));
            set => SetValue(value, nameof(BeiAnCommandName));
        }
        public ICommand BeiAnCommand
        {
            get => (ICommand)GetValue(nameof(BeiAnCommand));
            set => SetValue(value, nameof(BeiAnCommand));
        }
        public Mgr2501VM()
        {
            // The default range runs from midnight one month ago to the last second of today. For
            // example, a construction time of 15 May 10:00 gives 15 April 00:00:00 to 15 May
            // 23:59:59.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            SearchCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            // Set explicitly so the label is correct before any record is selected.
            BeiAnCommandName = "新增备案";
            BeiAnCommand = new ActionCommand(OnBeiAnCommand);
            
        }

        /// <summary>
        /// The pager passes the page number as an int; any other parameter reloads page 0, the same
        /// page search uses.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int)
            {
                var page = (int)parameter;
                LoadData(page);
            }
            else
            {
                LoadData(0);
            }
        }

        /// <summary>
        /// This is async void, so every failure must be caught here. An uncaught exception would
        /// not reach the command caller.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择人员备案信息！");
                return;
            }
            // The checks run in order: a selection is required, filed records are refused, and the
            // user must confirm before the API is called.
            if ("True".Equals(SelectedRec?.IsBeian))
            {
                ShowErrorMsg("已备案的人员信息不能删除！");
                return;
            }
            if (WdWinUtils.AskYesNo("确认要删除选择人员备案信息？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // Deletes by the record's Id, then reloads the current page so the row disappears
                // without resetting paging.
                await RenneZa.Api.V2.His.Api.ZyPatientZybaApi.Delete(SelectedRec.Id);
                WdWinUtils.Alert("删除成功");
                LoadData(PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("删除人员备案信息出错" + e.Message);
            }
        }

        private void OnEditCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择人员备案信息！");
                return;
            }
            // The selected record object itself is handed to the plug as Data, so the edit works
            // on the same instance shown in the list.
            var parameter = new YBCommandParameter
            {
                Option = YBCommand.转院备案信息编辑,
                Data = SelectedRec
            };
            parameter.Callback = (o) =>
            {
                if (!o.IsOk)
                {
                    ShowErrorMsg("修改转院备案出错" + o.Exception.Message);
                    return;
                }
                LoadData(PageIndex);
            };
            YBService.New(GzOrgYbPlug.ID, true).Interface.OnYiBaoCommand(parameter);
        }

        /// <summary>
        /// The patient is read first. If that read throws, the catch reports it and nothing is sent
        /// to the plug.
        /// </summary>
        private void OnAddCommand(object obj)
        {
           
            try
            {
                var service = YBService.New(GzOrgYbPlug.ID, true);
                var patient = service.GetPatient();
                dynamic parameter = new System.Dynamic.ExpandoObject();
                parameter.Id = "";
                parameter.HospitalCode = His.Common.His.his.HospitalCode;
                // CreateTime receives a new snowflake id converted to a string, not a formatted
                // time.
                parameter.CreateTime = RenneZa.Common.Util.SnowflakeTool.NextId().ToString();
                parameter.InsureNo = "";
                parameter.InsureKind = "";
                // The string "False" makes the new record count as not filed under the same "True"
                // test used elsewhere.
                parameter.IsBeian = "False";
                parameter.InsureCenter = "";
                parameter.Contact = "";
                parameter.ContactPhone = "";
                parameter.Address = "";
                parameter.PersonCategory = "";
                parameter.PersonId = "";
                parameter.InsureCard = "";
                parameter.Opter = "";
                parameter.OpterTime = "";
                parameter.DirDate = "";
                parameter.BeiaErrorMsg = "";
                parameter.DocClinicType = "";
                parameter.BeianState = "";
                // The patient's Id goes into PatientDiseaseCode, the same value the read-card
                // command places in Key for searching.
                parameter.PatientDiseaseCode = patient.Id;
                parameter.InsureType = patient.InsureType;
                parameter.TransferHospitalCode = "";
                parameter.TransferHospitalName = "";
                parameter.CenterCode = patient.CenterCode;
                parameter.Diagnosis = "";
                parameter.TransferReason = "";
                parameter.Remark = "";
                parameter.Name = patient.Name;
                parameter.EndDate = "";
                // A new record uses the same 转院备案信息编辑 option as editing. Only the blank Id and the
                // prefilled fields tell the two apart.
                var newparameter = new YBCommandParameter
                {
                    Option = YBCommand.转院备案信息编辑,
                    Data = parameter
                };
                newparameter.Callback = (o) =>
                {
                    if (!o.IsOk)
                    {
                        ShowErrorMsg("新增转院备案出错" + o.Exception.Message);
                        return;
                    }
                    LoadData(PageIndex);
                };
                // Reuses the service instance the patient was read from, rather than creating a
                // second one.
                service.Interface.OnYiBaoCommand(newparameter);
            }
            catch (Exception e)
            {
                ShowErrorMsg("新增转院备案出错" + e.Message);
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        private void OnReadCardCommand(object obj)
        {
            try
            {
                // Only fills Key; the list is not reloaded until search or paging runs.
                var patient = YBService.New(GzOrgYbPlug.ID, true).GetPatient();
                this.Key = patient.Id;
            }
            catch (Exception e)
            {
                ShowErrorMsg("读卡出错" + e.Message);
            }
        }

        private async void LoadData(int index)
        {
            try
            {
                // PageIndex is assigned only after the await succeeds. A failed load therefore
                // leaves the previous page number, total and rows in place.
                var paged = await RenneZa.Api.V2.His.Api.ZyPatientZybaApi.List(His.Common.His.his.HospitalCode,  Key,  PageSize, index);
                PageIndex = index;
                PageTotal = paged.Total;
                RecList = paged.DataList;
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载数据失败" + e.Message);
            }
        }

        /// <summary>
        /// 转院备案新增或修改
        /// </summary>
        /// <param name="obj"></param>
        private void OnBeiAnCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择人员备案信息！");
                return;
            }
            // Unfiled records (IsBeian "False", empty or missing) get 转院备案. A record whose IsBeian
            // is "True" gets 转院备案信息编辑 instead.
            var parameter = new YBCommandParameter
            {
                Option = !"True".Equals(SelectedRec.IsBeian) ? YBCommand.转院备案 : YBCommand.转院备案信息编辑,
                Data = SelectedRec
            };
            parameter.Callback = (o) =>
            {
                if (!o.IsOk)
                {
                    // The error text starts with the chosen option's enum name, so the message
                    // shows which of the two operations failed.
                    ShowErrorMsg(string.Format("{0}出错：{1}", parameter.Option, o.Exception.Message));
                    return;
                }
                LoadData(PageIndex);
            };
            YBService.New(GzOrgYbPlug.ID, true).Interface.OnYiBaoCommand(parameter);
        }
    }
}
