/*
 * Backs a modal dialog for choosing a special person type and a special disease flag, each from a
 * string dictionary, plus an optional memo. Every setter stores its value through the base class
 * and then checks it against a rule, with a localized message for the failure case. The view class
 * only loads its markup.
 */
namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using System.Collections.Generic;
    using System.Windows;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models;

    /// <summary>
    /// 特殊病种标志
    /// </summary>
    public partial class EditSpecialFlagFgmVM : ModalViewModel
    {
        /// <summary>
        /// 初始化一个可供XmlSerializer使用的类。
        /// </summary>
        public EditSpecialFlagFgmVM()
        {
            // The dialog heading comes from the shared resource text, set when the model is built.
            Title = BusinessResource.SpecialDiseaseType;
        }
        #region IPT_PSN_SP_FLAG_TYPE 特殊人员类型
        /// <summary>
        /// 特殊人员类型
        /// </summary>
        public Dictionary<string, string> IPT_PSN_SP_FLAG_TYPE_MAP
        {
            get
            {
                // The stored value is cast back to the dictionary type that the type choice is
                // drawn from.
                return (Dictionary<string, string>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 特殊人员类型
        /// </summary>
        public string IPT_PSN_SP_FLAG_TYPE
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
                // The value is stored before this check, so a null or empty type is still kept
                // while the condition evaluates false.
                Validate(() => (!string.IsNullOrEmpty(value)), BusinessResource.SpecialFlagTypeCannotBeEmpty);//特殊人员类型不能为空
            }
        }
        #endregion

        #region RIPT_PSN_SP_FLAG 特殊病种标志
        /// <summary>
        /// 特殊病种标志
        /// </summary>
        public Dictionary<string, string> RIPT_PSN_SP_FLAG_MAP
        {
            get
            {
                return (Dictionary<string, string>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// IPT_PSN_SP_FLAG 
        /// </summary>
        public string IPT_PSN_SP_FLAG {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
                // The same order applies here: an empty flag is stored first and then fails the
                // non-empty condition.
                Validate(() => (!string.IsNullOrEmpty(value)), BusinessResource.SpecialDiseaseFlagCannotBeEmpty);//特殊病种标志不能为空
            }
        }
        #endregion

        #region MEMO备注
        public string MEMO
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);             
                // A null or empty memo passes; a 500-character memo passes, while 501 characters
                // fail.
                Validate(() => (string.IsNullOrEmpty(value) || !(value.Length > 500)), BusinessResource.CheckMenoErrorMsg);//备注长度不能大于500
            }
        }
        #endregion
    }

    /// <summary>
    /// EditSpecialFlagFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditSpecialFlagFgm : DialogFragmentModal
    {
        /// <summary>
        /// 初始化一个可供XmlSerializer使用的类。
        /// </summary>
        public EditSpecialFlagFgm()
        {
            // Builds the controls declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
