/*
 * Modal dialog for invoice issue records: the constructor sets up the view model and hands it the
 * record, and confirming saves through the model, returns the saved record to the caller and
 * closes.
 */
namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 发票领用 窗口
    /// </summary>
    public partial class AddOrModifyFaPiaoLingYongFragment : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// 菜单Id: 209001
        /// </summary>
        public static int MODULE_ID = 209001;

        /// <summary>
        /// 关闭窗口时触发的事件
        /// </summary>
        public System.Action<RenneZa.His.Models.Db.GyInvoiceApplyRec> SubmitedAction { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="invoiceApplyRec"></param>
        public AddOrModifyFaPiaoLingYongFragment(RenneZa.His.Models.Db.GyInvoiceApplyRec invoiceApplyRec)
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;


            this.Model.InitData();
            // Set after InitData, so it replaces anything InitData put there; null is passed
            // through unchanged.
            this.Model.GyInvoiceApply = invoiceApplyRec;
        }

        /// <summary>
        /// 确定 按钮事件
        /// </summary>
        /// <param name="obj"></param>
        protected async override void OnCommandSubmit(object obj)
        {
            // A false result leaves the dialog open for correction.
            if (await Model.SaveDataAsync())
            {
                SubmitedAction?.Invoke(Model.GyInvoiceApply);
                this.ParentFragment?.FragmentClose(this);
            }
        }
    }
}
