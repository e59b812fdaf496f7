/*
 * Loads the lookup tables, hospital parameters and insurance types that the material maintenance
 * screen needs, then pages through platform material records and marks each with a stock status.
 * It also fetches material lists for insurance export and opens a material's project in a
 * sub-module. Load must finish without error, which sets isInited, before Query or ViewInWdProject
 * do anything. Query also depends on PageSize and HospitalYiBaoDatas, which Load sets. All methods
 * share the Loading indicator and Messager for feedback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Being async void, callers cannot await it, so every failure is caught here and shown as
        /// a warning rather than thrown.
        /// </summary>
        public async void Load()
        {
            try
            {
                PageSize = 20;
                // The cache must be loaded before any LoadTableData or LoadGroupData call below
                // reads from it.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                // An empty key stands for no restriction, so the state filter can be left unset.
                InitMaterialState = new Dictionary<dynamic, dynamic>
            {
                { "", "不限" },
                { "0", "非统一集采" },
                { "1", "全部违法挂网" },
                { "2", "机构限制" },
                { "3", "省限制" },
            };

                UseTargetMap = new Dictionary<dynamic, dynamic>
                {
                    { "0", "不限" },
                    { "1", "定向" },
                    { "2", "禁止" },
                };

                UseGenderMap = new Dictionary<dynamic, dynamic>
                {
                    { "0", "不限" },
                    { "1", "男" },
                    { "2", "女" },
                };

                UseRangeDatas = new Dictionary<dynamic, dynamic>
                {
                    { "0",  "不限"},
                    { "1",  "婴幼儿"},
                    { "2",  "成人"},
                };

                // Unlike the other maps, these keys are integers, so lookups must use int values
                // rather than strings.
                TracingCodeMap = new Dictionary<dynamic, dynamic>
                {
                    { 0, "候码"},
                    { 1, "已采批"},
                    { 2, "被追踪"},
                    { 3, "追踪码错误"},
                };

                // These fixed entries are replaced by cached group data further down, and stay
                // only if a step before that throws.
                CodeLengthMap = new Dictionary<dynamic, dynamic>
                {
                    { 7 ,7},
                    { 16 ,16},
                };
                var datas = HisLocalCacheUtil.LoadTableData("JL_PROJECT_UNITS");
                ProjiectDanWeiDatas = datas;
                // ToDictionary throws on a duplicate JL_CODE, which drops into the catch and
                // leaves isInited false.
                ProjiectDanWeiMap = datas.ToDictionary(o => o.JL_CODE, o => o.JL_NAME);
                var types = HisLocalCacheUtil.LoadGroupData(HisLocalCacheUtil.JudgeType).FindAll(o => o.grpCode.Equals("XMLB"));
                // Only "XMLB" rows survive the filter, so grouping by grpCode gives at most one
                // entry, named after the first row's grpName.
                ProjectTypeDatas = types.GroupBy(code => code.grpCode).ToDictionary(g => g.Key, g => g.First().grpName);
                var feeTypeDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Fare_Type);
                FeiYongTypeMap = feeTypeDatas.ToDictionary(o => o.FEE_CODE, o => o.FEE_NAME);
                var caiWuTypeDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.CaiWu_Type);
                CaiWuTypeMap = caiWuTypeDatas.ToDictionary(o => o.FEE_CODE, o => o.FEE_NAME);
                var yibaotypedatas = await YbDictSubApi.HospitalYbSub(Common.His.his.HospitalCode);
                HospitalYiBaoDatas = yibaotypedatas.ToDictionary(o => (object)o.YCode, o => (object)o.YName);
                // YiBaoType is set only when the hospital has exactly one insurance type; with
                // none or several it keeps its earlier value.
                if (yibaotypedatas.Count == 1)
                {
                    YiBaoType = yibaotypedatas[0].YlType;
                }
                hospitalCoreType = Common.His.his.CoreType;

                matchedAuthor = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100115, "0");
                // The parameter defaults to "0"; a stored "1" is mapped to "2", and any other
                // value is kept as is.
                if ("1".Equals(matchedAuthor)) matchedAuthor = "2";

                var trueFalseData = HisLocalCacheUtil.LoadGroupData(HisLocalCacheUtil.TrueFalse);
                TrueFalseMap = trueFalseData.ToDictionary(o => o.grpCode, o => o.grpName);

                var codeLengthData = HisLocalCacheUtil.LoadGroupData("MaterialCodeLength");
                CodeLengthMap = codeLengthData.ToDictionary(o => o.grpCode, o => o.grpName);

                // Set last, so any failure above leaves Query and ViewInWdProject doing nothing.
                isInited = true;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                // Runs whether or not loading succeeded, so focus and the hidden indicator are
                // restored in both cases.
                ReqMaterialCodeFocus = true;
                Loading?.Hide();
            }
        }
        public async void Query(dynamic pageIndex)
        {
            try
            {
                if (!isInited) return;
                MaterialDatas = null;
                Loading?.Show("查询中...");
                // A pageIndex that is not an int, including null, falls back to page 0.
                PageIndex = pageIndex as int? ?? 0;
                // MedicalInsuranceMode is sent as the count of hospital insurance types; for
                // example, one type sends "1".
                var res = await ServiceRequestV2.Get(ServiceApi.plat_request_findMaterial)
                    .Arg("ReqMaterialCode", ReqMaterialCode?.Trim())
                    .Arg("MaterialName", MaterialName?.Trim())
                    .Arg("PiZhunWenHao", PiZhunWenHao?.Trim())
                    .Arg("ChangJia", ChangJia?.Trim())
                    .Arg("State", State)
                    .Arg("MedicalInsuranceMode", HospitalYiBaoDatas.Count + "")
                    .Arg("PageIndex", PageIndex.ToString())
                    .Arg("PageSize", PageSize.ToString())
                    .RequestAsync();
                PageTotal = res.One<int>("pageTotal");
                // With no matches, MaterialDatas stays null from the reset above and only a
                // message is shown.
                if (PageTotal == 0)
                {
                    Messager?.Send("没有符合条件的数据", IconType.None);
                    return;
                }
                var lists = res.List<WdYaoPin>("list");
                // Stock entries from both cache variants are merged into one list, so a code found
                // in either counts.
                var data = HisLocalCacheUtil.KuCunCacheData(true);
                var kusDatas = HisLocalCacheUtil.KuCunCacheData(false);
                data.AddRange(kusDatas);

                foreach (var item in lists)
                {
                    item.ErrorInfo = "";
                    // Each row is matched by a linear search on DrugCode, so cost grows with rows
                    // times stock entries.
                    var datas = data.FirstOrDefault((dynamic r) => r.item.DrugCode == item.DrugCode);
                    if (datas == null)
                    {
                        // Codes in ZeroDrugStockCodes are still reported as in stock even when no
                        // cache entry matches.
                        if (CacheConstant.ZeroDrugStockCodes.Contains(item.DrugCode)) item.HaveInStock = "有库存";
                        else item.HaveInStock = "无库存";
                    }
                    else
                    {
                        item.HaveInStock = "有库存";
                    }
                }

                MaterialDatas = new ObservableCollection<WdYaoPin>(lists);
                MaterialDataRow = MaterialDatas[0];
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 搜索差异材料
        /// </summary>
        /// <returns></returns>
        public async Task LoadClYbExportData()
        {
            Loading?.Show();
            try
            {
                // Answering yes sends mode "1" to ask for differing materials only; no sends "0".
                var isDiff = WdWinUtils.WinConfirm("是否导出差异医保材料", "导出医保材料");
                // Exceptions are swallowed, so after a failure ClYbExportDatas keeps its previous
                // value and no message is shown.
                ClYbExportDatas = await ServiceRequestV2.Get(ServiceApi.plat_request_findMaterial)
                    .Arg("MedicalInsuranceMode", isDiff ? "1" : "0")
                    .Arg("State", "1")
                    .RequestList();
            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public async void ViewInWdProject(WdYaoPin material)
        {
            // Only the first matching project row is used; no match means the project is treated
            // as outside this hospital.
            var pro = (await ServiceRequestV2.Get("ProjectTag_bh_projVerify").Arg("PROj_UNIT", material.ProjCode).RequestList()).FirstOrDefault();
            if (pro == null)
            {
                Messager.Warning("该项目不属于本院");
                return;
            }
            // The init check comes after the lookup, so the request and its warning run even
            // before Load has finished.
            if (!isInited) return;
            // The project row and the material are passed to the sub-module under the keys
            // "TordaVioata" and "MaterialData"; nothing opens if WdProject or the loader is null.
            WdProject?.WindowManager.Resolve<ManageViewLoader>()?.LoadSub(Module, AbstractModule.CreateModule("105010", "备案管理", 0), new Dictionary<string, object> { ["TordaVioata"] = pro, ["MaterialData"] = material });
        }
    }
}
