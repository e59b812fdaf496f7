using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common.Converter;
using RenneZa.His.YaoKu.Constant;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药房审领
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class YaoFangShenLingFragment : FragmentList
    {
        /// <summary>
        /// 模块id
        /// </summary>
        public static int MODULE_ID = 402200;

        /// <summary>
        /// 关闭窗体的操作
        /// </summary>
        public Action CloseAction { get; set; }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The base close runs before CloseAction.
            CloseAction?.Invoke();
        }

        public YaoFangShenLingFragment() : base()
        {
            InitializeComponent();

            // With a null id, any mode other than Add ends in the "no document selected" warning.
            Init(null);
        }

        public YaoFangShenLingFragment(string documentId, ViewMode mode) : base()
        {
            InitializeComponent();

            // A blank id always means a new document, whatever mode was passed.
            if (string.IsNullOrWhiteSpace(documentId))
            {
                // 如果是新添加
                Model.Mode = ViewMode.Add;
            }
            else
            {
                Model.Mode = mode;
            }
            Init(documentId);
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();


            Model.CommandSave = new ActionCommand(OnCommandSave);
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit);
            Model.CommandAudit = new ActionCommand(o => ShengLing());
            Model.CommandBack = new ActionCommand(o => ShengLingTuiHui());
            Model.CommandRefresh = new ActionCommand(o => NetworkLoadData());
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
            Model.CommandUnitChanged = new ActionCommand(OnCommandUnitChanged, 0);
            // The drug box lists the store's stock (service-2 mode), as the transfer page's does.
            Model.YaoPinServiceId = RenneZa.Api.V2.His.Api.YkDrugStockRoutes.ListStock;
        }
#if false // repeat: the constructors run Init (YaoFangShenLingFragment.Init.cs); this copy reads a view model of another version (Book, DocumentDate)
        /// <summary>
        /// 开始调用接口加载数据
        /// </summary>
        private async void InitializeData(string documentId)
        {
            Model.IsEditable = true;

            if (Model.Mode == ViewMode.Add)
            {
                Model.Book = 1;
                Model.DocumentDate = DateTime.Now.Date;
                // New documents try to add a first line at once; the store and supplier checks
                // still apply, so the line is added only if they pass.
                OnCommandAdd(null);
            }
            else
            {
                await NetworkLoadData(documentId);
            }
        }
#endif

