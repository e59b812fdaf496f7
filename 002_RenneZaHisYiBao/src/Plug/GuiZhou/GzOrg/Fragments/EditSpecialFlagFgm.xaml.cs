/*
 * Backs a modal dialog that collects a special-person flag category, the flag itself and an
 * optional memo. The view model keeps each field in a keyed slot of the base ModalViewModel and
 * reruns that field's check on every assignment, while the view class only loads its markup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public class EditSpecialFlagFgmVM : ModalViewModel {
        public EditSpecialFlagFgmVM() {
            Title = "传输特殊人员标志";
        }
        
        #region 下拉菜单   特殊人员标志
        /// <summary>
        /// The getter only casts what GetValue returns, so anything stored under this key that is
        /// not a Dictionary&lt;String, String&gt; throws InvalidCastException on read.
        /// </summary>
        public Dictionary<String,String> IPT_PSN_SP_FLAG_TYPE_MAP
        {
            get { return (Dictionary<String, String>)GetValue("IPT_PSN_SP_FLAG_TYPE_MAP"); }
            set { SetValue(value, "IPT_PSN_SP_FLAG_TYPE_MAP"); }
        }

        public String IPT_PSN_SP_FLAG_TYPE
        {
            get { return GetString("IPT_PSN_SP_FLAG_TYPE"); }
            set { SetValue(value,"IPT_PSN_SP_FLAG_TYPE");
            // SetValue runs before Validate, so an empty selection is still stored, and the check
            // only reports the empty-category message under this property's key.
            Validate(new Func<Boolean>(() => !String.IsNullOrEmpty(value)), "特殊人员标志类别不能为空","IPT_PSN_SP_FLAG_TYPE"); }
        }

        public Dictionary<String, String> RIPT_PSN_SP_FLAG_MAP
        {
            get { return (Dictionary<String, String>)GetValue("RIPT_PSN_SP_FLAG_MAP"); }
            set { SetValue(value, "RIPT_PSN_SP_FLAG_MAP"); }
        }

        public String IPT_PSN_SP_FLAG
        {
            get { return GetString("IPT_PSN_SP_FLAG"); }
            set { SetValue(value,"IPT_PSN_SP_FLAG");
            // The lambda closes over the incoming value, so it tests this assignment rather than a
            // later read of the slot.
            Validate(new Func<Boolean>(() => !String.IsNullOrEmpty(value)), "特殊人员标志不能为空","IPT_PSN_SP_FLAG"); }
        }

        #endregion
    
        /* 备注 */
        public String MEMO
        {
            get { return GetString("MEMO"); }
            set { SetValue(value, "MEMO");
            // Null or empty passes, and the length counts UTF-16 characters: a 500-character memo
            // passes, while a 501-character one fails.
            Validate(new Func<Boolean>(() => string.IsNullOrEmpty(value) || value.Length <= 500), "最大长度不能超过500个字符", "MEMO"); }
        }
    
    
    }

    /// <summary>
    /// EditSpecialFlagFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditSpecialFlagFgm : DialogFragmentModal {
        public EditSpecialFlagFgm() {
            InitializeComponent();
        }
    }
}
