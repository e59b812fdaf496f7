/*
 * Submits an inpatient fee list to the audit service and, if the reply lists violations, asks the
 * user whether to go ahead. The fee data comes from costList and is posted under the ZyFySyncDspo
 * code. The reply's "Value" array is read as DLJudgeResult items and turned into DAResultResp
 * entries for the dialog. The user's choice and the reason typed in the dialog are posted back,
 * and the choice becomes the return value.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.Common.Extension;
using RenneZa.His.YiBao.Plug.LiaoNing;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using System.Resources;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        public override bool ZyShouFeiRegister(dynamic patient, dynamic costList)
        {
            // Missing input returns false before any service call.
            if (patient == null || costList == null)
            {
                return false;
            }
            YbZyGrxx01 regInfo = (YbZyGrxx01)costList.RegInfo;
            var fyFms = costList.XjsId;
            var fyFmsType = costList.Lxbm;
            var fyFminfo = costList.FyFminfo;
            var input = GetPostData(regInfo, fyFms, fyFmsType, fyFminfo, "DataCategory", Consts.ZyFySyncDspo, 2);
            string returnStr = "";
            // A service error is rethrown carrying only its message.
            YBException error = HuaXinYbPlug.CallService(service.Context, Consts.ZyFySyncDspo, "ZyFySyncDspoName", input, ref returnStr);
            if (error != null)
            {
                throw new Exception(error.Message);
            }

            // A missing or empty "Value" array means no violations, so the fees pass.
            var jarray = JsonConvert.DeserializeObject<JObject>(returnStr).Value<JArray>("Value");
            if (jarray == null || jarray.Count == 0)
            {
                return true;
            }

            var list = JsonConvert.DeserializeObject<List<DLJudgeResult>>(jarray.ToString());
            if (list == null || list.Count == 0)
            {
                return true;
            }

            //转换为统一的提示结果
            List<DAResultResp> resultList = ConverToDAResultResp(list);

            ViolationInfoShowFrg frg = new ViolationInfoShowFrg(resultList);
            var dlg = new FragmentDialogWindow(frg, null);
            // Closing the dialog without a result counts as false.
            var isSure = dlg.ShowDialog().GetValueOrDefault();
            // Warnings are posted whether or not the user confirmed.
            this.PostWarns(resultList, isSure, "DL", frg.Model.DspoWayRea);

            return isSure;
        }
    }
}
