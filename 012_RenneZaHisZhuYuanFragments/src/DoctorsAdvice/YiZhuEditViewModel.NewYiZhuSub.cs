/*
 * Adds a sub-order beneath the selected doctor's order in the editable order list, and opens the
 * order template picker. NewYiZhuSub checks the current row YiZhuEditRow, builds a new
 * PatientYiZhuRec that copies usage, frequency and department fields from it, and links it to the
 * group parent through FyzNo. It then inserts the row after the group's last sub-order, or after
 * the selected row if there is none, and resets the begin, middle and end group markers. Finally
 * the new row becomes the edit row. LoadTemplate dates the template import by the last order in
 * the list and pushes a template fragment whose import callback is ImportTemplateDatas.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 新增医嘱编辑
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NewYiZhuSub(object obj)
        {
            try
            {
                // The finally block hides Loading, so the early returns below still close the
                // indicator.
                Loading?.Show();
                var newBase = YiZhuEditRow;
                if (newBase == null)
                {
                    ShowErrorMsg(HisCommon.GetMsg("MSG_NO_CLOSTER_TEMPLATE"), IconType.Error); //没有可添加的医嘱行
                    return;
                }
                if (string.IsNullOrEmpty(newBase.YzTypeCode) || string.IsNullOrEmpty(newBase.ItemNames))
                {
                    ShowErrorMsg(HisCommon.GetMsg("MSG_PATIENT_YIZHU_ISNULL"), IconType.Error); //请先录入医嘱信息
                    return;
                }
                Loading?.Show();
                var rowTypeName = this.RowTypeName(newBase);
                // A sub-order is allowed only when the row type name equals the medicine or
                // prescription text; any other type raises a warning and stops.
                if (!YiZhuTypeEnum.MedicinesText.Equals(rowTypeName) && !YiZhuTypeEnum.PrescriptionText.Equals(rowTypeName)) //仅药品、处方可添加子医嘱
                {
                    Messager?.Warning(HisCommon.GetMsg("MSG_CANNOT_ADD_MED_COST"));
                    return;
                }

                // The key comes from SnowflakeTool, so the row has an identity before it is saved.
                var newRow = new PatientYiZhuRec();
                //新增行主键
                newRow.YzNo = SnowflakeTool.NextId();
                //父医嘱号与相应数据处理
                if (newBase.FyzNo == 0) //当前项非组医嘱
                {
                    // For a standalone row (FyzNo 0, YzNo 100), the child gets FyzNo 100. If the
                    // selected row is already a child with FyzNo 100, the new row also gets 100,
                    // so all siblings share one parent.
                    newRow.FyzNo = newBase.YzNo;
                }
                else //当前项已组医嘱
                {
                    newRow.FyzNo = newBase.FyzNo;
                }
                newRow.SendDate = newBase.SendDate; //开医嘱日期
                newRow.BabyNum = newBase.BabyNum; //婴儿数
                newRow.IsJj = newBase.IsJj; //是否急诊
                newRow.IsFirstAll = newBase.IsFirstAll; //是否首日用量
                newRow.YzTypeCode = newBase.YzTypeCode; //医嘱种类代码
                // Any exception while copying these fields is swallowed, so the row is still added
                // with whatever was copied before the failure.
                try
                {
                    newRow.DrugWayCode = newBase.DrugWayCode; //用法ID
                    newRow.FrequenceCode = newBase.FrequenceCode; //频率ID
                    newRow.IsNotAddRow = true;
                    newRow.ReceiveDeptId = newBase.ReceiveDeptId; //接收科室ID
                    newRow.IsNotAddRow = false;
                    newRow.IsJj = newBase.IsJj; //是否急诊
                    newRow.IsFirstAll = newBase.IsFirstAll; //是否首日用量
                    newRow.PerformNum = newBase.PerformNum;
                    // The interval and perform-date fields are copied only when the base row has a
                    // frequency code.
                    if (!string.IsNullOrWhiteSpace(newBase.FrequenceCode))
                    {
                        newRow.FrequenceName = newBase.FrequenceName;
                        newRow.IntervalNum = newBase.IntervalNum;
                        newRow.IntervalUnit = newBase.IntervalUnit;
                        newRow.IntervalPerformTimes = newBase.IntervalPerformTimes;
                        newRow.PerformDate = newBase.PerformDate;
                    }
                }
                catch (Exception) { }

                newRow.RegisterId = PatientInfo.RegisterId; //登记序号             
                newRow.RecDate = DateTime.Now; //开单日期
                newRow.Virtue = YiZhuType; //医嘱科目类型
                newRow.PriceTang = newBase.PriceTang; //挂价标识
                newRow.OperatorId = RenneZa.His.Common.His.his.UserId; //录入人
                newRow.OperatorName = RenneZa.His.Common.His.his.UserName; //录入人姓名
                newRow.SendDeptId = RenneZa.His.Common.His.his.DepartmentIdInt; //开科室ID
                newRow.SendDoctorId = RenneZa.His.Common.His.his.DoctorId; //开医师ID
                newRow.SendDoctorName = RenneZa.His.Common.His.his.UserName; //开的医师姓名
                // This overrides the PerformNum copied from the base row, so a new sub-order
                // always starts at 1.
                newRow.PerformNum = 1;
                newRow.IsHz = ConsultTypePatient;
                newRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();

                //下一个子医嘱所在行
                //所有子医嘱
                var subYzs = QuerySubYiZhuInfo(newRow.FyzNo);
                var insertIndex = 0;
                var allDatas = YiZhuEditDatas;

                //有子医嘱,放到最后的子医嘱下面
                if (subYzs?.Count > 0)
                {
                    //插入子医嘱的下面
                    var lastSubYz = subYzs[subYzs.Count - 1];
                    // Example: the group begins at index 3 and its only child, at 4, is marked
                    // end. That child becomes middle, and the new row goes to index 5 as the new
                    // end.
                    insertIndex = allDatas.IndexOf(lastSubYz);
                    lastSubYz.YzGroup = SysConstant.YzGroupMiddle;
                }
                else
                {
                    //插入选中行下面
                    insertIndex = allDatas.IndexOf(newBase);
                    // With no children yet, the selected row becomes the group's begin. The new
                    // row follows it directly, e.g. base at index 3 puts the new row at index 4.
                    newBase.YzGroup = SysConstant.YzGroupBegin;
                }
                newRow.YzGroup = SysConstant.YzGroupOver; //末尾医嘱
                if (insertIndex == allDatas.Count)
                {
                    allDatas.Add(newRow);
                }
                else
                {
                    allDatas.Insert(insertIndex + 1, newRow);
                }
                newRow.IsUpdate = false;
                // The new row becomes the edit row before the type-change handler runs, so that
                // handler acts on it.
                YiZhuEditRow = newRow;
                YzItemTypeChanged(false); //引发医嘱类型切换事件
            }
            catch (Exception) { }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载模板
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTemplate(object obj)
        {
            var sendDate = DateTime.Now;
            var allYzDatas = YiZhuEditDatas;
            if (allYzDatas?.Count > 0)
            {
                // If the list has orders, templates take the send date of the last one. Otherwise
                // they use the current time.
                sendDate = allYzDatas[allYzDatas.Count - 1].SendDate;
            }
            var fragment = new YiZhuTemplatesFragment()
            {
                ImportToYiZhu = true,
                ActionImport = ImportTemplateDatas
            };
            fragment.InitDatas(YiZhuType, sendDate, true);
            // The template fragment is pushed onto the parent fragment's stack. Its imports return
            // through ImportTemplateDatas.
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, true), -1);
        }
    }
}
