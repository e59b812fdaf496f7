/*
 * Backs a modal dialog titled for setting a business type, yet its view model carries the same two
 * choice maps and three checked fields as EditSpecialFlagFgmVM, with only the title different.
 * Each property reads and writes a keyed slot in the base ModalViewModel, and each setter first
 * stores the value, then reruns its own check keyed by the property name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public class EditUploadSettingsFgmVM : ModalViewModel {
        public EditUploadSettingsFgmVM() {
            Title = "设置业务类型";
        }
 
        #region 下拉菜单   特殊人员标志
        /// <summary>
        /// The getter only casts what GetValue returns, so the map must be stored as a
        /// Dictionary&lt;String, String&gt; or reading it throws.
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
            // An empty or null category is kept by SetValue, and Validate then reports it under
            // this key.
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
            // The check closes over the assigned value, so it judges this assignment and not what
            // a later GetString returns.
            Validate(new Func<Boolean>(() => !String.IsNullOrEmpty(value)), "特殊人员标志不能为空","IPT_PSN_SP_FLAG"); }
        }
        #endregion

        /* 备注 */
        public String MEMO
        {
            get { return GetString("MEMO"); }
            set { SetValue(value, "MEMO");
            // Null passes; 500 characters pass and 501 fail, counted as UTF-16 characters.
            Validate(new Func<Boolean>(() => string.IsNullOrEmpty(value) || value.Length <= 500), "最大长度不能超过500个字符", "MEMO"); }
        }
    
    
    }

    /// <summary>
    /// EditUploadSettingsFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditUploadSettingsFgm : DialogFragmentModal {
        public EditUploadSettingsFgm() {
            InitializeComponent();
        }
    }
}
