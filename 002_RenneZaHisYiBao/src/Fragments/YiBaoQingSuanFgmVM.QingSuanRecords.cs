/*
 * Loads and queries medical-insurance clearing data for a modal view model. InitData fills the
 * insurance-type, visit-type, area, insure-type and clearing-type dictionaries that the later
 * queries and selections depend on. It may also build an insurance context panel on the UI thread.
 * QingSuanProcessInfoAsync checks the selections, fetches settlement records for the Begin–End
 * range, sums their amounts into totals and then fetches a clearing number. The other methods list
 * stored clearing records, show one record's detail, or request a clearing result by number. Every
 * method is async void, so its own catch is where failures are reported, through ShowErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using System.Windows.Media.Animation;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Linq;
using RenneZa.His.YiBao.Api;
using RenneZa.His.Models.Db;
using System.Net.Http.Headers;
using System.Net.Http;

using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {
        /// <summary>
        /// 初始化数据
        /// </summary>
        public async void InitData()
        {
            try
            {
                // An empty or null map means no usable insurance types are available, so the user
                // is told and InitData stops. Every dictionary below then stays unset.
                Dictionary<string, string> result = await YbDictSubApi.GetUseMap(RenneZa.His.Common.His.his.HospitalCode);
                if (result == null || result.Count <= 0)
                {
                    WdWinUtils.Alert("请提前字典下载医保使用字典", "提示");
                    return;
                }

                // The string map is copied into the object-keyed dictionary form that YBTypeMap is
                // assigned.
                var typeMap = new Dictionary<object, object>();
                foreach (KeyValuePair<string, string> kvp in result)
                {
                    typeMap[kvp.Key] = kvp.Value;
                }
                YBTypeMap = typeMap;

                // The first entry becomes the selected type. The int.Parse(YBType) calls further
                // down throw if that key is not numeric, and that lands in the catch below.
                YBType = YBTypeMap.First().Key.ToString();

                // The context panel is built only when this module parameter reads exactly "是".
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166), "是"))
                {
                    List<int> ids = new List<int>() { int.Parse(YBType) };
                    // Creating the panel and changing Children are both done through the
                    // dispatcher. Clear runs before Add, so ybPanel only ever holds one panel.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        YBContextPanel ybContextPanel = YBService.CreateYbContextPanel(ids, null);
                        YBPanelVM = ybContextPanel.Model;
                        Fragment.ybPanel.Children.Clear();
                        Fragment.ybPanel.Children.Add(ybContextPanel);
                    });
                }

                // These keys are the strings "0" and "1", while the AreaClassifyType keys below
                // are ints. A selected value must match the key type to be found.
                MzOrZyDict = new Dictionary<object, object>() { { "0", "门诊" }, { "1", "住院" } };
                AreaClassifyType = new Dictionary<object, object>()
                {
                    { 0, "全部" },
                    { 1, "省内" },
                    { 2, "市内门诊" },
                    { 3, "市内住院" },
                    { 4, "市外" },
                };
                // 险种字典
                var dict = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("ak120");
                var insureTypes = new Dictionary<object, object>();
                foreach (KeyValuePair<string, string> k in dict)
                {
                    insureTypes[k.Key] = k.Value;
                }
                InsureTypeDvg = insureTypes;
                // These two entries are added after the ak120 dictionary is copied, and they
                // replace any entries with the same key.
                InsureTypeDvg["510"] = "产前检查";
                InsureTypeDvg["710"] = "生育补助";
                // 清算类别
                var QingSuanDict = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("qsType");
                var qingSuanTypes = new Dictionary<object, object>();
                foreach (KeyValuePair<string, string> b in QingSuanDict)
                {
                    qingSuanTypes[b.Key] = b.Value;
                }
                QingSuanTypeMapDvg = qingSuanTypes;
            }
            catch (Exception un)
            {
                ShowErrorMsg("数据初始化失败：" + un.Message);
            }
            finally
            {
                // WaitMessage is cleared on every exit, including the early return after the
                // alert.
                WaitMessage = null;
            }
        }
        private async void QingSuanProcessInfoAsync()
        {
            try
            {
                // The earlier results are blanked before validation, so a failed check does not
                // leave the old figures on screen.
                JingBanJiGou = "";
                DuiZhangJieGuo = "";
                JieGuoShuoMing = "";
                YBResultList = null;
                Loading?.Show("查询信息中");

                // YBType must parse to a positive integer. For example, an empty value or "0"
                // stops the query here.
                if (!int.TryParse(YBType, out int n) || n <= 0)
                {
                    ShowErrorMsg("缺少医保类型！");
                    return;
                }
                if (string.IsNullOrWhiteSpace(InsureType))
                {
                    ShowErrorMsg("请选择险种类型！");
                    return;
                }
                if (string.IsNullOrWhiteSpace(QingSuanType))
                {
                    ShowErrorMsg("请选择清算类别");
                    return;
                }
                Loading?.Show("查询清算数据");
                var JieSuanData = await PatientCostApi.ListYbSettlementRec(YBType, InsureType, QingSuanType, Begin, End, RenneZa.His.Common.His.his.HospitalCode, "", YBClassifyType, "");

                JieSuanList = JieSuanData;
                // The success message is shown before the totals are computed, so a parse failure
                // below can follow it with an error.
                ShowErrorMsg(string.Format("查询成功，共查询到{0}条结算记录", JieSuanList.Count), IconType.Success);

                // Each record adds totalCost plus deyCost; records of 100 + 20 and 50 + 0 give
                // 170. Decimal.Parse throws on a null, empty or non-numeric field, which aborts
                // all the totals below. The rows are ExpandoObjects, read by key as dictionaries.
                var rows = JieSuanList.Cast<IDictionary<string, object>>();
                Zje = rows.Select(p => Decimal.Parse(p["totalCost"].ToString()) + Decimal.Parse(p["deyCost"].ToString())).Sum();
                JjzfZje = rows.Select(p => Decimal.Parse(p["medInsurePay"].ToString())).Sum();  // 基金支付总金额
                BigPay = rows.Select(p => Decimal.Parse(p["officialPay"].ToString())).Sum();
                GwyfZje = rows.Select(p => Decimal.Parse(p["officialEnjoyPay"].ToString())).Sum();
                ZhzfZje = rows.Select(p => Decimal.Parse(p["accountCash"].ToString())).Sum(); 
                Count = JieSuanList.Count();

                Loading?.Show("查询清算号");

                // The clearing number is fetched only after all the totals are summed. Any
                // exception while summing skips this call.
                ClrNumber = await HisYiBaoApi.GetClrNumber(YBType, End, RenneZa.His.Common.His.his.HospitalCode, InsureType, QingSuanType, YBClassifyType);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载列表失败！" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// YBType is passed without checking it, unlike the settlement query above.
        /// </summary>
        private async void QsRecListAsync() // 获取清算对账记录
        {
            try
            {
                Loading?.Show("查询信息中");
                // The list is replaced only when the call succeeds. On failure the previous list
                // stays in place.
                var rec = await HisYiBaoApi.GetQingSuanRec(YBType, Begin, End, RenneZa.His.Common.His.his.HospitalCode);
                QingSanRecList = rec;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载列表失败！" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private async void QingSuanDetailAsync(YbQingSuanRecord value) // 查看清算对账详情
        {
            try
            {
                Loading?.Show("查询信息中");
                // SerialNumber is sent as a string. A null value throws here and is reported as a
                // load failure.
                var detail = await HisYiBaoApi.GetQingSuanRecDetail(YBType, value.SerialNumber.ToString());
                QingSuanDetailList = detail;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载列表失败！" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private async void HandleRecBtnClick()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(QingSuanNo))
                {
                    // Throwing here lets the shared catch show the message, prefixed with
                    // "接收清算对账信息失败".
                    throw new Exception("请输入清算编号");
                }

                Loading?.Show("调取结果中");
                await Task.Delay(500);
                IDictionary<string, object> p1 = new Dictionary<string, object>();
                p1["clr_optins_no"] = QingSuanNo;
                p1["yb_no"] = YBClassifyType;
                // The call is synchronous and uses the clearing number as clr_optins_no and
                // YBClassifyType as yb_no. A non-numeric YBType makes int.Parse throw into the
                // catch.
                YBQingSanRecList = YBService.New(int.Parse(YBType), true).Interface.GetQingSuanRec(p1);
            }
            catch (System.Exception e)
            {
                ShowErrorMsg("接收清算对账信息失败" + e.Message);
            }
            finally { Loading?.Hide(); }
        }
    }
}
