/*
 * Backs a modal dialog whose constructor only loads its markup, and holds a view model with the
 * same members and rules as the special-flag view model. It has two code-to-text maps for
 * selection, a required flag type code, a required flag and an optional memo of at most 500
 * characters. Each string setter stores the value and then registers a validation rule, so invalid
 * input stays in the model and is reported rather than rejected.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using System.Collections.Generic;
    using System.Windows;
    using RenneZa.Common.Fragments;

    /// <summary>
    /// EditSpecialFlagFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditSpecialFlagFgm : DialogFragmentModal
    {
        public EditSpecialFlagFgm()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 上传设置
    /// </summary>
    public class EditUploadSettingsFgmVM : ModalViewModel
    {
        public EditUploadSettingsFgmVM()
        {
            Title = "特殊人群信息";
        }

        /// <summary>
        /// 特殊人员标志代码集合
        /// </summary>
        public Dictionary<string, string> IPT_PSN_SP_FLAG_TYPE_MAP
        {
            // The getter casts directly, so a null returns null and a stored object of another
            // type throws InvalidCastException.
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 特殊人员标志代码
        /// </summary>
        public string IPT_PSN_SP_FLAG_TYPE
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Setting null or "" still stores the value, and the rule then carries the message
                // for the view to show.
                Validate(() => !string.IsNullOrEmpty(value), "特殊人群标识代码不能为空");
            }
        }

        /// <summary>
        /// 特殊人员标志
        /// </summary>
        public Dictionary<string, string> RIPT_PSN_SP_FLAG_MAP
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 特殊人员标志
        /// </summary>
        public string IPT_PSN_SP_FLAG
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "特殊人员标志不能为空");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string MEMO
        {
            get => GetString();
            set
            {
                SetValue(value);
                // The memo is optional: null or "" passes, and any other text passes only up to
                // 500 characters.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 500, "特殊人员标志的长度不能超过500字");
            }
        }
    }
}
