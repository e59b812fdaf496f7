/*
 * Lists audited stock, transfer and price-adjustment bills page by page and opens, deletes or
 * exports the selected one. The constructor fills the bill-type table and users, then starts the
 * first refresh. That refresh and the later ones call a paged list API with the current user,
 * hospital, date range and a department scope chosen from the store-control settings. Edit and
 * delete both branch on `Model.TypeIndex`, so that index must stay in step with the order of
 * `Model.BillTypes`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.His.YaoKu.Constant;
using System.ComponentModel;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;
using System.Collections.ObjectModel;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Controls.Excel;
using System.Windows;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoKu.Fragments
{
    [DesignTimeVisible(false)]
    public partial class RuChuKuTiaoJiaEditFragment : FragmentList
    {
        public static int MODULE_ID = 401600;
        /// <summary>
        /// ctor
        /// </summary>
        public RuChuKuTiaoJiaEditFragment()
            : base()
        {
            InitializeComponent();
            // The module id is set after `InitializeComponent` and before `InitializeData`, so it
            // is in place before the first refresh is issued.
            Model.ModuleId = MODULE_ID;

            InitializeData();
        }

        private void InitializeData()
        {
            // `OnCommandRefresh` is async void and clears the wait message in its own `finally`.
            // This flag lets the `finally` below clear it only when setup failed before the
            // refresh was started.
            var refreshStarted = false;
            try
            {
                Model.WaitMessage = "正在获得数据...";

                // The null-conditional leaves `Users` null when the cache query returns null. A
                // repeated `UserAcct` makes `ToDictionary` throw, which is reported by the catch
                // below.
                Model.Users = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary(u => (Object)u.UserAcct, u => (Object)u.Name);

                // The labels depend on `SysConstant.IsControlKuFang`, while the keys stay fixed.
                // Entry order matters because `TypeIndex` 0–5 is matched against it in the edit
                // and delete branches.
                Model.BillTypes = new Dictionary<object, object>()
                {
                    { "入库单", !SysConstant.IsControlKuFang ? "药品零售单" : "药品入库单" },
                    { "出库单", !SysConstant.IsControlKuFang ? "药品调拨" : "药品出库单" },
                    { "调价单", !SysConstant.IsControlKuFang ? "药品调剂价格调价单" : "药品成本调价单" },
                    { "灵售调价单", !SysConstant.IsControlKuFang ? "药品零售调价单" : "药品灵售调价单" },
                    { "调库单", !SysConstant.IsControlKuFang ? "药品调库单" : "药房调库单" },
                    { "养生房审核", !SysConstant.IsControlKuFang ? "药品养生房审核单" : "药品入库单" },
                };
                // Index 0 selects the first entry, so the first load lists that bill type.
                Model.TypeIndex = 0;

                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                refreshStarted = true;
                // Passing null makes the refresh reuse the current `Model.PageIndex`.
                OnCommandRefresh(null);

                Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "初始化失败", IconType.Error);
            }
            finally
            {
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

            Model.CommandEdit = new RenneZa.Common.Command.ActionCommand(OnCommandEdit, 500);
            Model.CommandDetail = new RenneZa.Common.Command.ActionCommand(OnCommandDetail, 500);
            Model.CommandRefresh = new RenneZa.Common.Command.ActionCommand(OnCommandRefresh, 500);
            Model.CommandExcel = new RenneZa.Common.Command.ActionCommand(OnCommandExcel, 500);
            Model.CommandPrint = new RenneZa.Common.Command.ActionCommand(OnCommandPrint, 500);
        }

        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("暂不支持打印", IconType.None);
        }

        private void OnCommandExcel(object obj)
        {
            ExcelExport.ExportExcel(this, Grid, "药品出库单信息", false);
        }

        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "";
                Model.MessageLevel = IconType.Info;

                // A boxed int such as 3 selects page 3. Null, or any non-int argument, falls back
                // to the current page.
                var pageIndex = obj as Nullable<Int32> ?? Model.PageIndex;

                // The blocking wait text only appears while the grid is empty, so refreshes over
                // existing rows do not cover the list.
                Model.WaitMessage = Model.Items.Count == 0 ? "正在获取信息..." : null;

                // The scope stays 0 unless store control is on. Control type 1 scopes by the user
                // id, type 2 by the department id, and any other type keeps 0.
                var deptId = (long)0;
                var controlType = SysConstant.ControlKuFangType;
                if (SysConstant.IsControlKuFang)
                {
                    if (controlType == 1)
                    {
                        deptId = RenneZa.His.Common.His.his.UserId;
                    }
                    else if (controlType == 2)
                    {
                        deptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                    }
                }

                Paged<object> data = await Api.V2.His.Api.YkCoreApi.ListByPage(Model.BillTypeValue,
                        new Dictionary<string, object>()
                        {
                        {"askedUserId",RenneZa.His.Common.His.his.UserId},
                        {"hospitalCode",RenneZa.His.Common.His.his.HospitalCode},
                        {"dateStart",Model.DateStart},
                        {"dateEnd",DateTimeUtil.DateTimeToEnd(Model.DateEnd)},
                        {"auditStatus","审核"},
                        {"controlFangType",controlType},
                        {"deptId",deptId},
                        }, Model.PageSize, pageIndex);

                // The page index and items are assigned only after the call succeeds. On failure
                // the grid keeps its previous page and rows.
                Model.PageIndex = pageIndex;
                Model.PageTotal = data.Total;
                // The collection is replaced rather than cleared, so the count shown next reflects
                // only this page.
                Model.Items = new ObservableCollection<object>(data.DataList);
                Model.ShowMessage(string.Format("已加载{0}条信息.", Model.Items.Count), IconType.Info);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                Model.WaitMessage = null;

            }
        }

        private void OnCommandDetail(object obj)
        {
            // Detail and edit open the same fragment in `ViewMode.Edit`.
            OnCommandEdit(obj);
        }

        private void OnCommandEdit(object obj)
        {
            // The callback runs only for the item that `ConfirmSelectedItem` hands back.
            Model.ConfirmSelectedItem(selectedItem =>
            {
                try
                {

                    // When the opened bill fragment closes, the list reloads its current page so
                    // changes made there appear.
                    Action CloseAction = () =>
                    {
                        OnCommandRefresh(null);
                    };

                    // Indexes 0 to 5 each open a different bill fragment. Any other index opens
                    // nothing.
                    if (Model.TypeIndex == 0)
                    {
                        // `BillNo` is bound at run time through `dynamic`. An item without that
                        // member throws here, and the catch below reports it.
                        var fragment = new YaoPinRuKuFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                    else if (Model.TypeIndex == 1)
                    {
                        var fragment = new YaoPinChuKuFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                    else if (Model.TypeIndex == 2)
                    {
                        var fragment = new ChengBenTiaoJiaFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                    else if (Model.TypeIndex == 3)
                    {
                        var fragment = new LingShouTiaoJiaFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                    else if (Model.TypeIndex == 4)
                    {
                        var fragment = new YaoPinDiaoBoFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                    else if (Model.TypeIndex == 5)
                    {
                        var fragment = new YaoFangShenLingFragment(((dynamic)selectedItem).BillNo, ViewMode.Edit) { CloseAction = CloseAction };
                        FragmentStackPush(new FragmentHolder(fragment), -1);
                    }
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex);
                }
            });
        }

        /// <summary>
        /// Each branch awaits a type-specific delete keyed by bill number and hospital code. If the
        /// API throws, control jumps to the catch before the row is removed.
        /// </summary>
        protected override async void OnExecuteDel(Object selectedItem)
        {
            try
            {
                Model.WaitMessage = "正在删除单据...";
                //入库
                if (Model.TypeIndex == 0)
                {
                    await Api.V2.His.Api.YkInStockRecApi.Delete(((dynamic)selectedItem).BillNo, RenneZa.His.Common.His.his.HospitalCode);
                }
                //出库
                else if (Model.TypeIndex == 1)
                {
                    await YkOutStockRecApi.Delete(((dynamic)selectedItem).BillNo, RenneZa.His.Common.His.his.HospitalCode);
                }
                //成本调价
                else if (Model.TypeIndex == 2)
                {
                    await YkPriceAdjustmentRecApi.Delete(((dynamic)selectedItem).BillNo, RenneZa.His.Common.His.his.HospitalCode);
                }
                //零售调价
                else if (Model.TypeIndex == 3)
                {
                    await YkRetailPriceAdjustmentRecApi.Delete(((dynamic)selectedItem).BillNo, RenneZa.His.Common.His.his.HospitalCode);
                }
                //调拨
                else if (Model.TypeIndex == 4)
                {
                    await YkTransferRecApi.Delete(((dynamic)selectedItem).BillNo, RenneZa.His.Common.His.his.HospitalCode);
                }

                // The row is removed locally instead of reloading, so the current page and the
                // other rows stay as they were.
                Model.Items.Remove(selectedItem);

                // `BillNo` is read again from the removed item, which is still held in
                // `selectedItem`.
                Model.ShowMessage($"已成功删除[{((dynamic)selectedItem).BillNo}]", IconType.Info);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Cleared in every case, since this method set the wait message itself at the
                // start.
                Model.WaitMessage = null;
            }
        }
    }
}
