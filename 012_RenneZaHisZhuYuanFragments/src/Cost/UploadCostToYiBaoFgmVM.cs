/*
 * A modal view model that lists inpatients, lets the user tick them, and uploads each ticked
 * patient's cost details to the medical insurance service one at a time, writing the outcome back
 * onto each patient row. The host fills Patients, Domain and Fragment and then calls Init, which
 * shows every row and builds the insurance context panel inside the fragment. Uploads read
 * YBPanelVM, so Init must run before the upload command. Patients is the full list and PatientList
 * is the filtered list shown on screen; the two show flags re-filter through LoadData. Select-all
 * and clear edit the shared row objects and then show the full list again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Api;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 费用上传医保view
    /// </summary>
    public class UploadCostToYiBaoFgmVM : ModalViewModel
    {
        #region 后台保存值

        /// <summary>
        /// Full, unfiltered list of dynamic rows; the commands read and write their
        /// upload_yp_result, IsTrue, upload_count, upload_detail and upload_msg members.
        /// </summary>
        private List<dynamic> patients;
        private CostDomain domain;
        private UploadCostToYiBaoFgm fragment;

        #endregion
        /// <summary>
        /// 医保设置
        /// </summary>
        public YBContextVM YBPanelVM;

        #region Constructor

        /// <summary>
        /// 费用上传医保构造方法
        /// </summary>
        public UploadCostToYiBaoFgmVM()
        {
            Title = "费用上传医保";
            SelectAllCommand = new ActionCommand(OnSelectAllCommand);
            CleanCommand = new ActionCommand(OnCleanCommand);
            UploadCommand = new ActionCommand(OnUploadCommand);
        }

        #endregion

        #region 公共属性

        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 全部清空
        /// </summary>
        public ICommand CleanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 上传费用
        /// </summary>
        public ICommand UploadCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 上传按钮可用状态
        /// </summary>
        public bool CanUpload
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 成功显示状态
        /// </summary>
        public bool IsShowSuccess
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                // Every assignment refilters at once, so toggling the flag in the view updates the
                // visible list.
                LoadData();
            }
        }
        /// <summary>
        /// 失败显示状态
        /// </summary>
        public bool IsShowFaild
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                LoadData();
            }
        }
        /// <summary>
        /// 病人列表
        /// </summary>
        public List<dynamic> PatientList
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 当前病人
        /// </summary>
        public dynamic Patient
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(Patient)); }
        }

        #endregion

        #region 后台属性

        /// <summary>
        /// 病人列表
        /// </summary>
        public List<dynamic> Patients
        {
            get { return patients; }
            set { patients = value; }
        }
        /// <summary>
        /// 费用范围
        /// </summary>
        public CostDomain Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        /// <summary>
        /// 原始页面
        /// </summary>
        public UploadCostToYiBaoFgm Fragment
        {
            get { return fragment; }
            set { fragment = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(Dictionary<int, String> costTypeList)
        {
            try
            {
                CanUpload = true;
                // Each of these two setters runs LoadData, but the next assignment replaces that
                // result with the unfiltered list, so all rows show after Init.
                IsShowSuccess = true;
                IsShowFaild = true;
                PatientList = Patients;
                List<int> ids = new List<int>(costTypeList.Keys);
                // The panel is a UI element added to the fragment, so it is built on the
                // dispatcher; YBPanelVM is only set once this Invoke returns.
                Application.Current.Dispatcher.Invoke(() => 
                {
                    YBContextPanel ybContextPanel = YBService.CreateYbContextPanel(ids);
                    YBPanelVM = ybContextPanel.Model;
                    Fragment.ybPanel.Children.Clear();
                    Fragment.ybPanel.Children.Add(ybContextPanel);
                });
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化费用上传医保申请页面错误:" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 加载病人数据
        /// </summary>
        public void LoadData()
        {
            try
            {
                //根据是否上传医保类型筛选
                PatientList = Patients?.FindAll(p =>
                {
                    if ("未上传".Equals(p.upload_yp_result)) return true;
                    if (IsShowSuccess && "上传医保成功".Equals(p.upload_yp_result)) return true;
                    if (IsShowFaild && "上传医保失败".Equals(p.upload_yp_result)) return true;
                    return false;
                });
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载患者数据错误" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 上传操作
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUploadCommand(object obj)
        {
            // CanUpload guards against re-entry: it is cleared before the first await, so a second
            // click during an upload returns here, and the finally block restores it, also after
            // the early return below.
            if (!CanUpload) return;
            CanUpload = false;
            try
            {
                // Only ticked rows in the currently shown list that have not already succeeded are
                // sent; ticked rows hidden by the filter are skipped.
                List<dynamic> list = PatientList?.FindAll(p => p.IsTrue && !"上传医保成功".Equals(p.upload_yp_result));
                if (list == null || list.Count == 0)
                {
                    WdWinUtils.Alert("没有患者需要上传！", "提示");
                    return;
                }
                int count = 0, err = 0;
                foreach (dynamic item in list)
                {
                    try
                    {
                        // The position comes from IndexOf, so the third of five rows shows [3/5]
                        // with the success and failure counts so far.
                        Loading?.Show(string.Format("正在上传费用，{0} [{1}/{2}] 成功数：{3} 失败数：{4}", new object[] { item.patient_name, list.IndexOf(item) + 1, list.Count, count, err }));
                        int zhuyuan_id = (int)item.id;
                        //根据住院号获取费用明细
                        dynamic detail = await ZhuYuanCostApi.BuildYBPatientWithProperty(Domain, item.zhuyuan_number);
                        // A new service with a fresh context from the panel is made for each
                        // patient.
                        var ybService = YBService.New(zhuyuan_id, YBPanelVM.NewContext(), true);
                        List<YBZhuYuanCostDetailItem> result = ybService.UploadCostDetail(detail, false);
                        item.upload_yp_result = "上传医保成功";
                        // The count is the number of returned detail items, and the amount is
                        // their TotalAmount sum written with invariant culture, so the decimal
                        // separator does not depend on the machine's locale.
                        item.upload_count = result != null ? result.Count.ToString() : "0";
                        item.upload_detail = result == null ? "" : result.Sum(d => d.TotalAmount).ToString(CultureInfo.InvariantCulture);
                        item.upload_msg = "";
                        count++;
                    }
                    catch (Exception ex)
                    {
                        // A failure is recorded on that row only, with the exception message, and
                        // the loop goes on with the next patient.
                        item.upload_yp_result = "上传医保失败";
                        item.upload_count = "";
                        item.upload_detail = "";
                        item.upload_msg = ex.Message;
                        err++;
                    }
                }
                WdWinUtils.Alert($"上传费用已完成，成功数：{count} 失败数：{err}", "提示");
            }
            catch (Exception ex)
            {
                // Errors outside the per-patient handling are only written to the console; no
                // message is shown to the user.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on every exit path, so the loading overlay is hidden and the button
                // re-enabled even after the early return.
                Loading?.Hide();
                CanUpload = true;
            }
        }

        /// <summary>
        /// 全部清空操作
        /// </summary>
        /// <param name="obj"></param>
        private void OnCleanCommand(object obj)
        {
            Patients?.ForEach(p =>
            {
                // Rows that uploaded successfully keep their tick; only not-uploaded and failed
                // rows are unticked.
                if ("未上传".Equals(p.upload_yp_result) || "上传医保失败".Equals(p.upload_yp_result))
                    p.IsTrue = false;
            });
            // The full list is shown again without applying the show flags, so hidden success or
            // failed rows reappear.
            PatientList = Patients;
        }

        /// <summary>
        /// 全选操作
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelectAllCommand(object obj)
        {
            // Already uploaded rows get ticked too; the upload command still skips them because it
            // filters out success rows.
            Patients?.ForEach(p => p.IsTrue = true);
            PatientList = Patients;
        }
        #endregion
    }
}
