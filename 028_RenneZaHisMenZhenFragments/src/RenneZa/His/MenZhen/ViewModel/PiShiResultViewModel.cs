using System;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.ViewModel
{
    /// <summary>
    /// 门诊皮试结果填写：PiShiResult holds psValue, psResult ("0" 阳性, "1" 阴性), psDate, psRoomCode and
    /// psBatch as the nurse station prepares them; the result is saved through the program's skin-test service.
    /// </summary>
    public class PiShiResultViewModel : ModalViewModel
    {
        public dynamic PatientInfo { get => GetValue(); set => SetValue(value, nameof(PatientInfo)); }

        public MzYzRecViewModel YzInfo { get => (MzYzRecViewModel)GetValue(); set => SetValue(value); }

        public dynamic PiShiResult { get => GetValue(); set => SetValue(value, nameof(PiShiResult)); }

        /// <summary>阳性 when true, 阴性 when false.</summary>
        public bool IsPositive { get => GetBool(); set => SetValue(value); }

        public DateTime PsDate { get => GetDateTime(); set => SetValue(value); }

        public string PsRoomCode { get => GetString(); set => SetValue(value); }

        public string PsBatch { get => GetString(); set => SetValue(value); }

        public ICommand CommandPositive { get => (ICommand)GetValue(); set => SetValue(value); }

        public PiShiResultFragment Fragment { get; internal set; }

        public void InitData()
        {
            dynamic r = PiShiResult;
            if (r == null)
            {
                PsDate = DateTime.Now;
                return;
            }
            var d = (System.Collections.Generic.IDictionary<string, object>)r;
            IsPositive = d.TryGetValue("psResult", out var res) && "0".Equals(res?.ToString());
            PsDate = d.TryGetValue("psDate", out var date) ? DateTimeUtil.GetDateTime(date) : DateTime.Now;
            PsRoomCode = d.TryGetValue("psRoomCode", out var room) ? room?.ToString() : "";
            PsBatch = d.TryGetValue("psBatch", out var batch) ? batch?.ToString() : "";
        }

        public void InitCommand()
        {
            CommandSubmit = new ActionCommand(Submit, 500);
            CommandCancel = new ActionCommand(o => Close());
            CommandPositive = new ActionCommand(o => IsPositive = "0".Equals(o?.ToString()));
        }

        private async void Submit(object obj)
        {
            WaitMessage = "正在保存...";
            try
            {
                string oper = RenneZa.His.Common.His.his.UserName;
                if (!string.IsNullOrEmpty(PsRoomCode)) oper += "/" + PsRoomCode;
                string psResult = IsPositive ? "0" : "1";
                // The program's skin-test save with the ward dialog's arguments; an outpatient order is known
                // by its visit's flow number and its order code (it has no order number or kind).
                var resp = await ServiceRequestV2.Post(ServiceApi.PATIENT_DOCTOR_ADVICE_PISHI)
                    .Arg("RegisterId", YzInfo.FlowNo.ToString())
                    .Arg("YzNo", YzInfo.YzCode)
                    .Arg("PsValue", psResult)
                    .Arg("PsResult", IsPositive ? "阳性" : "阴性")
                    .Arg("PsDate", PsDate.ToString(DateTimeUtil.DateFormatLong))
                    .Arg("PsBatch", PsBatch)
                    .Arg("PsOperator", oper)
                    .RequestAsync();
                if (!resp.Status) throw new Exception(resp.Message);
                YzInfo.PsValue = IsPositive ? 0 : 1;
                YzInfo.PsResult = IsPositive ? "阳性" : "阴性";
                YzInfo.PsDate = PsDate;
                YzInfo.PsBatch = PsBatch;
                YzInfo.PsOperator = oper;
                YzInfo.PsRegDate = DateTime.Now;
                Close();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = "";
            }
        }

        private void Close()
        {
            Fragment?.ParentFragment?.FragmentClose(Fragment);
        }
    }
}
