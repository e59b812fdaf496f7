/*
 * Backs a paged list of transfer filing records. Loading, paging and deletion call
 * HY.ZyPatientZybaApi directly, while adding, editing and filing or unfiling hand a record to the
 * interface returned by YBService.New, and their callbacks reload the current page on success. The
 * selected row's IsBeian value sets both the filing button's label and which filing command is
 * sent. Key, PageSize and PageIndex are the state that every reload reads.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;
using HY = RenneZa.Api.V2.His.Api;
using System.Windows;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class TransferFilingViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 备案按钮名称
        /// </summary>
        public string BeiAnCommandName
        {
            // Set to "发出备案" by the constructor and rewritten by the SelectedRec setter on every
            // selection change.
            get { return GetString("BeiAnCommandName"); }
            set { SetValue(value, "BeiAnCommandName"); }
        }
        /// <summary>
        /// 备案按钮
        /// </summary>
        public System.Windows.Input.ICommand BeiAnCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("BeiAnCommand"); }
            set { SetValue(value, "BeiAnCommand"); }
        }
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }

        //构造函数
        public TransferFilingViewModel()
        {
            //开始日期
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            //结束日期
            this.End = DateTime.Now;
            //查询事件
            this.SearchCommand = new RenneZa.Common.Command.ActionCommand(this.OnSearchCommand, 500);
            //新增事件
            this.AddCommand = new RenneZa.Common.Command.ActionCommand(this.OnAddCommand, 500);
            //编辑事件
            this.EditCommand = new RenneZa.Common.Command.ActionCommand(this.OnEditCommand, 500);
            //删除事件
            this.DeleteCommand = new RenneZa.Common.Command.ActionCommand(this.OnDeleteCommand, 500);
            //分页查询
            this.CommandPage = new RenneZa.Common.Command.ActionCommand(this.OnCommandPage, 500);
            //读取患者基本信息
            this.ReadCardCommand = new RenneZa.Common.Command.ActionCommand(this.OnReadCardCommand, 500);
            //备案事件
            BeiAnCommandName = "发出备案";
            BeiAnCommand = new RenneZa.Common.Command.ActionCommand(this.OnBeiAnCommand, 500);
        }

        //分页查询
        private void OnCommandPage(object parameter)
        {
            // An int parameter is taken as the page index to load; any other value, including
            // null, reloads from page 0.
            if (parameter is int)
            {
                var index = (int)parameter;
                this.LoadData(index);
            }
            else
            {
                this.LoadData(0);
            }
        }
        //开始日期
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }
        //结束日期
        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }
        //(身份证|社保卡|门诊流水号)
        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }
        //查询事件
        public System.Windows.Input.ICommand SearchCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("SearchCommand"); }
            set { SetValue(value, "SearchCommand"); }
        }
        //新增事件
        public System.Windows.Input.ICommand AddCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("AddCommand"); }
            set { SetValue(value, "AddCommand"); }
        }
        //编辑事件
        public System.Windows.Input.ICommand EditCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("EditCommand"); }
            set { SetValue(value, "EditCommand"); }
        }
        //删除事件
        public System.Windows.Input.ICommand DeleteCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("DeleteCommand"); }
            set { SetValue(value, "DeleteCommand"); }
        }
        //分页查询
        public System.Windows.Input.ICommand CommandPage
        {
            get { return (System.Windows.Input.ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        }
        //读取患者基本信息
        public System.Windows.Input.ICommand ReadCardCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue("ReadCardCommand"); }
            set { SetValue(value, "ReadCardCommand"); }
        }
        //数据列表
        public List<object> RecList
        {
            get { return (List<object>)GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }
        //选择的行数据
        public dynamic SelectedRec
        {
            get { return GetValue("SelectedRec"); }
            set
            {
                SetValue(value, "SelectedRec");
                // Only the string "1" counts as filed, since string.Equals does not match a
                // non-string value; a null selection or any other IsBeian value gives the "发出备案"
                // label.
                BeiAnCommandName = "1".Equals(value?.IsBeian) ? "发出取消备案" : "发出备案";

            }
        }
        //加载数据
        private async void LoadData(int index)
        {
            // The method is async void, so this catch is the only place a failed request is
            // reported; PageIndex, PageTotal and RecList change only after the await succeeds, so
            // on failure the previous page stays shown.
            try
            {
                // Key is sent as the filter, with PageSize rows per page starting at the given
                // index.
                var data = await HY.ZyPatientZybaApi.List(RenneZa.His.Common.His.his.HospitalCode, Key, PageSize, index);
                this.PageIndex = index;
                this.PageTotal = data.Total;
                this.RecList = data.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"读取门诊患者信息数据出现错误 " + ex.Message);
            }
        }

        //查询
        private void OnSearchCommand(object parameter)
        {
            this.LoadData(0);
        }
        //新增
        private void OnAddCommand(object obj)
        {
            try
            {
                // Reading the patient comes first, so if GetPatient throws, the catch below
                // reports it and no edit command is sent.
                var ybsvc = YBService.New(RaldaVioYbPlug.ID, true);
                var patient = ybsvc.GetPatient();
                // The new record is filled from the patient read above: Id is left empty,
                // ReferralId comes from SnowflakeTool.NextId, and IsBeian is "0", so the record
                // starts unfiled.
                dynamic data = new ExpandoObject();
                data.Id = "";
                data.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                data.ReferralId = SnowflakeTool.NextId().ToString();
                data.CardNo = "";
                data.BirthDate = "";
                data.IsBeian = "0";
                data.ElderlyManageType = "";
                data.Phone = "";
                data.IdNo = "";
                data.MedType = "";
                data.PayType = "";
                data.BeginDate = null;
                data.MedInsuranceNo = "";
                data.ErrorYear = "";
                data.EndDate = null;
                data.ApplyDate = null;
                data.IsOnlyDiseaseCode = "";
                data.DiagCode = "";
                data.DiagName = "";
                data.PatientId = patient.Id;
                data.Sex = patient.Sex;
                data.InsurePlace = "";
                data.ToHospitalCode = "";
                data.CenterCode = patient.CenterCode;
                data.ToHospitalName = "";
                data.Reason = "";
                data.Remark = "";
                data.Name = patient.Name;
                data.Operator = "";

                var param = new YBCommandParameter
                {
                    Option = YBCommand.转院备案信息编辑,
                    Data = data
                };
                // On success the callback reloads the current page rather than the first, so the
                // user keeps their place in the list.
                param.Callback = OnAddCallback;
                ybsvc.Interface.OnYiBaoCommand(param);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"出现错误：" + ex.Message);
            }
        }
        //编辑事件
        private void OnEditCommand(object obj)
        {
            // Edit, delete and filing all require a selected row and stop with a message
            // otherwise.
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择一行数据");
                return;
            }
            // The selected row object itself is sent as Data, with the same edit option that the
            // add command uses.
            var param = new YBCommandParameter { Option = YBCommand.转院备案信息编辑, Data = SelectedRec };
            param.Callback = OnLYBCallback;
            YBService.New(RaldaVioYbPlug.ID, true).Interface.OnYiBaoCommand(param);
        }
        //转院备案编辑回调
        private void OnLYBCallback(YBCallbackObject o)
        {
            // On failure the message is read from o.Exception and the list is not reloaded.
            if (!o.IsOk)
            {
                ShowErrorMsg("转院备案编辑错误：" + o.Exception.Message);
                return;
            }
            this.LoadData(this.PageIndex);
        }
        //转院备案新增回调
        private void OnAddCallback(YBCallbackObject o)
        {
            if (!o.IsOk)
            {
                ShowErrorMsg("出现错误：" + o.Exception.Message);
                return;
            }
            this.LoadData(this.PageIndex);
        }
        //删除数据
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择一行数据");
                return;
            }
            // Rows with IsBeian "1" must be unfiled through the filing button before they can be
            // deleted.
            if ("1".Equals(SelectedRec?.IsBeian))
            {
                ShowErrorMsg("已备案的数据不能删除，请先取消备案");
                return;
            }
            // Any answer other than Yes leaves the record untouched.
            if (WdWinUtils.AskYesNo("确定要删除选择的数据吗？", "删除确认") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // The delete uses the row's Id, and the current page is reloaded only after the
                // delete completes without throwing.
                await HY.ZyPatientZybaApi.Delete(SelectedRec.Id);
                WdWinUtils.Alert("删除门诊数据成功", "操作提示");
                this.LoadData(this.PageIndex);

            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除数据出现错误：" + ex.Message);
            }
        }
        //读取备案住院信息
        private void OnReadCardCommand(object obj)
        {
            try
            {
                var ybsvc = YBService.New(RaldaVioYbPlug.ID, true);
                var patient = ybsvc.GetPatient();
                // Only the search key is set from the patient's Id; the list reloads when the
                // search command runs.
                this.Key = patient.Id;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读卡出错" + ex.Message);
            }
        }
        //备案
        private void OnBeiAnCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择一行数据");
                return;
            }
            //判断备案或者取消备案
            var param = new YBCommandParameter { Option = !"1".Equals(SelectedRec.IsBeian) ? YBCommand.转院备案 : YBCommand.转院备案撤销, Data = SelectedRec };
            // The lambda captures param, so an error message names the option that failed; on
            // success the current page reloads, and the new IsBeian value updates the label once
            // the row is selected again.
            param.Callback = o =>
            {
                if (!o.IsOk)
                {
                    ShowErrorMsg($"执行{param.Option}发生错误：" + o.Exception.Message);
                    return;
                }
                this.LoadData(this.PageIndex);
            };
            YBService.New(RaldaVioYbPlug.ID, true).Interface.OnYiBaoCommand(param);
        }

    }
}
