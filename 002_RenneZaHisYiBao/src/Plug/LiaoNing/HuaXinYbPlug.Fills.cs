using System;
using System.Collections.Generic;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// Members the plug-in's pieces call and that stand in no piece, written from their callers.
    /// </summary>
    public partial class HuaXinYbPlug
    {
        /// <summary>
        /// 目录上传删除: the catalogue-delete service, named as the other catalogue calls name theirs.
        /// </summary>
        private const string DUDUYB_URLSTR = "MULU_DELETE_SERVICE";

        /// <summary>
        /// The diagnosis type code as the centre takes it (the code's text; empty when none).
        /// </summary>
        private string ConvertZhenDuanType(object code)
        {
            return code == null ? "" : code.ToString();
        }

        /// <summary>
        /// One value sent serialized inside the settlement body ({"value": ...}).
        /// </summary>
        private sealed class SerializedValue<T>
        {
            public SerializedValue(T value)
            {
                Value = value;
            }

            [JsonProperty("value")]
            public T Value { get; }
        }

        private sealed partial class DelegateCache
        {
            /// <summary>
            /// The insurance entry whose organisation is taken: the employee insurance ("310"),
            /// as the HeiLongJiang plug-in picks it.
            /// </summary>
            internal bool IsExpectedToken(JToken token)
            {
                return token is JObject && token.Value<string>("insutype") == "310";
            }

            /// <summary>
            /// The sort key of a cumulative-information row: its year (null when the row has none).
            /// </summary>
            internal object ReadMember(object row)
            {
                return row is IDictionary<string, object> dict && dict.TryGetValue("year", out object value) ? value : null;
            }
        }

        /// <summary>
        /// 对账结算撤销: undoes the selected patient's settlement (outpatient or inpatient), as the
        /// refund command does without the refund of the payment and the registration undo.
        /// </summary>
        private void OnDuiZhangJieSuanUndoCommand(object obj)
        {
            dynamic patient = DuiZhangViewModel.YBPatient;
            if (patient == null || DelSaleHead.C2.Equals(patient.YBStatus))
            {
                DuiZhangViewModel.ShowErrorMsg("请选中要撤销结算的患者.", IconType.Error);
                return;
            }

            if (!"1".Equals(patient.PayFlag))
            {
                DuiZhangViewModel.ShowErrorMsg("这个患者没有医保ID或没有做结算, 不能撤销结算.", IconType.Error);
                return;
            }

            var name = GetFieldValueByKey("YBRegType", patient.YBRegType);
            if (WdWinUtils.AskYesNo($"确定要撤销患者[{name}]的结算?", "撤销确认") != MessageBoxResult.Yes)
                return;

            try
            {
                InitYbDuiZhang();
                if (DelSaleHead.B1.Equals(patient.YBRegType))
                {
                    var undo = new YBMenZhenPatient();
                    undo.YBJieSuanId = patient.YBJieSuanId;
                    undo.YiBaoDjId = patient.YiBaoId;
                    undo.GeRenCode = patient.GeRenCode;
                    undo.YBCenterCode = "";
                    MenZhenJieSuanRefund(undo);
                    patient.YBStatus = DelSaleHead.C2;
                }
                else if ("住院登记".Equals(patient.YBRegType))
                {
                    var undo = new YBZhuYuanPatient();
                    undo.YiBaoId = patient.YiBaoId;
                    undo.YBJieSuanId = patient.YBJieSuanId;
                    undo.YiBaoPatientId = patient.GeRenCode;
                    undo["YBCenterCode"] = "";
                    ZhuYuanJieSuanRefund(undo);
                    patient.YBStatus = DelSaleHead.C2;
                }
                else
                {
                    DuiZhangViewModel.ShowErrorMsg($"这个患者没有医保登记类型[{patient.YBRegType}, {name}]或没有做结算, 不能撤销结算.", IconType.Error);
                }
            }
            catch (Exception exp)
            {
                DuiZhangViewModel.ShowErrorMsg("医保撤销结算失败: " + exp.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 门诊病历上传: sends the case the case-list tab built (visit, case, diagnoses,
        /// prescriptions) to the centre with its case id; a refusal is thrown to the tab.
        /// </summary>
        public object UploadCaseInfo(IDictionary<string, object> data, string caseId)
        {
            var dataArg = new Dictionary<string, object>();
            dataArg["data"] = data;
            dataArg["case_id"] = caseId;
            string retData = null;
            YBException exception = CallService(context, "4701", "病历信息上传", dataArg, ref retData);
            if (exception != null)
            {
                throw exception;
            }
            return retData;
        }

        /// <summary>
        /// 定时上传 (3603): sends the record the 3505 tab built to the centre, in the form of the
        /// plug-in's other tab calls; returns the centre's answer.
        /// </summary>
        public string Query3603(IDictionary<string, object> data)
        {
            var dataArg = new Dictionary<string, object>();
            dataArg["data"] = data;
            string retData = null;
            YBException exception = CallService(context, "3603", "定时上传", dataArg, ref retData);
            if (exception != null)
            {
                throw exception;
            }
            return retData;
        }
    }
}
