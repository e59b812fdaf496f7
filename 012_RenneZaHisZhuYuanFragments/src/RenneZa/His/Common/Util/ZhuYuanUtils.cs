/*
 * Static helpers for inpatient order screens: they build lookup maps from the local cache, load
 * patient lists and order rows through NoticeUtils tasks, and derive display fields on each order
 * row. Order rows form groups. A row with IsxGsFlag <= 1 is a parent, and a row with IsxGsFlag > 1
 * is a child whose FyzNo equals its parent's YzNo. The group key of any row is its FyzNo, or its
 * YzNo when FyzNo is 0. YiZhuDatasGroup reads ZyYzPlMap, so InitStaticMapDatas must have run
 * before it reaches a row with Status 3. The selection flags it resets are what SelectedYzDatas
 * and YzSelectedOptLog later read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Criterion;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Result;
using System.Text;
using RenneZa.His.Common.Some;
using RenneZa.His.ZhuYuan.Model;
using System.Windows.Controls;
using RenneZa.His.Common.Md;

namespace RenneZa.His.Common.Util
{
    public static partial class ZhuYuanUtils
    {
        /// <summary>
        /// Maps a cached code or id to its display name; filled by InitStaticMapDatas.
        /// </summary>
        public static Dictionary<object, object> PatientSexMap { get; set; }
        public static Dictionary<object, object> DoctorMap { get; set; }
        public static Dictionary<object, object> DepartmentMap { get; private set; }
        public static Dictionary<object, object> BingQingMap { get; private set; }
        public static Dictionary<object, object> BrTypeMap { get; private set; }

        /// <summary>
        /// Maps a frequency code to a value that YiZhuDatasGroup parses as a long-format date and
        /// compares with an order's SendDate.
        /// </summary>
        public static Dictionary<object, object> ZyYzPlMap { get; private set; }

        #region 初始化静态Map

        public static Dictionary<object, object> YiZhuTypeDatas;
        public static Dictionary<object, object> YiZhuTypeExtDatas;
        public static Dictionary<object, object> YiZhuStateDatas;
        public static Dictionary<object, object> YiZhuStateExtDatas;
        public static Dictionary<object, object> JiJiaTypeDatas;
        public static Dictionary<object, object> ExecuteStateDatas;
        public static Dictionary<object, object> OperateTypeDatas;
        public static Dictionary<object, object> PrintCount;
        public static Dictionary<object, object> ItemType;
        public static Dictionary<object, object> ItemTypeExt;
        public static Dictionary<object, object> YiJiType;
        public static Dictionary<object, object> BabyYzDatas;
        /// <summary>
        /// InitStaticMapDatas sets this to true only after all six maps are built. The setter is
        /// public, so setting it back to false makes the next call rebuild every map.
        /// </summary>
        public static bool HaveLoadStaticMapFlag { set; get; }

        /// <summary>
        /// Builds the six maps once per process. ToDictionary throws on a duplicate key, so a cache
        /// group with a repeated code stops the load.
        /// </summary>
        private static void InitStaticMapDatas()
        {
            if (HaveLoadStaticMapFlag)
            {//初始化一次
                return;
            }
            PatientSexMap = HisLocalCacheUtil.LoadGroupData(SysXmlConstant.Xml_Patient_Sex).ToDictionary<object, object, object>(x => GroupComboBox.Of(x).ColValue, s => GroupComboBox.Of(s).ColName);
            DoctorMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info).ToDictionary<object, object, object>(x => StDoctorRec.Of(x).Id, s => StDoctorRec.Of(s).Name);
            DepartmentMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department).ToDictionary<object, object, object>(x => StDepartmentRec.Of(x).Id, s => StDepartmentRec.Of(s).DepartName);
            BingQingMap = HisLocalCacheUtil.LoadGroupData(SysXmlConstant.Xml_Patient_BingQing).ToDictionary<object, object, object>(x => GroupComboBox.Of(x).ColValue, s => GroupComboBox.Of(s).ColName);
            BrTypeMap = HisLocalCacheUtil.LoadGroupData(SysXmlConstant.Xml_Patient_BrType).ToDictionary<object, object, object>(x => GroupComboBox.Of(x).ColValue, s => GroupComboBox.Of(s).ColName);
            ZyYzPlMap = HisLocalCacheUtil.LoadGiveRateData().ToDictionary<object, object, object>(x => CodeValuePair.Of(x).Code, s => CodeValuePair.Of(s).Value);
            // Because this runs last, a load that throws leaves the flag false, and the next call
            // retries every map.
            HaveLoadStaticMapFlag = true;
        }
        #endregion

        /// <summary>
        /// 加载病人数据
        /// </summary>
        public static async Task<Paged<ZhuYuanRegisterInfo>> LoadPatientDatas(int queryType, int stationType, string begin, string end, string canExecute = "0",
           long executeDate = 0, string searchKey = "", int pageSize = 500, int pageIndex = 0, PatientModel patientSearch = null)
        {
            var patientCriterion = new PatientRecCriterion();
            patientCriterion.QueryType = queryType;
            patientCriterion.StationType = stationType;
            patientCriterion.CanExecute = canExecute;
            patientCriterion.ExecuteDate = executeDate;
            // Validates dates by query type. 2 or more needs begin. 1 needs both begin and end to
            // be non-blank. Any other type drops patientSearch. For example, queryType 1 with end
            // " " returns an empty page and no search task runs.
            if (queryType >= 2)
            {
                if (string.IsNullOrEmpty(begin))
                    return new Paged<ZhuYuanRegisterInfo>();
            }
            else if (queryType == 1)
            {
                if (string.IsNullOrEmpty(begin) || string.IsNullOrWhiteSpace(end))
                    return new Paged<ZhuYuanRegisterInfo>();
            }
            else
            {
                patientSearch = null;
            }
            patientCriterion.BeginDate = begin;
            patientCriterion.EndDate = end;
            return await NoticeUtils.RunNotWaitingSingle(new SearchPatientListTask(patientCriterion, patientSearch, pageSize, pageIndex));
        }
        /// <summary>
        /// 进入病人流程的临时数据[用于统计]
        /// </summary>
        private static async Task<List<ZyYzCostRecExt>> LoadYiZhuFareDatas(string patientCode)
        {
            return await NoticeUtils.RunNotWaitingSingle(new List<ZyYzCostRecExt>());
        }
        /// <summary>
        /// 加载病人的医嘱详情
        /// </summary>
        public static async Task<List<PatientYiZhuRec>> LoadPatientYiZhuRecs(ILoading loading, string patientCode,
             int stationType = 1, bool loadFare = true)
        {
            // The task yields a tuple, and only Item1, the order rows, is returned to the caller.
            var zhuYuanDatas = await NoticeUtils.RunNotWaitingSingle(new SearchPatientYzTask(loading, patientCode, stationType, loadFare));
            //计费详情
            var costDatas = await LoadYiZhuFareDatas(patientCode);
            return zhuYuanDatas.Item1;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<PatientYiZhuRec> SelectedYzDatas(this List<PatientYiZhuRec> zhuYuanDatas)
        {
            // Output order is each selected parent followed by all its children, in list order.
            // Children of a selected parent are included even if they are unselected. Children of
            // an unselected parent are left out, even if they are selected. Example: parent 10
            // selected with children 11 and 12 gives [10, 11, 12].
            var rst = new List<PatientYiZhuRec>();
            foreach (var item in zhuYuanDatas.SelectedYzParentDatas())
            {
                rst.Add(item);
                foreach (var sub in zhuYuanDatas.YiZhuSubDatas(item.YzNo))
                {
                    rst.Add(sub);
                }
            }
            return rst;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<PatientYiZhuRec> YzParentDatas(this List<PatientYiZhuRec> zhuYuanDatas)
        {
            // Parents are rows with IsxGsFlag of 1 or less, whatever their selection.
            return zhuYuanDatas.FindAll(x => x.IsxGsFlag <= 1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<PatientYiZhuRec> SelectedYzParentDatas(this List<PatientYiZhuRec> zhuYuanDatas)
        {
            return zhuYuanDatas.FindAll(x => x.IsSelected && x.IsxGsFlag <= 1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<PatientYiZhuRec> YiZhuSubDatas(this List<PatientYiZhuRec> zhuYuanDatas, long yzno)
        {
            // Children are matched to the parent's YzNo through their FyzNo, so a child with FyzNo
            // 0 never matches a real parent.
            return zhuYuanDatas.FindAll(x => x.IsxGsFlag > 1 && x.FyzNo == yzno);
        }

        #region 医嘱表格数据绑定操作
        /// <summary>
        /// ToList copies only the list. The rows are shared objects, so the fields set by the other
        /// overload show up on the collection's items.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void YiZhuDatasGroup(ObservableCollection<PatientYiZhuRec> zhuYuanDatas) => YiZhuDatasGroup(zhuYuanDatas.ToList());
        /// <summary>
        /// 设置医嘱的其他数据
        /// </summary>
        /// <param name="zhuYuanDatas"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void YiZhuDatasGroup(this List<PatientYiZhuRec> zhuYuanDatas)
        {
            var groupCount = 0;
            long currFyzNo = -1;
            PatientYiZhuRec lastYzRec = null;
            // Dose-unit codes mapped to names; used below to show a drug's dosage form by name.
            var dictData = HisLocalCacheUtil.LoadGroupData(SysXmlConstant.Xml_doseUnit).ToDictionary(x => GroupComboBox.Of(x).ColValue, s => GroupComboBox.Of(s).ColName);
            // Cut-off from DateTimeUtil.DayToEnd; a next perform time before it counts as due for
            // the status check below.
            DateTime stimeEnd= DateTimeUtil.DayToEnd();

           
            for (int i = 0; i < zhuYuanDatas.Count; i++)
            {
                var zhuYuanData = zhuYuanDatas[i];
                //将和医嘱相关的数据进行整合为字符
                string sglinfo = zhuYuanData.SingleNum == null ? "" : zhuYuanData.SingleNum.ToString();
                if (!string.IsNullOrEmpty(zhuYuanData.MeasureUnit)) { sglinfo = sglinfo + "(" + zhuYuanData.MeasureUnit + ")"; }
                zhuYuanData.SingleInfo = sglinfo;

                string totalinfo = zhuYuanData.TotalNum == null ? "" : zhuYuanData.TotalNum.ToString();
                if (!string.IsNullOrEmpty(zhuYuanData.TotalUnit)) { totalinfo = totalinfo + "(" + zhuYuanData.TotalUnit +")"; }
                zhuYuanData.TotalInfo = totalinfo;
                //处理单选择变更气泡  待排  = 6
                if ((!zhuYuanData.IsPerformStatus && zhuYuanData.Virtue == 1 && zhuYuanData.Status == 6 && !zhuYuanData.IsZt
                        && (zhuYuanData.NextPerformTime == null || zhuYuanData.NextPerformTime < stimeEnd))
                    //处理单选按未勾选“诊疗”处还原为待排
                    || (zhuYuanData.Status == 3 && !zhuYuanData.IsZt))
                {
                    zhuYuanData.ShowStatus = 90;
                    if (zhuYuanData.Status == 4 || zhuYuanData.Status == 5)
                    {
                        zhuYuanData.ShowStatus = zhuYuanData.Status;
                    }
                    else
                    {
                        //第一次执行 / 没有下一次执行时间 / 频次执行时间早于开始时间 --那么此时显示为"继续"
                        if (zhuYuanData.Virtue == 1 && zhuYuanData.Status == 3 && !zhuYuanData.IsFirstAll && zhuYuanData.NextPerformTime == null
                            && ZyYzPlMap.TryGetValue(zhuYuanData.FrequenceCode, out var plValue)
                            && DateTimeUtil.StringToFormatDate(Convert.ToString(plValue), DateTimeUtil.DateFormatLong) < zhuYuanData.SendDate)
                        {
                            zhuYuanData.ShowStatus = 3;
                        }
                    }
                }
                else
                {
                    // Every row outside the two cases above shows its raw Status.
                    zhuYuanData.ShowStatus = zhuYuanData.Status;
                }
                //设置居中的医嘱描述
                var sb = new StringBuilder(100);
                sb.Append(zhuYuanData.YzThing);

                // Spec and dosage form are added only for ItemType below 4 and not IsZt. A dosage
                // form with no entry in the dose-unit map adds nothing.
                if (zhuYuanData.ItemType < 4 && !zhuYuanData.IsZt)
                {//药品多带一个规格和剂型
                    if (!string.IsNullOrEmpty(zhuYuanData.DrugSpecs))
                    {
                        sb.Append("　" + zhuYuanData.DrugSpecs + "＞");
                    }
                    if (!string.IsNullOrEmpty(zhuYuanData.DosageForm) )
                    {
                        dictData.TryGetValue(zhuYuanData.DosageForm, out var uname);
                        if (!string.IsNullOrEmpty(uname ))
                        {
                            sb.Append("　" + uname  + "＞");
                        }
                    }
                }
                //这边需要读取到皮试的参数
                if (zhuYuanData.PsValue != null)
                {
                    // The system parameter picks which pair of words to show. A nonzero PsValue
                    // shows the first word of the pair, and 0 shows the second.
                    var haveHisParam = HisModule.HaveHisParam(804004, HisSysParam.SYS_PA_100206);
                    var YesStr = haveHisParam ? "是" : "阳";
                    var NoStr = haveHisParam ? "否" : "阴";
                    sb.Append("　皮试结果：" + ((zhuYuanData.PsValue != 0) ? YesStr : NoStr) + "＞");
                }

                //备用
                if (zhuYuanData.BabyNum > 0)
                {
                    sb.AppendFormat("　{0}份＞", zhuYuanData.BabyNum);
                }

                zhuYuanData.YzThingExt = sb.ToString();
                // Every call clears all selections, so any prior row selection is lost after
                // regrouping.
                zhuYuanData.IsSelected = false;
                #region 处理组状态

                // Grouping walks the list in order, so members of a group must be adjacent.
                // Example: parent YzNo 10 with FyzNo 0 sets the key to 10, and a following child
                // with FyzNo 10 continues the group. A later row with FyzNo 0 differs from 10 and
                // starts a new group.
                if (currFyzNo != zhuYuanData.FyzNo)
                {
                    if (lastYzRec != null)
                    {
                        // When a group closes, its last row gets the Over marker. A one-row group
                        // instead has its Begin marker cleared to "".
                        if (groupCount == 1)
                            lastYzRec.YzGroup = "";
                        else
                            lastYzRec.YzGroup = SysConstant.YzGroupOver;
                    }
                    // A row with FyzNo 0 stores its own YzNo as the key. This is why children that
                    // point at it with FyzNo compare equal.
                    currFyzNo = zhuYuanData.FyzNo == 0 ? zhuYuanData.YzNo : zhuYuanData.FyzNo;//自己一组
                    // The last row of the list never gets Begin, even when it starts a new group.
                    if (i < zhuYuanDatas.Count - 1)
                    {
                        zhuYuanData.YzGroup = SysConstant.YzGroupBegin;
                    }
                    groupCount = 1;
                }
                else
                {//当前数据不是第一行
                    // A group member in the final row closes its group here, since no later row
                    // will close it.
                    if (i == zhuYuanDatas.Count - 1)
                    {
                        zhuYuanData.YzGroup = SysConstant.YzGroupOver;
                    }
                    else
                    {
                        zhuYuanData.YzGroup = SysConstant.YzGroupMiddle;
                    }
                    groupCount++;
                }
                #endregion
                lastYzRec = zhuYuanData;
            }
        }
        /// <summary>
        /// 当前医嘱相关的其他组医嘱
        /// </summary>
        /// <param name="zhuYuanDatas"></param>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        public static List<PatientYiZhuRec> FindZyYzGroupDatas(this List<PatientYiZhuRec> zhuYuanDatas,
            PatientYiZhuRec dataRow)
        {
            // Siblings are every row with the same group key, by the FyzNo-or-YzNo rule, except
            // dataRow itself.
            return zhuYuanDatas.FindAll(x =>
                (x.FyzNo == 0 ? x.YzNo : x.FyzNo) == (dataRow.FyzNo == 0 ? dataRow.YzNo : dataRow.FyzNo) && x != dataRow);
        }
        /// <summary>
        /// 当前选择的医嘱相关的其他医嘱联动处理（药房,诊疗类）
        /// </summary>
        /// <param name="zhuYuanDatas"></param>
        /// <param name="dataRow"></param>
        /// <param name="isChecked"></param>
        public static void DataGridRowCheckBoxGroupChange(this List<PatientYiZhuRec> zhuYuanDatas,
            PatientYiZhuRec dataRow, bool isChecked)
        {
            if (dataRow == null)
                return;
            // The change propagates only when dataRow's IsSelected already equals isChecked, so
            // this must run after the row's own flag has changed. A mismatch is a no-op.
            if (isChecked)
            {
                if (!dataRow.IsSelected)
                    return;
            }
            else
            {
                if (dataRow.IsSelected)
                    return;
            }
            //处理组医嘱的关系联动
            foreach (var zyYzGroupDatas in zhuYuanDatas.FindZyYzGroupDatas(dataRow))
            {
                // Every sibling, parent or child, is forced to the new state, whatever its current
                // value.
                zyYzGroupDatas.IsSelected = isChecked;
            }
        }

        #endregion


        #region 医嘱相关操作

        /// <summary>
        /// 本组操作时间 前端复制进行默认 
        /// 将本次操作的医嘱整合到yzOperate,4 停止,3 作废,2 审核,1 提交
        /// </summary>
        /// <param name="yiZhuDatas"></param>
        /// <param name="isNurseCheck"></param>
        /// <returns></returns>
        public static List<YiZhuOptLog> YzSelectedOptLog(this List<PatientYiZhuRec> yiZhuDatas,
            bool isNurseCheck = false)
        {
            var optLogs = new List<YiZhuOptLog>();
            // One log per row from SelectedYzDatas, so children of a selected parent are logged
            // too. Date is SendDate as a long timestamp.
            foreach (var zyYz in yiZhuDatas.SelectedYzDatas())
            {//器械等特殊处理 时间一致
                var ylog = new YiZhuOptLog()
                {
                    Virtue = zyYz.Virtue,
                    YzNo = zyYz.YzNo,
                    Status = zyYz.Status,
                    Date = DateTimeUtil.DateTimeToLongTimeStamp(zyYz.SendDate),
                    ItemNames = zyYz.ItemNames
                };
                // RunDate is filled only for non-Virtue-1 rows during a nurse check, and it is
                // taken from TempRunDate.
                if (zyYz.Virtue != 1 && isNurseCheck)
                {
                    ylog.RunDate = DateTimeUtil.DateTimeToLongTimeStamp(zyYz.TempRunDate);
                }
                optLogs.Add(ylog);
            }
            return optLogs;
        }

        #endregion
        #region 医嘱批量设置相关

        /// <summary>
        /// 批量设置用法等默认
        /// </summary>
        /// <param name="gridRowData"></param>
        /// <param name="defValue"></param>
        public static void SetColumnDefValue(PatientYiZhuRec gridRowData, string defValue)
        {
            if (string.IsNullOrEmpty(defValue))
                return;
            if (gridRowData == null)
                return;
            // Expects "key:value" pairs separated by commas, for example "SGL:2,ZSL:10", which
            // sets SingleNum 2 and TotalNum 10.
            var cols = defValue.Split(',');
            if (cols == null || defValue.Length == 0)
                return;
            foreach (var col in cols)
            {
                var ks = col.Split(':');
                // Keys are matched by substring, and the SGL test runs first. Unmatched keys are
                // ignored. A matched key with a non-integer value makes int.Parse throw, and a
                // matched key with no ':' makes ks[1] throw.
                if (ks[0].Contains(nameof(YiZhuStandingBooksColumn1.SGL)))
                {
                    gridRowData.SingleNum = int.Parse(ks[1]);
                }
                else if (ks[0].Contains(nameof(YiZhuStandingBooksColumn1.ZSL)))
                {
                    gridRowData.TotalNum = int.Parse(ks[1]);
                }
            }
        }

        #endregion


    }
}
