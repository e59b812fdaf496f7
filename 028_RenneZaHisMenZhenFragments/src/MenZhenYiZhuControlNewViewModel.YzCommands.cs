/*
 * Implements the editing commands for an outpatient order grid whose rows live in YiZhuList and
 * whose fee rows live in YzCostCacheList. The commands add child orders, insert orders between
 * existing codes, group and ungroup selected rows, delete rows, save or submit, delete fee rows
 * and react to an order-type change. Most commands first check CanEdit and then throw an exception
 * for each rule they enforce; the surrounding catch turns that message into an alert. Grouping is
 * stored on each row: FyzCode "-1" marks a group's main row, a child carries its parent's YzCode,
 * and ungrouping writes the empty Guid string. Deletion asks the server to audit first when a real
 * ZsCode exists, then confirms with the user, and system parameter SYS_PA_100065 decides whether a
 * row is removed alone or with its whole group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医嘱控件
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 添加子医嘱
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYzAddChild(object obj)
        {
           
            // When CanEdit is false the command returns without any alert.
            if (!CanEdit())
            {
                return;
            }
            // Each rule below throws, so the first failed rule stops the command and its message
            // reaches the user through the alert in the catch block.
            try
            {
                

                if (SelectedYiZhuItem == null)
                {
                    throw new Exception("请选择职能组的第一个子类医嘱！");
                }
                // Rows with FareType 4 or 5, or with YzTypeCode "50", "51" or "52", cannot take
                // child orders.
                if (SelectedYiZhuItem.FareType == 4 ||
                    SelectedYiZhuItem.FareType == 5 ||
                    string.Equals(SelectedYiZhuItem.YzTypeCode, "50") ||
                    string.Equals(SelectedYiZhuItem.YzTypeCode, "51") ||
                    string.Equals(SelectedYiZhuItem.YzTypeCode, "52")
                    )
                {
                    throw new Exception("当前医嘱不允许添加子医嘱！");
                }
                // Status is compared as an int with the EnmuRecStatus.完成 value, so any status
                // above it blocks the addition.
                if (SelectedYiZhuItem.Status > (int)EnmuRecStatus.完成)
                {
                    throw new Exception("当前医嘱已经处理不允许添加子医嘱！");
                }

                 
                // The parent is the selection itself when its FyzCode is "-1"; otherwise
                // GetParentYz resolves it from the selected child's FyzCode.
                MzYzRecViewModel teFyYzModel = null;
                //首先获取父医嘱
                if (string.Equals(SelectedYiZhuItem.FyzCode, "-1"))
                {
                    teFyYzModel = SelectedYiZhuItem;
                }
                else
                {
                    teFyYzModel = GetParentYz(SelectedYiZhuItem.FyzCode);
                }

                // In template editing (IsMbEdit) the new row gets the empty Guid string instead of
                // the current ZsCode.
                string zsCode = IsMbEdit ? Guid.Empty.ToString() : ZsCode;
                // GetGroupYz returns the rows of the parent's group, and First picks the one whose
                // FyzCode is "-1". If no such row exists, First throws and the catch block shows
                // that error.
                var groupYz = GetGroupYz(teFyYzModel.YzCode);
                var addAftItem = groupYz.Where(p => string.Equals(p.FyzCode, "-1")).First();
                // Indexing a ToList snapshot gives the same position as in YiZhuList because the
                // order is preserved.
                int addAftIndex = YiZhuList.ToList().IndexOf(addAftItem);
                // The row is built with AddInitYz, passing true, the group row's GroupOrder, the
                // chosen zs code and the parent model.
                var initYz = ChuFangUtil.AddInitYz(true, addAftItem.GroupOrder.Value, zsCode, teFyYzModel);
                initYz.YzTypeCode= EnmuYzType.收费.Value;//子医嘱需要自己手工选择中西成药
                // The new child is inserted directly after the group's main row, so it appears
                // before any existing children of that group.
                YiZhuList.Insert(addAftIndex + 1, initYz);
                // Group markers are recomputed over the whole list, because the insertion shifts
                // the rows that follow it.
                SetYzGroupFlag(YiZhuList.ToList());
                SelectedYiZhuItem = initYz;
                //处方名称获取焦点
                initYz.YzThingFocuse = true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
        /// <summary>
        /// 设置医嘱组
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSetGroup(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            try
            {
                // Fewer than two rows means there is nothing to group, so the command returns
                // silently.
                if (YiZhuList == null || YiZhuList.Count == 0 || YiZhuList.Count == 1)
                {
                    return;
                }
                // Where never returns null, so the null check is inert. The selected rows keep
                // list order, so the first selected row in display order becomes the group parent
                // below.
                var selectYzList = YiZhuList.Where(p => p.IsSelect)?.ToList();
                if (selectYzList == null || selectYzList.Count == 0 || selectYzList.Count == 1)
                {
                    return;
                }
                // A single processed row anywhere in the selection blocks the whole grouping.
                if (selectYzList.Any(p => p.Status>(int)EnmuRecStatus.完成))
                {
                    throw new Exception("存在已经处理的医嘱，不允许设置医嘱组关系！");
                }
                if (selectYzList.Any(p => p.FareType == EnmuFeiYongType.套内.Value))
                {
                    throw new Exception("存在不允许设置医嘱组的医嘱，套内医嘱不允许设置医嘱组关系！");
                }
                // Rows of the 检验 fare type can only be grouped with each other; a mix with any
                // other fare type throws.
                if (selectYzList.Any(p => p.FareType == EnmuFeiYongType.检验.Value))
                {
                    if (selectYzList.Any(p => p.FareType != EnmuFeiYongType.检验.Value))
                    {
                        throw new Exception("存在不允许设置医嘱组的医嘱，检验医嘱不允许设置医嘱组关系！");
                    }
                }
                // If any selected row has one of these YzType values, every selected row must have
                // FyzCode exactly "-1", or the grouping is refused.
                if (selectYzList.Any(p =>p.YzType ==EnmuYzType.处置 || p.YzType == EnmuYzType.检验 || p.YzType == EnmuYzType.中药煎法 || p.YzType == EnmuYzType.中药处方 || p.YzType == EnmuYzType.中药贴数))
                {
                    if (selectYzList.Any(p => p.FyzCode!="-1"))
                    {
                        throw new Exception("选择的医嘱当前已经是组合医嘱，不允许重复设置医嘱组！");
                    }
                }
                //判断如果组医嘱 是否存在子医嘱设置到当前医嘱组中
                if (selectYzList.Any(p =>
                   (p.YzType == EnmuYzType.辅助离床 ||
                   p.YzType == EnmuYzType.术后自控镇痛 ||
                   p.YzType == EnmuYzType.超前镇痛 ||
                   p.YzType == EnmuYzType.便携泵) && p.FyzCode == Guid.Empty.ToString()))
                {
                    if(selectYzList.Any(p=> p.YzType != EnmuYzType.出院带药 &&
                                            p.YzType != EnmuYzType.普通检验 &&
                                            p.YzType != EnmuYzType.生物标本检验 &&
                                            p.YzType != EnmuYzType.细菌标本检验 &&
                                            p.YzType != EnmuYzType.处置注射 &&
                                            p.YzType != EnmuYzType.输血 &&
                                            p.YzType != EnmuYzType.外送检验 &&
                                            p.YzType != EnmuYzType.外送检体 &&
                                            p.YzType != EnmuYzType.套内))
                    {
                        throw new Exception("长期处方组中的子医嘱，如果有出院带药、检验标本医嘱、注射、输血、外送检验检体、套内医嘱，则其他医嘱类型医嘱不能再一起设置医嘱组！");
                    }
                }
                //判断如果组医嘱 是否存在子医嘱设置到当前医嘱组中
                if (selectYzList.Any(p =>
                    (p.YzType == EnmuYzType.中药贴数 ||
                    p.YzType == EnmuYzType.中药处方 ||
                    p.YzType == EnmuYzType.中药煎法
                   ) && p.FyzCode == Guid.Empty.ToString()))
                {
                    if (selectYzList.Any(p => p.YzType == EnmuYzType.中药煎法) ||
                        selectYzList.Any(p => p.YzType == EnmuYzType.中药处方) ||
                        selectYzList.Any(p => p.YzType == EnmuYzType.中药贴数) ||
                        selectYzList.Any(p => p.YzType == EnmuYzType.个人煎法备注) ||
                        selectYzList.Any(p => p.YzType != EnmuYzType.处方))
                    {
                        throw new Exception("中药处方组中的子医嘱，如果存在中药煎法、中药处方、中药贴数、个人煎法备注类型的都医嘱不允许设置医嘱组！");
                    }
                }
                   
                // The first selected row becomes the parent, and its own FyzCode is left
                // unchanged. Each later row gets the parent's YzCode as its FyzCode, and
                // GroupOrder counts from 1. Example: selected codes A, B and C give B and C
                // FyzCode A, with GroupOrder 1, 2 and 3.
                var parentYzCode = "";
                for (int i = 0; i < selectYzList.Count; i++)
                {
                    var curYz = selectYzList[i];
                    if (i == 0)
                    {
                        parentYzCode = curYz.YzCode;
                    }
                    else
                    {
                        curYz.FyzCode = parentYzCode;
                    }
                    curYz.GroupOrder = i + 1;
                }
                // Group markers are recomputed only for the rows just grouped, not for the whole
                // list.
                SetYzGroupFlag(selectYzList);
               
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
        /// <summary>
        /// 解除医嘱组
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandUndoGroup(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            try
            {
                // As with grouping, a list with fewer than two rows or a selection of fewer than
                // two rows returns silently.
                if (YiZhuList == null || YiZhuList.Count == 0 || YiZhuList.Count == 1)
                {
                    return;
                }
                var selectYzList = YiZhuList.Where(p => p.IsSelect)?.ToList();
                if (selectYzList == null || selectYzList.Count == 0 || selectYzList.Count == 1)
                {
                    return;
                }
                if (selectYzList.Any(p => p.Status > (int)EnmuRecStatus.完成))
                {
                    throw new Exception("存在已经处理的医嘱，不允许解除医嘱组关系！");
                }
                // Every selected row must be a child according to IsChildYz; a single main or
                // standalone row rejects the whole selection before anything changes.
                if (selectYzList.Any(p=>!IsChildYz(p)))
                {
                    throw new Exception("选择的医嘱项目中存在父医嘱或独立医嘱，解除医嘱组操作只能针对子医嘱！");
                }
                // Each child is detached by setting FyzCode to the empty Guid string and
                // GroupOrder to 0. The former parent row is not touched, and group markers are not
                // recomputed here.
                selectYzList.ForEach(p => {

                    p.FyzCode = Guid.Empty.ToString();
                    p.GroupOrder = 0;

                });
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
        /// <summary>
        /// 插入医嘱
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYzInsert(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            try
            {
                // The optional AddYzCheck hook runs first; any exception it throws aborts the
                // insert through the catch block.
                if (Fragment.AddYzCheck != null)
                {
                    Fragment.AddYzCheck();
                }
                // With nothing selected, inserting falls back to an ordinary add.
                if (SelectedYiZhuItem == null)
                {
                    OnCommandYzAdd(null);
                }
                else
                {

                    if (IsChildYz(SelectedYiZhuItem))
                    {
                        throw new Exception("当前医嘱是子医嘱，不允许插入子医嘱！");
                    }
                    // originView is the row above the selection, or the selection itself when it
                    // is the first row.
                    int idx = YiZhuList.IndexOf(SelectedYiZhuItem);
                    MzYzRecViewModel originView = idx == 0 ? YiZhuList[0] : YiZhuList[idx - 1];
                    //此医嘱编码
                    long orginCode = 0;
                    long newCode = 0;
                    long selectYzCode = 0;
                    // Codes are YzCode parsed as long, and orginCode stays 0 when the selection is
                    // the top row. A non-numeric code makes long.Parse throw, which ends in the
                    // alert.
                    if (idx != 0)
                    {
                        orginCode = long.Parse(originView.YzCode);
                    }
                    selectYzCode= long.Parse(SelectedYiZhuItem.YzCode);
                    // The selected code must exceed the previous code by at least 100. Example:
                    // previous 1000 and selected 1100 give a gap of 100, so the new code is 1010.
                    // Previous 1000 and selected 1050 throw. A top row with code 300 gets the new
                    // code 200.
                    if ((selectYzCode - orginCode) < 100)
                    {
                        throw new Exception("此医嘱与主医嘱间隔小于100，无法插入医嘱！");
                    }
                    newCode = idx == 0 ? selectYzCode - 100 : orginCode + 10;
                    string zsCode = IsMbEdit ? Guid.Empty.ToString() : ZsCode;
                    // AddInitYz is called with false, group order 1 and the row above as template;
                    // the computed code then replaces whatever code the row was given.
                    var initYz = ChuFangUtil.AddInitYz(false,1, zsCode, originView);
                    initYz.YzCode = newCode.ToString();
                    // Inserting at idx places the new row before the selection, so its code falls
                    // between the neighbouring codes.
                    YiZhuList.Insert(idx, initYz);
                    SelectedYiZhuItem = initYz;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
            
        /// <summary>
        /// 删除医嘱
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandYzDel(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            try
            {
                if (YiZhuList == null || YiZhuList.Count == 0)
                {
                    return;
                }
                if (SelectedYiZhuItem == null)
                {
                    return;
                }
                // Any status of 30 or more blocks the deletion.
                if (SelectedYiZhuItem.Status >= 30)
                {
                    throw new Exception("当前医嘱已收费，不允许标记删除！");
                }
                OperationResult<OpderRecRsp> rsaRet = null;
                // The server is only consulted when ZsCode holds a real value, not blank and not
                // the empty Guid string; otherwise rsaRet stays null and the audit prompts are
                // skipped.
                if (!string.IsNullOrWhiteSpace(ZsCode) && !Guid.Empty.ToString().Equals(ZsCode))
                {
                    rsaRet = await ProxyMen.DeleteOrdersAsync(new OpderRecReq
                    {
                        UpdateUserCode = LoginInfo.Emp.EmpCode,
                        UpdateUserName = LoginInfo.Emp.EmpName,
                        YzCodeList = new List<string> { SelectedYiZhuItem.YzCode },
                        ZsCode = ZsCode
                    });

                    // A null or failed audit result aborts before the user is asked anything.
                    if (rsaRet == null)
                    {
                        throw new Exception("RSA医嘱审核返回为null！");
                    }

                    if (!rsaRet.IsSuccess)
                    {
                        throw new Exception("RSA医嘱审核返回失败:" + rsaRet.Message);
                    }
                }

                // The server request has already been made at this point, even if the user then
                // cancels this confirmation.
                if (WdWinUtils.WinConfirm("确认要删除医嘱...选择的医嘱吗?"))
                {
                    if (rsaRet != null && rsaRet.IsSuccess)
                    {
                        // The audit's ErrorMessage entries are joined and shown as a warning. If
                        // InterceptLevel shares any bit with WARN_CODE_COMMON or WARN_CODE_LIMIT,
                        // a second confirmation is needed, and declining leaves every row in
                        // place.
                        Fragment.ParentFragment?.Messager?.Warning(string.Join(";", rsaRet.Data?.ErrorMessage));
                        var warnErrCode = TsInterceptCode.WARN_CODE_COMMON | TsInterceptCode.WARN_CODE_LIMIT;
                        if ((rsaRet.Data.InterceptLevel & warnErrCode) > 0)
                        {
                            if (!WdWinUtils.WinConfirm("提醒医嘱审核结果，是否要继续操作？部分提醒未处理:" + string.Join("\r", rsaRet.Data?.ErrorMessage), "医保提示"))
                            {
                                return;
                            }
                        }
                    }
                   
                    //如果是复诊医嘱，不允许删除主医嘱
                    if (YzRecDataStatus.是复诊医嘱(SelectedYiZhuItem.DataStatus))
                    {
                        // For rows whose DataStatus marks them as follow-up orders, the group's
                        // main row ("-1") cannot be deleted; their child rows can.
                        if (string.Equals(SelectedYiZhuItem.FyzCode, "-1"))
                        {
                            throw new Exception("此类复诊医嘱项目:" + SelectedYiZhuItem.YzType.LinkText + "不允许删除主医嘱！");
                        }
                    }

                    // When SYS_PA_100065 is "是" after trimming, the whole group is removed, but
                    // only after a further warning confirmation; declining that deletes nothing.
                    // Otherwise only the selected row is removed.
                    if (HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100065)?.Trim() == "是")
                    {
                        if (WdWinUtils.WinConfirm("当前操作将删除选中医嘱及其所属子医嘱，确定要执行吗？", "警告"))
                        {
                            DeleteYzAndChilenYz(SelectedYiZhuItem);
                        }
                    }
                    else
                    {
                        DeleteYzMoedl(SelectedYiZhuItem);
                    }
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);

            }
        }
        /// <summary>
        /// 批量删除医嘱
        /// </summary>
        /// <param name="obj"></param>
        internal async void OnCommandYzBatchDel(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            try
            {
                if (YiZhuList == null || YiZhuList.Count == 0)
                {
                    return;
                }
                var selectYzList = YiZhuList.Where(p => p.IsSelect)?.ToList();
                if (selectYzList == null || selectYzList.Count == 0)
                {
                    return;
                }
                // A single selected row with status 30 or more blocks the whole batch.
                if (selectYzList.Any(p => p.Status >= 30))
                {
                    throw new Exception("当前医嘱已收费，不允许标记删除！");
                }
                OperationResult<OpderRecRsp> rsaRet = null;
                if (!string.IsNullOrWhiteSpace(ZsCode) && !Guid.Empty.ToString().Equals(ZsCode))
                {
                    // All selected codes go to the server in one audit request.
                    rsaRet = await ProxyMen.DeleteOrdersAsync(new OpderRecReq
                    {
                        UpdateUserCode = LoginInfo.Emp.EmpCode,
                        UpdateUserName = LoginInfo.Emp.EmpName,
                        YzCodeList = selectYzList.Select(p=>p.YzCode).ToList(),
                        ZsCode = ZsCode
                    });

                    if (rsaRet == null)
                    {
                        throw new Exception("RSA医嘱审核返回为null！");
                    }

                    if (!rsaRet.IsSuccess)
                    {
                        throw new Exception("RSA医嘱审核返回失败:" + rsaRet.Message);
                    }
                }

                if (WdWinUtils.WinConfirm($"确认要删除选中的{selectYzList.Count}条医嘱吗?"))
                {
                    if (rsaRet != null && rsaRet.IsSuccess)
                    {
                        Fragment.ParentFragment?.Messager?.Warning(string.Join(";", rsaRet.Data?.ErrorMessage));
                        var warnErrCode = TsInterceptCode.WARN_CODE_COMMON | TsInterceptCode.WARN_CODE_LIMIT;
                        if ((rsaRet.Data.InterceptLevel & warnErrCode) > 0)
                        {
                            if (!WdWinUtils.WinConfirm("提醒医嘱审核结果，是否要继续操作？部分提醒未处理:" + string.Join("\r", rsaRet.Data?.ErrorMessage), "医保提示"))
                            {
                                return;
                            }
                        }
                    }
                    //如果是复诊医嘱，不允许删除主医嘱
                    var eFuZhenMains = selectYzList.Where(q => YzRecDataStatus.是复诊医嘱(q.DataStatus) && string.Equals(q.FyzCode, "-1")).Select(q => q.YzType.LinkText).ToList();
                    if (eFuZhenMains != null && eFuZhenMains.Count > 0)
                    {
                        throw new Exception("此类复诊医嘱项目:" + string.Join(";", eFuZhenMains) + "不允许删除主医嘱！");

                    }

                    if (HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100065)?.Trim() == "是")
                    {
                        if (WdWinUtils.WinConfirm("当前操作将删除选中医嘱及其所属子医嘱，确定要执行吗？", "警告"))
                        {

                            // Each selected row is expanded to its whole group through
                            // DeleteYzAndChilenYz.
                            foreach (var item in selectYzList)
                            {
                                DeleteYzAndChilenYz(item);
                            }
                        }
                    }
                    else 
                    {
                        // Without the parameter, only the selected rows themselves are removed;
                        // children of a selected parent stay in the list.
                        foreach (var item in selectYzList)
                        {
                            DeleteYzMoedl(item);
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);

            }
        }
        /// <summary>
        /// 删除指定的医嘱模型
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private void DeleteYzMoedl(MzYzRecViewModel yzModel)
        {
            if (YiZhuList == null || YiZhuList.Count == 0)
            {
                return;
            }
            // The row is removed first, and then its cached fee rows are dropped by YzCode. Child
            // rows that point at it are left in place.
            YiZhuList.Remove(yzModel);
            DelYzFareCache(yzModel.YzCode);
        }
        /// <summary>
        /// 删除指定的医嘱以及对应的子医嘱
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private void DeleteYzAndChilenYz(MzYzRecViewModel yzModel)
        {
            if (YiZhuList == null || YiZhuList.Count == 0)
            {
                return;
            }
            if (yzModel == null)
            {
                return;
            }
            // GetGroupYz is called with the row's own YzCode. Every row it returns is removed
            // along with its fee cache, and a null or empty result removes nothing.
            var lstYzModel = GetGroupYz(yzModel.YzCode);
            if (lstYzModel == null || lstYzModel.Count == 0)
            {
                return;
            }
            lstYzModel.ForEach(p =>
            {
                YiZhuList.Remove(p);
                DelYzFareCache(p.YzCode);
            });
        }
        
        /// <summary>
        /// 医嘱保存
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal void OnCommandYzSave(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            string strErr;
            // Both checks run before anything is saved. A null obj acts as a silent mode: failures
            // return without an alert, and ValidateYz with its confirmation is skipped entirely.
            if (!YzIsHaveFare(out strErr))
            {
                if (obj != null)
                {
                    WdWinUtils.Alert(strErr);
                }

                return;
            }
            if (!YiZhuIsHaveEmptyItem(YiZhuList.ToList(), out strErr))
            {
                if (obj != null)
                {
                    WdWinUtils.Alert(strErr);
                }

                return;
            }
            if (obj != null)
            {
                // Validation problems do not block the save by themselves; the user may still
                // choose to continue.
                string strInfo = ValidateYz(YiZhuList, YzCostCacheList);
                if (!string.IsNullOrWhiteSpace(strInfo))
                {
                    if (!WdWinUtils.WinConfirm(strInfo + "\r请检查医嘱数据是否完整，是否要继续保存？", "温馨提醒"))
                    {
                        return;
                    }
                }
            }
            // Copies of both lists are handed over, and nothing happens if SaveYz is not set.
            Fragment.SaveYz?.Invoke(YiZhuList.ToList(), YzCostCacheList.ToList());
        }
        /// <summary>
        /// 医嘱校验
        /// </summary>
        /// <param name="yiZhuList"></param>
        /// <returns></returns>
        private string ValidateYz(ObservableCollection<MzYzRecViewModel> yiZhuList, ObservableCollection<MzYzCostRecViewModel> yzCostCacheList)
        {
            if (yiZhuList == null || yiZhuList.Count == 0)
            {
                return "";
            }
            // Each row is validated together with only the fee rows that share its YzCode. A
            // non-empty result is written to SubmitResult, sets IsVildResult and is collected.
            // Rows that pass are not reset, so they keep any earlier result. The messages are
            // joined with "\r", and the result is an empty string when there are none.
            var lstYz = yiZhuList.ToList();
            var lstMsg = new List<string>();
            lstYz.ForEach(q =>
            {
                var yzMo = OrderValidate.Validate(q, yzCostCacheList.Where(p => p.YzCode == q.YzCode).ToList(), false, true);
                if (!string.IsNullOrWhiteSpace(yzMo.ValidateResult))
                {
                    q.SubmitResult = yzMo.ValidateResult;
                    q.IsVildResult = true;
                    lstMsg.Add(yzMo.ValidateResult);
                }
            });

            return string.Join("\r", lstMsg);
        }

        /// <summary>
        /// 医嘱提交
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal void OnCommandYzSubmit(object obj)
        {
            // Submit runs the same checks as save, but it always alerts on failure and always runs
            // ValidateYz before invoking SubmitYz.
            if (!CanEdit())
            {
                return;
            }
            string strErr;
            if (!YzIsHaveFare(out strErr))
            {
                WdWinUtils.Alert(strErr);
                return;
            }
            if (!YiZhuIsHaveEmptyItem(YiZhuList.ToList(), out strErr))
            {

                WdWinUtils.Alert(strErr);
                return;
            }
            string strInfo = ValidateYz(YiZhuList, YzCostCacheList);
            if (!string.IsNullOrWhiteSpace(strInfo))
            {
                if (!WdWinUtils.WinConfirm(strInfo + "\r请检查医嘱数据是否完整，是否要继续保存？", "温馨提醒"))
                {
                    return;
                }
            }
            Fragment.SubmitYz?.Invoke(YiZhuList.ToList(), YzCostCacheList.ToList());
        }
        #region 项目费用列表
        /// <summary>
        /// 添加项目信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal void OnCommandFyAdd(object obj)
        {
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandFyDel(object obj)
        {
            if (!CanEdit())
            {
                return;
            }
            // Fee rows can only be deleted when SYS_PA_100065 equals "是" exactly, with no
            // trimming; otherwise the command returns silently.
            if (!string.Equals(HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100065), "是"))
            {
                return;
            }
            if (SelectedYiZhuItem == null)
            {
                return;
            }
            if (SelectedYiZhuItem.Status > (int)EnmuRecStatus.完成)
            {
                Fragment.ParentFragment?.Messager?.Warning("当前医嘱已处理，无法进行操作！");
                return;
            }
            if (SelYiZhuFeiYongItem == null)
            {
                return;
            }
            // Fee rows whose Source is "-1" belong to the order item itself and are protected.
            if (string.Equals(SelYiZhuFeiYongItem.Source, "-1"))
            {
                Fragment.ParentFragment?.Messager?.Warning("此医嘱项目的费用，不允许修改删除操作");
                return;
            }
            if (WdWinUtils.WinConfirm("确认要删除 " + SelYiZhuFeiYongItem.ItemName + " 项目的费用吗?"))
            {
                // The fee row is removed from the shared cache, and ShowFareToView then redraws
                // the fees of the selected order.
                YzCostCacheList.Remove(SelYiZhuFeiYongItem);
                ShowFareToView(SelectedYiZhuItem);
            }
        }
        #endregion


        /// <summary>
        /// 医嘱类型切换后的操作
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYzlxChanged(object obj)
        {
            try
            {
                // Rows with no selection or with a status past 完成 are left unchanged.
                MzYzRecViewModel curModel = SelectedYiZhuItem;
                if (curModel == null)
                {
                    return;
                }
                if (curModel.Status > (int)EnmuRecStatus.完成)
                {
                    return;
                }
                // YzThing is cleared and the columns are reset for the new type. Defaults are
                // looked up through CisUtils.GetDefValue by the row type name and then applied
                // with SetDefColumnValue.
                curModel.YzThing = "";
                SetJzColumn(curModel);
                string rowTypeName = RowTypeName(curModel);
                var defVal = CisUtils.GetDefValue(rowTypeName);
                SetDefColumnValue(defVal);
            }
            catch (Exception ex)
            {
                // Errors here go to the parent's Messager instead of a blocking alert.
                Fragment.ParentFragment?.Messager?.Send("医嘱类型切换后错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 过滤医嘱数据
        /// </summary>
        /// <param name="type"></param>
        private void FilterYiZhuDataSource(string type)
        {
            // The cache is refilled from OpenYiZhuDatas only when it holds fewer than 100 more
            // items. Example: with a cache of 150 and data of 40 the difference is 110, so the
            // cache is kept; with 40 and 40 it is refilled.
            if (OpenYiZhuDatasCache.Count - OpenYiZhuDatas.Count < 100)
            {
                OpenYiZhuDatasCache = OpenYiZhuDatas.ToList();
            }
            // Only rows whose YzTypeCode equals type are kept in OpenYiZhuViewDatas.
            OpenYiZhuViewDatas = OpenYiZhuDatasCache.FindAll((p) =>
           {
               return (p as MzYzRecViewModel).YzTypeCode == type;
           }).ToList();
        }
        /// <summary>
        /// 医嘱项目医嘱复用
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYzfyChanged(object obj)
        {
        }
    }
}
