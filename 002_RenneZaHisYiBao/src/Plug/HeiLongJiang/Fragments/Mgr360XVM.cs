/*
 * A paged list of hospital settlement records with editing dialogs and calls to the medical
 * insurance plugin for upload, detail query, verification write-back and application lookup. Each
 * search, page change or successful action goes through LoadData, which queries ZyPatientFzffApi
 * using the date range, key and upload-status filters and replaces RecList. The actions read the
 * row in SelectedRec and check its HisUploadFlag before they start. Each insurance call runs
 * before the matching database write, so an exception from the plugin skips the write and shows an
 * error instead. The insurance calls go through RaldaVioYbPlug.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Exposes bindable properties and commands for one management screen, and keeps the current
    /// filters, selected row and insurance results as shared state between the commands.
    /// </summary>
    public class Mgr360XVM : ListViewModel<object>
    {
        #region 构造函数

        public Mgr360XVM()
        {
            // The default range runs from midnight one month back to the current moment. For
            // example, on 15 March at 10:00 the range is 15 February 00:00 to 15 March 10:00.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            SaveYbCommand = new ActionCommand(OnSaveYbCommand, 500);
            SearchYbCommand = new ActionCommand(OnSearchYbCommand, 500);
            EditYbCommand = new ActionCommand(OnEditYbCommand, 500);
            SearchApplyCommand = new ActionCommand(OnSearchApplyCommand, 500);
            EditCommand = new ActionCommand(OnEditCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);

            // The upload-status codes here match the HisUploadFlag values the commands check: "10"
            // not uploaded, "20" uploaded, "30" failed review. The empty key means no status
            // filter.
            UploadStatusMap = new Dictionary<string, string>
            {
                { "", "全部" },
                { "10", "未上传" },
                { "20", "已上传" },
                { "30", "审核不通过" },
            };
            // Starting on the empty key means the first query does not filter by status.
            UploadStatus = "";

            // Handed to the entry dialog in OnEditCommand so it can offer these exit-type options.
            EXIT_TYPEMap = new Dictionary<object, object>
            {
                { "10", "死亡" },
                { "20", "其他" },
                { "99", "未知" },
            };

        }
        #endregion

        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }


        #region 可绑定属性

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? Begin
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }

        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 搜索按钮命令
        /// </summary>
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand SaveYbCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand SearchYbCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public ICommand EditYbCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand SearchApplyCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 修改按钮命令
        /// </summary>
        public ICommand EditCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 删除按钮命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 换页命令
        /// </summary>
        public ICommand CommandPage
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 医保病人缴费集合
        /// </summary>
        public List<object> RecList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// Holds a dynamic row from RecList, so members such as HisUploadFlag and ID are resolved
        /// at run time and a missing member fails only when accessed.
        /// </summary>
        public dynamic SelectedRec { get => GetValue(); set => SetValue(value, nameof(SelectedRec)); }

        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }
        public string UploadStatus
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// Set by OnSearchYbCommand with the raw array returned by the 3601 insurance call.
        /// </summary>
        public Newtonsoft.Json.Linq.JArray Rec3601List
        {
            get => (JArray)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// A plain auto-property, unlike its neighbours, so changing it does not go through
        /// SetValue. OnEditYbCommand and OnSearchApplyCommand refuse to proceed while it is null.
        /// </summary>
        public JObject Rec3601 { get; set; }
        public Newtonsoft.Json.Linq.JArray appy_chk_opnn_evt_list
        {
            get => (JArray)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// This and appy_chk_opnn_evt_list are filled together from the 3604 result in
        /// OnSearchApplyCommand.
        /// </summary>
        public Newtonsoft.Json.Linq.JArray preSetl_invy_evt_list
        {
            get => (JArray)GetValue();
            set => SetValue(value);
        }


        public Dictionary<object, object> EXIT_TYPEMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        #endregion


        #region 可绑定命令



        /// <summary>
        /// Uploads the selected row through the 3602 call and then marks it uploaded in the
        /// database. Only rows still flagged "10" are accepted.
        /// </summary>
        private async void OnSaveYbCommand(object obj)
        {
            if (SelectedRec == null || !"10".Equals(SelectedRec.HisUploadFlag))
            {
                ShowErrorMsg("请先选择");
                return;
            }

            try
            {
                //1. 调用接口
                IDictionary<string, object> rec = SelectedRec;
                Dictionary<string, object> param = new();
                // The insurance parameters use lowercase keys read from the row's uppercase
                // fields. For example, "mdtrt_id" takes its value from rec["MDTRT_ID"]. A row
                // lacking any of the three fields throws before the call and is reported by the
                // catch.
                foreach (string key in "mdtrt_id,mdtrt_cert_no,insutype".Split(','))
                {
                    param[key] = rec[key.ToUpper()];
                }
                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3602(param);

                // Reached only if Call3602 did not throw. It builds a partial record that sets the
                // flag to "20" and stamps the operator and time.
                Dictionary<string, object> recToSave = new();
                recToSave["ID"] = SelectedRec.ID;
                recToSave["HospitalCode"] = SelectedRec.HospitalCode;
                recToSave["OPTER_TIME"] = DateTime.Now;
                recToSave["OPTER_ID"] = His.Common.His.his.UserId;
                recToSave["HisUploadFlag"] = "20";
                // Keeps the existing verification flag when the row has one, otherwise stores
                // null.
                recToSave["VALI_FLAG"] = rec.TryGetValue("VALI_FLAG", out object valiFlag) ? valiFlag : null;
                // Converts the underscore-separated keys to the entity's property names before the
                // update.
                await ZyPatientFzffAutoApi.Update(DbDataConvert.ParseCamelCase<ZyPatientFzff>(recToSave, '_'));
                // LoadData is async void and is not awaited, so the list refreshes in the
                // background after this method returns.
                LoadData(PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存数据失败：" + e.Message);
            }
        }

        /// <summary>
        /// Fetches insurance detail records for an uploaded row (flag "20") and stores them in
        /// Rec3601List. The null-conditional check also rejects an empty selection.
        /// </summary>
        private void OnSearchYbCommand(object obj)
        {
            if (!"20".Equals(SelectedRec?.HisUploadFlag))
            {
                ShowErrorMsg("请先选择医保数据");
                return;
            }
            try
            {
                //当前查看的数据
                dynamic rec = SelectedRec;
                // The treatment ID and person number are taken from MEDICAL_NUMBER and
                // MEDICARE_NUMBER. The remaining filters are sent empty.
                Dictionary<string, object> param = new()
                {
                    { "invy_rltn_flag", "" },
                    { "mdtrt_id", rec.MEDICAL_NUMBER },
                    { "psn_no", rec.MEDICARE_NUMBER },
                    { "VALI_FLAG", "" },
                    { "anaesth_tddrug_flag", "" },
                };
                //调用医保接口
                JArray list = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3601(param);
                Rec3601List = list;
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询医保明细失败：" + e.Message);
            }
        }

        /// <summary>
        /// Runs the detail query first, then opens the entry dialog in edit mode for the selected
        /// row together with the settlement list ID taken from Rec3601.
        /// </summary>
        private async void OnEditYbCommand(object obj)
        {
            OnSearchYbCommand(null);
            // This checks Rec3601, not the Rec3601List that the search above fills in.
            if(Rec3601 == null)
            {
                ShowErrorMsg("无明细数据，请先获取明细");
                return;
            }

            //创建对话框
            EditRaldaVioFZFFFgm editRaldaVioFZFFFgm = new();
            editRaldaVioFZFFFgm.Model.SetModel(SelectedRec);
            editRaldaVioFZFFFgm.Model.APPY_CHK_SETL_LIST_ID = Rec3601.Value<string>("APPY_CHK_SETL_LIST_ID");
            editRaldaVioFZFFFgm.Model.IsEdit = true;

            FragmentDialogWindow window = new(editRaldaVioFZFFFgm);

            // Nothing is saved unless the dialog is closed with a true result.
            if (window.ShowDialog() == true)
            {
                dynamic param = new ExpandoObject();
                param.ID = SelectedRec.ID;
                param.APPY_CHK_SETL_LIST_ID = editRaldaVioFZFFFgm.Model.APPY_CHK_SETL_LIST_ID;
                param.VALI_FLAG = editRaldaVioFZFFFgm.Model.VALI_FLAG;
                param.OPTER_ID = His.Common.His.his.UserId.ToString();
                param.OPTER_TIME = DateTime.Now;

                //回填验证状态
                try
                {
                    ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3603(new Dictionary<string, object>() {
                        { "APPY_CHK_SETL_LIST_ID", editRaldaVioFZFFFgm.Model.APPY_CHK_SETL_LIST_ID },
                        { "VALI_FLAG" , editRaldaVioFZFFFgm.Model.VALI_FLAG }
                    });

                    // Reached only after Call3603 accepts the new verification flag. The record is
                    // then updated with the same list ID, flag and operator stamp.
                    var fzff = DbDataConvert.ParseCamelCase<ZyPatientFzff>(param);
                    await ZyPatientFzffApi.Update(fzff);
                    LoadData(PageIndex);
                }
                catch (Exception e)
                {
                    ShowErrorMsg("修改数据失败：" + e.Message);
                }
            }
        }

        /// <summary>
        /// Reloads the first page, then uses the settlement list ID from Rec3601 to fetch the
        /// pre-settlement and review-opinion event lists through the 3604 call.
        /// </summary>
        private void OnSearchApplyCommand(object obj)
        {
            OnSearchCommand(null);
            if (Rec3601 == null)
            {
                ShowErrorMsg("请先获取出院结算信息");
                return;
            }

            try
            {
                JObject result = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3604(new Dictionary<string, object>() {
                    { "APPY_CHK_SETL_LIST_ID", Rec3601.Value<string>("APPY_CHK_SETL_LIST_ID") },
                    { "mdtrt_id", "" },
                    { "psn_no", "" }
                });
                // Value<JArray> yields null when a key is absent, leaving the corresponding bound
                // list empty.
                preSetl_invy_evt_list = result.Value<JArray>("preSetl_invy_evt_list");
                appy_chk_opnn_evt_list = result.Value<JArray>("appy_chk_opnn_evt_list");
                LoadData(PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("修改数据失败：" + e.Message);
            }
        }
        /// <summary>
        /// 换页
        /// </summary>
        /// <param name="parameter">页数</param>
        private void OnCommandPage(object parameter)
        {
            // Any non-integer parameter, including null, falls back to the first page.
            if (parameter is int)
            {
                int newIndex = (int)parameter;
                LoadData(newIndex);
            }
            else
            {
                LoadData(0);
            }
        }
        /// <summary>
        /// 修改按钮被点击时执行
        /// </summary>
        private async void OnEditCommand(object obj)
        {
            // Accepts a selected row that has no upload flag or is still flagged "10". Rows
            // already uploaded or rejected are refused.
            if (SelectedRec == null || (!string.IsNullOrEmpty(SelectedRec.HisUploadFlag) && !"10".Equals(SelectedRec.HisUploadFlag)))
            {
                ShowErrorMsg("请先选择数据");
                return;
            }
            //弹对话框 填数据
            EditRaldaVioFZFFFgm editForm = new();
            editForm.Model.Title = "清单录入";
            editForm.Model.EXIT_TYPEMap = EXIT_TYPEMap;
            //源数据
            editForm.Model.SetModel(SelectedRec);
            editForm.Model.FIXMEDINS_CODE = His.Common.His.his.PointOrgCode;
            editForm.Model.FIXMEDINS_NAME = His.Common.His.his.PointOrgName;

            FragmentDialogWindow window = new(editForm);

            if (window.ShowDialog() == true)
            {

                dynamic data = editForm.Model.GetData();
                // An empty ID marks a row that has no stored record yet. The record is then
                // inserted under a newly generated snowflake ID instead of being updated.
                var isNew = string.IsNullOrEmpty(SelectedRec.ID);
                data.SETL_ID = SelectedRec.SETL_ID;
                data.ID = isNew ? SnowflakeTool.NextId().ToString() : SelectedRec.ID;
                data.HospitalCode = His.Common.His.his.HospitalCode;                      //  医疗机构代码
                // Saving clears the verification flag and resets the upload flag to "10", so an
                // edited record has to be uploaded again through OnSaveYbCommand.
                data.VALI_FLAG ="";                                                         //验证状态
                data.OPTER_TIME = DateTime.Now;                                             //经办时间
                data.HisUploadFlag = "10";                                                  //HIS上传标记

                try
                {
                    var fzff = DbDataConvert.ParseCamelCase<ZyPatientFzff>(data);
                    if (isNew) {
                        await ZyPatientFzffApi.Insert(fzff);
                    }
                    else
                    {
                        await ZyPatientFzffApi.Update(fzff);
                    }


                    LoadData(PageIndex);
                }
                catch (Exception e)
                {
                    ShowErrorMsg("修改数据失败：" + e.Message);
                }
            }
        }

        /// <summary>
        /// 查询按钮被点击时执行
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }
        #endregion


        #region 数据处理方法
        /// <summary>
        /// 异步方式加载数据表格数据的方法
        /// </summary>
        /// <param name="index">页码</param>
        private async void LoadData(int index)
        {
            // Any exception leaves RecList, PageIndex and PageTotal unchanged and only shows a
            // message.
            try
            {
                Dictionary<string, object> param = new Dictionary<string, object>
                {
                    {"HospitalCode",His.Common.His.his.HospitalCode},
                    {"BeginTime",Begin},
                    {"EndTime",End},
                    {"Key",Key},
                    {"UploadStatus",UploadStatus},
                };
                // The query sends the current filter values as they stand. A null Begin or End is
                // passed on as null.
                var result = await ZyPatientFzffApi.ListByPage(param, PageSize, index);
                // 设置新的当前页码
                PageIndex = index;
                // PageIndex is updated only after a successful query, so a failed page change
                // keeps the old page number.
                PageTotal = result.Total;
                RecList = result.DataList;
            }
            catch (Exception e)
            {
                ShowErrorMsg($"查询失败：" + e.Message);
            }
        }


        #endregion
    }
}
