/*
 * View model for a paged list of chronic-disease prescription records, filtered by visit type,
 * date range, doctor and a search key. InitData fills the visit-type map and default filters.
 * LoadData is the single path that queries YbChronicDiseaseRecordApi and refreshes PatientList and
 * the paging values. Add and delete do not change the list directly: each pushes a panel onto
 * Fragment's stack, and the panel's callback later reloads the current page. Every property is
 * kept in the base class's value store, so setting one goes through SetValue.
 */
using Renneza.Service.Client.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments.Dialogs;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public class YiBaoChronicDiseaseRecordFgmVM : ModalViewModel
    {
        /// <summary>
        /// Add and delete push their panels onto this view's fragment stack, so it must be assigned
        /// before either command runs.
        /// </summary>
        private YiBaoChronicDiseaseRecordFgm fragment;
        public YiBaoChronicDiseaseRecordFgm Fragment
        {
            get { return fragment; }
            set { fragment = value; }
        }

        /// <summary>
        /// Binds the add, delete and search commands to their handlers.
        /// </summary>
        public YiBaoChronicDiseaseRecordFgmVM()
        {
            this.AddCommand = new ActionCommand(this.OnAddCommand);
            this.DeleteCommand = new ActionCommand(this.OnDeleteCommand);
            this.SearchCommand = new ActionCommand(this.OnSearchCommand);
        }


        public Dictionary<object, object> InsuTypeMap
        {
            get { return (Dictionary<object, object>)this.GetValue("InsuTypeMap"); }
            set { this.SetValue(value, "InsuTypeMap"); }
        }


        /// <summary>
        /// 患者列表
        /// </summary>
        public List<YbChronicDiseaseRecord> PatientList
        {
            get { return (List<YbChronicDiseaseRecord>)this.GetValue("PatientList"); }
            set { this.SetValue(value, "PatientList"); }
        }

        /// <summary>
        /// 挂号患者
        /// </summary>
        public YbChronicDiseaseRecord Patient
        {
            get { return (YbChronicDiseaseRecord)this.GetValue("Patient"); }
            set { this.SetValue(value, "Patient"); }
        }


        /// <summary>
        /// Only LoadData changes this, and only after a query succeeds, so a failed load keeps the
        /// previous page.
        /// </summary>
        public int PageIndex
        {
            get { return this.GetInt("PageIndex"); }
            set { this.SetValue(value, "PageIndex"); }
        }
        public int PageTotal
        {
            get { return this.GetInt("PageTotal"); }
            set { this.SetValue(value, "PageTotal"); }
        }
        public int PageSize
        {
            get { return this.GetInt("PageSize"); }
            set { this.SetValue(value, "PageSize"); }
        }

        public string DoctorId
        {
            get { return this.GetString("DoctorId"); }
            set { this.SetValue(value, "DoctorId"); }
        }

        public String Key
        {
            get { return this.GetString("Key"); }
            set { this.SetValue(value, "Key"); }
        }

        public DateTime? Begin
        {
            get { return (DateTime?)this.GetValue("Begin"); }
            set { this.SetValue(value, "Begin"); }
        }

        public DateTime? End
        {
            get { return (DateTime?)this.GetValue("End"); }
            set { this.SetValue(value, "End"); }
        }


        /// <summary>
        /// 挂号类型Map
        /// </summary>
        public Dictionary<object, object> CostTypeMap
        {
            get { return (Dictionary<object, object>)this.GetValue("CostTypeMap"); }
            set { this.SetValue(value, "CostTypeMap"); }
        }

        /// <summary>
        /// 挂号类型
        /// </summary>
        public String CostType
        {
            get { return this.GetString("CostType"); }
            set { this.SetValue(value, "CostType"); }
        }

        public ICommand AddCommand
        {
            get { return (ICommand)this.GetValue("AddCommand"); }
            set { this.SetValue(value, "AddCommand"); }
        }
        public ICommand SearchCommand
        {
            get { return (ICommand)this.GetValue("SearchCommand"); }
            set { this.SetValue(value, "SearchCommand"); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue("DeleteCommand"); }
            set { this.SetValue(value, "DeleteCommand"); }
        }
        /// <summary>
        /// 导出
        /// </summary>
        public ICommand ExportCommand
        {
            get { return (ICommand)this.GetValue("ExportCommand"); }
            set { this.SetValue(value, "ExportCommand"); }
        }

        /// <summary>
        /// 添加回调
        /// </summary>
        /// <param name="obj"></param>
        internal void OnAddCommand(object obj)
        {
            // CostType is parsed as an integer and must be a visit type that
            // YBCommUtil.IsYbPatient accepts; a blank value is rejected before parsing.
            if (string.IsNullOrWhiteSpace(this.CostType) || !YBCommUtil.IsYbPatient(int.Parse(this.CostType)))
            {
                ShowErrorMsg("请选择医保挂号类型", IconType.Error);
                return;
            }

            AddChronicDiseaseRecFgm dialogFgm = new AddChronicDiseaseRecFgm();
            // The dialog gets the selected visit type before InitData runs on its model.
            dialogFgm.Model.YLLB = this.CostType;
            dialogFgm.Model.InitData();
            // After the dialog submits, the page the user is on is reloaded rather than the first
            // page.
            dialogFgm.ActionSubmited += async (vm) =>
            {
                this.Loading?.Show();
                await this.LoadData(this.PageIndex);
                this.Loading?.Hide();
            };

            this.Fragment.FragmentStackPush(new FragmentHolder(dialogFgm, false));
        }

        /// <summary>
        /// 删除患者慢病回调
        /// </summary>
        /// <param name="obj"></param>
        internal void OnDeleteCommand(object obj)
        {
            // Patient is the record currently selected in the list.
            if (this.Patient == null)
            {
                ShowErrorMsg("请选择要删除的慢病处方记录", IconType.Error);
                return;
            }

            if (WdWinUtils.AskYesNo("你确定要废除患者" + this.Patient.Name + "的慢病处方日志吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // The verbatim string includes the line break and the indentation spaces in front
                // of the second line.
                var subTitle = "患者：" + this.Patient.Name + @"
             慢病：" + this.Patient.OpspDiseName + "\n";
                TextInputPanel textInputPanel = new TextInputPanel("请输入废除慢病处方记录原因", "请输入废除慢病处方记录原因", subTitle);
                // The deletion runs only when the panel calls this task with the entered reason,
                // so the catch below covers only building and pushing the panel.
                // DelChronicDiseaseRec reads Patient at that point, not when the command was
                // clicked.
                textInputPanel.Task = async (txt) =>
                {
                    await this.DelChronicDiseaseRec(txt);
                };
                this.Fragment.FragmentStackPush(new FragmentHolder(textInputPanel, false));
            }
            catch (Exception ex)
            {
                ShowErrorMsg("慢病处方记录作废异常：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 废除慢病处方记录
        /// </summary>
        /// <returns></returns>
        private async Task DelChronicDiseaseRec(string reason)
        {
            try
            {
                // YlType must parse as an integer. Records whose type is not an insurance type are
                // neither reported nor deleted, but the finally block still reloads the page.
                var ylType = int.Parse(Patient.YlType);
                if (YBCommUtil.IsYbPatient(ylType))
                {
                    // 通知医保
                    var tdata = new Dictionary<string, object>();
                    tdata["AKC315"] = Patient.PsnNo;
                    tdata["AKA190"] = Patient.ResultCode;
                    tdata["REASON"] = reason;
                    tdata["AAE396"] = Patient.InsuOptins;
                    this.Loading?.Show("正在通知医保废除慢病处方记录,请稍后...");
                    // Yields once so the loading text can be drawn before the insurance call runs.
                    await Task.Delay(1);
                    var yiBaoInterface = YBService.New(ylType, true).Interface;
                    yiBaoInterface.ChronicDiseaseRecUndo(tdata);
                    // The same loading overlay is reused, with its text replaced for the second
                    // step.
                    this.Loading?.Show("正在废除慢病处方记录,请稍后...");
                    await YbChronicDiseaseRecordApi.Delete(this.Patient);
                    tdata = null;
                }
            }
            finally
            {
                this.Loading?.Hide();
                // The reload runs whether or not the deletion succeeded, so the list shows the
                // server's state either way.
                await this.LoadData(this.PageIndex);
            }
        }


        /// <summary>
        /// Searches the page in PageIndex without resetting it to the first page.
        /// </summary>
        internal async void OnSearchCommand(object obj)
        {
            await this.LoadData(this.PageIndex);
        }


        /// <summary>
        /// 获取患者慢病处方日志数据
        /// </summary>
        /// <param name="index"></param>
        private async Task LoadData(int index)
        {
            try
            {
                Paged<YbChronicDiseaseRecord> dic = await YbChronicDiseaseRecordApi.List(new Dictionary<string, object>()
                {
                    { "HospitalCode",   RenneZa.His.Common.His.his.HospitalCode},
                    { "YLLB",this.CostType},
                    { "START",this.Begin },
                    { "END",this.End },
                    { "DoctorId",   this.DoctorId},
                    { "Key",   this.Key},
                }, this.PageSize, index);
                // The paging values and the list are updated only after the call returns, so they
                // stay consistent with one another.
                this.PageIndex = index;
                this.PageTotal = dic.Total;
                this.PatientList = dic.DataList;
                // Reports the record count through the message area without an error icon.
                this.ShowErrorMsg($"总数:{PageTotal}");
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("加载数据异常：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Hides the overlay even though this method never shows it, so callers that show
                // it can rely on it being closed.
                this.Loading?.Hide();
            }
        }


        /// <summary>
        /// Sets defaults only and loads no records. The list stays empty until a search, add or
        /// delete triggers LoadData.
        /// </summary>
        public void InitData()
        {
            try
            {
                this.Loading?.Show("初始化数据中...");
                // Keys are each entry's Id converted to a string, so they can be compared with
                // CostType. Values are the display names. A duplicate Id throws, and the exception
                // is shown in the alert below.
                this.CostTypeMap = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary<object, object, object>((k) => { return ((dynamic)k).Id.ToString(); }, (v) => { return ((dynamic)v).Name; });
                // The default range goes from the start of the day returned by
                // DateTimeToStart(null), moved back 10 days, to DateTimeToEnd(null).
                this.Begin = DateTimeUtil.DateTimeToStart(null).AddDays(-10);
                this.End = DateTimeUtil.DateTimeToEnd(null);

                // PageSize is set last, so if an earlier step throws it keeps its previous value.
                this.PageSize = 50;
            }
            catch (Exception ex)
            {
                // Failures are shown in a modal alert rather than the inline message area used
                // elsewhere.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

    }
}
