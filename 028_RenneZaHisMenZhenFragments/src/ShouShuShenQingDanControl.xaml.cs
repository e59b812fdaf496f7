/*
 * A surgery application form control built on FragmentList that ties its model to itself when
 * constructed and passes patient information to that model. Its focus-move command is overridden
 * with an empty body, so the focus-move command does nothing here.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 手术申请单控件
    /// </summary>
    public partial class ShouShuShenQingDanControl : FragmentList
    {
        /// <summary>
        /// The new modifier hides the base MODULE_ID, and this value stays -1 unless other code
        /// assigns it before construction.
        /// </summary>
        public static new int MODULE_ID = -1;

        /// <summary>
        /// 构造器
        /// </summary>
        public ShouShuShenQingDanControl()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Fragment1 = this;
            Model.InitializeComboBoxData();
            Model.InitRequiredFeilds();
        }

        /// <summary>
        /// 加载病人信息
        /// </summary>
        /// <param name="patientInfo"></param>
        public void LoadPatientInfo(dynamic patientInfo)
        {
            Model.LoadPatientInfo(patientInfo);
        }

        /// <summary>
        /// 移动焦点
        /// </summary>
        /// <param name="obj"></param>
        protected override void OnCommandMoveFocus(dynamic obj)
        {
        }
    }
}
