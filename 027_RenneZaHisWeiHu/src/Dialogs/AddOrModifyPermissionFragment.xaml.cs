/*
 * Modal dialog for adding or editing a permission: the constructor gives the view model the right
 * and a reference to this dialog, and confirming saves, passes the right with its server id to the
 * caller, then closes.
 */
namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 权限增改窗口
    /// </summary>
    public partial class AddOrModifyPermissionFragment : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// 菜单Id: 206100
        /// </summary>
        public static int MODULE_ID = 206100;

        /// <summary>
        /// 关闭窗口时触发的事件
        /// </summary>
        public System.Action<RenneZa.His.Models.Db.BaseRight> SubmitedAction { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="baseRight"></param>
        public AddOrModifyPermissionFragment(RenneZa.His.Models.Db.BaseRight baseRight)
        {
            InitializeComponent();
            // Null means a new right; the empty one keeps BaseRight non-null for SaveDataAsync.
            this.Model.BaseRight = baseRight ?? new His.Models.Db.BaseRight();
            this.Model.Fragment = this;
            this.Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 按下确认按钮
        /// </summary>
        /// <param name="obj"></param>
        protected async override void OnCommandSubmit(object obj)
        {
            // A failed save leaves the dialog open.
            if (await Model.SaveDataAsync())
            {
                SubmitedAction?.Invoke(Model.BaseRight);
                this.ParentFragment?.FragmentClose(this);
            }
        }
    }
}
