using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Request;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Response;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        private void BingZhen(object param)
        {
            if (SelectedJiuZhenItem == null && SelectedJieSuJiuZhenItem == null)
            {
                Messager.Warning("请选择要并诊的患者信息");
                return;
            }

            try
            {
                // When both lists have a selection, the current-visit item wins over the other
                // one.
                var jzItem = SelectedJiuZhenItem == null ? SelectedJieSuJiuZhenItem : SelectedJiuZhenItem;
                string cardno = jzItem.CARDNO;

                if (string.IsNullOrWhiteSpace(cardno))
                {
                    throw new Exception("所选并诊病人无卡号信息,请确保病人挂号时已进行建档");
                }

                string param1792 = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100122, "", false);

                if (string.IsNullOrWhiteSpace(param1792))
                {
                    throw new Exception("请联系信息处进行卫建委接口参数SYS_PA_100122的配置");
                }

                // The setting is split on ';' and needs at least seven fields, e.g.
                // "01;url;action;area;system;user;password". Fewer fields throw an index error,
                // which the catch below shows as an alert.
                var param100122 = param1792.Split(';');
                // The ordinal, case-sensitive comparison means only an exact "01" in the first
                // field queries the platform.
                if (string.Equals(param100122[0], "01"))
                {

                    var appurl = param100122[1];
                    var actioncode = param100122[2];
                    var areacode = param100122[3];
                    var appsystem = param100122[4];
                    var gwuser = param100122[5];
                    var gwpwd = param100122[6];

                    var eltaLia = new DefaultWdQQGHClient(appurl);

                    BelviVexGHDiagnosisServiceRequest req = new BelviVexGHDiagnosisServiceRequest();

                    req.ActionCode = actioncode;
                    req.AreaCode = areacode;
                    req.ApplicationSystem = appsystem;
                    req.User = gwuser;
                    req.Password = gwpwd;
                    req.OrgCode = RenneZa.His.Common.His.his.PlatformCode;
                    req.LoginName = RenneZa.His.Common.His.his.GWAccount;
                    req.CardNo = cardno;
                    var res0015 = eltaLia.Execute(req);

                    // A null list and an empty list both count as no visit data for this card.
                    if (res0015.DiagServiceItems == null || res0015.DiagServiceItems.Count <= 0)
                    {
                        throw new Exception("转出病人没有本次就诊信息");
                    }
                }
                else
                {
                    throw new Exception("请检查病人卡号信息");
                }

            }
            catch (Exception e)
            {
                // Every failure, including the messages thrown above, ends here as an alert and is
                // not rethrown.
                WdWinUtils.Alert(e.Message, "错误");
            }
        }
    }
}
