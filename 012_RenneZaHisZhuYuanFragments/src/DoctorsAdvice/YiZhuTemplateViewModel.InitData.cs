using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱模板窗口数据模型.
    /// </summary>
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        #region 加载模板.

#if false // another version's template load (ViewServices.GetZyYzTemplateDetail, SimpleLog, ShowMessageBoxError, Datas); the page loads through .10's InitDatas
        /// <summary>
        /// 初始化模板窗口数据.
        /// </summary>
        public async void InitData(ObservableCollection<PatientYiZhuRec> yzTemplateDatas, ZyDictYzModelInfo template)
        {
            // Being async void, this cannot be awaited by the caller. Control returns at the first
            // await, and the rest runs when the request completes.
            int? executeType = null;
            executeType = 3;
            var ret = await ViewServices.GetZyYzTemplateDetail(template.Code, executeType);
            // A missing response or missing data is logged and reported, and loading stops.
            if (ret == null || ret.Data == null)
            {
                SimpleLog.Log("请求模板详情错误.");
                this.ShowMessageBoxError("加载模板详情错误.");
                return;
            }
            // Checked only after Data is known to be present; a nonzero Code shows the service's
            // own message.
            if (ret.Code != 0)
            {
                this.ShowMessageBoxError(ret.Message);
                return;
            }

            // A null collection ends loading here, so neither the row preparation nor the fee list
            // runs.
            if (yzTemplateDatas == null)
            {
                return;
            }

            // Loaded items are appended to the caller's collection only when it already holds
            // rows. An empty collection is left untouched, and the screen's own Datas take the
            // result instead.
            if (yzTemplateDatas != null && yzTemplateDatas.Count > 0)
            {
                foreach (var item in ret.Data)
                {
                    // The `as` cast adds null for any item that is not a PatientYiZhuRec.
                    yzTemplateDatas.Add(item as PatientYiZhuRec);
                }
            }
            else
            {
                // The `as` cast leaves Datas null when the returned data is not an
                // IList<ExpandoObject>.
                Datas = ret.Data as IList<ExpandoObject>;
            }
            TemplateDatasProcess();

            LoadFareDatas();
        }
