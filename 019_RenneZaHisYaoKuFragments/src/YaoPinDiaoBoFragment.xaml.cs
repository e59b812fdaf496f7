using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Excel;
using RenneZa.His.Common.Fragments;
using RenneZa.His.YaoKu.Constant;
using RenneZa.His.YaoKu.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品调拨
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        #region Fields

        /// <summary>
        /// Static, so the value is shared by every instance of this screen.
        /// </summary>
        public static int MODULE_ID = 401200;
        #endregion

        #region Properties
        /// <summary>
        /// 关闭Fragment
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs after the base close handling, so the owner's callback comes last.
            CloseAction?.Invoke();
        }
        #endregion

        #region Construct

        public YaoPinDiaoBoFragment()
        {
            InitializeComponent();
            LoadData(null);
        }

        public YaoPinDiaoBoFragment(string documentId, ViewMode mode)
        {
            InitializeComponent();

            // An empty or whitespace document id always opens in Add mode, whatever mode the
            // caller passed.
            Model.Mode = string.IsNullOrWhiteSpace(documentId) ? ViewMode.Add : mode;

            LoadData(documentId);
        }
        #endregion

        #region Commands

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();

            Model.CommandSave = new ActionCommand(OnCommandSave);
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit);
            Model.CommandAudit = new ActionCommand(o => Audit());
            Model.CommandBack = new ActionCommand(o => Back());
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
            Model.CommandUnitChanged = new ActionCommand(OnCommandUnitChanged, 0);
            // The drug box lists the store's stock (service-2 mode).
            Model.YaoPinServiceId = RenneZa.Api.V2.His.Api.YkDrugStockRoutes.ListStock;
        }
#if false // repeat: the constructors run LoadData (YaoPinDiaoBoFragment.cs); this copy is written against a framework the program does not have (LoadStorageAsync, Login.Session)
        async void InitializeData(string documentId)
        {
            // Awaited first, so the document load below starts only after the store step has
            // finished.
            await this.LoadStorageAsync(Model, false,
                Login.Session.CurrentStorage.StorageID,
                Login.Session.CurrentStorage.StorageType);
            Model.StorageItemType = true;
            await this.NetworkLoadData(documentId);
        }
#endif

#if false // repeat: a document loads through GetObjectAsync (YaoPinDiaoBoFragment.GetObjectAsync.cs); this copy is written against a framework the program does not have (IPhamarcyRoomIntfsFactory, IYaoPinDiaoBoContract, InvokeGet, TransId)
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        async Task NetworkLoadData(string documentId)
        {
            IYaoFangDiaoBoChuKu oPhamarcyRoomIntfs = IPhamarcyRoomIntfsFactory.Instance.YaoPinDiaoBoChuKu;

            FragmentUtil.AddLoader(oPhamarcyRoomIntfs.EventCenter, this);

            IYaoPinDiaoBoContract contract = oPhamarcyRoomIntfs.GetYaoPinDiaoBoContract(
                                                Model.Mode, Model.DiaoBoType);

            if (Model.Mode == ViewMode.Add)
            {
                // In Add mode the document id is not used; TransId is passed in both its typed and
                // its string form.
                InvokeGet(await contract.CreateModelAsync(TransId, TransId.ToString()));
            }
            else
            {
                InvokeGet(await contract.GetModelAsync(documentId, documentId, Model.WareHouseOut));

                // Points the current record at the last line. With no lines this gives -1.
                Model.CurrentRecordIndex = Model.Items.Count - 1;
            }

            // Runs after every load, including a refresh, so the first row is selected again each
            // time.
            GridEditable.SelectFirstRow(it => it.IndexAt());
        }
#endif

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
        void OnCommandPrint(object obj)
        {
            Model.ShowMessage("待开发",IconType.Warning);
        }

        /// <summary>
        /// Excel
        /// </summary>
        /// <param name="obj"></param>
        void OnCommandExcel(object obj)
        {
            // Exports whichever grid is in use: the editable grid while the document can be
            // edited, otherwise the read-only grid.
            ExcelExport.ExportExcel(this, Model.IsEditable ? GridEditable : GridReadonly, "药品调拨", false);
        }

