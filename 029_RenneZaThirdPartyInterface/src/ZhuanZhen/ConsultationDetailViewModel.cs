/*
 * View model for the consultation detail dialog. It fills lookup tables for display and fetches
 * one consultation's detail from the remote platform. The application, triage and opinion sections
 * of that detail are stored as untyped JSON objects for binding. The consultation id must be set
 * before InitData runs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Utils;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    public class ConsultationDetailViewModel : ModalViewModel
    {
        /// <summary>
        /// Appended directly to the request path in InitData, so it must be set before that call.
        /// </summary>
        internal string ConsultationId { get; set; }

        /// <summary>
        /// 申请科室等级-数据源
        /// </summary>
        public Dictionary<object, object> ApplyLevelDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 会诊申请来源-数据源
        /// </summary>
        public Dictionary<object, object> ApplySourceDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 性别-数据源
        /// </summary>
        public Dictionary<object, object> SexDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 会诊申请信息
        /// </summary>
        public dynamic ApplyInfo { get => GetValue(); set => SetValue(value, nameof(ApplyInfo)); }

        /// <summary>
        /// 会诊分诊信息
        /// </summary>
        public dynamic TriageInfo { get => GetValue(); set => SetValue(value, nameof(TriageInfo)); }

        /// <summary>
        /// 会诊意见信息
        /// </summary>
        public dynamic OpinionsInfo { get => GetValue(); set => SetValue(value, nameof(OpinionsInfo)); }

        /// <summary>
        /// 值班医生-数据源
        /// </summary>
        public Dictionary<object, object> DutyDoctorDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// This method is async void, so callers cannot await it or see its errors. Every failure
        /// is caught inside and turned into a warning.
        /// </summary>
        internal async void InitData()
        {
            try
            {
                ApplyLevelDatas = ZyOpenPlatformUtil.ApplyLevel;
                ApplySourceDatas = ZyOpenPlatformUtil.ApplySource;
                SexDatas = ZyOpenPlatformUtil.Sex;
                // This is a fixed two-entry table built in code, not loaded from the platform.
                DutyDoctorDatas = new Dictionary<object, object>() { { "1", "李**" }, { "2", "张**" } };

                // This is a GET request whose only variable part is the id in the path. An empty
                // parameter dictionary is passed.
                var request = ZyOpenPlatformUtil.RequestForGet("opSrv/App/RequestOp/detailForApp/" + ConsultationId, new Dictionary<string, object>());

                var response = await request.RequestAsync(ZyOpenPlatformUtil.RequestUrl, false, 2);

                var info = response.One<JToken>("detailForApp", false);

                // Each section is turned back into JSON text and parsed again as an untyped
                // object, so the dynamic properties can be bound. The sections are set in order.
                // If a later section fails, the earlier ones stay set and the rest keep their old
                // values.
                ApplyInfo = JsonConvert.DeserializeObject(info["applyInfo"].ToString());

                TriageInfo = JsonConvert.DeserializeObject(info["triageInfo"].ToString());

                OpinionsInfo = JsonConvert.DeserializeObject(info["opinionsInfo"].ToString());
            }
            catch (Exception ex)
            {
                // If Messager is null, the error is dropped with no message shown.
                Messager?.Warning(ex.Message);
            }
        }

    }
}