#endif


        /// <summary>
        /// 获取模板适用范围.
        /// </summary>
        private Dictionary<object, object> GetUseRange()
        {
            // Personal scope (1) is always offered. Right 5000000013 adds department (2) and
            // hospital (3); right 5000000014 alone adds only department.
            var useRange = new Dictionary<object, object>() { { 1, "个人" } };
            //科室模板
            if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000013))
            {
                useRange.Add(2, "科室");
                useRange.Add(3, "全院");
            }
            else if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000014))
            {
                useRange.Add(2, "科室");
            }
            return useRange;
        }

        /// <summary>
        /// For every order in YiZhuEditDatas (none when it is null), this locks columns, resets
        /// PerformNum to 0 and fills the receiving departments by order type. Fee rows get both
        /// quantity editing and row editing turned off.
        /// </summary>
        private void TemplateDatasProcess()
        {
            foreach (var item in YiZhuEditDatas ?? new ObservableCollection<PatientYiZhuRec>())
            {
                item.SetDisenableColumn();
                item.PerformNum = 0;
                var yzType = RowTypeName(item);
                // The cache key is the row type name prefixed with "体征", so a type name "X" looks
                // up "体征X".
                yzType = "体征" + yzType;
                item.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(yzType);
                foreach (var fee in item.YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>())
                {
                    fee.IsFareQuantEdit = false;
                    fee.IsFareRowEdit = false;
                }
            }
        }
        #endregion

        #region 费用信息
        /// <summary>
        /// Shows the fees of the current order row. With no row, the fee list is cleared and adding
        /// fees is off. Adding fees is allowed only when the row has a YzTypeCode and IsZt is
        /// false. Any exception while reading the row clears the list and selection instead of
        /// propagating.
        /// </summary>
        private void LoadFareDatas()
        {
            IsDelFareData = false;
            if (YiZhuEditRow == null)
            {
                IsNewFareData = false;
                FareInfoDatas = null;
                return;
            }
            try
            {
                if (!string.IsNullOrEmpty(YiZhuEditRow.YzTypeCode) && !YiZhuEditRow.IsZt)
                {
                    IsNewFareData = true;
                }
                else
                {
                    IsNewFareData = false;
                }
                FareInfoDatas = YiZhuEditRow.YzFareDatas;
                // Selects the first fee row; a null or empty list leaves no selection.
                FareInfoRow = FareInfoDatas?.Count > 0 ? FareInfoDatas[0] : null;
            }
            catch (Exception)
            {

                FareInfoDatas = null;
                FareInfoRow = null;
            }
        }
        #endregion

        #region 模板结构.

        static YiZhuTemplateViewModel()
        {
            // Each line defines one column, with the property name first and the header text
            // second. Both lists are built once and shared by every instance.
            TemplateXml = new List<string>()
            {
                @"Id,Id,Sort,0,,0,Id,False,0,0,False,False,False,False,False,False,False,0,False",
                @"ItemName,项目名称,ItemName,270,left,200,ItemName,False,0,0,True,False,False,False,False,False,False,0,False",
                @"Dose,每次剂量,Dose,64,right,50,Dose,False,0,0,False,False,False,False,False,False,False,0,False",
                @"Quant,剂量,Quant,50,right,45,Quant,False,0,0,True,False,False,False,False,False,False,0,False",
                @"DrugFrequent,频率,DrugFrequent,105,left,90,DrugFrequent,False,0,0,False,False,False,False,False,False,False,0,False",
                @"PerformNum,模板执行数量,PerformNum,47,left,45,PerformNum,True,0,0,True,False,False,False,False,False,False,0,False",
                @"PrescriptNo,处方号,PrescriptNo,75,left,35,PrescriptNo,True,0,0,False,False,False,False,False,False,False,0,False",
                @"PerformFrequent,执行频率,PerformFrequent,75,left,50,PerformFrequent,False,0,0,False,False,False,False,False,False,False,0,False",
                @"CarryDept,携带科室,CarryDept,100,left,100,CarryDept,False,0,0,False,False,False,False,False,False,False,0,False",
                @"RecvDept,接收科室,RecvDept,100,left,100,RecvDept,False,0,0,True,False,False,False,False,False,False,0,False",
            };

            FareXml = new List<string>()
            {
                @"Id,Id,Sort,0,0,0,Id,False,0,0,False,False,False,False,False,False,False,False,False",
                @"Quant,费用数量,Quant,100,right,75,Quant,False,0,0,False,False,False,False,False,False,False,False,False",
                @"YzTypeCode,费用来源,YzTypeCode,100,left,65,YzTypeCode,False,0,0,False,False,False,False,False,False,False,False,False",
                @"YzClassSep,费用分类,YzClassSep,100,left,65,YzClassSep,False,0,0,False,False,False,False,False,False,False,False,False",
                @"ChargeItemName,费用名称,charge_item_name,100,left,65,charge_item_name,False,0,0,False,False,False,False,False,False,False,False,False",
                @"Dose,每次剂量,Dose,100,left,75,Dose,False,0,0,False,False,False,False,False,False,False,False,False",
                @"DosageUnit,单位,DosageUnit,100,left,75,DosageUnit,False,0,0,False,False,False,False,False,False,False,False,False",
                @"Quant,剂量,Quant,100,right,75,Quant,False,0,0,False,False,False,False,False,False,False,False,False",
                @"Spec,规格,Spec,100,right,75,Spec,False,0,0,False,False,False,False,False,False,False,False,False",
                @"UnitPrice,单价,UnitPrice,100,right,75,UnitPrice,False,0,0,False,False,False,False,False,False,False,False,False",
                @"Quantity,数量,Quantity,100,right,75,Quantity,False,0,0,False,False,False,False,False,False,False,False,False",
                @"DrugFrequent,频率,dict_frequent_id,100,left,90,dict_frequent_id,False,0,0,False,False,False,False,False,False,False,False,False",
                @"UsePath,服用方式,UsePath,100,left,65,UsePath,False,0,0,False,False,False,False,False,False,False,False,False",
                @"PerformNum,执行数量,PerformNum,100,right,75,PerformNum,False,0,0,False,False,False,False,False,False,False,False,False",
                @"PrescriptNo,处方号,PrescriptNo,100,left,65,PrescriptNo,False,0,0,False,False,False,False,False,False,False,False,False",
                @"ArriveTime,送达时间,ArriveTime,100,left,65,ArriveTime,False,0,0,False,False,False,False,False,False,False,False,False",
                @"PerformFrequent,执行频率,PerformFrequent,100,right,75,PerformFrequent,False,0,0,False,False,False,False,False,False,False,False,False",
                @"PerformFreqCycle,执行周期,PerformFreqCycle,100,right,75,PerformFreqCycle,False,0,0,False,False,False,False,False,False,False,False,False",
                @"FreqDosage,频率剂量,FreqDosage,100,right,75,FreqDosage,False,0,0,False,False,False,False,False,False,False,False,False",
                @"DrawMthd,领药方法,DrawMthd,100,left,65,DrawMthd,False,0,0,False,False,False,False,False,False,False,False,False",
                @"HerbalPiece,草药贴数,HerbalPiece,100,right,75,HerbalPiece,False,0,0,False,False,False,False,False,False,False,False,False",
                @"CarryDept,携带科室,CarryDept,100,left,80,CarryDept,False,0,0,False,False,False,False,False,False,False,False,False",
                @"RecvDept,接收科室,RecvDept,100,left,80,RecvDept,False,0,0,False,False,False,False,False,False,False,False,False",
                @"IsCsph,是否皮试,IsCsph,100,left,65,IsCsph,False,0,0,False,False,False,False,False,False,False,False,False",
            };
        }

        #endregion

        private void ButtomClose(object p)
        {
            // Closes the parent fragment, not this one.
            Fragment.ParentFragment.Close();
        }
    }
}
