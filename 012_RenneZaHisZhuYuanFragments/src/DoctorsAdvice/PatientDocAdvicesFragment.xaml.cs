/*
 * Holds the list of a patient's doctor's orders. When several rows are selected in the grid, it
 * marks them selected, along with every record in the last one's group. Clicking the viewbox
 * pushes a display-settings fragment onto the parent's stack.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice {
    public partial class PatientDocAdvicesFragment : FragmentList {
        public static int MODULE_ID = 804004;

        public PatientDocAdvicesFragment() {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        private void DataGrid_SelectionChanged( object sender, SelectionChangedEventArgs e ) {
            // Runs only when more than one row is selected. If YzRecord or SelectedItems is null,
            // the lifted comparison is false and nothing happens.
            if ( YzRecord?.SelectedItems?.Count > 1 ) {
                foreach ( dynamic item in this.YzRecord.SelectedItems ) {
                    item.IsSelected = true;
                }
                // The last entry in SelectedItems is the anchor whose group gets expanded.
                PatientYiZhuRec yzRec = (PatientYiZhuRec)this.YzRecord.SelectedItems[this.YzRecord.SelectedItems.Count - 1];
                // An empty or null group leaves only the selected rows marked.
                if ( !string.IsNullOrEmpty( yzRec.YzGroup ) ) {
                    foreach ( PatientYiZhuRec yz in ZhuYuanUtils.FindZyYzGroupDatas( this.Model.YiZhuInfoDatas, yzRec ) ) {
                        yz.IsSelected = true;
                    }
                }
            }
        }

		/// <summary>
		/// 医嘱显示配置
		/// </summary>
		private void Viewbox_MouseLeftButtonUp( object sender, MouseButtonEventArgs e ) {
			// The settings fragment is built on this model's SettintModel.
			YzShowSettingFragment frag = new YzShowSettingFragment( this.Model.SettintModel );
			frag.Model.Title = "显示配置";
			this.ParentFragment.FragmentStackPush( new FragmentHolder( frag, false ), -1 );
		}
	}
}
