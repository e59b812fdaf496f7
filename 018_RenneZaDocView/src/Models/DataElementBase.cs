/*
 * Base node for the data element tree, holding a name, a parent link, expanded and selected flags,
 * and identifier and code strings. Name, Parent and the two flags go through the inherited
 * DictionaryModel accessors. Id, PId, HospCode, PyCode and WbCode sit in private fields with
 * internal setters, so only code in the same assembly can assign them.
 */
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 数据元基类
    /// </summary>
    public class DataElementBase : DictionaryModel
    {
        #region 属性

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get => this.GetValue<string>();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 父级节点
        /// </summary>
        public DataElementBase Parent
        {
            get => this.GetValue<DataElementBase>();
            set => this.SetValue(value);
        }
        public bool IsExpanded
        {
            get => this.GetBool();
            set
            {
                this.SetValue(value);
                // Setting true walks up the tree: expanding C under B under A sets C, then B, then
                // A, each through this same setter. Setting false changes only this node. The
                // Parent chain must end at null, or the recursion never stops.
                if (value && this.Parent != null) this.Parent.IsExpanded = true;
            }
        }

        private string id;
        public string Id
        {
            get => this.id;
            internal set => this.id = value;
        }
        private string pId;
        public string PId
        {
            get => this.pId;
            internal set => this.pId = value;
        }
        private string hospCode;
        public string HospCode
        {
            get => this.hospCode;
            internal set => this.hospCode = value;
        }
        private string pyCode;
        public string PyCode
        {
            get => this.pyCode;
            internal set => this.pyCode = value;
        }
        private string wbCode;
        public string WbCode
        {
            get => this.wbCode;
            internal set => this.wbCode = value;
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }
        #endregion

    }
}
