/*
 * Sends an inpatient charge registration to the audit service at /inter/s2100. When the reply
 * lists warnings in vaerUploadBeans, it shows them in a modal dialog, posts the user's choice and
 * reason back, and returns that choice.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using BribeFen;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        public override bool ZyShouFeiRegister(dynamic patient, dynamic costList)
        {
            // Null inputs fail the check without contacting the service.
            if (patient == null) return false;
            if (costList == null) return false;

            // The cast fails at run time if Grxx is not a YbZyGrxx01.
            var yd = (YbZyGrxx01)costList.Grxx;
            var yyzq = costList.YyZq;
            var lxdh = costList.Lxdh;
            var sfzh = costList.Sfzh;

            var parms = GetPostData(yd, yyzq, lxdh, sfzh, "11", 2);

            string res = "";
            YBException error = RaldaVioYbPlug.CallService(context, "/inter/s2100", "", parms, ref res);
            // A service error is rethrown as a plain Exception carrying only its message.
            if (error != null) throw new Exception(error.Message);

            JObject jsonres = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(res);
            var warnList = jsonres.Value<JArray>("vaerUploadBeans");
            // No warnings means the audit passes and no dialog opens.
            if (warnList == null || warnList.Count == 0) return true;

            List<Model.JudgeResult> list = JsonConvert.DeserializeObject<List<Model.JudgeResult>>(warnList.ToString());

            if (list == null || list.Count == 0) return true;
            var result = ConverToDAResultResp(list);

            var info = new ViolationInfoShowFrg(result);

            // A dialog closed without a result counts as false.
            var r = new FragmentDialogWindow(info, null).ShowDialog() ?? false;

            // Warnings are posted whether the user accepted or declined, with the reason entered
            // in the dialog.
            PostWarns(result, r, "", info.Model.DspoWayRea);

            return r;
        }
    }
}
