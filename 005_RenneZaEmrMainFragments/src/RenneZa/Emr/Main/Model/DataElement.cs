/*
 * Describes the entries of a hierarchical data dictionary and the option items that hang off it,
 * with most values kept in the inherited DictionaryModel store. DataElementBase holds what tree
 * nodes share: name, selection, expansion and a link to the parent. DataElementType adds a child
 * collection, which makes it the branch node. DataElement carries the field definition: codes,
 * numeric limits, format, length and an SQL script with its parameters. DataElementItem stands
 * outside that tree and refers to an entry only through its DeId string. Expanding any node also
 * expands every ancestor, so a tree view can reveal a nested entry by setting one flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Model
{
    /// <summary>
    /// 数据字典基类
    /// </summary>
    public class DataElementBase : DictionaryModel
    {
        #region 字段属性

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            // Name has no backing field, like most properties here; it reads and writes through
            // the inherited GetValue and SetValue accessors, and the cast requires the stored
            // value to be a string or null.
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否是展开状态
        /// </summary>
        public bool IsExpanded
        {
            get { return GetBool(); }
            set
            {
                // The value is stored before the parent is touched, and then the change spreads
                // upward: Parent.IsExpanded = true runs this same setter on the parent, which
                // expands its own parent, until a node with a null Parent is reached. For a leaf
                // three levels deep, setting it true expands its parent, grandparent and root.
                // Setting false collapses only this node, and ancestors and children keep their
                // state.
                SetValue(value);

                if (value && Parent != null)
                {
                    Parent.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// 列表中是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 父字典项，无父字典为null
        /// </summary>
        public DataElementBase Parent
        {
            // Parent is an object link, while PId below is a string id; nothing in this class
            // keeps the two consistent.
            get { return (DataElementBase)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 内建字典项ID
        /// </summary>
        public string Id { get; internal set; }

        /// <summary>
        /// 父字典项ID
        /// </summary>
        public string PId { get; internal set; }

        /// <summary>
        /// 医院代码
        /// </summary>
        public string HospCode { get; internal set; }

        /// <summary>
        /// 拼音
        /// </summary>
        public string PyCode { get; internal set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; internal set; }

        #endregion
    }

    public class DataElementType : DataElementBase
    {
        public DataElementType()
        {
            // Children is created here so a new branch starts with an empty list rather than null;
            // adding a node to it does not set that node's Parent.
            Children = new ObservableCollection<DataElementBase>();
        }

        public ObservableCollection<DataElementBase> Children
        {
            get { return (ObservableCollection<DataElementBase>)GetValue(); }
            set { SetValue(value); }
        }

    }

    public class DataElement : DataElementBase
    {
        #region 字段属性
        /// <summary>
        /// 标准代码
        /// </summary>
        public string StandardCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public DataElementTypeEnum Type
        {
            get { return (DataElementTypeEnum)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// SQL脚本
        /// </summary>
        public string SQLScript
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public decimal Max
        {
            // Max and Min are independent values, as are NormalMax and NormalMin below; no setter
            // here checks that a minimum stays below its maximum or that the normal range lies
            // inside the limits.
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public decimal Min
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 精度
        /// </summary>
        public int Digits
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 正常最大值
        /// </summary>
        public decimal NormalMax
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 正常最小值
        /// </summary>
        public decimal NormalMin
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 格式
        /// </summary>
        public string Format
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 参数化条件，用#{}包围的字符串表示(#{Key})
        /// </summary>
        public string SQLScriptParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 长度
        /// </summary>
        public int Length
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #endregion

    }

    /// <summary>
    /// DataElementItem derives directly from DictionaryModel, so it has no Parent, expansion or
    /// selection state; Idx and DeId are plain strings that only code in this assembly can set.
    /// </summary>
    public class DataElementItem : DictionaryModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 项目索引
        /// </summary>
        public string Idx { get; internal set; }

        /// <summary>
        /// 字典ID
        /// </summary>
        public string DeId { get; internal set; }
    }
}
