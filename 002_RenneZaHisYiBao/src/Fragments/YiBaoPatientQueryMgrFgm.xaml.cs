using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保病人查询: the page of YiBaoPatientQueryMgrFgmVM; the model puts the insurance context
    /// panel into ybPanel and hands each query result to ShowPatient.
    /// </summary>
    public partial class YiBaoPatientQueryMgrFgm : FragmentModal
    {
        public static int MODULE_ID;

        public YiBaoPatientQueryMgrFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.Model.Init();
        }

        /// <summary>
        /// Shows the result's patients with one column per field it names; a null result clears
        /// the grid.
        /// </summary>
        public void ShowPatient(YBZhuYuanPatientQueryResult data)
        {
            this.dgPatients.Columns.Clear();
            this.dgPatients.ItemsSource = data?.PatientList;
            if (data?.ShowFields == null)
            {
                return;
            }
            foreach (var item in data.ShowFields)
            {
                this.dgPatients.Columns.Add(new DataGridTextColumn() { Header = item.Value, Binding = new System.Windows.Data.Binding("[" + item.Key + "]") });
            }
        }
    
        /// <summary>
        /// Shows the patients a key filter kept, in the columns the last result set up.
        /// </summary>
        public void ShowPatient(List<YBZhuYuanPatientQueryPatient> list)
        {
            this.dgPatients.ItemsSource = list;
        }
    }
}
