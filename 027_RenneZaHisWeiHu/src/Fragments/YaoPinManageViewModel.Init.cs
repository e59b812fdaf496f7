/*
 * Init prepares the drug-management list screen and runs its first query. It waits for the local
 * HIS cache, then builds code-to-name dictionaries for drug states, dosage forms, units, drug and
 * fee types, finance types, gift routes and rates, antibiotic, controlled and psychotropic
 * classes, and tracing codes. It then loads insurance subtypes through the API and reads two
 * module parameters. Filter-only maps get an extra "全部" entry with an empty key, so an empty
 * filter value has a display name. Any exception during the sequence becomes an alert, and the
 * finally block restores focus and hides the loading indicator.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Because this is async void, callers cannot await it. IsInited and the first query only
        /// happen after the cache wait and the insurance API call complete.
        /// </summary>
        public async void Init()
        {
            try
            {
                PageSize = 20;
                // The LoadGroupData, LoadTableData and QueryDatas calls below read from this
                // cache, so they must run after this wait.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                YaoPinStateMap = new Dictionary<object, object>
                {
                    {"0", "未启用" },
                    {"1", "启用" },
                    {"3", "停用" },
                    {"4", "删除" },
                    {"10", "除菌" },
                    {"11", "立即停用" },
                    {"13", "暂停医保审核" },
                    {"20", "重新医保审核" }
                };
                //是否配置阿里上传唯一码接口
                IsUseSoldevex = SysConstant.IsUseAliSoldevex;
                // State "30" is selectable only when the platform flag is enabled.
                if (IsUseSoldevex)
                {
                    YaoPinStateMap.Add("30", "赠送");
                }
                // Root admins start with an empty state filter; everyone else starts filtered to
                // "1" (启用).
                if (IsRootAdmin)
                {
                    YaoPinState = "";
                }
                else
                {
                    YaoPinState = "1";
                }
                //剂型
                JiXingDatas = HisLocalCacheUtil.LoadGroupData("JiXingType");
                // ToDictionary throws on a duplicate or null key. Such a failure ends Init and
                // shows the load-failure alert below.
                JiXingMap = JiXingDatas.ToDictionary(a => a.value, a => a.name);

                ProjiectDanWeiDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                ProjiectDanWeiMap = ProjiectDanWeiDatas.ToDictionary(a => a.value, a => a.name);

                //药品类型
                var yaoPinTypeDatas = HisLocalCacheUtil.LoadGroupData("YaoPinType").FindAll(a => a.value.Length == 2);
                // Only entries whose value is exactly two characters long reach this map and the
                // query map built from the same list.
                YaoPinTypeMap = yaoPinTypeDatas.ToDictionary(a => a.value, a => a.name);
                dynamic allYaoPinType = new ExpandoObject();
                allYaoPinType.code = "";
                allYaoPinType.name = "全部";
                // The "全部" row is inserted after YaoPinTypeMap is built, so only
                // QueryYaoPinTypeMap contains the empty key.
                yaoPinTypeDatas.Insert(0, allYaoPinType);
                //查询药品类型
                QueryYaoPinTypeMap = yaoPinTypeDatas.ToDictionary(a => a.code, a => a.name);

                //收费类别
                List<dynamic> shoufeiDatas = HisLocalCacheUtil.QueryDatas("Hd_Fee_Type");
                // FeiYongTypeMap is taken before the insert, so only QueryFareTypeMap holds the
                // empty "全部" entry.
                FeiYongTypeMap = shoufeiDatas.ToDictionary(b => b.code, b => b.name);
                dynamic allFeeType = new ExpandoObject();
                allFeeType.code = "";
                allFeeType.name = "全部";
                shoufeiDatas.Insert(0, allFeeType);
                QueryFareTypeMap = shoufeiDatas.ToDictionary(b => b.code, b => b.name);

                //财务类型
                var caiWuTypeDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.CaiWu_Type);
                CaiWuTypeMap = caiWuTypeDatas.ToDictionary(a => a.value, a => a.name);
                dynamic allCaiWuType = new ExpandoObject();
                allCaiWuType.value = "";
                allCaiWuType.name = "全部";
                caiWuTypeDatas.Insert(0, allCaiWuType);
                // Here both maps key on value, so QueryCaiWuTypeMap maps "" to "全部" on top of
                // every finance type.
                QueryCaiWuTypeMap = caiWuTypeDatas.ToDictionary(a => a.value, a => a.name);

                var baseTypeDatas = HisLocalCacheUtil.LoadGroupData("Drug_Ybtype");
                // TrueFalseMap is built from the Drug_Ybtype group before the "全部" row is added to
                // that list.
                TrueFalseMap = baseTypeDatas.ToDictionary(a => a.value, a => a.name);
                dynamic allBaseType = new ExpandoObject();
                allBaseType.code = "";
                allBaseType.name = "全部";
                baseTypeDatas.Insert(0, allBaseType);
                QueryBaseTypeMap = baseTypeDatas.ToDictionary(a => a.code, a => a.name);

                //赠药途径datas
                var giveDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.How_Give);
                dynamic emptyGive = new ExpandoObject();
                emptyGive.cHowId = "";
                emptyGive.cHowName = "";
                giveDatas.Insert(0, emptyGive);
                // The blank entry maps "" to "", so an unset gift route still resolves to a
                // display name.
                GeiYaoTuJingDatas = giveDatas.ToDictionary(a => a.cHowId, a => a.cHowName);

                //赠药比例datas
                var giveRateDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Give_Rate);
                dynamic emptyGiveRate = new ExpandoObject();
                emptyGiveRate.cGiveCode = "";
                emptyGiveRate.cGiveName = "";
                giveRateDatas.Insert(0, emptyGiveRate);
                // The same blank-entry pattern applies to gift rates: "" maps to "".
                GeiYaoPinLvDatas = giveRateDatas.ToList().ToDictionary(a => a.cGiveCode, a => a.cGiveName);

                //抗生素datas
                var kangShengSuDatas = HisLocalCacheUtil.LoadGroupData("Kang_Sheng_Su");
                KangShengSuDatas = kangShengSuDatas.ToDictionary(a => a.value, a => a.name);

                //毒麻药品DATAS
                var duMaDatas = HisLocalCacheUtil.LoadGroupData("YinShebeiType");
                DuMaDatas = duMaDatas.ToDictionary(a => a.value, a => a.name);

                //精神药品datas
                var jinShenDatas = HisLocalCacheUtil.LoadGroupData("Jing_Shen");
                JinShenDatas = jinShenDatas.ToDictionary(a => a.value, a => a.name);

                //可使用范围DATAS
                UseRangeDatas = new Dictionary<object, object>
                {
                    {"0", "全部" },
                    {"1", "门诊" },
                    {"2", "住院" },
                };

                //可使用对象datas
                UseTargetMap = new Dictionary<object, object>
                {
                    {"0", "通用" },
                    {"1", "儿童" },
                    {"2", "成人" }
                };

                //可使用孕妇datas
                UseGenderMap = new Dictionary<object, object>
                {
                    {"0", "通用" },
                    {"1", "是" },
                    {"2", "否" }
                };

                //追溯码位数
                TracingCodeMap = new Dictionary<object, object>
                {
                    {0, "0位报文追溯码" },
                    {1, "14位报文追溯码" },
                    {2, "18位报文追溯码" },
                    {3, "19位报文追溯码" },
                };

                //追溯码验证关系
                var spDatas = HisLocalCacheUtil.LoadGroupData("SP_TracingCode");
                CodeLengthMap = spDatas.ToDictionary(a => a.value, a => a.name);

                //医保类型
                var ybTypeDatas = await YbDictSubApi.HospitalYbSub(IsRootAdmin ? "" : Common.His.his.HospitalCode);
                // Non-admins query with their own hospital code and admins with an empty code.
                // Each entry displays as type name plus subname in brackets, so name A with
                // subname B shows "A[B]". A duplicate YlType throws.
                HospitalYiBaoDatas = ybTypeDatas.ToDictionary<YbDictSub, object, object>(a => a.YlType, a => a.YlTypeName + "[" + a.SubName + "]");
                // With exactly one subtype available, it is preselected so the user does not have
                // to choose it.
                if (ybTypeDatas.Count == 1)
                {
                    YiBaoType = ybTypeDatas[0].YlType;
                }
                // The parameter defaults to "1"; a stored "0" is rewritten to "2" before later
                // use.
                matchedAuthor = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100115, "1", false);
                if ("0".Equals(matchedAuthor))
                {
                    //是否允许通过商品名匹配药品
                    matchedAuthor = "2";
                }
                //药品管理是否启用规格匹配药品
                var isSameSpecs = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100295, "0", "1", false);
                IsSameSpecs = isSameSpecs;
                // The drug, stock and doctor maps are loaded only when spec matching is on;
                // otherwise these properties keep whatever value they already had.
                if (isSameSpecs)
                {
                    var yaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);  //药品
                    YaoPinMap = yaoPinDatas.ToDictionary(a => a.code, a => a.specs);

                    List<dynamic> stockDatas = HisLocalCacheUtil.QueryDatas("Dpur_YaoPin_Stock");  //库存
                    StockMap = stockDatas.ToDictionary(a => a.code, a => a.specs);

                    var doctorDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info);
                    DoctorMap = doctorDatas.ToDictionary(a => a.value, a => a.name);
                }

                // The text filters are cleared so the first query runs with only the state and
                // type defaults set above.
                YaoPinCode = "";
                YaoPinName = "";
                PiZhunWenHao = "";
                ChangJia = "";
                // IsInited is set before the query is awaited, so it is already true while
                // QueryDataAsync runs.
                IsInited = true;
                await QueryDataAsync();
            }
            catch (Exception ex)
            {
                // The alert shows the exception message, e.g. "加载数据失败：timeout！".
                WdWinUtils.Alert("加载数据失败：" + ex.Message + "！", "提示");
            }
            finally
            {
                // This runs whether loading succeeded or failed, so the code field always requests
                // focus afterward.
                ReqYaoPinCodeFocus = true;
                // Loading may be null, hence the conditional call.
                Loading?.Hide();
            }
        }
    }
}
