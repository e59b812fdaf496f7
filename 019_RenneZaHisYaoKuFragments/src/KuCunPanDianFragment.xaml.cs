/*
 * Shows a paged list of YkInventoryRec records for a date range, loaded through YkInventoryRecApi,
 * and offers commands to create, rename, delete, open, set a location for and carry over
 * (JieZhuan) a record. The constructor sets the module id, then InitializeData fills the lookup
 * dictionaries in Model and runs the first refresh. InitialCommand binds the command handlers to
 * Model. Rename, delete and carry-over are allowed only while a record's status equals the 正在盘点
 * code. OnCommandRefresh rebuilds Model.Items from Model's paging and date fields, and most
 * successful server calls end by calling it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.Controls.Excel;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class KuCunPanDianFragment
    {
        //模块Id
        public static int MODULE_ID = 401500;

        public KuCunPanDianFragment()
        {
            // ModuleId is set after InitializeComponent and before InitializeData. InitializeData
            // is async void, so the constructor does not wait for anything it starts.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            InitializeData();
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        private async void InitializeData()
        {
            try
            {
                //医院编码
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                // Maps UserAcct to Name. If Query returns null, Users becomes null instead of
                // throwing. A repeated UserAcct makes ToDictionary throw, which the catch below
                // reports as an initialization error.
                Model.Users = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary<CachedUser, object, object>(k => k.UserAcct, v => v.Name);
                // Maps each status Id to its display name, with the same null and duplicate-key
                // behaviour as Users.
                Model.States = HisLocalCacheUtil.LoadBaseDict(BaseDictTypeEnum.盘点状态.GetCode())?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
                // Places becomes the item source of the location picker opened by OnCommandDetail.
                Model.Places = HisLocalCacheUtil.YaoKuMap(false, false, "");
                // OnCommandRefresh catches its own exceptions, so a failed first load is reported
                // there and not by this catch.
                OnCommandRefresh(null);
                this.Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "数据初始化错误", IconType.Warning);
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            // The base commands are set up first, then the handlers of this fragment are attached
            // to Model.
            base.InitialCommand();
            Model.CommandEdit = new ActionCommand(OnCommandEdit);
            Model.CommandDetail = new ActionCommand(OnCommandDetail);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            Model.CommandJieZhuan = new ActionCommand(OnCommandJieZhuan);
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
        }

        /// <summary>
        /// 网络提交库位
        /// </summary>
        /// <param name="model"></param>
        /// <param name="item"></param>
        /// <param name="check"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task NetworkSubmitPlace(YkInventoryRec model, object item, bool check)
        {
            // item is the value picked in the location panel (its ValuePath is Id). It is sent as
            // both lockBuddy and ascOrDesc, next to a fixed orderBy string. check comes from the
            // caller, and OnCommandDetail passes true.
            await YkInventoryRecApi.SetPlace(new System.Collections.Generic.Dictionary<string, object>()
            {
                {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                {"lockBuddy", item},
                {"id", model.Id},
                {"orderBy","lockBuddy desc,rackNo asc,levelNo asc,tray asc,lockCode asc" },
                {"ascOrDesc", item},
                {"check", check}
            });
            // Reached only if SetPlace did not throw. The refresh that follows reloads the record
            // with its new state.
            Model.Message = "设置成功!";
            Model.MessageLevel = IconType.Success;
            OnCommandRefresh(null);
        }

        /// <summary>
        /// 网络提交新增
        /// </summary>
        /// <param name="pdName"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task NetworkSubmitAdd(string pdName)
        {
            // Id is sent as 0 here. CreateUserId joins hospital code and user account with no
            // separator, so code H1 and account u2 give H1u2.
            await YkInventoryRecApi.Save(new YkInventoryRec()
            {
                InventoryName = pdName,
                CreateUserId = RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                Id = 0
            });
            Model.Message = "新建成功!";
            Model.MessageLevel = IconType.Success;
            OnCommandRefresh(null);
        }
        /// <summary>
        /// 网络提交修改
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pdName"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task NetworkSubmitEdit(YkInventoryRec model, string pdName)
        {
            // Only Id, the new name and the record's own hospital code are sent.
            await YkInventoryRecApi.Save(new YkInventoryRec()
            {
                Id = model.Id,
                InventoryName = pdName,
                HospitalCode = model.HospitalCode
            });
            // No refresh follows here. Only the in-memory item gets the new name, so the current
            // page is not reloaded.
            model.InventoryName = pdName;
            Model.Message = "修改保存成功!";
            Model.MessageLevel = IconType.Success;
        }

        /// <summary>
        /// 打印命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj) => Model.ShowMessage("暂未实现", IconType.Error);

        /// <summary>
        /// Excel命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // Exports the rows of Grid to an Excel file titled 库存盘点清单.
            ExcelExport.ExportExcel(this, Grid, "库存盘点清单");
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "正在查询";
                Model.MessageLevel = IconType.Info;
                // A pager can pass the page number as obj. A null or non-int obj falls back to the
                // current PageIndex, so obj 3 loads page 3 and null reloads the same page.
                var page = obj as int? ?? Model.PageIndex;
                // The blocking wait text is shown only while the list is empty. A reload over
                // existing rows keeps them visible.
                Model.WaitMessage = Model.Items.Count == 0 ? "正在查询" : null;
                // The range runs from midnight of DateStart to the end of DateEnd, both converted
                // to long timestamps.
                var list = await YkInventoryRecApi.List(new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                    {"beginDate", DateTimeUtil.DateTimeToLongTimeStamp(Model.DateStart.Date)},
                    {"endDate", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(Model.DateEnd)) }
                }, Model.PageSize,page);
                // Paging state changes only after a successful call, so a failed request leaves
                // the previous page and total in place.
                Model.PageIndex = page;
                Model.PageTotal = list.Total;
                Model.Items = new ObservableCollection<YkInventoryRec>(list.DataList);
                Model.ShowMessage(string.Format("已加载{0}条记录", Model.Items.Count), IconType.Success);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Clears the wait text on success and on failure alike.
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 详情命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandDetail(object obj)
        {
            Model.ConfirmSelectedItem(selectedItem => {
                try
                {
                    // A running record with no HeBingBatchNo first needs a location, so the picker
                    // opens. Any other record opens its detail fragment directly.
                    if (selectedItem.Status == InvRecStatusEnum.正在盘点.GetCode() && !selectedItem.HeBingBatchNo.HasValue)
                    {
                        var fragment = new ComboBoxPanel("请选择库位", "请选择要盘点的库位")
                        {
                            ValuePath = "Id",
                            DisplayPath = "DictValue",
                            Items = Model.Places,
                            ActionTask = item =>
                            {
                                // The task is returned to the panel, which awaits the submit and
                                // the refresh that follows it.
                                return NetworkSubmitPlace(selectedItem, item, true);
                            }
                        };
                        FragmentStackPush(new FragmentHolder(fragment));
                    }
                    else
                    {
                        FragmentStackPush(new FragmentHolder(new PanDianMingXiFragment(selectedItem), true));
                    }
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex);
                }
            });
        }
        /// <summary>
        /// 编辑命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandEdit(object obj)
        {
            Model.ConfirmSelectedItem(selectedItem => {
                try
                {
                    // The name can be changed only while the record is in the running status.
                    // Otherwise a message explains the refusal.
                    if (selectedItem.Status == InvRecStatusEnum.正在盘点.GetCode())
                    {
                        var fragment = new TextInputPanel("新建盘点", "请输入盘点名称", selectedItem.InventoryName)
                        {
                            Task = async pdName =>
                            {
                                await NetworkSubmitEdit(selectedItem, pdName);
                            }
                        };
                        FragmentStackPush(new FragmentHolder(fragment));
                    }
                    else
                    {
                        Model.ShowMessage("盘点清单【"+selectedItem.InventoryName+"】已开始盘点不能修改名称!");
                    }
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex);
                }
            });
        }
        /// <summary>
        /// 结转命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandJieZhuan(object obj) => Model.ConfirmSelectedItem(async item => {
            // One try/catch/finally covers both dialogs and both server calls, so errors from any
            // of them end up in ShowMessage.
            try
            {
                if (item.Status == InvRecStatusEnum.正在盘点.GetCode())
                {
                    // Answering No leaves without calling the server.
                    if (MessageBox.Show(ParentWindow, "是否批量检测是否完成盘点(更新已用)?", "结转库存", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // A second confirmation appears only when Check returns more than 0. A
                        // result of 0 or less goes straight to JieZhuan. Declining the second
                        // prompt returns early, and the finally still clears WaitMessage.
                        if (await YkInventoryRecApi.Check(item.Id) > 0 && MessageBox.Show(ParentWindow, $"盘点清单已完成!编辑备注的为盘损盘盈(5号债务人)是否继续?,", "结转库存", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            return;
                        Model.WaitMessage = "正在结转库存!";
                        await YkInventoryRecApi.JieZhuan(item.Id);
                        // OnCommandRefresh is not awaited, so the success message is set while the
                        // reload is still pending.
                        OnCommandRefresh(null);
                        Model.ShowMessage("结转成功", IconType.Success);
                    }
                }
                else
                {
                    // The exception is caught a few lines below and shown as a message. The server
                    // is not called.
                    throw new Exception("盘点清单不是正在盘点状态无法执行!");
                }
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        });

        /// <summary>
        /// 新增命令
        /// </summary>
        /// <param name="parameter"></param>
        protected override void OnCommandAdd(object parameter)
        {
            // The input is prefilled with today's date in the pattern yyyy年MM月dd日盘点, and the user
            // can edit it before submitting.
            var fragment = new TextInputPanel("新建盘点", "请输入盘点名称", "")
            {
                Text = DateTime.Today.ToString("yyyy年MM月dd日盘点"),
                Task = async pdName =>
                {
                    await NetworkSubmitAdd(pdName);
                }
            };
            FragmentStackPush(new FragmentHolder(fragment));
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        /// <param name="item"></param>
        protected override async void OnExecuteDel(object item)
        {
            try
            {
                // Going through dynamic makes the cast to YkInventoryRec happen at run time. Any
                // other type throws here and is reported by the catch.
                dynamic selectedItem = item;
                YkInventoryRec model = selectedItem;
                // Only running records can be deleted. For any other status, only an error message
                // is shown.
                if (model.Status == InvRecStatusEnum.正在盘点.GetCode())
                {
                    this.Model.WaitMessage = "正在删除";
                    await YkInventoryRecAutoApi.Delete(model.Id);
                    // The row is removed locally rather than by reloading, so PageTotal keeps its
                    // old value until the next refresh.
                    Model.Items.Remove(model);
                    Model.ShowMessage("库存盘点单 " + model.InventoryName + " 已删除!", IconType.Success);
                }
                else
                {
                    Model.ShowMessage("库存盘点单 " + model.InventoryName + " 状态不是正在盘点无法删除!", IconType.Error);
                }
                model = null;
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Runs after both branches and after errors, so the 正在删除 wait text never stays on
                // screen.
                Model.WaitMessage = null;
            }
        }
    }
}
