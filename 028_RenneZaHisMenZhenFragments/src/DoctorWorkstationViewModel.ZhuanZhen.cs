/*
 * Handles two doctor-workstation commands: opening a referral request form for the patient under
 * treatment, and showing a patient's health record. The record command uses the active visit or
 * else a finished one. It reads a semicolon-separated system parameter and, by its first field,
 * either queries a health-platform client and pushes a person-information page, or opens a browser
 * URL built from the card number. Any exception in that path ends in an alert with its message.
 */
using System;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Fragment;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Request;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Response;
using RenneZa.ThirdParty.Interface.ZhuanZhen;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 转诊
    /// </summary>
    public partial class DoctorWorkstationViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        

        private void evtZhuanZhenShenQingCmd_excute(dynamic param)
        {
            // Only an active visit is accepted here; unlike the record command below, a finished
            // visit does not qualify.
            if (SelectedJiuZhenItem == null) {
                Messager.Warning("目前没有就诊的病人");
                return;
            }

            // The request form loads the visit by its registration id, as the station's other pages read it.
            var view = new ZhuanZhenShenQingFgm(1, SelectedJiuZhenItem.GH_ID?.ToString());
            Fragment.FragmentStackPush(new RenneZa.Common.Fragments.FragmentHolder(view),-1);

        }
        
        private void evtLiShiSqdCmd_excute(dynamic param) {
            if (SelectedJiuZhenItem == null && SelectedJieSuJiuZhenItem == null) {
                Messager.Warning("目前没有选择病人");
                return;
            }
            try {
                //已诊断结束的病人只能查电子病历
                dynamic item = SelectedJiuZhenItem == null ? SelectedJieSuJiuZhenItem : SelectedJiuZhenItem;
                // The card number is the lookup key for both record sources, so a blank one stops
                // before the configuration is read.
                string cardNo = item.KaHao;
                if (string.IsNullOrWhiteSpace(cardNo)) {
                    throw new Exception("病人卡号为空");
                }

                string config = HisModule.HisParam(ModuleId, RenneZa.His.Common.HisSysParam.SYS_PA_100010,"",false);//获取系统配置
                if (string.IsNullOrWhiteSpace(config)) {
                    throw new Exception("没有获取到配置参数");
                }
                // Field 0 picks the source. For "jq", fields 1 to 4 are the API address,
                // department, user and password, as in "jq;addr;d;u;p". For "dlzact", field 1 is a
                // base URL with the record path appended.
                string[] cfgs = config.Split(';');
                if (string.Equals(cfgs[0],"jq")) {//精琪的的健康档案
                    string api = cfgs[1];//api接口地址
                    string dept = cfgs[2];
                    string user = cfgs[3];
                    string pass = cfgs[4];
                    DefaultWdQQHPClient client = new DefaultWdQQHPClient(api, dept, user, pass);
                    BelviVexHPGetPersonInformationRequest req = new BelviVexHPGetPersonInformationRequest();
                    req.CardNo = cardNo;
                    req.UserName = pass;

                    var ret = client.Execute(req);
                    // Only the first returned person is shown. An empty result without an error
                    // flag ends silently, with nothing displayed.
                    if (ret.PersonsItem != null&& ret.PersonsItem.Count > 0)
                    {
                        PersonInformationFragment fgm = new PersonInformationFragment(ret.PersonsItem[0]);
                        Fragment.FragmentStackPush(new FragmentHolder(fgm), -1);
                    }
                    else if (ret.IsError) {
                        throw new Exception(ret.Message);
                    }
                } else if (string.Equals(cfgs[0], "dlzact")) {//金桥的健康档案      
                    // The card number is escaped because it goes into a query string.
                    WdCommUtil.OpenChromeBrowserUrl(cfgs[1] + "record/jkda?cardno=" + Uri.EscapeDataString(cardNo) + "&userno=5419&ctype=card&ptype=0");
                } else {
                    throw new Exception("请检查配置文件配置的参数是否正确");
                }
            } catch (Exception ex) {
                // The card and configuration checks above throw too, so they show up here as
                // alerts rather than escaping the command.
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
    }
}
