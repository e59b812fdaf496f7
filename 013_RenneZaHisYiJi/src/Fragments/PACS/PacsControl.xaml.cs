/*
 * Code-behind for a list fragment that passes its work to Model. The constructor wires the module
 * ID and a back-reference into Model before initializing it. Callers can set the outpatient or
 * inpatient flag and ask Model to load exam data for a patient code.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    /// <summary>
    /// PacsControl.xaml 的交互逻辑
    /// </summary>
    public partial class PacsControl : FragmentList
    {
        public PacsControl()
        {
            InitializeComponent();
            // ModuleId and Fragment are assigned before InitData runs, so that call already sees
            // both values.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.InitData();
        }

        #region Public Fields

        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 805700;

        #endregion Public Fields


        /// <summary>
        /// 设置门诊/住院标志
        /// </summary>
        public void MenZhenZhuYuanFlag(bool flag)
        {
            Model.MzZyFlag = flag;
        }

        /// <summary>
        /// 加载检查信息
        /// </summary>
        public async Task LoadPacs(string patientCode)
        {
            await Model.LoadPacs(patientCode);
        }
    }
}
