/*
 * Backs a modal dialog whose constructor only loads its markup, and holds a view model for
 * special-population flag data. The view model keeps two code-to-text maps that feed the
 * selections, the chosen flag type code, the chosen flag and a memo. Each string setter stores the
 * value first and then registers a validation rule with its message, while the map setters store
 * without checks.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using System.Collections.Generic;
    using System.Windows;
    using RenneZa.Common.Fragments;

    /// <summary>
    /// EditHuaXinZhuanYuanBeiAnFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditHuaXinZhuanYuanBeiAnFgm : DialogFragmentModal
    {
        public EditHuaXinZhuanYuanBeiAnFgm()
        {
            InitializeComponent();
        }

    }

    /// <summary>
    /// 修改特殊标识
    /// </summary>
    public class EditSpecialFlagFgmVM : ModalViewModel
    {
        public EditSpecialFlagFgmVM()
        {
            Title = "特殊人群信息";
        }

        /// <summary>
        /// 特殊人员标志代码集合
        /// </summary>
        public Dictionary<string, string> IPT_PSN_SP_FLAG_TYPE_MAP
        {
            // Whatever GetValue returns is cast directly, so a null comes back as null and any
            // non-dictionary object throws InvalidCastException on read.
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
                // The value is stored before Validate runs, so an empty code is still kept while
                // the rule reports its message; both null and "" fail.
                SetValue(value);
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
                // A null or empty memo passes; otherwise Length is counted in UTF-16 characters,
                // so 500 passes and 501 fails, with each Chinese character counting as one.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 500, "特殊人员标志的长度不能超过500字");
            }
        }
    }
}
