/*
 * Drives a WPF form for one price-adjustment document whose rows pair a quantity with an old and a
 * new retail price. The constructor sets the view mode and starts InitializeData, which fills
 * lookup tables from the network and the local cache and, given a document id, loads that document
 * through NetworkLoadData. The commands wired in InitialCommand all act on the shared Model: Add
 * appends blank rows, Statistics recomputes row amounts and totals, and DoCommit runs validation,
 * statistics and the save call in that order. Audit and Back send only the document number and
 * close the window when the call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YaoKu.Constant;
using HisApplication = RenneZa.His.Common.His;

namespace RenneZa.His.YaoKu.Fragments
{
    [DesignTimeVisible(false)]
    public partial class LingShouTiaoJiaFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId at the start of InitializeData, so every instance reports the
        /// same module id.
        /// </summary>
        public static int MODULE_ID = 401400;
        /// <summary>
        /// Optional callback run once the window has closed, after the base class has finished its
        /// own close handling.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// 关闭窗体时
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs after base.OnClosed, so the callback sees a window that is already closed; a
            // null callback is skipped.
            CloseAction?.Invoke();
        }

        public LingShouTiaoJiaFragment()
        {
            InitializeComponent();
            InitializeData();
        }


        /// <summary>
        /// A blank or whitespace documentId forces Add mode whatever mode is passed, because there
        /// is no document to edit, audit or view.
        /// </summary>
        public LingShouTiaoJiaFragment(string documentId, ViewMode mode)
        {
            InitializeComponent();
            Model.Mode = string.IsNullOrWhiteSpace(documentId) ? ViewMode.Add : mode;
            InitializeData(documentId);
        }

        /// <summary>
        /// 初始化命令。
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();

            //重写父类的保存命令
            Model.CommandSave = new ActionCommand(OnCommandSave, 500);

            //提交
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit, 500);

            //审核
            Model.CommandAudit = new ActionCommand(OnCommandAudit, 500);

            //返回
            Model.CommandBack = new ActionCommand(OnCommandBack, 500);

            //刷新：重新加载单据。
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh, 500);

            //导出：生成文件。
            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);

            //打印
            Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);

            //统计：
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
        }

        /// <summary>
        /// 初始化数据。
        /// </summary>
        private async void InitializeData(string documentId = null)
        {
            try
            {
                // Every path ends in the finally block, which clears WaitMessage, so the busy
                // indicator cannot stay up after a load failure.
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "正在初始化数据...";

                //添加、编辑、审核、查看
                switch (Model.Mode)
                {
                    // Add and Edit make the grid editable; Audit and View keep it read-only, and
                    // the Excel export later picks its grid from this flag.
                    case ViewMode.Add:
                        Model.IsEditable = true;
                        Title = Model.Title = "零售调价管理>新增";
                        break;

                    case ViewMode.Edit:
                        Model.IsEditable = true;
                        Title = Model.Title = $"零售调价管理>编辑({documentId})";
                        break;

                    case ViewMode.Audit:
                        Model.IsEditable = false;
                        Title = Model.Title = $"零售调价管理>审核({documentId})";
                        break;

                    case ViewMode.View:
                        Model.IsEditable = false;
                        Title = Model.Title = $"零售调价管理>查看({documentId})";
                        break;
                }

                // Defaults to the current user; NetworkLoadData overwrites both values with the
                // document's stored author when an id is given.
                Model.Author = HisApplication.his.UserAccount;
                Model.AuthorName = HisApplication.his.UserName;

                //网络基础数据。
                var model = Model;
                // Units are keyed by the id turned into a string, and the same lookup is reused
                // for both the "unit" and the "min_unit" grid columns.
                model.Units = (await RenneZa.Api.V2.His.Api.BaseUnitApi.List(HisApplication.his.HospitalCode))?.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                Model.KVColumns = new Dictionary<string, IDictionary<object, object>> { { "unit", Model.Units }, { "min_unit", Model.Units } };

                //基础数据。
                var dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx)?.OrderBy(d => d.Id).ToList();
                Model.Dosages = dosages.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                //基础数据，使用方法。
                var ways = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Wfs);
                Model.Waies = ways.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                // A single choice is preselected (index 0); with none or several, -1 leaves the
                // selector empty so the user must choose. DoCommit resets this in the same way.
                Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;

                //基础数据。药库、药房。
                Model.Places = HisLocalCacheUtil.YaoKuMap(false,false,"");
                Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;

                //基础数据。药品。
                var materials = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Keyed by GeneralizeBarCode, so rows are matched to their display name through
                // that code.
                Model.MaterialModes = materials.ToDictionary(k => (object)k.GeneralizeBarCode, v => (object)v.StandardName);

                //文档编号
                if (!string.IsNullOrWhiteSpace(documentId))
                {
                    Model.WaitMessage = "正在获取单据...";
                    await NetworkLoadData(documentId);
                }

                Model.IsEnableDate = true;
                Model.HospitalCode = HisApplication.his.HospitalCode;
                Model.ClearError();
                Focus();

                //如果开启了维护模式就不能添加了
                if (HisApplication.his.YaoPinBelvoVanEnable && Model.Mode != ViewMode.View)
                {
                    MessageBox.Show(ParentWindow, "HIS药品维护功能已开启，禁止操作零售调价！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    (Model.CommandAdd as ActionCommand).Executable = false;
                    (Model.CommandSave as ActionCommand).Executable = false;
                    (Model.CommandSubmit as ActionCommand).Executable = false;
                }
            }
            catch (Exception e)
            {
                Model.ShowMessage(e, "加载数据失败：", IconType.Warning);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 异步加载网络数据
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        private async Task NetworkLoadData(string documentId)
        {
            //文档
            dynamic data = await RenneZa.Api.V2.His.Api.YkRetailPriceAdjustmentRecApi.GetModel(HisApplication.his.HospitalCode, documentId);

            // A null response leaves the current Model untouched, and no error is raised.
            if (data != null)
            {
                var model = data.model;
                string author = model.author ?? "";
                var user = LocalCachedQuery<CachedUser>.New().Query().Find(u => u.UserAcct.Equals(model.author));

                Model.Remark = model.remark;
                Model.TotalNumber = NumberUtil.ToDecimal(model.totalNumber);
                Model.TotalDifference = NumberUtil.ToDecimal(model.totalDifference);
                Model.DocumentNumber = model.documentNumber;
                Model.ManufacturerId = model.manufacturerId;
                // Falls back to the manufacturer id when the name is blank, so the field is never
                // shown empty when an id exists.
                Model.ManufacturerName = string.IsNullOrWhiteSpace(model.manufacturerName) ? model.manufacturerId : model.manufacturerName;
                Model.CreateDate = model.createDate;

                // DoCommit sends loginUser as hospital code plus account, so the stored author
                // carries that prefix; stripping the hospital code gives back the bare account,
                // and AuthorName falls back to it when no cached user matches.
                Model.Author = author.Replace(HisApplication.his.HospitalCode, "");
                Model.AuthorName = user?.Name ?? Model.Author;

                // The way is matched on the dictionary value (the id) and the place on the key,
                // with placeId turned into a string first; an unmatched value gives -1, which
                // leaves the selector empty.
                Model.WayIndex = Model.Waies.ToList().FindIndex(m => string.Equals(m.Value, model.admWay));
                Model.PlaceIndex = Model.Places.ToList().FindIndex(m => string.Equals(m.Key, model.placeId + ""));

                //历史数据。
                var detailList = data.detailList;
                // Each detail row is enriched by HisUtils.SetYaoPinInfo, keyed by its hisCode,
                // before the rows are bound to the grid.
                foreach (dynamic detail in detailList ?? new List<object>())
                {
                    HisUtils.SetYaoPinInfo(detail.hisCode, detail);
                }
                Model.Items = new ObservableCollection<object>(detailList);
                // The place stays locked while the document has rows, so rows already entered
                // cannot end up under a different place. Add and delete keep this rule.
                Model.IsEnablePlace = Model.Items.Count == 0;
            }
        }

        /// <summary>
        /// 打印命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("功能还未开发，敬请期待。", IconType.Error);
        }

        /// <summary>
        /// 导出单据为Excel文件
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // Exports whichever grid is in use: the editable one in Add and Edit, the read-only
            // one in Audit and View.
            ExcelExport.ExportExcel(this, Model.IsEditable ? GridEditable : GridReadonly, "零售调价单");
        }

        /// <summary>
        /// 审核命令。
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandAudit(object obj)
        {
            // Only an OK answer goes on; Cancel or closing the dialog returns without calling the
            // server.
            if (MessageBox.Show(ParentWindow, "请认真核对调价单据，确定无误后选【是】进入审核界面，由本单位药品管理人员审核并确认。", "提示", MessageBoxButton.OKCancel,
                    MessageBoxImage.Question) != MessageBoxResult.OK) return;

            try
            {
                Model.WaitMessage = "正在获取审核数据...";
                var str = await RenneZa.Api.V2.His.Api.YkRetailPriceAdjustmentRecApi.Audit(new Dictionary<string, object>
                {
                    { "hospitalCode", HisApplication.his.HospitalCode},
                    { "loginUser", HisApplication.his.HospitalCode + HisApplication.his.UserAccount },
                    { "documentNumber", Model.DocumentNumber },
                });
                Model.WaitMessage = null;
                // The message shows whatever text the audit call returned, then the window closes.
                MessageBox.Show(ParentWindow, $"{str} 审核完成，请进入有效期核对界面进行审核！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
            catch (Exception e)
            {
                Model.ShowMessage(e);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 返回命令，更改单据状态为已保存。
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandBack(object obj)
        {
            if (MessageBox.Show(ParentWindow, "请确认已认真核对调价单据，发现问题点否后选【是】进行返回操作，返回后单据状态为已保存。", "提示",
                    MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK) return;

            try
            {
                Model.WaitMessage = "正在获取审核数据...";
                // Sends the same three fields as Audit; the server result is not used, and success
                // is only reported in a message before the window closes.
                await RenneZa.Api.V2.His.Api.YkRetailPriceAdjustmentRecApi.Back(new Dictionary<string, object>
                {
                    { "hospitalCode", HisApplication.his.HospitalCode},
                    { "loginUser", HisApplication.his.HospitalCode + HisApplication.his.UserAccount },
                    { "documentNumber", Model.DocumentNumber },
                });
                Model.WaitMessage = null;
                MessageBox.Show(ParentWindow, "操作成功，请及时修改单据相关信息并以合适的方式与相关人员沟通正在修改。", "提示", MessageBoxButton.OK,
                    MessageBoxImage.Information);
                Close();
            }
            catch (Exception e)
            {
                Model.ShowMessage(e);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="parameter"></param>
        protected override void OnCommandAdd(object parameter)
        {
            //清空错误
            Model.ClearError();

            //输入验证
            if (string.IsNullOrWhiteSpace(Model.PlaceValue))
            {
                Model.SetError("请先选择药剂科!", "PlaceValue");
                Model.ShowMessage(Model.ErrorMessage, IconType.Error);
                return;
            }

            // Rows are ExpandoObjects so they can be cast to IDictionary<string, object>, which
            // OnCommandStatistics and DoCommit both rely on. Numbers start as the string "0", and
            // the statistics code reads every value back as text so that strings and decimals both
            // parse.
            dynamic item = new System.Dynamic.ExpandoObject();
            item.opgRegQty = "0";       //数量
            item.newRetailPrice = "0";  //新零售价
            item.oldRetailPrice = "0";  //原零售价
            item.oldRetailAmount = "0"; //原零售金额
            item.newRetailAmount = "0"; //新零售金额
            item.isNew = true;
            Model.Items.Add(item);

            // Once a row exists the place is locked, and the new row becomes the selected one so
            // the grid moves to it.
            Model.IsEnablePlace = false;
            Model.SelectedItem = item;
        }

        /// <summary>
        /// 刷新命令--重新加载单据。
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                // A document that has never been saved has no number, so refresh does nothing for
                // it.
                if (string.IsNullOrEmpty(Model.DocumentNumber)) return;

                Model.Message = "正在读取数据...";
                Model.MessageLevel = IconType.None;
                // The blocking wait overlay appears only when no rows are loaded yet; otherwise
                // only the status message shows progress.
                Model.WaitMessage = Model.Items == null ? "正在读取数据..." : null;

                await NetworkLoadData(Model.DocumentNumber);
                Model.ShowMessage($"共{Model.Items.Count}条药品记录", IconType.Success);
            }
            catch (Exception e)
            {
                // Errors go into the status line instead of a dialog, so a failed refresh does not
                // interrupt the user.
                Model.MessageLevel = IconType.Error;
                Model.Message = "药品数据读取异常，" + e.GetMessage();
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandStatistics(dynamic obj)
        {
            //统计
            decimal number = 0, difference = 0;
            // Rewrites oldRetailAmount, newRetailAmount and retailDifference on each live row, so
            // the grid shows the recomputed values along with the new totals.
            foreach (dynamic item in Model.Items)
            {
                // The quantity is the typed 实盘 (takeNumberActu, checked by Validate; 0 while not typed, as
                // Validate needs the key absent then). It goes through long.Parse, so a fractional or empty
                // quantity throws here. Under DoCommit that exception is shown as a save or submit failure.
                object typed = ((IDictionary<string, object>)item).TryGetValue("takeNumberActu", out object actu) ? actu : 0;
                decimal storks = long.Parse($"{typed}");
                // Values are read back as text so rows holding strings ("0") and rows holding
                // decimals both parse. For quantity 3, original price 2.00 (set by the pick) and new
                // price 2.50, the original amount is 6.00, the new amount 7.50 and the difference 1.50.
                item.oldRetailAmount = storks * decimal.Parse($"{item.oldRetailPrice}");
                item.newRetailAmount = storks * decimal.Parse($"{item.newRetailPrice}");
                item.retailDifference = item.newRetailAmount - decimal.Parse($"{item.oldRetailAmount}");
                number += storks;
                difference += item.retailDifference;
            }
            // With no rows both totals are 0.
            Model.TotalNumber = number;
            Model.TotalDifference = difference;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommandSave(object parameter)
        {
            DoCommit();
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommandSubmit(object parameter)
        {
            // Same path as Save; the only difference is the status sent, "2" here against "1" for
            // Save.
            DoCommit(false);
        }

        /// <summary>
        /// 保存、提交操作
        /// </summary>
        /// <param name="isSave"></param>
        private async void DoCommit(bool isSave = true)
        {
            string mode = isSave ? "保存" : "提交";
            try
            {
                //输入验证
                if (Model.Validate())
                {
                    // Statistics run before the request is built, so the row amounts and the
                    // totals sent match the current quantities and prices.
                    OnCommandStatistics(null);
                    Model.WaitMessage = "正在" + mode + "数据...";
                    var items = Renneza.Service.Client.Data.DbDataConvert
                        .ParseCameCaseList<Dictionary<string, object>>(Model.Items.Select<dynamic, IDictionary<string, object>>(item =>
                        {
                            // Clears the para member on the live row object itself, not on a copy,
                            // before the rows are converted for sending.
                            item.para = null;
                            return (IDictionary<string, object>)item;
                        }).ToList(), '_');
                    var detailList = new List<object>();
                    items.ForEach(item =>
                    {
                        var row = new Dictionary<string, object>();
                        foreach (var pair in item)
                        {
                            //日期转时间戳
                            row[pair.Key] = pair.Value is DateTime ? DateTimeUtil.DateTimeToLongTimeStamp((DateTime)pair.Value) : pair.Value;
                        }
                        detailList.Add(row);
                    });
                    // The rows travel as one JSON string in the detailList field, not as a nested
                    // object.
                    var jsonDetailList = Newtonsoft.Json.JsonConvert.SerializeObject(detailList, Renneza.Service.Client.ServiceRequestV2.CamelCaseSettings);
                    var content = await RenneZa.Api.V2.His.Api.YkRetailPriceAdjustmentRecApi.Save(new Dictionary<string, object>
                    {
                        {"createDate", Model.CreateDate},
                        {"admWay", Model.WayValue},
                        {"placeId", Model.PlaceValue},
                        {"totalDifference", Model.TotalDifference},
                        {"totalNumber", Model.TotalNumber},
                        {"manufacturerName", Model.ManufacturerName},
                        {"remark", Model.Remark},
                        {"status", isSave ? "1" : "2"},
                        {"loginUser", HisApplication.his.HospitalCode + HisApplication.his.UserAccount},
                        {"hospitalCode", HisApplication.his.HospitalCode},
                        {"detailList", jsonDetailList},
                        {"documentNumber", Model.DocumentNumber},
                    });

                    //清空视图
                    if (Model.Mode != ViewMode.Add)
                    {
                        MessageBox.Show(ParentWindow, $"{mode}完成，单号：{content}。", mode + "完成", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                        Close();
                    }
                    else
                    {
                        Model.Remark = null;
                        Model.TotalNumber = 0;
                        Model.TotalDifference = 0;
                        Model.DocumentNumber = null;
                        Model.ManufacturerId = null;
                        Model.ManufacturerName = null;
                        Model.IsEnablePlace = true;
                        Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;
                        Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;
                        Model.Items.Clear();
                        Model.ClearError();

                        Model.Message = $"{mode}完成，单号：{content}。";
                        Model.MessageLevel = IconType.Success;
                    }
                }
                else
                {
                    // Builds the error text with the header first. For errors ["A","B"]: numbered
                    // ["1.A","2.B"], reversed ["2.B","1.A"], header appended, then reversed again
                    // to give header, "1.A", "2.B", joined with no separator. The exception is
                    // then caught below and shown as a failure.
                    throw new Exception(string.Join("", Model.Errors.Select((e, i) => $"{i + 1}.{e}").Reverse().Union(new string[] { "不能保存：" }).Reverse().ToArray()));
                }
            }
            catch (Exception e)
            {
                Model.ShowMessage(e, mode + "失败：", IconType.Error);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        protected override void OnExecuteDel(dynamic selectedItem)
        {
            base.OnExecuteDel((object)selectedItem);
            // Deleting the last row unlocks the place again, matching the rule kept by
            // NetworkLoadData and OnCommandAdd.
            Model.IsEnablePlace = Model.Items.Count == 0;
        }

        protected override bool OnFocusMoveOutside()
        {
            // Moving focus past the grid adds a new row, which is refused with an error when no
            // place is chosen; true is returned in either case.
            OnCommandAdd(null);
            return true;
        }
    }
}
