/*
 * Handles the settlement-detail search for reconciliation. It checks that the selected patient has
 * an id, a visit id and a visit count, then sends them to the FawmDetaList service method through
 * CallService. The JSON reply is turned into property lists for a modal dialog: the reply's data
 * object becomes the header properties, and each element of its lists array becomes one row of a
 * grouped table. Any failure is shown through the view model's error message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : RenneZa.His.YiBao.Interface.YBBase
    {
        private void OnDuiZhangJieSuanSearchCommand(object obj)
        {
            try
            {
                // The patient is dynamic, so its three members are resolved at runtime; all three
                // must be non-empty before any service call is made.
                dynamic p = DuiZhangViewModel.YBPatient;
                if (string.IsNullOrEmpty(p.PI_ID) || string.IsNullOrEmpty(p.VisitId) || string.IsNullOrEmpty(p.Times))
                {
                    DuiZhangViewModel.ShowErrorMsg("没有获取需审核数据！结算费用！", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                // Reconciliation setup runs only after validation passes, right before the request
                // is built.
                InitYbDuiZhang();
                var InData = new Dictionary<string, object> { 
                    { "patid", p.PI_ID },
                    { "visitid", p.VisitId },
                    { "times", p.Times }
                };
                var method = "FawmDetaList";

                var permit = "结算详情";
                var _params = new Dictionary<string, dynamic> { { "InData", InData } };
                string responseStr = null;
                // CallService reports failure by returning an exception rather than throwing it,
                // and the reply text comes back through the ref parameter.
                RenneZa.His.YiBao.Exceptions.YBException exception = 
                    CallService(context,method, permit, _params, 
                    ref responseStr, "", false,"");
                if (exception != null)
                {
                    // Rethrowing sends service failures to the same catch block as parsing errors,
                    // so the user sees a single error path.
                    throw exception;
                }
                JObject resObj = JsonConvert.DeserializeObject<JObject>(responseStr);
                JObject Data = resObj.Value<JObject>("data");
                RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty> Group = new RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty>();
                Group.Id = "data";
                Group.Name = "个人账户信息";
                // Every field of data is added as a string property, keyed by its JSON name.
                foreach (var item in Data)
                {
                    AddGroupProperty(Group, item.Key, item.Value.Value<string>());
                }


                JArray Lists = resObj.Value<JArray>("lists");
                List<List<RenneZa.His.YiBao.Model.YBProperty>> listGroupList = new List<List<RenneZa.His.YiBao.Model.YBProperty>>();
                // Each array element gets its own group, and only that group's property list is
                // kept, giving one row per element.
                foreach (JObject item in Lists)
                {
                    RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty> listGroup = new RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty>();
                    listGroup.Id = "lists";
                    listGroup.Name = "诊断数据";
                    foreach (var field in item)
                    {
                        AddGroupProperty(listGroup, field.Key, field.Value.Value<string>());
                    }

                    listGroupList.Add(listGroup.Properties);
                }


                var fgm = new YBInfoShowFgm();
                fgm.Model.Title = "结算详情";

                fgm.Model.ShowProperties = Group.Properties;

                // The collected rows are wrapped as one named group, shown beneath the header
                // properties.
                var groupInfo = fgm.Model.BuildPropertiesGroupShowInfo("诊断数据", listGroupList);

                var groupList = new List<RenneZa.His.YiBao.Model.YBPropertyGroupShowInfo> { groupInfo };

                fgm.Model.ShowPropertiesGroup = groupList;
                var dlg = new FragmentDialogWindow(fgm, null);
                // ShowDialog blocks until the user closes the window.
                dlg.ShowDialog();
            }
            catch (System.Exception ex)
            {
                // The message shows the stack trace as well as the exception text.
                DuiZhangViewModel.ShowErrorMsg("查询结算信息失败！" + ex.Message + "\r\n" + ex.StackTrace, RenneZa.Common.Constant.IconType.Error);
            }
        }
    }
}
