/*
 * Holds the display state of one tree node: a title, an icon, a parent link, flags for which menu
 * items and separators the node shows, and its expanded and selected state. Title and every flag
 * are kept in the inherited DictionaryModel store through GetValue/SetValue, under a key equal to
 * the property name. Source, IconType, NodeMessage and Parent are ordinary fields instead. The
 * constructor gives every menu flag a starting value with only Open on, so a new node offers just
 * the open item until a caller turns others on. Expanding a node also expands every ancestor
 * through Parent.
 */
using System;
using System.Windows.Media;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 节点数据
    /// </summary>
    public class BaseNode : DictionaryModel
    {
        /// <summary>
        /// Seeds the store for Title and all menu, separator and Revert flags. IsExpanded and
        /// IsSelected get no starting value here; their getters cast to Boolean?, which also
        /// accepts a null result.
        /// </summary>
        public BaseNode()
        {
            // Empty string rather than null, so a reader of Title gets a string before any caller
            // sets one.
            Title = "";
            // Open is the only menu item on by default; every other item below starts hidden and
            // must be turned on per node.
            IsShowOpen = true;
            IsShowEdit = false;
            IsShowDelete = false;
            IsShowRefresh = false;
            IsShowZhuanKe = false;
            IsShowGuaQi = false;
            IsShowJiaoBan = false;
            IsShowNewDir = false;
            IsShowNewFromTemplate = false;
            IsShowNewEmpty = false;
            IsShowNewRiChang = false;
            IsShowQianZi = false;
            IsShowCancelQianZi = false;
            IsShowProperty = false;
            IsShowHistory = false;
            IsShowMove = false;
            IsShowSaveAs = false;
            IsShowInsertFromTemplate = false;
            IsShowInsertEmpty = false;
            IsShowInsertRiChang = false;
            IsShowMoveUp = false;
            IsShowMoveDown = false;
            IsShowApproval = false;
            IsShowCancelApproval = false;
            IsShowNewPatient = false;
            // The four separators and Revert are Boolean? properties but still start at false
            // here, so they read as hidden rather than null on a fresh node.
            IsShowSeparator1 = false;
            IsShowSeparator2 = false;
            IsShowSeparator3 = false;
            IsShowSeparator4 = false;
            IsShowRevert = false;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public String Title
        {
            // The key string must match the one used in the setter; a mismatch would read a
            // different entry of the store than the one written.
            get { return (String)GetValue("Title"); }
            set { SetValue(value, "Title"); }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource Source { get => (ImageSource)_source; set => _source = value; }

        // Kept as object so that the node loads without WPF (the record view model's tests under Mono).
        private object _source;

        /// <summary>
        /// 图标类型
        /// </summary>
        public String IconType { get; set; }

        /// <summary>
        /// 消息文本
        /// </summary>
        public String NodeMessage { get; set; }

        /// <summary>
        /// 父节点
        /// </summary>
        public BaseNode Parent { get; set; }
        /// <summary>
        /// 打开菜单
        /// </summary>
        public Boolean IsShowOpen
        {
            // The cast to non-nullable Boolean unboxes the stored object; a null or non-Boolean
            // entry would throw here, so these flags rely on the constructor having stored a
            // Boolean for each.
            get { return (Boolean)GetValue("IsShowOpen"); }
            set { SetValue(value, "IsShowOpen"); }
        }
        /// <summary>
        /// 编辑菜单
        /// </summary>
        public Boolean IsShowEdit
        {
            get { return (Boolean)GetValue("IsShowEdit"); }
            set { SetValue(value, "IsShowEdit"); }
        }
        /// <summary>
        /// 删除菜单
        /// </summary>
        public Boolean IsShowDelete
        {
            get { return (Boolean)GetValue("IsShowDelete"); }
            set { SetValue(value, "IsShowDelete"); }
        }
        /// <summary>
        /// 刷新菜单
        /// </summary>
        public Boolean IsShowRefresh
        {
            get { return (Boolean)GetValue("IsShowRefresh"); }
            set { SetValue(value, "IsShowRefresh"); }
        }
        /// <summary>
        /// 转科菜单
        /// </summary>
        public Boolean IsShowZhuanKe
        {
            get { return (Boolean)GetValue("IsShowZhuanKe"); }
            set { SetValue(value, "IsShowZhuanKe"); }
        }
        /// <summary>
        /// 挂起菜单
        /// </summary>
        public Boolean IsShowGuaQi
        {
            get { return (Boolean)GetValue("IsShowGuaQi"); }
            set { SetValue(value, "IsShowGuaQi"); }
        }
        /// <summary>
        /// 交班菜单
        /// </summary>
        public Boolean IsShowJiaoBan
        {
            get { return (Boolean)GetValue("IsShowJiaoBan"); }
            set { SetValue(value, "IsShowJiaoBan"); }
        }
        /// <summary>
        /// 新建目录菜单
        /// </summary>
        public Boolean IsShowNewDir
        {
            get { return (Boolean)GetValue("IsShowNewDir"); }
            set { SetValue(value, "IsShowNewDir"); }
        }
        /// <summary>
        /// 从模板新建菜单
        /// </summary>
        public Boolean IsShowNewFromTemplate
        {
            get { return (Boolean)GetValue("IsShowNewFromTemplate"); }
            set { SetValue(value, "IsShowNewFromTemplate"); }
        }
        /// <summary>
        /// 新建空白菜单
        /// </summary>
        public Boolean IsShowNewEmpty
        {
            get { return (Boolean)GetValue("IsShowNewEmpty"); }
            set { SetValue(value, "IsShowNewEmpty"); }
        }
        /// <summary>
        /// 新增常规文档菜单
        /// </summary>
        public Boolean IsShowNewRiChang
        {
            get { return (Boolean)GetValue("IsShowNewRiChang"); }
            set { SetValue(value, "IsShowNewRiChang"); }
        }
        /// <summary>
        /// 签字菜单
        /// </summary>
        public Boolean IsShowQianZi
        {
            get { return (Boolean)GetValue("IsShowQianZi"); }
            set { SetValue(value, "IsShowQianZi"); }
        }
        /// <summary>
        /// 撤消签字菜单
        /// </summary>
        public Boolean IsShowCancelQianZi
        {
            get { return (Boolean)GetValue("IsShowCancelQianZi"); }
            set { SetValue(value, "IsShowCancelQianZi"); }
        }
        /// <summary>
        /// 属性菜单
        /// </summary>
        public Boolean IsShowProperty
        {
            get { return (Boolean)GetValue("IsShowProperty"); }
            set { SetValue(value, "IsShowProperty"); }
        }
        /// <summary>
        /// 历史版本菜单
        /// </summary>
        public Boolean IsShowHistory
        {
            get { return (Boolean)GetValue("IsShowHistory"); }
            set { SetValue(value, "IsShowHistory"); }
        }
        /// <summary>
        /// 移动菜单
        /// </summary>
        public Boolean IsShowMove
        {
            get { return (Boolean)GetValue("IsShowMove"); }
            set { SetValue(value, "IsShowMove"); }
        }
        /// <summary>
        /// 另存为菜单
        /// </summary>
        public Boolean IsShowSaveAs
        {
            get { return (Boolean)GetValue("IsShowSaveAs"); }
            set { SetValue(value, "IsShowSaveAs"); }
        }
        /// <summary>
        /// 从模板插入
        /// </summary>
        public Boolean IsShowInsertFromTemplate
        {
            get { return (Boolean)GetValue("IsShowInsertFromTemplate"); }
            set { SetValue(value, "IsShowInsertFromTemplate"); }
        }
        /// <summary>
        /// 插入空白
        /// </summary>
        public Boolean IsShowInsertEmpty
        {
            get { return (Boolean)GetValue("IsShowInsertEmpty"); }
            set { SetValue(value, "IsShowInsertEmpty"); }
        }
        /// <summary>
        /// 插入日常文档
        /// </summary>
        public Boolean IsShowInsertRiChang
        {
            get { return (Boolean)GetValue("IsShowInsertRiChang"); }
            set { SetValue(value, "IsShowInsertRiChang"); }
        }
        /// <summary>
        /// 病历向上移动
        /// </summary>
        public Boolean IsShowMoveUp
        {
            get { return (Boolean)GetValue("IsShowMoveUp"); }
            set { SetValue(value, "IsShowMoveUp"); }
        }
        /// <summary>
        /// 病历向下移动
        /// </summary>
        public Boolean IsShowMoveDown
        {
            get { return (Boolean)GetValue("IsShowMoveDown"); }
            set { SetValue(value, "IsShowMoveDown"); }
        }
        /// <summary>
        /// 提交审批
        /// </summary>
        public Boolean IsShowApproval
        {
            get { return (Boolean)GetValue("IsShowApproval"); }
            set { SetValue(value, "IsShowApproval"); }
        }
        /// <summary>
        /// 撤消审批
        /// </summary>
        public Boolean IsShowCancelApproval
        {
            get { return (Boolean)GetValue("IsShowCancelApproval"); }
            set { SetValue(value, "IsShowCancelApproval"); }
        }
        /// <summary>
        /// 新建患者
        /// </summary>
        public Boolean IsShowNewPatient
        {
            get { return (Boolean)GetValue("IsShowNewPatient"); }
            set { SetValue(value, "IsShowNewPatient"); }
        }
        /// <summary>
        /// 分隔符1
        /// </summary>
        public Boolean? IsShowSeparator1
        {
            // Cast to Boolean? so a null entry reads as null instead of throwing; a caller that
            // sets the separator to null gets null back.
            get { return (Boolean?)GetValue("IsShowSeparator1"); }
            set { SetValue(value, "IsShowSeparator1"); }
        }
        /// <summary>
        /// 分隔符2
        /// </summary>
        public Boolean? IsShowSeparator2
        {
            get { return (Boolean?)GetValue("IsShowSeparator2"); }
            set { SetValue(value, "IsShowSeparator2"); }
        }
        /// <summary>
        /// 分隔符3
        /// </summary>
        public Boolean? IsShowSeparator3
        {
            get { return (Boolean?)GetValue("IsShowSeparator3"); }
            set { SetValue(value, "IsShowSeparator3"); }
        }
        /// <summary>
        /// 分隔符4
        /// </summary>
        public Boolean? IsShowSeparator4
        {
            get { return (Boolean?)GetValue("IsShowSeparator4"); }
            set { SetValue(value, "IsShowSeparator4"); }
        }
        /// <summary>
        /// 显示从回收站恢复菜单
        /// </summary>
        public Boolean? IsShowRevert
        {
            get { return (Boolean?)GetValue("IsShowRevert"); }
            set { SetValue(value, "IsShowRevert"); }
        }
        /// <summary>
        /// 展开
        /// </summary>
        public Boolean? IsExpanded
        {
            // No starting value is set for IsExpanded, so on a fresh node this getter returns
            // whatever the store yields for an unset key.
            get { return (Boolean?)GetValue("IsExpanded"); }
            set
            {
                // The value is stored before the parent is touched, so this node is already
                // expanded when its ancestors are updated.
                SetValue(value, "IsExpanded");
                // Only true propagates; setting false or null collapses just this node and leaves
                // the parent and any children as they are.
                if (value != null && value.Value)
                {
                    // Setting Parent.IsExpanded re-enters this setter on the parent, so the walk
                    // climbs one level per call until it reaches a node with a null Parent; for a
                    // chain A > B > C, expanding C expands B, then A.
                    if (Parent != null)
                        Parent.IsExpanded = true;
                }
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public Boolean? IsSelected
        {
            // Plain stored value with no propagation: selecting a node does not expand it or its
            // ancestors.
            get { return (Boolean?)GetValue("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }
    }
}
