/*
 * Holds one menu entry as a view model whose properties read and write a keyed store in the
 * ViewModel base, each under a key spelled like the property's own name. Children holds further
 * MenuViewModel instances, so a whole menu tree can be built from these objects. The public
 * SetValue overload lets callers set any entry by its key name instead of going through the typed
 * properties.
 */
using System.Collections.ObjectModel;
using RenneZa.Common.Model.View;

namespace RenneZa.Admin.Fragments.Admin
{
    public class MenuViewModel : ViewModel
    {

        /// <summary>
        /// Takes the name first and the value second, then forwards them to the base store in
        /// reversed order. The name must match a property's key exactly for that property's getter
        /// to see the value.
        /// </summary>
        public void SetValue(string propertyName, object value)
        {
            this.SetValue(value, propertyName);
        }

        public string Id
        {
            get { return this.GetString("Id"); }
            set { base.SetValue(value, "Id"); }

        }
        public string Pid
        {
            get { return this.GetString("Pid"); }
            set { base.SetValue(value, "Pid"); }

        }
        public string MenuId
        {
            get { return this.GetString("MenuId"); }
            set { base.SetValue(value, "MenuId"); }

        }

        public string Name
        {
            get { return this.GetString("Name"); }
            set { base.SetValue(value, "Name"); }

        }
        public string Icon
        {
            get { return this.GetString("Icon"); }
            set { base.SetValue(value, "Icon"); }
        }
        /// <summary>
        /// 模块路径
        /// </summary>
        public string Module
        {
            get { return this.GetString("Module"); }
            set { base.SetValue(value, "Module"); }
        }
        /// <summary>
        /// 模块路径解析的类型
        /// </summary>
        public string ModuleParamer
        {
            get { return this.GetString("ModuleParamer"); }
            set { base.SetValue(value, "ModuleParamer"); }
        }
        public string Right
        {
            get { return this.GetString("Right"); }
            set { base.SetValue(value, "Right"); }
        }
        public bool IsNode
        {
            get { return this.GetBool("IsNode"); }
            set { this.SetValue(value, "IsNode"); }
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get { return this.GetBool("IsShow"); }
            set { this.SetValue(value, "IsShow"); }
        }
        /// <summary>
        /// 是否是唯一的
        /// </summary>
        public bool IsOnlyOne
        {
            get { return this.GetBool("IsOnlyOne"); }
            set { this.SetValue(value, "IsOnlyOne"); }
        }
        /// <summary>
        /// 顺序号
        /// </summary>
        public int OrderNo
        {
            get { return this.GetInt("OrderNo"); }
            set { this.SetValue(value, "OrderNo"); }
        }
        public ObservableCollection<MenuViewModel> Children
        {
            // The stored object is cast directly, so putting anything other than an
            // ObservableCollection<MenuViewModel> under "Children" makes this getter throw
            // InvalidCastException.
            get { return (ObservableCollection<MenuViewModel>)this.GetValue("Children"); }
            set { this.SetValue(value, "Children"); }
        }
        public MenuViewModel()
        {
        }
    }
}
