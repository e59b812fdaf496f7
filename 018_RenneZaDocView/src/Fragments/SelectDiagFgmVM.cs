/*
 * Backs the diagnosis selection dialog. It holds the chosen diagnosis name, ICD code and type,
 * plus the type list bound to a combo box, each stored under a string key in the base model. Init
 * must run after construction to fill the three type entries and clear the query string. Setting
 * ZhenDuanTypeName rebuilds ZhenDuanParamsStr. The ICD code keeps its last non-empty value in
 * _icd, so a later empty write does not lose it.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 选择诊断功能片段
    /// </summary>
    public class SelectDiagFgmVM : ModalViewModel
    {
        /// <summary>
        /// Last non-empty ICD code written through the setter; the getter falls back to it when the
        /// stored value is empty.
        /// </summary>
        private string _icd;

        public SelectDiagFgmVM() : base()
        {
            this.Title = "诊断信息";
            // Default type key "1" matches the first entry Init adds to ZhenDuanTypeList.
            this.ZhenDuanType = "1";
        }

        public void Init()
        {
            this.ZhenDuanParamsStr = "";
            this.ZhenDuanTypeList = new Dictionary<string, string>() {
                    { "1", "中医诊断" },
                    { "2", "西医诊断"},
                    { "3", "护理诊断"}
            };
        }

        /// <summary>
        /// 诊断名称，该属性与树的wzmc绑定为单向绑定（在datahandler衬中存在树控件向vm绑定的句子），理论可以不写set访问器
        /// </summary>
        [Validate]
        public string ZhenDuanName
        {
            get { return GetString("ZhenDuanName"); }
            set 
            { 
                SetValue(value, "ZhenDuanName");
                Validate(() => !string.IsNullOrEmpty(value), "诊断名称不能为空", "ZhenDuanName");
            }
        }

        /// <summary>
        /// 监视树绑定的row中的指定的值，根据这个值决定自己的取值
        /// 诊断ICD编码
        /// </summary>
        public string ZhenDuanICD
        {
            get 
            {
                String value = GetString("ZhenDuanICD");
                // A non-empty stored value wins; otherwise the last non-empty code is returned, or
                // null if none was ever set.
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                return _icd; 
            }
            set 
            { 
                SetValue(value, "ZhenDuanICD");
                Validate(() => !string.IsNullOrEmpty(value), "诊断ICD编码不能为空", "ZhenDuanICD");
                /// 由于previewkeydown后也会触发sellectitem，而PREVIEW则把空值给了value，因此加一个验证来确保ICD的编码不被修改（在clear时SET了ICD的空值）
                if (!string.IsNullOrEmpty(value))
                {
                    _icd = value;
                }
            }
        }

        /// <summary>
        /// 诊断类型
        /// </summary>
        [Validate]
        public string ZhenDuanType
        {
            get { return GetString("ZhenDuanType"); }
            set 
            { 
                SetValue(value, "ZhenDuanType");
                Validate(() => !string.IsNullOrEmpty(value), "诊断类型不能为空", "ZhenDuanType");
            }
        }

        /// <summary>
        /// 诊断类型名称
        /// </summary>
        public string ZhenDuanTypeName
        {
            get
            {
                return GetString("ZhenDuanTypeName");
            }
            set
            {
                SetValue(value, "ZhenDuanTypeName");
                // Maps "1" to "2", "2" to "3", and anything else, null included, to "1"; for
                // example, the value "2" produces "3^3^^^1".
                string wzlx = "1".Equals(value) ? "2" : "2".Equals(value) ? "3" : "1";
                ZhenDuanParamsStr = wzlx + "^" + "3^^" + "^1";
            }
        }

        /// <summary>
        /// 诊断列表（动态绑定到combobox）
        /// </summary>
        public Dictionary<string, string> ZhenDuanTypeList
        {
            get { return (Dictionary<string, string>)GetValue("ZhenDuanTypeList"); }
            set { SetValue(value, "ZhenDuanTypeList"); }
        }

        public string ZhenDuanParamsStr
        {
            get { return GetString("ZhenDuanParamsStr"); }
            set { SetValue(value, "ZhenDuanParamsStr"); }
        }

        /// <summary>
        /// Declared dynamic, so member access on the selected item is resolved only at run time.
        /// </summary>
        public dynamic SelectedZhenDuan
        {
            get { return GetValue("SelectedZhenDuan"); }
            set { SetValue(value, "SelectedZhenDuan"); }
        }
    }
}