#if false // repeat: a document loads through GetYkTransferRecModel (YaoFangShenLingFragment.GetYkTransferRecModel.cs); this copy is written against a framework the program does not have (WebApi.Call, ReqRecordGet, ReqContractsItemGet, ContractFormDataCollection, HuoBanType, Logger)
        /// <summary>
        /// 从服务器加载数据
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        private async Task NetworkLoadData(string documentId)
        {
            // Loaded documents are read-only. If loading fails, the view stays read-only with
            // whatever data it already had.
            Model.IsEditable = false;

            if (string.IsNullOrWhiteSpace(documentId))
            {
                Model.ShowMessage("没有选择单据", IconType.Warning);
                return;
            }

            // The request runs off the UI thread. The assignments below run after the await, on
            // the calling context.
            var modelResponse = await Task.Run(async () =>
            {
                var model = new ReqRecordGet
                {
                    DocumentId = documentId
                };

                var response = await WebApi.Call(model);
                return response.Model;
            });

            // 检验返回值
            if (modelResponse == null)
            {
                Model.ShowMessage("网络异常", IconType.Warning);
                return;
            }

            // 返回数据到视图 
            Model.Id = modelResponse.Id;
            Model.DocumentId = modelResponse.DocumentId;
            Model.DocumentDate = modelResponse.DocumentDate;  
            Model.DocumentStatus = modelResponse.DocumentStatus;
            Model.DocumentStatusName = modelResponse.DocumentStatusName;
            Model.Operation = modelResponse.Operation;
            Model.Items = modelResponse.GetCollection();
            Model.SelectedItem = modelResponse.Items?.FirstOrDefault();
            Model.TotalCost = modelResponse.TotalCost;
            // The retail figure shown is the difference of the two totals, e.g. TigerMoney 150 and
            // TotalCost 100 give 50.
            Model.TotalRetailPrice = modelResponse.TigerMoney - modelResponse.TotalCost;
            Model.RunningMode = modelResponse.RunningMode;
            Model.Book = modelResponse.Book;
            Model.AuditTime = modelResponse.AuditTime;
            Model.AuditEmployee = modelResponse.AuditEmployee;
            Model.HuoBanId = modelResponse.HuoBanId;
            Model.ManufacturerId = modelResponse.ManufacturerId;


            // Save, submit and audit are switched on only for committed documents; other statuses
            // leave the flags as they were.
            if (Model.DocumentStatus == DocumentStatus.Commited)
            {
                Model.IsEnableSave = true;
                Model.IsEnableSubmit = true;
                Model.IsEnableAudit = true;
            }

            // The contract lookup runs only when no supplier is set. IsEnableUnit comes from the
            // contract entry whose ProductId equals HuoBanId, is false when no entry matches, and
            // is left unchanged when the contract has no form data.
            if (string.IsNullOrWhiteSpace(modelResponse.ManufacturerId))
            {
                var model = new ReqContractsItemGet
                {
                    HuoBanId = modelResponse.HuoBanId,
                    HuoBanType = HuoBanType.药房
                };

                try
                {
                    var response = await WebApi.Call(model);
                    var details = response.Model;

                    if (response?.Model != null && !string.IsNullOrWhiteSpace(details.FormData))
                    {

                        var detailCollection = JsonConvert.DeserializeObject<ContractFormDataCollection>(details.FormData);
                        var detail = detailCollection?.FirstOrDefault(x => string.Equals(x.ProductId, modelResponse.HuoBanId));

                        Model.IsEnableUnit = detail?.IsAmount ?? false;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error(nameof(YaoFangChuKuFragment), exception);
                }
            }
        }
#endif
        /// <summary>
        /// 输入药品信息
        /// </summary>
        /// <param name="obj"></param>
        protected override void OnCommandAdd(object parameter)
        {
            // Earlier errors are cleared first, so only the check that fails now is reported.
            Model.ClearError();

            if (string.IsNullOrWhiteSpace(Model.InPlaceValue))
            {
                Model.SetError("入库库房", "库房为空");

                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            if (string.IsNullOrWhiteSpace(Model.OutPlaceValue))
            {
                Model.SetError("出库库房", "库房为空");
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            // Ordinal comparison, so values differing only in case count as different stores.
            if (string.Equals(Model.OutPlaceValue, Model.InPlaceValue))
            {
                Model.SetError("入库库房", "入库库房不能和出库库房一样");
                Model.SetError("出库库房", "入库库房不能和出库库房一样");

                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            // 供应商为空时不允许添加药品
            if (!Model.IsAllowEmptyGys && string.IsNullOrWhiteSpace(Model.ManufacturerId))
            {
                Model.SetError("供应单位", "供应商为空");
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            // Property names are lowercase and are read back dynamically by name when the report
            // is built, so renaming them breaks the report.
            dynamic newItem = new ExpandoObject();
            newItem.selected = false;
            newItem.productId = string.Empty;
            newItem.productName = string.Empty;
            newItem.standard = string.Empty;
            newItem.factoryId = string.Empty;
            newItem.factoryName = string.Empty;
            newItem.isEnable = true;

            Model.Items.Add(newItem);

            // 设置为发货状态
            Model.IsEnableOutPlace = false;

            Model.SelectedItem = newItem;
        }
        /// <summary>
        /// 保存到服务器
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSave(object parameter)
        {
            SaveOrUpdate(true);
        }
        /// <summary>
        /// 提交到服务器
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSubmit(object parameter)
        {
            SaveOrUpdate(false);
        }
#if false // repeat: refresh runs NetworkLoadData() (YaoFangShenLingFragment.ShengLing.cs); this copy reads a view model of another version (MasterTable, DocumentId, UpdatePositionName, OnCommandClear)
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="obj"></param>
        private async Task OnCommandRefresh(object obj)
        {
            // Existing lines are cleared before reloading, so lines from the old state are not
            // shown alongside the reloaded ones.
            Model.MasterTable.Clear();

            OnCommandClear(null);

            await NetworkLoadData(Model.DocumentId);


            // Position names are updated after the awaited reload has filled the model.
            Model.UpdatePositionName();
        }
#endif
        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // Export uses the grid that matches the current mode, because only one of the two
            // grids holds the lines being shown.
            var dataGrid = Model.IsEditable ? GridEditable : GridReadonly;

            RenneZa.Controls.Excel.ExcelExport.ExportExcel(this, dataGrid, "药房审领单", false);
        }
        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("模板解析器高级版，才能获得打印功能。请查阅模板解析器的介绍。", IconType.Warning);
        }
#if false // repeat: audit runs ShengLing() (YaoFangShenLingFragment.ShengLing.cs); this copy is written against a framework the program does not have (WebApi.Call, ReqRecordSubmit, MessageDispatcher, AppSetting, ShenLingUtil)
        /// <summary>
        /// 审核操作
        /// <para>需要校验库存数量</para>
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandAudit(object obj)
        {
            // The audit does not start when the unit check fails.
            if (!CheckUnitBeforeSubmit())
            {
                return;
            }

            Model.ShowProgressBar("单据提交中");

            var response = await Task.Run(async () =>
            {
                var model = new ReqRecordSubmit
                {
                    DocumentId = Model.DocumentId,
                    DocumentDate = Model.DocumentDate,
                    OutPut = Model.OutPlaceValue,
                    InPut = Model.InPlaceValue,
                    MenZhen = Model.Code,
                    Operation = Model.Operation,
                    StockCheck = false
                };

                return await WebApi.Call(model);
            });

            Model.CloseProgressBar();

            // 检验返回值
            if (response.Model == null)
            {
                Model.ShowMessage("网络异常", IconType.Warning);
                return;
            }

            // Status 2 asks the user to confirm; answering anything but Yes leaves the audit
            // unsent, and Yes sends the same submit request a second time.
            if (response.Model.Status == 2)
            {
                var result = Model.ShowMessage(response.Model.Message + "是否继续?", IconType.Info, "ASK", MessageBoxButton.YesNo);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                Model.ShowProgressBar("单据提交中");

                // 再次请求
                response = await Task.Run(async () =>
                {
                    var model = new ReqRecordSubmit
                    {
                        DocumentId = Model.DocumentId,
                        DocumentDate = Model.DocumentDate,
                        OutPut = Model.OutPlaceValue,
                        InPut = Model.InPlaceValue,
                        MenZhen = Model.Code,
                        Operation = Model.Operation,
                        StockCheck = false
                    };

                    return await WebApi.Call(model);
                });

                Model.CloseProgressBar();

                // 检验返回值
                if (response.Model == null)
                {
                    Model.ShowMessage("网络异常", IconType.Warning);
                    return;
                }
            }

            // Any non-zero status stops here, including a second status 2 from the repeated
            // request.
            if (response.Model.Status != 0)
            {
                Model.ShowMessage(response.Model.Message, IconType.Warning);
                return;
            }

     
            // 单据审核成功
            Model.ShowMessage(response.Model.Message, IconType.Info);

            // 刷新数据
            await OnCommandRefresh(null);

            // 通知更改数据
            MessageDispatcher.GetService(this).SendAsync(
                ModuleId.YaoFangShenLing.ToString(), null, this.CompanyId);

            // 报表属性
            Dictionary<string, dynamic> reportProperties = null;

            #region 生成报表文件


            // Nothing assigns this value, so the delivery address in the report is always empty.
            var toasddress = string.Empty; // 妥投地址

            // When this setting is off, reportProperties stays null and the report file is still
            // generated with null properties.
            if (AppSetting.IntegrationYaoKu_ShenLing_YaoFangDan_Enable)
            {
                reportProperties = new Dictionary<string, dynamic>
                {
                    {"厂家名称",Model.Items.Select(x => (string)((dynamic)x).factoryName).Concatenate()},
                    {"商品名称",Model.Items.Select(x => (string)((dynamic)x).productName).Concatenate()},
                    {"开单日期",Model.DocumentDate },
                    {"送货地址",toasddress },
                    {"库房",Model.InPlaceValue },
                    {"单据号",Model.DocumentId }
                };
            }

            await ShenLingUtil.GenerateTextFile(this.CompanyId, Model.OutPlaceType, Model.DocumentId, reportProperties);

            #endregion


            // 关闭该窗口
            OnClosed(new EventArgs());
        }
#endif
#if false // repeat: return runs ShengLingTuiHui() (YaoFangShenLingFragment.ShengLing.cs); this copy is written against a framework the program does not have (WebApi.Call, ReqReturnBack)
        /// <summary>
        /// 单据退回
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandBack(object obj)
        {
            // Send-back is allowed only for committed documents.
            if (Model.DocumentStatus != DocumentStatus.Commited)
            {
                Model.ShowMessage("没有操作的权限", IconType.Warning);
                return;
            }

            Model.ShowProgressBar("请求退回中");

            var response = await Task.Run(async () =>
            {
                var model = new ReqReturnBack
                {
                    DocumentId = Model.DocumentId,
                    Reason = "无理由"
                };

                return await WebApi.Call(model);
            });

            Model.CloseProgressBar();

            // 检验返回值
            if (response.Model == null)
            {
                Model.ShowMessage("网络异常", IconType.Warning);
                return;
            }

            if (response.Model.Status != 0)
            {
                Model.ShowMessage(response.Model.Message, IconType.Warning);
                return;
            }

            Model.ShowMessage(response.Model.Message, IconType.Info);

            // 刷新数据
            await OnCommandRefresh(null);
        }
#endif

    }
}
