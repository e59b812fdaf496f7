/*
 * Backs a reusable modal dialog that asks for one text value, Name, with a configurable prompt,
 * submit caption and a setting for whether an empty value is allowed.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Fragments
{
    public class NormalEditFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        [Validate]
        public string Name
        {
            get => (string)GetValue(nameof(Name));
            set
            {
                var value1 = value;
                SetValue(value1, nameof(Name));
                // The rule fails when CanNull is false and the value is null or empty. Its message
                // is "请输入" followed by InputName, which gives "请输入名称" with the defaults.
                Validate(() => CanNull || !string.IsNullOrEmpty(value1), "请输入" + InputName, nameof(Name));
            }
        }

        /// <summary>
        /// 输入提示
        /// </summary>
        public string InputName
        {
            get => GetString(nameof(InputName));
            set
            {
                SetValue(value, nameof(InputName));
            }
        }

        /// <summary>
        /// 提交按钮名字
        /// </summary>
        public string SubmitButtonName
        {
            get => GetString(nameof(SubmitButtonName));
            set
            {
                SetValue(value, nameof(SubmitButtonName));
            }
        }

        /// <summary>
        /// 能否为空
        /// </summary>
        public bool CanNull
        {
            get => GetBool(nameof(CanNull));
            set
            {
                // Only Name's setter runs the check, so changing CanNull or InputName later does
                // not re-validate a Name that is already set.
                SetValue(value, nameof(CanNull));
            }
        }

        public NormalEditFragmentVM()
        {
            InputName = "名称";
            SubmitButtonName = "确定";
            // With these defaults, Name is required.
            CanNull = false;
        }
    }

    /// <summary>
    /// NormalEditFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NormalEditFragment : DialogFragmentModal
    {
        /// <summary>
        /// 创建编辑窗体
        /// </summary>
        public NormalEditFragment()
        {
            InitializeComponent();
        }
    }
}
