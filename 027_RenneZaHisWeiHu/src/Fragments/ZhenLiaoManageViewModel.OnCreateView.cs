/*
 * Initializes the treatment parameter maintenance page asynchronously. It waits for the local
 * cache, then reads two system parameters to set the city-level flag and the author code. It
 * builds the lookup dictionaries for the page's dropdowns from cached tables, cached groups and
 * one insurance API call, and picks the starting state filter from the admin flag. After that it
 * sets IsInited and loads the first page of list data. Any exception is shown as an error message,
 * and the loading indicator is hidden in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DB.SQLite;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.HisCache;
using System.Runtime.Remoting.Messaging;
using System.Timers;
using NPOI.XSSF.UserModel;
using RenneZa.Api.V2.His.Api;
using System.Net.Mail;
using System.Windows.Forms;
using System.Security;
using System.Net.NetworkInformation;
using System.Drawing.Printing;
using Microsoft.Win32;

namespace RenneZa.His.WeiHu.Fragments
{
	/**
     * 诊疗参数维护
     */
	public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
	{


        public async void OnCreateView()
        {
            // Waits for the local cache before any of the cache reads below.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            Loading?.Show();

            try
            {
                string hospitalAreaLevel = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100202, PA_0018.ZhenLiaoStateWuXiao);
                // The flag is only ever set to true here, so a false value is never written back.
                if (PA_0001.YesNo.YES.Equals(hospitalAreaLevel))
                {
                    IsShowCityLevel = true;
                }
                PageSize = 20;
                Loading?.Show("正在初始化页面数据...");
                // The empty key with "全部" is the no-filter choice for the state selector.
                ZhenLiaoStateMap = new Dictionary<dynamic, dynamic>{
                    {"","全部"},{PA_0018.ZhenLiaoStateYouXiao,"有效"},{PA_0018.ZhenLiaoStateWuXiao,"无效"},
                    {PA_0018.ZhenLiaoStateNeiShiYouXiao, PA_0018.ZhenLiaoStateNeiShiYouXiaoText},
                    {PA_0018.ZhenLiaoStateShiYanYouXiao,PA_0018.ZhenLiaoStateShiYanYouXiaoText}
                };
                // Root admins start with every state shown, while other users start filtered to
                // the valid state.
                if (IsRootAdmin)
                {
                    ZhenLiaoState = "";
                }
                else
                {
                    ZhenLiaoState = PA_0018.ZhenLiaoStateYouXiao;
                }

                //加载诊疗类型
                List<dynamic> feiYongTpes = LocalDbCacheHelper.QueryDatas(DictFieldCacheKeyConst.DockFyLb);
                // This dictionary is built before the "全部" row is inserted, so only the Query
                // dictionary offers that choice. ToDictionary throws on a duplicate key, so a
                // cached V of "" would make the next ToDictionary fail and jump to the catch.
                FeiYongTypeDatas = feiYongTpes.ToDictionary(k => (object)k.V, v => (object)v.N);
                dynamic all = new ExpandoObject();
                all.V = "";
                all.N = "全部";
                feiYongTpes.Insert(0, all);
                QueryFeiYongTypeDatas= feiYongTpes.ToDictionary(k => (object)k.V, k => (object)k.N);

                //财务类型
                List<dynamic> caiWus = HisLocalCacheUtil.LoadTableData(STableName.gy_dict_dep_lb);
                // Same pattern as the fee types: CaiWuTypeDatas has no "全部" row and
                // QueryCaiWuTypeDatas does.
                CaiWuTypeDatas = caiWus.ToDictionary(k => (object)k.cai_wu_lb_code, k => (object)k.cai_wu_lb_name);
                all = new ExpandoObject();
                all.cai_wu_lb_code = "";
                all.cai_wu_lb_name = "全部";
                caiWus.Insert(0, all);
                QueryCaiWuTypeDatas = caiWus.ToDictionary(k => (object)k.cai_wu_lb_code, k => (object)k.cai_wu_lb_name);

                // Root admins pass "" as the hospital code, and other users pass their own
                // hospital's code.
                List<YbDictSub> hospitalYibaos = await YbDictSubApi.HospitalYbSub(IsRootAdmin ? "" : Common.His.his.HospitalCode);
                // Unlike the other lookups, this one maps the name to the code, so a duplicate
                // YlTypeName throws.
                HospitalYiBaoDatas = hospitalYibaos.ToDictionary(e => (object)e.YlTypeName, e => (object)e.YlType);
                // With exactly one insurance type, it is preselected. With zero or several,
                // YiBaoType is not touched.
                if (hospitalYibaos.Count == 1)
                {
                    YiBaoType = hospitalYibaos[0].YlType;
                }


                // 诊疗单位
                List<dynamic> itemUnits = HisLocalCacheUtil.LoadTableData(STableName.gy_yp_cldw);
                // The raw unit rows are kept beside the name-to-code dictionary built from them.
                ItemUnitLocalDatas = itemUnits;
                ItemUnitDatas = itemUnits.ToDictionary(e => (object)e.CldwMc, e => (object)e.CldwBm);

                //检查分类
                List<dynamic> jianChaTypes = HisLocalCacheUtil.LoadGroupData(GyDictCacheKeyConst.ItemJianChaLeiBie);
                // The blank row has an empty value and an empty name, so the dropdown can be
                // cleared.
                dynamic jianChaAll = new ExpandoObject();
                jianChaAll.V = "";
                jianChaAll.N = "";
                jianChaTypes.Insert(0, jianChaAll);
                JianChaTypeDatas = jianChaTypes.ToDictionary(e => (object)e.V, e => (object)e.N);

                //接单科室
                List<dynamic> department = HisLocalCacheUtil.DepartmentDatas(true);
                // A blank department row lets the receiving department be left empty.
                dynamic jieDanKeShiAll = new ExpandoObject();
                jieDanKeShiAll.dept_code = "";
                jieDanKeShiAll.dept_name = "";
                department.Insert(0, jieDanKeShiAll);
                JieDanKeShiDatas = department.ToDictionary(e => (object)e.dept_code, e => (object)e.dept_name);

                //是/否
                List<dynamic> trueFalses = HisLocalCacheUtil.LoadGroupData(GyDictCacheKeyConst.TrueFalse);
                TrueFalseDatas = trueFalses.ToDictionary(e => (object)e.V, e => (object)e.N);
                // Holds the raw parameter value unless it equals YES, in which case it becomes the
                // root admin code.
                matchedAuthor = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100115, PA_0018.ZhenLiaoStateWuXiao);
                if (PA_0001.YesNo.YES.Equals(matchedAuthor))
                {
                    matchedAuthor = AuthorCode.CodeRootAdmin;
                }
                // Set before the first list load, which is awaited.
                IsInited = true;
                await GetZlListData();


                // Evaluated after the list load. A null ZhenLiaoEdit makes the comparison false.
                IsShowWjUnitCode = ZhenLiaoEdit?.IsOutHospital == PA_0001.YesNo.YES;
            }
            catch (Exception e)
            {
                // A failure partway leaves later lookups unassigned and can leave IsInited unset.
                Messager?.Error(e.Message);
            }
            finally
            {
                // Runs on both success and failure, so the indicator shown above is always hidden.
                Loading?.Hide();
            }
        }
    }
}
