/*
 * Hosts a list fragment for diagnosis records. The constructor links the view model to this
 * control and loads its data. Callers then read or replace the records through GetIcdList and
 * SetIcdList, and CheckICDList passes validation to the view model.
 */
using RenneZa.His.Models.Db;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// DiagnosisControl.xaml 的交互逻辑
    /// </summary>
    public partial class DiagnosisControl : FragmentList
    {
        public static int MODULE_ID = -1;

        public DiagnosisControl()
        {
            this.InitializeComponent();
            // MODULE_ID is static and stays -1 unless set before construction; it is copied into
            // the model once, so a later change does not reach existing instances.
            Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.Model.InitData();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
        }
        public void SetPreviewMode(bool isPreview = false)
        {
            Model.IsPreview = !isPreview;
        }

        public bool CheckICDList()
        {
            return Model.CheckICDList();
        }
        /// <summary>
        /// 获取字表数据
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<MzDiagRecord> GetIcdList()
        {
            
            // Ord is renumbered from 1 in the collection's current order on every call, so rows
            // that were added, removed or moved come back in an unbroken sequence; for example,
            // three rows get 1, 2, 3. A null or empty list is returned as it is.
            if (Model.ICDList != null && Model.ICDList.Count > 0)
            {
                int i = 1;
                foreach (var item in Model.ICDList)
                {
                    item.Ord = i;
                    i++;
                }
            }
            return Model.ICDList;
        }
        
        public void SetIcdList(ObservableCollection<MzDiagRecord> ICDList)
        {
             Model.ICDList = ICDList;
        }
    }
}
