/*
 * Models one node of a tree, keeping most of its fields through the inherited keyed GetString,
 * GetInt, GetBool, GetValue and SetValue helpers, while Data is a plain property. AddChild links a
 * node to its parent by setting PID and Parent before adding it to Children. Parent links are then
 * walked upward: setting IsExpanded to true or assigning ShowTag spreads to the ancestors, and
 * GetTopType climbs to the root.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Policy;
using RenneZa.Common.Model;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 树状菜单模型
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    public class WDTreeItem : DictionaryModel
    {
        public WDTreeItem()
        {
            // Children starts as an empty collection, so AddChild works on a freshly built node
            // without any setup.
            this.Children = new ObservableCollection<WDTreeItem>();
        }
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get => GetString(nameof(ID)); set => SetValue(value, nameof(ID)); }
        /// <summary>
        /// PID
        /// </summary>
        public string PID { get => GetString(nameof(PID)); set => SetValue(value, nameof(PID)); }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get => GetString(nameof(Name)); set => SetValue(value, nameof(Name)); }
        /// <summary>
        /// 绑定数据
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// 树形节点类型
        /// </summary>
        public int Type { get => GetInt(nameof(Type)); set => SetValue(value, nameof(Type)); }
        /// <summary>
        /// 子集
        /// </summary>
        public ObservableCollection<WDTreeItem> Children { get => (ObservableCollection<WDTreeItem>)GetValue(nameof(Children)); set => SetValue(value, nameof(Children)); }
        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            get => GetBool(nameof(IsExpanded));
            // Only true travels upward, so expanding a deep node also expands every ancestor;
            // setting false changes this node alone.
            set
            {
                //展开
                SetValue(value, nameof(IsExpanded));
                //展开递归
                if (value && Parent != null)
                    Parent.IsExpanded = true;
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get => GetBool(nameof(IsSelected)); set => SetValue(value, nameof(IsSelected)); }
        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNo { get => GetInt(nameof(OrderNo)); set => SetValue(value, nameof(OrderNo)); }
        /// <summary>
        /// 上级节点
        /// </summary>
        public WDTreeItem Parent { get => (WDTreeItem)GetValue(nameof(Parent)); set => SetValue(value, nameof(Parent)); }
        /// <summary>
        /// 显示标记
        /// </summary>
        public int ShowTag
        {
            get => GetInt(nameof(ShowTag));
            // Every assigned value, zero included, is copied to each ancestor; for example,
            // setting 3 on a grandchild sets 3 on its parent and on the root.
            set
            {
                SetValue(value, nameof(ShowTag));

                //上级递归
                if (Parent != null)
                    Parent.ShowTag = value;
            }
        }
        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <param name="item"></param>
        public void AddChild(WDTreeItem item)
        {
            // PID copies this node's ID at the time of the call; a later change to ID is not
            // passed on to existing children.
            item.PID = ID;
            item.Parent = this;

            this.Children.Add(item);
        }
        /// <summary>
        /// 获取子级最顶节点
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public static WDTreeItem GetTopType(WDTreeItem child)
        {
            // Recurses once for each ancestor and returns the first node whose Parent is null.
            if (child.Parent != null)
                return GetTopType(child.Parent);
            return child;
        }
    }
}
