/*
 * Hosts a health-guide list whose Model is set up with the module id and this control, then
 * loaded. Patient records are loaded through the Model, and selecting grid rows ticks them.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class HealthGuideControl : FragmentList
    {
        /// <summary>
        /// Read only in the constructor, so set it before creating the control.
        /// </summary>
        public static int MODULE_ID = -1;

        public HealthGuideControl()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // Runs last, once the module id and fragment are set.
            Model.InitData();
        }
        /// <summary>
        /// 设置是非预览模式
        /// </summary>
        public void SetPreviewMode(bool isPreview = false)
        {
            Model.IsPreview = !isPreview;
        }
        
        
        /// <summary>
        /// 加载健康指导记录
        /// </summary>
        /// <param name="patientInfo"></param>
        public void LoadHealthGuideRec(dynamic patientInfo)
        {
            Model.LoadHealthGuideRec(patientInfo);
        }
        
        /// <summary>
        /// 选择变化时，勾选选中的行
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // If the grid or its selection is null, the comparison is false and nothing runs.
            if (DGHealthGuidList?.SelectedItems?.Count > 0)
            {
                
                foreach (dynamic _ in DGHealthGuidList.SelectedItems)
                {
                    // Deselected rows stay ticked. Each item needs a settable Checked member at
                    // runtime.
                    _.Checked = true;
                }
            } 
       
        }
        
    }
}
