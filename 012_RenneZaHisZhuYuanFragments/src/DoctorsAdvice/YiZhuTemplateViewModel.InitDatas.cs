/*
 * Backs the doctor-order template editor with three jobs: loading lookup data, preparing the
 * search box before it opens, and saving the template. InitDatas fills the combo-box and lookup
 * dictionaries from the local HIS cache and one service call. It then copies the given template
 * into YzModelInfo, copies ZyFactor from the cached open orders onto matching template rows, and
 * only then assigns YiZhuEditDatas. YiZhuEditSearchBox_beforeSelected needs a row with YzTypeCode
 * set; for the 中药方剂 type it cancels the panel and opens a separate prescription fragment.
 * SaveUsingTemplate posts YiZhuEditDatas and YzModelInfo, then clears that state and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

using RenneZa.His.Common.Md;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        #region 字典数据

        /// <summary>
        /// Being async void, callers cannot await it. Errors are caught here, and the finally block
        /// hides Loading whether or not loading succeeded.
        /// </summary>
        public async void InitDatas(ZyDictYzModelInfo template, ObservableCollection<PatientYiZhuRec> yzTemplateDatas)
        {
            try
            {
                if (Loading != null) Loading.Show();
                UseRangeDatas = GetUseRange();
                //医院科室
                List<dynamic> AllDepartments = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                HospitalDeptDatas = AllDepartments;
                // Keyed by each department's Id. ToDictionary throws on a duplicate key, and the
                // catch below turns that into the generic load-failure message.
                ReceiveDeptDatas = AllDepartments.ToDictionary(t => (object)((object)t).Value("Id"), t => (object)t);
                // With no template given, a blank one is created carrying the current user as
                // OperatorName.
                if (template == null)
                {
                    template = new ZyDictYzModelInfo();
                    template.OperatorName = RenneZa.His.Common.His.his.UserName;
                }
                // The editor works on a converted copy, with PyCode, WbCode and DeptId copied
                // explicitly from the original as well.
                ZyDictYzModelInfo clone = template.Trans<ZyDictYzModelInfo>();
                clone.PyCode = template.PyCode;
                clone.WbCode = template.WbCode;
                clone.DeptId = template.DeptId;
                this.YzModelInfo = clone;
                TemplateName = clone.Name;
                UseRangeValue = clone.UsePlace;
                YiZhuType = clone.Virtue;
                //医嘱类型
                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeExtDatas;

                //医嘱状态
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;

                //药品医嘱
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;

                //医嘱大分类
                ItemTypeDatas = ZhuYuanUtils.ItemType;

                //是否
                List<dynamic> trueFalse = HisLocalCacheUtil.LoadGroupData("是否");
                TrueFalseDatas = trueFalse.ToDictionary(t => (object)GroupComboBox.Of(t).ColValue, t => (object)t);

                //用药途径
                List<dynamic> gyTuJing = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.How_Give);
                GyTuJinDatas = gyTuJing.ToDictionary(t => (object)((object)t).Value("cHowId"), t => (object)t);

                //频率
                List<dynamic> gyPinLv = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Give_Rate);
                GyPinLv = gyPinLv;
                GyPinLvDatas = gyPinLv.ToDictionary(t => (object)((object)t).Value("cGiveCode"), t => (object)t);

                //医嘱类型
                List<GyDictYzType> yzTypes = await ServiceRequestV2.Get("gyYzType/find").Arg("gdybz", "1").RequestList<GyDictYzType>("sj.gy_dict_yz_type"); 
                TemplateItemType = yzTypes.ToDictionary(t => (object)t.ItemCode, t => (object)t.ItemName);

                //计量单位
                List<dynamic> jiLiangUtils = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                JiLiangUtilDatas = jiLiangUtils.ToDictionary(t => (object)((object)t).Value("Id"), t => (object)((object)t).Value("TypeName"));
                // Static property, so every PatientYiZhuRec instance shares this unit dictionary.
                PatientYiZhuRec.JiLiangUtilDatas = JiLiangUtilDatas;

                //患者已开医嘱
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas("1");
                OpenYiZhuViewDatas = OpenYiZhuDatas;
                #region 检验项目的默认禁忌症状
                // A null argument is looped over as an empty collection, but YiZhuEditDatas is
                // later assigned the original argument, which may be null.
                var yzTempleDatas = yzTemplateDatas ?? new ObservableCollection<PatientYiZhuRec>();
                foreach (var item in yzTempleDatas)
                {
                    if ("0601".Equals(item.YzTypeCode)
                        || "0603".Equals(item.YzTypeCode))
                    {
                        // Takes the first open order with the same ItemCode. If none matches, the
                        // row keeps its existing ZyFactor.
                        dynamic rec = OpenYiZhuDatas.FirstOrDefault(p => item.ItemCode == p.Value("ItemCode"));
                        if (rec != null)
                        {
                            item.ZyFactor = Convert.ToDouble(rec.ZyFactor);
                        }
                    }
                }
                #endregion
                YiZhuEditDatas = yzTemplateDatas;

            }
            catch (Exception e)
            {
                // Any failure in any step above shows this one message, and the exception details
                // are not shown.
                Messager.Send("加载失败，请重试", IconType.Error);
            }
            finally
            {
                if (Loading != null) Loading.Hide();
            }
        }

        #endregion

        #region 搜索框操作

        /// <summary>
        /// Runs before the search panel opens. When obj is a PanelOpeningEventArgs, setting Cancel
        /// stops the panel from opening.
        /// </summary>
        public async void YiZhuEditSearchBox_beforeSelected(object obj)
        {
            PatientYiZhuRec YiZhuEditRow = this.YiZhuEditRow;
            if (YiZhuEditRow == null || string.IsNullOrEmpty(YiZhuEditRow.YzTypeCode))
            {
                ShowErrorMsg("请先选择医嘱类型");
                return;
            }

            // Waits for the cache refresh so the filter below works on current data.
            await HisLocalCacheUtil.WaitRefreshed();
            string typeName = RowTypeName(YiZhuEditRow);

            // Filters the data source by the row's type code before either branch runs.
            this.FilterYiZhuDataSource(YiZhuEditRow.YzTypeCode);
            if ("中药方剂".Equals(typeName))
            {
                PanelOpeningEventArgs panEventArgs = obj as PanelOpeningEventArgs;
                if (panEventArgs != null)
                {
                    panEventArgs.Cancel = true;
                }
                // Asks for confirmation only when YiZhuType is "0". If the user declines, the
                // method returns with the panel already cancelled.
                if ("0".Equals(YiZhuType) && !WdWinUtils.WinConfirm("使用方剂将会清空模板已开医嘱！", "提示"))
                {
                    return;
                }
                // Passes on only the open orders whose ZtRemind is "1". This is null when
                // OpenYiZhuDatas is null.
                var temporaryData = OpenYiZhuDatas?.FindAll(t => "1".Equals(t.Value("ZtRemind")));
                YiZhuEditRow.SetDisenableColumn();
                YiZhuEditRow.TotalUnit = "克";
                YiZhuEditRow.IsWeightUnitEdit = false;
                YiZhuEditRow.GyTuJinDatas = GyTuJinDatas;
                YiZhuEditRow.GyPinLvDatas = GyPinLvDatas;
                ZhongYaoChuFangFragment typeFragment = new ZhongYaoChuFangFragment(YiZhuEditRow, YiZhuType, GyPinLv,new List<long>());
                typeFragment.Model.Title = "中药处方";
                typeFragment.Model.OpenYiZhuViewDatas = temporaryData;
                // Opens the prescription editor by pushing it onto the parent fragment's stack
                // instead of showing the panel.
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(typeFragment));
                return;
            }

            SearchBoxColumnStyleUtils.YzNameItemStyle(YiZhuEditRow, typeName, false, ModuleId);

            // Rows with IsZt set also cancel the panel, after the column style has been applied.
            if (YiZhuEditRow.IsZt)
            {
                PanelOpeningEventArgs panEventArgs = obj as PanelOpeningEventArgs;
                if (panEventArgs != null)
                {
                    panEventArgs.Cancel = true;
                }
            }


        }
        #endregion
        
        public async void SaveUsingTemplate()
        {
           
            try
            {
                // An exception here or from the request goes to the catch, which shows its message
                // and leaves the data, the fragment and the callback untouched.
                CheckEmptyData();
                var response = await ServiceRequestV2.Post("zyPatientYizhu/saveModel").Json()
                    .Add("orderData", YiZhuEditDatas, true).Add("dictYzModel", YzModelInfo)
                    .RequestAsync();
                WdWinUtils.Alert("保存成功");

                // 清空数据
                FareInfoDatas = null;
                YiZhuEditDatas = null;
                Fragment.Close();
                SaveTemplateSuccess?.Invoke();
            }
            catch (Exception e)
            {
                Messager.Send(e.Message, IconType.Error);
            }

        }
    }
}
