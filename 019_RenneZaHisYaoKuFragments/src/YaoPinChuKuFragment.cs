/*
 * A list fragment whose model holds a way, a place, a supplier id and a collection of dynamic item
 * rows. Both constructors load data by document id, and the command setup binds save, submit,
 * audit, rollback, cancel, refresh, export, print, statistics and unit-change actions to the
 * model. Adding a row first validates the header fields. Save and submit share one save routine
 * that differs only by a boolean flag.
 */
using System;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinChuKuFragment : FragmentList
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this fragment.
        /// </summary>
        public static int MODULE_ID;

        #region CloseAction
        private Action _closeAction;

        /// <summary>
        /// Optional callback that the owner can set to react when the fragment closes.
        /// </summary>
        public Action CloseAction
        {
            get
            {
                return _closeAction;
            }
            set
            {
                _closeAction = value;
            }
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs only after the base close handling; the null-conditional call means an unset
            // callback is simply skipped.
            CloseAction?.Invoke();
        }
        #endregion

        #region YaoPinChuKuFragment
        public YaoPinChuKuFragment()
        {
            InitializeComponent();
            // Passes a null document id to LoadData and leaves Model.Mode unchanged.
            InitializeData(null);
        }

        public YaoPinChuKuFragment(string documentId, ViewMode mode)
        {
            InitializeComponent();
            //单据号为空表示新建
            Model.Mode = string.IsNullOrWhiteSpace(documentId) ? ViewMode.Add : mode;
            InitializeData(documentId);
        }
        #endregion

        #region InitialCommand
        protected override void InitialCommand()
        {
            // Base setup runs first, so these assignments replace any commands of the same name
            // that it created.
            base.InitialCommand();

            Model.CommandSave = new ActionCommand(OnCommandSave);
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit);
            // Audit, rollback, cancel and refresh ignore the command parameter.
            Model.CommandAudit = new ActionCommand(o => AuditAsync());
            Model.CommandBack = new ActionCommand(o => RollbackAsync());
            Model.CommandCancel = new ActionCommand(o => CancelAudit());
            Model.CommandRefresh = new ActionCommand(o => LoadData());
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
            Model.CommandUnitChanged = new ActionCommand(OnCommandUnitChanged, 0);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="documentId"></param>
        private async void InitializeData(string documentId)
        {
            LoadData(documentId);
        }
        #endregion

        #region IOnCommand
        /// <summary>
        /// 新增响应
        /// </summary>
        /// <param name="parameter"></param>
        protected override void OnCommandAdd(object parameter)
        {
            // Checks run in order way, place, supplier; the first failure records an error keyed
            // by the property name, shows a warning and stops, so only one message appears at a
            // time.
            if (string.IsNullOrWhiteSpace(Model.WayValue))
            {
                Model.SetError(NameYaoKu.CHUKU_WAY_COLUMN_IS_NOT_NULL, "WayValue");
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(Model.PlaceValue))
            {
                Model.SetError(NameYaoKu.CHUKU_PLACE_COLUMN_IS_NOT_NULL, "PlaceValue");
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }
            // When an empty supplier is allowed, ManufacturerId is not checked at all.
            if (!Model.IsAllowEmptyGys)
            {
                if (string.IsNullOrWhiteSpace(Model.ManufacturerId))
                {
                    Model.SetError(NameYaoKu.MSG_GONGYINGSHANG_NOEMPTY, "ManufacturerId");
                    Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                    return;
                }
            }
            // Earlier errors are cleared only after every check passes.
            Model.ClearError(null);

            // The new row is an ExpandoObject with empty-string fields, CheckStatus false and
            // TotalCost true.
            dynamic item = new System.Dynamic.ExpandoObject();
            item.CheckStatus = false;
            item.Id = "";
            item.MedicineId = "";
            item.BatchNo = "";
            item.UnitPrice = "";
            item.Amount = "";
            item.TotalCost = true;

            Model.Items.Add(item);
            // Place editing is locked once a row exists, and the new row becomes the selection.
            Model.IsEnablePlace = false;
            Model.SelectedItem = item;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommandSave(object parameter)
        {
            // Save passes true and Submit passes false to the shared CommandSaveData.
            CommandSaveData(true);
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommandSubmit(object parameter)
        {
            CommandSaveData(false);
        }
        #endregion

    }


}
