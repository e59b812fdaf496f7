/*
 * Runs the dialog for adjusting the checked usage of selected orders for one patient. The owner
 * sets PatientKey, SelectedNos and Fragment, then InitData fills the two choice lists and defaults
 * the date. Submit posts the choices plus the selected numbers to the order-check service. On
 * success it reports 1 and closes; Cancel reports 0 and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Models.View;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Util;
using System.Windows.Documents;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
   public class ReadjustYzViewModel : ModalViewModel
    {
        public void InitData()
        {
            try
            {
                // Both commands are built here, so the buttons do nothing until InitData has run.
                CommandSubmit = new ActionCommand(SubmitReadjust);
                CommandCancel = new ActionCommand(CancleFragment);
                ReadjustDate = DateTime.Now;
                WaitMessage = "数据加载中，请稍候...";
                // Pairs of display text and stored code, held in BabyValue and sent as
                // order_check_info_sp.
                BabyYz = new Dictionary<object, object> { { "没有", "1" },
                {"红绿灯","2"},
                {"贵重药品","3"},
                {"毒麻药品","4"},
                {"质粒","5"},
                {"贵+毒（隔日停用）","6"}};
                List<object> reaList = HisLocalCacheUtil.LoadGroupData("211");
                // Each cached item becomes a key whose value has "01" in front of it; item "A"
                // maps to "01A". If two items are equal, ToDictionary throws, and the catch shows
                // the load error.
                ReadjustType = reaList.ToDictionary<object, object, object>(k => k, v => "01" + v);
            }
            catch
            {
                ShowErrorMsg("数据加载失败，请检查网络连接！");
            }
            finally
            {
                // Clears the wait text whether loading worked or failed.
                WaitMessage = "";
            }
        }

        public Action<int> ActionSubmited { get; set; }

        public string PatientKey { get; set; }
        public List<long> SelectedNos { get; set; }
        public Dictionary<object, object> ReadjustType { get => (Dictionary<object, object>)GetValue("ReadjustType"); set => SetValue(value, "ReadjustType"); }
        public string ReadjustValue { get => GetString("ReadjustValue"); set => SetValue(value, "ReadjustValue"); }

        public Dictionary<object, object> BabyYz { get => (Dictionary<object, object>)GetValue("BabyYz"); set => SetValue(value, "BabyYz"); }
        public string BabyValue { get => GetString("BabyValue"); set => SetValue(value, "BabyValue"); }
        public DateTime ReadjustDate { get => GetDateTime("ReadjustDate"); set => SetValue(value, "ReadjustDate"); }
        public string DoctorAdvices { get => GetString("DoctorAdvices"); set => SetValue(value, "DoctorAdvices"); }

        public ReadjustYzFragment Fragment { get; internal set; }

        private async void SubmitReadjust(object obj)
        {
            try
            {
                // Only the usage is checked. BabyValue and DoctorAdvices may be empty and are
                // posted as they are.
                if (string.IsNullOrEmpty(ReadjustValue))
                {
                    WdWinUtils.Alert("用法不能为空！", "医嘱审查");
                    return;
                }
                // An early return above still runs the finally block, so Hide is called without a
                // matching Show.
                Loading?.Show("正在处理医嘱..");
                // If the request fails, control goes to the catch. The error is shown, no callback
                // fires and the dialog stays open.
                await ServiceRequestV2.Post("doctorOrder/v1/updateOrderCheck")
                            .Json()
                            .Add("his_nos", SelectedNos)
                            .Add("patient_key", PatientKey)
                            .Add("order_check_info", ReadjustValue)
                            .Add("time_create", DateTimeUtil.DateTimeToLongTimeStamp(ReadjustDate))
                            .Add("doctor_advices", DoctorAdvices)
                            .Add("doctor_id", RenneZa.His.Common.His.his.DepartmentId)
                            .Add("order_check_info_sp", BabyValue)
                            .RequestAsync();

                // The owner is told of success before the fragment closes.
                ActionSubmited?.Invoke(1);
                this.Fragment?.ParentFragment?.FragmentClose(this.Fragment);

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "医嘱审查");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void CancleFragment(object obj)
        {
            // 0 tells the owner nothing was submitted, unlike the 1 sent after a successful
            // submit.
            ActionSubmited?.Invoke(0);
            this.Fragment?.ParentFragment?.FragmentClose(this.Fragment);
        }
    }
}
