/*
 * Loads the data behind the hospital maintenance view from the server and deletes a selected
 * medical-insurance row. LoadOrgData fills one of three code-to-name collections, chosen by
 * organisation level. LoadHospitalInfo fetches one hospital record and then starts the insurance,
 * inpatient-number rule and DIP loads. Every method is async void, so callers cannot await them.
 * LoadZhuYuanGuiZe is also started without waiting. Errors are reported through Messager, except
 * in LoadOrgData, which discards them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {
        #region 去服务器获取数据
        /// <summary>
        /// 加载市级或区县或机构级数据字典（未上载的）
        /// </summary>
        public async void LoadOrgData(string hospitalCode, bool isWSJ, int orgLevel)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(hospitalCode))
                    return;
                // A code shorter than the logged-in hospital's code is replaced by that code. For
                // example, with a six-character session code, an input of "12" becomes the session
                // code.
                if (hospitalCode.Length < RenneZa.His.Common.His.his.HospitalCode.Length)//为了接口方便
                {
                    hospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                }
                // The filter sent to the server is "01" when isWSJ is true and "02" otherwise.
                var isWuShangJiaFilter = isWSJ ? "01" : "02";
                // Each returned row becomes a code-to-name entry. A duplicate or null code makes
                // ToDictionary throw, and the empty catch then leaves every collection unchanged.
                var dictDatas = (await ServiceRequestV2.Get("/api/v2/his/services/localDictAdmin/downloadLocalOrgData")
                    .Arg("hospitalCode", hospitalCode)
                    .Arg("orgLevel", orgLevel.ToString())
                    .Arg("isWuShangJiaFilter", isWuShangJiaFilter)
                    .RequestList<ExpandoObject>())
                    .ToList()
                    .ToDictionary(x => x.GetValue("code"), x => x.GetValue("name"));
                // Only levels 1, 2 and 3 store the result. Any other level fetches the data and
                // drops it.
                if (orgLevel == 1)
                {
                    ShiJiDatas = dictDatas;
                    // When Iswsj is false, the first entry's key becomes the selection. An empty
                    // result leaves the previous selection as it was.
                    if (!RenneZa.His.Common.His.his.Iswsj)//由于是分开独立界面，所以IsWsj=true表示无上架机构院内用户的界面操作,此时不需要默认值
                    if (dictDatas?.Count > 0)
                        ShiJiValue = dictDatas.First().Key.ToString();
                }
                else if (orgLevel == 2)
                {
                    QuXianDatas = dictDatas;
                    if (!RenneZa.His.Common.His.his.Iswsj)//由于是分开独立界面，所以IsWsj=true表示无上架机构院内用户的界面操作,此时不需要默认值
                        if (dictDatas?.Count > 0)
                        QuXianValue = dictDatas.First().Key.ToString();
                }
                else if (orgLevel == 3)
                {
                    OrgDatas = dictDatas;
                    if (!RenneZa.His.Common.His.his.Iswsj)//由于是分开独立界面，所以IsWsj=true表示无上架机构院内用户的界面操作,此时不需要默认值
                        if (dictDatas?.Count > 0)
                        OrgValue = dictDatas.First().Key.ToString();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        ///根据机构编码加载数据
        /// </summary>
        public async void LoadHospitalInfo(string hospitalCode)
        {
            try
            {
                // This return still runs the finally block, so Loading.Hide is called even though
                // Loading.Show was not.
                if (string.IsNullOrWhiteSpace(hospitalCode)) { ClearViewData(); return; }
                Loading.Show("正在加载");
                var hospitalInfo = await ServiceRequestV2.Get("/api/v2/his/services/localDictAdmin/findHospialInfo?code=" + hospitalCode).RequestOne<GyDictHospitalInfo>();
                // On a null record, HospitalInfo keeps its previous value and none of the
                // follow-up loads run.
                if (hospitalInfo == null) { Messager?.Warning("医院登陆信息不全，如有问题请先联系WuDi.His技术支持"); return; }
                HospitalInfo = hospitalInfo;
                // LoadZhuYuanGuiZe is not awaited, so the finally block can hide the loading
                // indicator before the rule has arrived.
                FindHospitalYbData();//加载医保信息
                LoadZhuYuanGuiZe();
                LoadDipSetting();
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }
        }
       
        #endregion 去服务器获取数据
        async void LoadZhuYuanGuiZe()
        {
            // The fields are reset before the request, so a null or failed response leaves the
            // rule cleared rather than showing the previous hospital's values.
            QianZhui = "";
            DiZeng = "";
            BeginCode = null;
            MaxZYCodeLength = null;
            BuLing = "";
            HaveGuiZeRow = false;
            try
            {
                var res = await ServiceRequestV2.Get("/api/v2/his/services/MrSetAdmin/ZyCodeRuleSet").RequestOne<ZyDictCodeRuleSet>();
                if (res == null) return;
                QianZhui = res.PrefixRule;
                DiZeng = res.BianHaoRule;
                // The strings are parsed as integers, so "1000" gives 1000. A non-numeric value
                // throws into the catch, which leaves HaveGuiZeRow false and BuLing empty, while
                // QianZhui and DiZeng are already set.
                if (!string.IsNullOrEmpty(res.StartNo))
                    BeginCode = int.Parse(res.StartNo);
                if (!string.IsNullOrEmpty(res.PrincipalLength))
                    MaxZYCodeLength = int.Parse(res.PrincipalLength);
                BuLing = res.PrincipalIsFitZero;
                HaveGuiZeRow = true;
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }
       

        /// <summary>
        /// Three checks run in order before anything is sent: the admin account, a selected row,
        /// and user confirmation.
        /// </summary>
        async void OnDeleteYiBao()
        {
            // Only an account name equal to the admin name
            // passes.
            if (!string.Equals(RenneZa.His.Common.His.his.UserAccount, SysConstant.AdminUser))
            {
                Messager?.Send("非系统管理员用户禁止操作", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if (YiBaoRowItem == null)
            {
                Messager?.Send("请先选择要删除的医保数据", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if (!WdWinUtils.WinConfirm($"确定删除\"{YiBaoRowItem.GetValue("ybyy")}\"数据？", "confirm")) return;
            try
            {
                // The key joins hospitalCode, ybyymc and code with underscores inside a
                // one-element array string. Values A, B and C give ['A_B_C'].
                await ServiceRequestV2.Post("api/v2/his/services/localDictAdmin/delete")
                    .Add("items", $"['{YiBaoRowItem.GetValue("hospitalCode")}_{YiBaoRowItem.GetValue("ybyymc")}_{YiBaoRowItem.GetValue("code")}']")
                    .RequestAsync("", true, 1);
                // The row is removed locally only after the Post completes without throwing. On
                // failure it stays in the list and a warning is shown.
                YiBaoDatas.Remove(YiBaoRowItem);
                YiBaoRowItem = null;
                Messager?.Success("删除成功");
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            return;
        }
       
    }
}
