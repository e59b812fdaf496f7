/*
 * Modal dialog for adding or editing a role: the constructor gives the view model a role and the
 * choices for its usage range, and confirming saves, hands the role with its server id to the
 * caller, then closes.
 */
namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 角色增改窗口
    /// </summary>
    public partial class AddOrModifyJueSeFragment : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// 菜单Id: 206001
        /// </summary>
        public static int MODULE_ID = 206001;

        /// <summary>
        /// 关闭窗口时触发的事件
        /// </summary>
        public System.Action<RenneZa.His.Models.Db.BaseRole> SubmitedAction { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="baseRole"></param>
        public AddOrModifyJueSeFragment(RenneZa.His.Models.Db.BaseRole baseRole)
        {
            InitializeComponent();

            
            // Null means a new role; substituting an empty one keeps RoleData non-null, which
            // SaveDataAsync relies on.
            this.Model.RoleData = baseRole ?? new His.Models.Db.BaseRole();
            this.Model.ModuleId = MODULE_ID;

            this.Model.ShiYongFanWeiDatas = new System.Collections.Generic.Dictionary<object, object>()
            {
                { "1","仅普通个人用户使用" },
                { "2","仅职务角色用户使用" }
            };
        }

        /// <summary>
        /// 按下确认按钮
        /// </summary>
        /// <param name="obj"></param>
        protected async override void OnCommandSubmit(object obj)
        {
            // Close only after a successful save; on failure the dialog stays open.
            if (await Model.SaveDataAsync())
            {
                SubmitedAction?.Invoke(Model.RoleData);
                this.ParentFragment?.FragmentClose(this);
            }
        }
    }
}
