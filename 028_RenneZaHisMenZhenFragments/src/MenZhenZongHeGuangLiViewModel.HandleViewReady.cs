/*
 * Fills the outpatient query screen's filter state once the view is ready: it waits for the local
 * dictionary cache, then sets default flags, a date range and every drop-down source from cached
 * data, fixed maps and one pay-type API call. All reads from the cache come after that wait, so
 * the lists are not built from an empty cache. Any exception stops the sequence where it occurs
 * and is shown to the user as a message.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenZongHeGuangLiViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Because the method returns void, callers cannot await it, and everything after the first
        /// await runs after the caller has already continued.
        /// </summary>
        public async void HandleViewReady()
        {
            // 初始化筛选框数据
            try
            {
                // 等待本地字典缓存加载完成，避免 Init 在首屏读到空字典/空列表
                await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);

                // True only when the parameter is exactly "2"; the empty default or any other
                // value leaves it false.
                this.IsShowNonlocalYb = string.Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100166, "", false), "2");
                // True unless the parameter is exactly "1", so a null or empty value also shows
                // the invoice number.
                this.IsShowElectronicInvoiceNo = !string.Equals("1", HisUtils.GetElectronicInvoiceParam());
                // 默认查询启始时间
                this.StartTime = RenneZa.Common.Util.DateTimeUtil.DateTimeToStart(DateTime.Now).AddDays(-3);
                // 默认查询截止时间
                this.EndTime = RenneZa.Common.Util.DateTimeUtil.DateTimeToEnd(DateTime.Now);

                // The list opens with a "全部" entry whose type name is empty, so the first choice
                // applies no patient-type filter.
                var SelBrlxList = new List<dynamic>();
                dynamic data = new ExpandoObject();
                data.BingRenTypeName = "";
                data.Name = "全部";
                SelBrlxList.Add(data);
                foreach (dynamic item in CommDataCache.BingRenType)
                {
                    data = new ExpandoObject();
                    // A cached type named "自费" becomes "自费病人".
                    data.BingRenTypeName = item.BingRenTypeName + "病人";
                    data.Name = item.Name;
                    SelBrlxList.Add(data);
                }
                // The keys are the ExpandoObject entries themselves. ExpandoObject compares by
                // reference, so entries with the same names cannot collide. Every value is an
                // empty string.
                this.PatientCostTypeDcit = SelBrlxList.ToDictionary<dynamic, object, object>(a => a, a => "");

                // 查询类型列表
                this.SelBrlxIndex = 0;
                // SelBrlxIndex was just set to 0, which points at the "全部" entry.
                this.DoctorList = HisLocalCacheUtil.DoctorDatas(true);
                this.Jgid = RenneZa.His.Common.His.his.HospitalCode;
                this.FeiYongStatusDcit = new Dictionary<dynamic, dynamic>()
                {
                    {"1","全部" },
                    {"2","已结算" },
                    {"3","未结算" }
                };

                // Index 0 selects the first status entry, "全部".
                this.SelFeiYongStatusIndex = 0;


                // This is the only server call here. A failure is handled by the catch below, and
                // the later fields are then left unset.
                List<BasePayType> list = await RenneZa.Api.V2.His.Api.BasePayTypeApi.List(RenneZa.His.Common.His.his.HospitalCode, SysConstant.MZ);
                BasePayType basePayType = new BasePayType();
                basePayType.PayCode = "";
                basePayType.PayName = "全部";
                // The "全部" entry with an empty code goes in at index 0, so it is the first choice.
                // If the API also returns a pay type with an empty code, ToDictionary throws on
                // the duplicate key.
                list.Insert(0, basePayType);
                this.ZhiFuTypeDcit = list.ToDictionary<BasePayType, object, object>(a => a.PayCode, a => a.PayName);
                // 性别
                this.SexDict = HisLocalCacheUtil.LoadBaseDict(DictDefine.SEX).ToDictionary<CachedBaseDict, object, object>(a => a.Id, a => a.Name);
                // 费用标识
                this.BiaoShiDict = new Dictionary<dynamic, dynamic>();
                this.BiaoShiDict.Add("1", "个人自费")
;                this.BiaoShiDict.Add("2", "个人负担");
                // 单位
                this.DwDict = CommDataCache.ProjectUnit?.ToDictionary(a => a, a => a);
                // 费用类型
                this.FylbDict = CommDataCache.FyLx?.ToDictionary(a => a, a => a);
                // 剂型
                this.JxDict = CommDataCache.JiXing?.ToDictionary(a => a, a => a);
                // 挂号科室
                this.RegDeptList = HisLocalCacheUtil.HospitalDeptsByAttr(HisDept.IS_REGDEPT);
                // 科室
                this.KsDict = CommDataCache.AllDeptList?.ToDictionary(a => a.DeptCode, a => a.Name);
                // 送检科室
                this.SendDeptDict = CommDataCache.AllDeptList?.ToDictionary(a => a.DeptCode, a => a.Name);
                // 操作员
                List<dynamic> data2 = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Hospital_User);
                // A repeated user id makes ToDictionary throw, which skips every assignment after
                // this one.
                this.OperatorDict = data2.ToDictionary(a => a.id, a => a.text);
                // 所属医生
                List<dynamic> data1 = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info);
                // Here the key comes from the doctor rows' value field, not an id field.
                this.DoctorDict = data1.ToDictionary(a => a.value, a => a.text);
                // 支付状态
                this.JieSuanStatusDict = new Dictionary<dynamic, dynamic>() {
                { "2","已结算"},
                { "3","部分结算"},
                { "4","未结算"},
                };
                // 是否
                this.YesNoDict = new Dictionary<dynamic, dynamic>() {
                    { "1","是"},
                    { "2","否"},
                };
                // 挂号类别
                this.RegTypeList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Register_Type, null, "");

                this.IsShowToZiFei = RenneZa.His.Common.His.IsWeiHuOrg;
                this.InsuTypeMap = new Dictionary<string, string>(){
                    {"", "全部"},
                    {"310","城镇职工基本医疗保险"},
                    {"390","城镇居民基本医疗保险"},
                    {"330","城镇居民大额医疗补助"},
                    {"350","城镇职工大额医疗补助"},
                    {"540","公务员医疗补助"},
                };
                // The empty code matches the "全部" key, so the default applies no insurance filter.
                this.InsuType = "";
                this.AreaTypeMap = new Dictionary<string, string>(){

                    {"", "全部"},
                    {"1","本地"},
                    {"2","省内异地"},
                    {"3","省外异地"},
                    {"4","层级下转"},
                };
                // Starts on "全部", the same way as InsuType.
                this.AreaType = "";
            }
            catch (Exception ex)
            {
                // Only the message is shown. Fields assigned before the failure keep their new
                // values, and the rest keep whatever they held before.
                this.Messager.Error(ex.Message);
            }
        }


    }
}
