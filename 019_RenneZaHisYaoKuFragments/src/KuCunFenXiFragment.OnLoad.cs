/*
 * Prepares and drives the stock-analysis filter screen. OnLoad waits for the local dictionary
 * cache, then fills the model's option maps and default selections. onclick_Print sends the rows
 * the grid holds to a report preview, and onClick_Reset clears the filter values. Most option maps
 * are cached rows turned into dictionaries keyed by id, with an entry of empty key labelled 全部 put
 * first, so an empty filter value picks that entry. OnLoad, onclick_Print and onClick_Reset all
 * act on the fragment's Model, and printing only has rows once a query has filled the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YaoKu.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// KuCunFenXiFragment.xaml 的交互逻辑
    /// </summary>
    public partial class KuCunFenXiFragment : FragmentList
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it; failures inside the try are caught below
        /// and shown as one warning, and finally hides the loading overlay whatever happens.
        /// </summary>
        async void OnLoad()
        {
            // This sits before the try, so the procurement panel flag is set from the user's right
            // even if loading later fails.
            Model.IsShowProcurePlane = His.HaveRight(HisSysRight.SYS_Right_5000000008);
            Model.IsShowReset = true;
            try
            {
                //等待字典
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show("正在加载界面model...");
                psPage.PageSizies = new int[] { 500, 1000, 2000, 5000, 10000, 50000 };
                Model.PageSize = 1000;
                Model.PageIndex = 0;
                Model.HospitalCode = His.his.HospitalCode;
                // The request strings are pipe-separated with a trailing empty part: with code Y
                // and hospital code H1, RequestParam is "Y|H1|" and ProductRequestParam is "H1|".
                Model.RequestParam = $"{HisUtils.GetYbCode()}|{His.his.HospitalCode}|";
                Model.ProductRequestParam = $"{His.his.HospitalCode}|";

                //药库
                Model.Places = HisLocalCacheUtil.YaoKuMap(false, false, "");
                Model.PlaceValue = "";
                //药品类型
                List<CachedBaseDict> classList = HisLocalCacheUtil.LoadBaseDict("yaopin_jixing");
                // FindAll with an always-true test returns a new list, so inserting 全部 here leaves
                // classList unchanged for the fee filter built from it next.
                var classData = classList.FindAll(e => true);
                classData.Insert(0, new CachedBaseDict { Id = "", Name = "全部" });
                // ToDictionary throws on a duplicate key, including a cached entry whose Id is
                // already empty; that exception reaches the catch and shows the dictionary
                // warning.
                Model.Classes = classData.ToDictionary(e => (object)e.Id, e => e.Name as object);
                Model.ClassValue = "";

                //费用类型
                var feeData = classList.FindAll(e => e.Status == 1);
                feeData.Insert(0, new CachedBaseDict { Id = "", Name = "全部" });
                Model.FareTypes = feeData.ToDictionary(e => (object)e.Id, e => e.Name as object);
                Model.FareTypeValue = "";
                //基药
                Model.Basics = new Dictionary<dynamic, dynamic> { { "", "全部" }, { "Y", "是" }, { "N", "否" } };
                Model.BasicValue = "";
                //剂型
                List<CachedBaseDict> dosageData = HisLocalCacheUtil.LoadBaseDict("yaopin_jixing");
                dosageData.Insert(0, new CachedBaseDict { Id = "", Name = "全部" });
                Model.Dosages = dosageData.ToDictionary(e => (object)e.Id, e => e.Name as object);
                Model.DosageValue = "";
                //单位
                var unitData = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                // Units gets no 全部 entry, and each key and value is read through GetValue from the
                // cached row.
                Model.Units = unitData.ToDictionary(e => GetValue(e, "id"), e => GetValue(e, "name"));
                // Both the unit and largest_unit columns map to the same Units lookup.
                Model.KVColumns = new Dictionary<string, IDictionary<object, object>> {
                            { "unit", Model.Units},
                            { "largest_unit", Model.Units}
                };

                //材料编号
                var yaoPinData = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                Model.MaterialModes = yaoPinData.ToDictionary(t => GetValue(t, "id"), t => GetValue(t, "material_mode"));

                #region 初始药品 辅助字段信息
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                ////季性预置
                var jixingData = HisLocalCacheUtil.LoadTableData("yaopin_extend", new Dictionary<string, dynamic>() { { "group_id",1}}, "name asc, id desc");
                Model.JiXingDatas = jixingData.ToDictionary(t => GetValue(t, "id"), t => GetValue(t, "name"));

                ////抗生素库
                var kangShengSuDatas = HisLocalCacheUtil.LoadTableData("yaopin_extend", new Dictionary<string, dynamic>() { { "group_id", "XuanBan" } }, "name asc, id desc");
                // The 全部 row is a KeyValue, not a cache map, so GetValue reads it through its
                // dynamic Field branch.
                kangShengSuDatas.Insert(0, new KeyValue<string, string>("", "全部"));

                Model.KangShengSuDatas = kangShengSuDatas.ToList().ToDictionary(t => GetValue(t, "id"), t => GetValue(t, "name"));
                Model.KangShengSu = "";

                var jinShenDatas = HisLocalCacheUtil.LoadTableData("yaopin_extend", new Dictionary<string, dynamic>() { { "group_id", "JinShen" } }, "name asc, id desc");
                jinShenDatas.Insert(0, new KeyValue<string, string>("", "全部"));
                Model.JinShenDatas = jinShenDatas.ToList().ToDictionary(t => GetValue(t, "id"), t => GetValue(t, "name"));
                Model.JinShen = "";

                // These group rows are read by key and value rather than id and name; ZanTing and
                // Frozen both start empty, matching the key of the inserted 全部 entry.
                var trueFalseDatas = HisLocalCacheUtil.LoadGroupData("ptbz_shifou");
                trueFalseDatas.Insert(0, new KeyValue<string, string>("", "全部"));
                Model.TrueFalseDatas = trueFalseDatas.ToDictionary(t => GetValue(t, "key"), t => GetValue(t, "value"));
                Model.ZanTing = "";
                Model.Frozen = "";

                #endregion

                Focus();
            }
            catch (Exception ex)
            {
                // The exception text goes only to the console; the user sees the same dictionary
                // warning for any failure.
                Console.WriteLine(ex.Message);
                Messager?.Warning("初始药品界面出现未知错误 请检查数据字典是否存在!");
            }
            finally
            {
                Loading?.Hide();
            }
        }

     
        /// <summary>
        /// 打印
        /// </summary>
        async void onclick_Print()
        {
            try
            {
                Loading?.Show("正在生成报表...");
                Dictionary<string, dynamic> hospDic = new Dictionary<string, dynamic>();
                string st = "";
                // With no place chosen the report shows 全部药房; otherwise the name comes from
                // places, and an id not found there yields an empty string, because null + "" is
                // "".
                if (string.IsNullOrWhiteSpace(Model.PlaceValue))
                {
                    st = "全部药房";
                }
                else
                {
                    var place = places.Find(s => s.id == Model.PlaceValue);
                    st = place?.name + "";
                }
                hospDic.Add("place", st);
                hospDic.Add("operateName", His.his.UserName);

                // Awaiting the delay hands control back to the dispatcher for 100 ms before the
                // grid is read, so pending UI work such as the loading text can run.
                await Task.Delay(100);

                Model.MessageLevel = IconType.Info;

                var data = DataGridPlus.GetDataTableAtView(Grid);
                // An empty grid throws here; the catch shows the text through Model.ShowMessage,
                // finally hides the overlay, and no report is built.
                if (data == null || data.Rows.Count == 0) throw new Exception("请先执行查询出数据再打印！");
                Loading.Show("正在加载本地报表数据...");

                // Template 505 with caching off gets the place and operator name as parameters;
                // the template is loaded before the data are filled and the preview is opened.
                var helper = ReportHelper.NewPrint()
                    .SetTemplateId("505")
                    .AddParams(hospDic)
                    .Cache(false);
                helper.LoadTemplate();
                helper.FillData(data);
                helper.PrintPreview(true);

                hospDic = null;
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// One field of a cached table row: the local cache gives rows as name/value maps
        /// (ExpandoObject); the KeyValue rows put first answer through their Field. A missing
        /// field gives null.
        /// </summary>
        private static object GetValue(object row, string field)
        {
            // ExpandoObject rows implement IDictionary<string, object>, so a row holding id 7
            // gives 7 for "id" and null for an absent field such as "material_mode".
            if (row is IDictionary<string, object> map)
            {
                return map.TryGetValue(field, out var value) ? value : null;
            }
            // Any other row goes through runtime binding: a null row gives null, and a row type
            // with no Field method throws at run time.
            return ((dynamic)row)?.Field(field);
        }

        /// <summary>
        /// 重置按钮
        /// </summary>
        private void onClick_Reset()
        {
            // Each filter returns to empty, the key of the 全部 entries built in OnLoad, and IsGive
            // to false; page size, page index and the option maps are left as they are.
            Model.PlaceValue = "";
            Model.ClassValue = "";
            Model.FareTypeValue = "";
            Model.BasicValue = "";
            Model.DosageValue = "";
            Model.InValue = "";
            Model.OutValue = "";
            Model.TakeStockValue = "";
            Model.LowStockValue = "";
            Model.LargestStockValue = "";
            Model.MaxStockValue = "";
            Model.TradeValue = "";
            Model.SortValue = "";
            Model.KuCunCount = "";
            Model.MisNum = "";
            Model.QiHaoNum = "";
            Model.PiHaoNum = "";
            Model.DaYinTypeValue = "";
            Model.IsGive = false;
            Model.ProcureDays = "";
            Model.KeyWord = "";
            Model.MiaoShu = "";
            Model.LastTime = "";
            Model.DangQianKeCun = "";
            Model.DayaType = "";
            Model.YaoPinShuXing = "";
            Model.ShenPiWenHao = "";
            Model.YongFaMC = "";
            Model.ZuiDaJiLiang = "";
            Model.BFengJian = "";
            Model.ShiYongReYuan = "";
            Model.KangShengSu = "";
            Model.JiXing = "";
            Model.JinShen = "";
            Model.ZanTing = "";
            Model.Frozen = "";
        }
    }
}
