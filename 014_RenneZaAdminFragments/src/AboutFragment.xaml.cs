using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// 关于：程序名称、版本与公司。The start sets the three values from the exe's assembly
    /// attributes before any page shows them.
    /// </summary>
    public partial class AboutFragment : Fragment
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        public static string AssemblyName { get; set; } = "";

        /// <summary>
        /// 公司名称
        /// </summary>
        public static string AssemblyCompany { get; set; } = "";

        /// <summary>
        /// 版本号
        /// </summary>
        public static string AssemblyVersion { get; set; } = "";

        public AboutFragment()
        {
            InitializeComponent();
        }
    }
}
