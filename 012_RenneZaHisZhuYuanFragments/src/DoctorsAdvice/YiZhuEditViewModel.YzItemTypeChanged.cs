using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.Lis.Utils;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// A parameter of "0" moves the row up and any other value moves it down. Exceptions are
        /// dropped without a message, and the finally block hides the loading indicator on every
        /// path.
        /// </summary>
        private void CmdYiZhuUpAnDown(object obj)
        {
            try
            {
                Loading?.Show();
                PatientYiZhuRec yiZhuRow = YiZhuEditRow;
                if (obj == null || yiZhuRow == null)
                {
                    return;
                }
                // Rows that hang under another order (FyzNo > 0) cannot be moved through this
                // command.
                if (yiZhuRow.FyzNo > 0)
                {
                    ShowErrorMsg("抗生素医嘱请至选择聚焦上下移动", IconType.Warning);
                    return;
                }
                bool isUpRow = "0".Equals(obj.ToString());
                YiZhuUpAndDown(yiZhuRow, isUpRow);
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Swaps the row and its sub-rows, as one block, with the neighbouring block, and keeps the
        /// moved row selected. The first row cannot go up and the last row cannot go down.
        /// </summary>
        private void YiZhuUpAndDown(PatientYiZhuRec yiZhuRow, bool isUpRow)
        {
            ObservableCollection<PatientYiZhuRec> datas = YiZhuEditDatas;
            int rowIndex = datas.IndexOf(yiZhuRow);
            if (isUpRow && rowIndex == 0)
            {
                return;
            }
            if (!isUpRow && rowIndex == datas.Count - 1)
            {
                return;
            }
            List<PatientYiZhuRec> subDatas = QuerySubYiZhuInfo(yiZhuRow.YzNo);
            int moveRowIndex = rowIndex;
            PatientYiZhuRec duiYingRow;
            if (isUpRow)
            {
                // If the row above is itself a sub-row, the swap targets its parent, so the
                // neighbouring block starts at the parent's index.
                duiYingRow = datas[rowIndex - 1];
                if (duiYingRow.FyzNo > 0)
                {
                    duiYingRow = datas.Where((info) =>
                    {
                        return info.YzNo == duiYingRow.FyzNo;
                    }).FirstOrDefault();
                }
                moveRowIndex = datas.IndexOf(duiYingRow);
            }
            else
            {
                // Going down, the neighbour is the first row after this row's own sub-rows. For
                // example, a row at index 3 with sub-rows at 4 and 5 swaps with the row at 6.
                if (subDatas?.Count > 0)
                {
                    duiYingRow = datas[rowIndex + subDatas.Count + 1];
                }
                else
                {
                    duiYingRow = datas[rowIndex + 1];
                }
            }
            PatientYiZhuRec moveRow = yiZhuRow;
            // Two blocks swap only when their SendDate values are equal. Otherwise the list is
            // left untouched.
            if (moveRow.SendDate != duiYingRow.SendDate)
            {
                ShowErrorMsg("执行时间不一致，不能进行上下移动", IconType.Warning);
                return;
            }
            List<PatientYiZhuRec> moveRowSubDatas = QuerySubYiZhuInfo(duiYingRow.YzNo);
            // Both blocks are taken out before anything is inserted again. The two blocks lie next
            // to each other and start at moveRowIndex, so inserting from that index rebuilds the
            // same span in the new order.
            datas.Remove(yiZhuRow);
            foreach (PatientYiZhuRec subRow in subDatas)
            {
                datas.Remove(subRow);
            }
            datas.Remove(duiYingRow);
            foreach (PatientYiZhuRec moveSubRow in moveRowSubDatas)
            {
                datas.Remove(moveSubRow);
            }
            if (isUpRow)
            {
                // Moving up puts this block first and the neighbour block after it.
                datas.Insert(moveRowIndex, moveRow);
                moveRowIndex++;
                foreach (PatientYiZhuRec temp in subDatas ?? new List<PatientYiZhuRec>())
                {
                    datas.Insert(moveRowIndex, temp);
                    moveRowIndex++;
                }
                datas.Insert(moveRowIndex, duiYingRow);
                moveRowIndex++;
                foreach (PatientYiZhuRec temp in moveRowSubDatas)
                {
                    datas.Insert(moveRowIndex, temp);
                    moveRowIndex++;
                }
            }
            else
            {
                // Moving down puts the neighbour block first and this block after it.
                datas.Insert(moveRowIndex, duiYingRow);
                moveRowIndex++;
                foreach (PatientYiZhuRec temp in moveRowSubDatas)
                {
                    datas.Insert(moveRowIndex, temp);
                    moveRowIndex++;
                }
                datas.Insert(moveRowIndex, moveRow);
                moveRowIndex++;
                foreach (PatientYiZhuRec temp in subDatas ?? new List<PatientYiZhuRec>())
                {
                    datas.Insert(moveRowIndex, temp);
                    moveRowIndex++;
                }
            }
            YiZhuEditRow = moveRow;
        }

        private void ReloadYiZhu(object obj)
        {
            // A true result from the confirm dialog leaves the rows as they are. Reloading throws
            // away unsaved edits.
            if (WdWinUtils.WinConfirm("重新取医嘱将丢掉未保存的内容，确定取医嘱吗？", "温馨提示"))
            {
                return;
            }
            YiZhuEditInit(true);
        }

        private void DelYiZhuRow(object obj)
        {
            DeleteRow(YiZhuEditRow);
        }

        /// <summary>
        /// Rows with Status &gt; 0 cannot be deleted. Saved rows are queued in deleteYzCodes and
        /// also leave the list. Unsaved rows only leave the list.
        /// </summary>
        private void DeleteRow(PatientYiZhuRec yiZhuRow)
        {
            try
            {
                if (yiZhuRow == null)
                {
                    return;
                }
                if (yiZhuRow.Status > 0)
                {
                    ShowErrorMsg("医嘱已被执行，不能删除", IconType.Warning);
                    return;
                }
                ObservableCollection<PatientYiZhuRec> yiZhuEditDatas = YiZhuEditDatas;
                int rowIndex = yiZhuEditDatas.IndexOf(yiZhuRow);

                if (yiZhuRow.IsUpdate)//保存过的
                {
                    if (WdWinUtils.AlertConfirm("确定要删除：" + yiZhuRow.ItemNames + "（V）吗？", "温馨提示"))
                    {
                        return;
                    }
                    // The saved order is recorded here so its deletion can be carried out later,
                    // beyond this list.
                    deleteYzCodes.Add(yiZhuRow.YzNo);
                }
                else
                {
                    if (string.IsNullOrEmpty(yiZhuRow.ItemNames))
                    {//空行没有保存过、不确定，也不做删除提示
                        // An unsaved row without item names is removed without a prompt. Its
                        // sub-rows, links and grouping are not touched, and the selection is
                        // clamped to the last row.
                        yiZhuEditDatas.Remove(yiZhuRow);
                        if (yiZhuEditDatas.Count > 0)
                        {
                            if (rowIndex >= yiZhuEditDatas.Count)
                            {
                                rowIndex = yiZhuEditDatas.Count - 1;
                            }
                            YiZhuEditRow = yiZhuEditDatas[rowIndex];
                        }
                        return;
                    }
                    else
                    {
                        if (WdWinUtils.AlertConfirm("确定要删除："
                            + yiZhuRow.ItemNames + "（未保存）吗？", "温馨提示"))
                        {
                            return;
                        }
                    }
                }
                //删除子医嘱
                foreach (PatientYiZhuRec sub in ZhuYuanUtils.YiZhuSubDatas(yiZhuEditDatas.ToList(), yiZhuRow.YzNo))
                {
                    // Saved sub-rows are queued for deletion as well. The loop walks a copy of the
                    // list, so removing rows inside it is allowed.
                    if (sub.IsUpdate)
                    {
                        deleteYzCodes.Add(sub.YzNo);
                    }
                    // A sub-row opened from another order frees that order again, so a temporary
                    // order can be opened from it once more.
                    if (sub.OpenYiZhuNo != 0)
                    {
                        PatientYiZhuRec openYiZhu = yiZhuEditDatas.Where((info) =>
                        {
                            return info.YzNo == sub.OpenYiZhuNo;
                        }).FirstOrDefault();
                        if (openYiZhu != null)
                        {
                            openYiZhu.HaveTempYiZhu = false;
                        }
                    }
                    yiZhuEditDatas.Remove(sub);
                }

                //解锁开医嘱临时医嘱未开状态
                if (yiZhuRow.OpenYiZhuNo != 0)
                {
                    PatientYiZhuRec openYiZhu = yiZhuEditDatas.Where((info) =>
                    {
                        return info.YzNo == yiZhuRow.OpenYiZhuNo;
                    }).FirstOrDefault();
                    if (openYiZhu != null)
                    {
                        openYiZhu.HaveTempYiZhu = false;
                    }
                }

                yiZhuEditDatas.Remove(yiZhuRow);
                // With more than one row left, the groups are rebuilt and the selection keeps the
                // same index, clamped to the end. For example, deleting index 4 of 5 rows selects
                // index 3. With no rows left, the selection is not changed.
                if (yiZhuEditDatas.Count > 1)
                {
                    ZhuYuanUtils.YiZhuDatasGroup(yiZhuEditDatas);
                    if (rowIndex >= yiZhuEditDatas.Count)
                    {
                        rowIndex = yiZhuEditDatas.Count - 1;
                    }
                    YiZhuEditRow = yiZhuEditDatas[rowIndex];
                }
                else if (yiZhuEditDatas.Count == 1)
                {
                    // A single remaining row belongs to no group, so its group mark is cleared.
                    this.YiZhuEditRow = yiZhuEditDatas[0];
                    this.YiZhuEditRow.YzGroup = "";
                }
            }
            catch (Exception error)
            {
                Messager?.Warning(error.Message);
            }
        }

        private void BatchDelYzRow(object obj)
        {
            ObservableCollection<PatientYiZhuRec> yiZhuEditDatas = YiZhuEditDatas;
            if (yiZhuEditDatas == null || yiZhuEditDatas.Count == 0)
            {
                return;
            }

            List<PatientYiZhuRec> selectedDatas = ZhuYuanUtils.SelectedYzDatas(yiZhuEditDatas.ToList());
            if (selectedDatas.Count == 0)
            {
                return;
            }
            // The checked rows are deleted from the last one back to the first. Each goes through
            // DeleteRow, so every saved or named row asks for its own confirmation.
            for (int i = selectedDatas.Count - 1; i >= 0; i--)
            {
                DeleteRow(selectedDatas[i]);
            }
        }

        /// <summary>
        /// datagrid 的checkbox选中状态
        /// </summary>
        private void RowCheckedChange(object obj)
        {

            PatientYiZhuRec selectedRow = YiZhuEditRow;
            if (selectedRow == null)
            {
                return;
            }
            // A parameter of "1" checks the row's group and any other value unchecks it. The total
            // is then recomputed.
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuEditDatas.ToList(), selectedRow, "1".Equals(obj?.ToString()));
            CalcSelectedMoney();
        }

        /// <summary>
        /// 医嘱价格
        /// </summary>
        private void CalcSelectedMoney()
        {
            //计算选中状态的金额
            SelectedTotalMoeny = decimal.Zero;
            // Rows of type "ZT" are not counted in the checked total.
            List<PatientYiZhuRec> selectedDatas = YiZhuEditDatas.ToList().FindAll((info) =>
            {
                return info.IsSelected && info.YzTypeCode != ZT_TYPE_CODE;
            });
            foreach (PatientYiZhuRec yzRow in selectedDatas)
            {
                decimal pinLvCs = 1;//频率次数
                // Only when YiZhuType is 1 is each fee multiplied by the frequency count. An
                // unknown frequency code keeps the count at 1.
                if (YiZhuType == 1)
                {
                    if (string.IsNullOrWhiteSpace(yzRow.FrequenceCode))
                    {
                        continue;
                    }
                    dynamic freqFind = GeiYaoPinLvDatas.FirstOrDefault((info) =>
                    {
                        return ((dynamic)info).code == yzRow.FrequenceCode;
                    });
                    if (freqFind != null)
                    {
                        int plDay = (int)freqFind.plDay;
                        int plNum = (int)freqFind.plNum;
                        string plTimes = freqFind.plTimes;
                        pinLvCs = CalculateTotalNumberUtil.GetPlCs(plDay, plNum, plTimes);
                        // A frequency count below 1 is raised to 1, so a fee is never reduced or
                        // zeroed by the frequency.
                        if (pinLvCs < 1)
                        {
                            pinLvCs = 1;
                        }
                    }
                }
                decimal zongGe = decimal.Zero;//总计费数量
                foreach (ZyYzCostRecExt fee in yzRow.YzFareDatas)
                {
                    // For example, quantity 2 at price 3.5 with a frequency count of 3 adds 21.
                    zongGe += fee.Quantity * fee.Price * pinLvCs;
                }
                SelectedTotalMoeny += zongGe;
            }
        }


        /// <summary>
        /// 医嘱项目类型（选择医嘱项目，或者在备注区回车新增项目）
        /// </summary>
        internal void YzItemTypeChanged(object obj)
        {
            PatientYiZhuRec yzRow = YiZhuEditRow;
            // A group row is always forced back to type "ZT", and nothing else about it changes.
            if (yzRow != null && yzRow.IsZt)
            {
                yzRow.YzTypeCode = "ZT";
                return;
            }
            if (yzRow == null || string.IsNullOrEmpty(yzRow.YzTypeCode))
            {
                return;
            }
            // Item type follows the row type: medicine is 1, material is 2, ZhuYuanPublic is 3 and
            // any other type is 4. Each branch clears the chosen item.
            string rowType = RowTypeName(yzRow);
            if (YiZhuUtils.YzTypeMedicine.Equals(rowType))
            {
                yzRow.ItemType = 1;
                yzRow.YjType = 0;
                yzRow.ItemNames = "";
                yzRow.ItemCode = "";
            }
            else if (YiZhuUtils.YzTypeMaterial.Equals(rowType))
            {
                yzRow.ItemType = 2;
                yzRow.YjType = 0;
                yzRow.ItemNames = "";
                yzRow.ItemCode = "";
            }
            else if (YiZhuUtils.YzTypeZhuYuanPublic.Equals(rowType))
            {
                yzRow.SetDisenableColumn();
                List<PatientYiZhuRec> subYzDatas = QuerySubYiZhuInfo(yzRow.YzNo);
                // A row that has sub-orders keeps the type of its first sub-order, and the change
                // is refused with a warning.
                if (subYzDatas?.Count > 0)
                {
                    yzRow.YzTypeCode = subYzDatas[0].YzTypeCode;
                    yzRow.ItemType = subYzDatas[0].ItemType;
                    ShowErrorMsg("该医嘱为组套子医嘱项，医嘱类型不允许修改", IconType.Warning);
                    return;
                }
                yzRow.DoctorZt = this.ZyDoctorZhuTuo;
                yzRow.ItemType = 3;
                yzRow.YjType = 0;
                yzRow.ItemNames = "";
                yzRow.ItemCode = "";
            }
            else
            {
                List<PatientYiZhuRec> subYzDatas = QuerySubYiZhuInfo(yzRow.YzNo);
                if (subYzDatas?.Count > 0)
                {
                    yzRow.YzTypeCode = subYzDatas[0].YzTypeCode;
                    yzRow.ItemType = subYzDatas[0].ItemType;
                    ShowErrorMsg("该医嘱为组套子医嘱项，医嘱类型不允许修改", IconType.Warning);
                    return;
                }
                yzRow.ItemType = 4;
                yzRow.YjType = 0;
                yzRow.ItemNames = "";
                yzRow.ItemCode = "";

                yzRow.TotalNum = null;
                yzRow.TotalUnit = "";
                yzRow.SingleNum = null;
                yzRow.MeasureUnit = "";
            }
            if (yzRow.IsZt)
            {
                yzRow.ItemNames = "组套";
            }


            //禁用部分编辑
            if (!YiZhuUtils.YzTypeMemo.Equals(rowType))
            {
                // Non-memo types get the temporary prefix when YiZhuType is 1 and the long prefix
                // otherwise. The prefixed name then drives the disabled columns, the default
                // values and the receiving departments below. Memo rows keep the bare type name.
                if (YiZhuType == 1)
                {
                    rowType = YiZhuUtils.YzTypeTemp + rowType;
                }
                else
                {
                    rowType = YiZhuUtils.YzTypeLong + rowType;
                }
                string jzLm = CisUtils.GetJzLm(rowType);
                yzRow.SetDisenableColumn(jzLm);
            }
            else
            {
                yzRow.SetDisenableColumn();
            }


            // On an antibiotic row the route, frequency and executing department are set on the
            // attached order, so they are locked here.
            if (yzRow.FyzNo != 0)
            {//抗生素医嘱，在附医嘱上设置给药方式，禁用核心医嘱的字段值
                yzRow.IsTuJinEdit = false;
                yzRow.IsPinLvEdit = false;
                yzRow.IsExecuteDeptEdit = false;
            }

            string zxKs = CisUtils.GetDefValue(rowType);
            ZhuYuanUtils.SetColumnDefValue(yzRow, zxKs);

            //按医嘱类型设置可接收执行科室(执行科室如果已经选择，重新赋值需要将原来的科室选中)
            yzRow.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(rowType);

            // A saved row drops its old fee rows through DeleteFareRow before the collection is
            // replaced. They are walked first so that none of them is missed.
            if (yzRow.IsUpdate)
            {//医嘱类型改变了，删除以前的费用记录
                foreach (ZyYzCostRecExt costRow in yzRow.YzFareDatas)
                {
                    DeleteFareRow(costRow);
                }
                yzRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
            }
            // Only non-ZhuYuanPublic types try to load an agreed prescription.
#if false // OpeningYpName is another version's agreed-prescription loader (see above)
            if (!rowType.Contains(YiZhuUtils.YzTypeZhuYuanPublic))
            {
                OpeningYpName(null);
            }
#endif
            // The item field is focused only when the change came with a parameter.
            yzRow.YzThingFocus = (obj != null);
        }


        private void KdDateChanged(object obj)
        {
            PatientYiZhuRec yzRow = YiZhuEditRow;
            if (yzRow == null)
            {
                return;
            }
            // While linked rows take the new date, the command is swapped for a no-op. It is
            // restored at the end.
            CommandKdDateChanged = new ActionCommand((info) => { }, 500);
            List<PatientYiZhuRec> subRows = YiZhuEditDatas?.ToList()
                .FindAll((info) =>
                {
                    return info.OpenYiZhuNo == yzRow.YzNo;
                }) ?? new List<PatientYiZhuRec>();
            foreach (PatientYiZhuRec sub in subRows)
            {
                sub.SendDate = yzRow.SendDate;
            }
            CommandKdDateChanged = new ActionCommand(KdDateChanged);
        }


#if false // another version's agreed-prescription loader (CxGoodFindContext, Yaofang.QueryCxGoodDetail, UpdateOperateUtil, OpenEntName); CommandOpeningItem runs .24's YzNameBeforeRowOpenEvent
        private async void OpeningYpName(object obj)
        {
            PatientYiZhuRec yzRow = YiZhuEditRow;
            // This runs only for item type 4 rows that have an OpenEntName, and only when linked
            // rows already exist. Those linked rows are replaced.
            if (yzRow == null || yzRow.OpenEntName == null || yzRow.ItemType != 4)
            {
                return;
            }
            ObservableCollection<PatientYiZhuRec> datas = YiZhuEditDatas;
            List<PatientYiZhuRec> subDatas = datas.ToList().FindAll((item) =>
            {
                return item.OpenYiZhuNo == yzRow.YzNo;
            });
            if (subDatas.Count == 0)
            {
                return;
            }
            int rowIndex = datas.IndexOf(yzRow);
            foreach (PatientYiZhuRec temp in subDatas)
            {
                datas.Remove(temp);
            }
            // The header row is named from OpenEntName plus the send time. SendDate must have a
            // value at this point.
            string xieZhu = "协定处方 ["
                + yzRow.OpenEntName + "]"
                + CisUtils.SubstractTime(yzRow.SendDate.Value);
            PatientYiZhuRec xieZhuRow = await UpdateOperateUtil.AddBlankRow(xieZhu);
            xieZhuRow.YzTypeCode = "ZT";
            xieZhuRow.ItemType = 3;
            xieZhuRow.OpenYiZhuNo = yzRow.YzNo;
            datas.Insert(rowIndex + 1, xieZhuRow);

            CxGoodFindContext context = new CxGoodFindContext()
            {
                TempYiZhuNo = yzRow.YzNo,
                EntName = yzRow.OpenEntName
            };
            // This gives the UI thread a turn so the new header row is handled before the query
            // runs.
            await Task.Delay(1);
            HisOperateResult result = await Yaofang.QueryCxGoodDetail(context);
            if (result.Code == HisConstant.REQUEST_OK)
            {
                // On success, Data must be a UnifyResult of CxGoodFindRecExt list, or the cast
                // throws.
                RenneZa.Api.V1.UnifyResult<List<CxGoodFindRecExt>> unityResult = (RenneZa.Api.V1.UnifyResult<List<CxGoodFindRecExt>>)result.Data;
                List<CxGoodFindRecExt> cxFinds = unityResult.data;
                if (cxFinds != null)
                {
                    int insertIndex = rowIndex + 2;
                    foreach (CxGoodFindRecExt cxFind in cxFinds)
                    {
                        PatientYiZhuRec subYiZhu = UpdateOperateUtil.CreateYiZhuRow();
                        subYiZhu.YzContent = cxFind.GoodName;
                        subYiZhu.YzType = "0";
                        subYiZhu.ItemType = 1;
                        subYiZhu.LongContinue = 1;
                        subYiZhu.YzTypeCode = yzRow.YzTypeCode;
                        subYiZhu.YzTypeName = yzRow.YzTypeName;
                        subYiZhu.SetDisenableColumn();
                        subYiZhu.ItemNames = cxFind.GoodName;
                        subYiZhu.ItemCode = cxFind.GoodCode;
                        subYiZhu.ItemSpec = cxFind.GoodSpec + "/" + cxFind.ChangJia;
                        subYiZhu.Quantity = cxFind.ChuFangUnit;
                        subYiZhu.TotalNum = 1;
                        subYiZhu.TotalUnit = cxFind.UnitName;
                        subYiZhu.PackZdkcName = cxFind.UnitName;
                        subYiZhu.SingleNum = cxFind.ChuFangUnit;
                        subYiZhu.MeasureUnit = cxFind.PackU;
                        subYiZhu.YiCiYongLiangBzDanWei = cxFind.UnitName;
                        subYiZhu.YaoPinGuiGeBzDanWei = cxFind.PackU;
                        subYiZhu.MedCode = cxFind.MedCode;
                        subYiZhu.CxGoodFindRec = cxFind;

                        subYiZhu.MedicineType = 0;//药品
                        subYiZhu.OpenYiZhuNo = yzRow.YzNo;
                        subYiZhu.HavedJieheDrugYaoput = 0;
                        subYiZhu.HaveZhongYaoRule = 0;
                        subYiZhu.HaveZhongChengyaoRule = 0;
                        subYiZhu.PiPeiGuiZe = 0;
                        subYiZhu.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(YiZhuUtils.YzTypeMedicine);
                        subYiZhu.RecvDept = yzRow.RecvDept;
                        // Each drug is inserted below the header row, in the returned order.
                        datas.Insert(insertIndex, subYiZhu);
                        insertIndex++;
                    }
                }
                // Price differences are loaded only after a successful query.
                await Task.Delay(1);
                LoadPriceDiffYp();
            }

        }
#endif
    }
}