#if false // repeat: audit runs Audit() (YaoPinDiaoBoFragment.Audit.cs); this copy is written against a framework the program does not have (RequestAsync, IDataResult, IPhamarcyRoomIntfsFactory)
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="obj"></param>
        async void OnCommandAudit(object obj)
        {
            IDataResult<YaoFangDiaoBoChuKu_DiaoBoMainModel> response =
                await this.RequestAsync(() => IPhamarcyRoomIntfsFactory.Instance.YaoPinDiaoBoChuKu.AuditAsync(TransId,
                    Model.Mode, Model.DiaoBoType,
                    Model.MainId, Model.MinOperCode));

            // An HTTP error ends the handler with no message from this method.
            if (response.IsHttpError) return;

            if (response.IsBusinessError)
            {
                Model.ShowMessage(response);
                return;
            }

            if (response.IsSuccessful)
            {
                InvokeGet(response.BusinessObject);
                Model.ShowMessage("审核成功！", IconType.Success);
            }
            else
            {
                Model.ShowMessage("审核失败！", IconType.Success);
            }
        }
#endif

#if false // repeat: return runs Back() (YaoPinDiaoBoFragment.Audit.cs); this copy is written against a framework the program does not have (RequestAsync, IDataResult, CloseAsync)
        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="obj"></param>
        async void OnCommandBack(object obj)
        {
            IDataResult<YaoFangDiaoBoChuKu_DiaoBoMainModel> response =
                await this.RequestAsync(() => IPhamarcyRoomIntfsFactory.Instance.YaoPinDiaoBoChuKu.BackAuditAsync(TransId,
                    Model.Mode, Model.DiaoBoType,
                    Model.MainId, Model.MinOperCode));

            if (response.IsHttpError) return;

            if (response.IsBusinessError)
            {
                Model.ShowMessage(response);
                return;
            }
            // After a successful withdrawal of the audit, the screen closes instead of reloading.
            this.CloseAsync();
        }
#endif

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="parameter"></param>
        protected override void OnCommandAdd(object parameter)
        {
            Model.ClearError();

            if (string.IsNullOrWhiteSpace(Model.InPlaceValue))
            {
                Model.SetError("请选择入库药房!", nameof(Model.InPlaceValue));
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }


            if (string.IsNullOrWhiteSpace(Model.OutPlaceValue))
            {
                Model.SetError("请选择出库药房!", nameof(Model.OutPlaceValue));
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            // A supplier is required unless IsAllowEmptyGys permits it to be empty.
            if (!Model.IsAllowEmptyGys && string.IsNullOrWhiteSpace(Model.ManufacturerId))
            {
                Model.SetError("请选择供应商!", nameof(Model.ManufacturerId));
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }
            // The source and target stores must differ. Both pickers are flagged so the conflict
            // shows on each one. string.Equals here is ordinal and case-sensitive.
            if (string.Equals(Model.OutPlaceValue,Model.InPlaceValue))
            {
                Model.SetError("请选择入库药房!", nameof(Model.InPlaceValue));
                Model.SetError("请选择出库药房!", nameof(Model.OutPlaceValue));
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            // Each new line is an ExpandoObject with its text members preset to empty strings, so
            // every member exists before the row is edited. IsNew marks a line that has not yet
            // been saved.
            dynamic model = new ExpandoObject();
            model.IsEnableOutPlace = false;
            model.DataType = "";
            model.StorageName = "";
            model.SpecUnit = "";
            model.TradePrice = "";
            model.TradeAmount = "";
            model.IsNew = true;
            Model.Items.Add(model);

            // After a line is added, the out-store choice is locked on the new row and on the
            // screen.
            Model.IsEnableOutPlace = false;
            Model.SelectedItem = model;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        void OnCommandSave(object parameter)
        {
            // true marks a save and false marks a submit; both go through DoCommit.
            Save(true);
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="parameter"></param>
        void OnCommandSubmit(object parameter)
        {
            Save(false);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        async void OnCommandRefresh(object obj)
        {
            // Reloads using the current MainId as the document id.
            await GetObjectAsync(Model.DocumentNumber);
        }
        #endregion
    }
}
