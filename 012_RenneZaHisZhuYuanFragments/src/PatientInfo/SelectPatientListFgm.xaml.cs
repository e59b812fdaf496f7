using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.ZhuYuan.Model;
using System.Collections.ObjectModel;
using System.Linq;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// SelectPatientListFgmVM is the DataSource.
    /// </summary>
    public class SelectPatientListFgmVM : ModalViewModel
    {
        // Storage keys of the bound properties: each is the property's own name, so a change raises
        // PropertyChanged for the name the view binds to.
        private const string NAME_DATA_LIST = nameof(DataList);
        private const string NAME_SELECTED_DATA_ITEM = nameof(SelectedDataItem);
        private const string NAME_ALL_SELECTED = nameof(AllSelected);
        private const string NAME_PREVIEW = nameof(IsPreview);

        /// <summary>
        /// Initialize a SelectPatientListFgmVM.
        /// </summary>
        public SelectPatientListFgmVM()
        {
            // Must come before AllSelected is set below, because that setter walks DataList.
            this.DataList = new ObservableCollection<BedPatientModel>();

            this.Title = "选择患者";

            this.SelectedDataItem = null;
            this.AllSelected = false;
        }

        public override bool Validate()
        {
            // Confirming needs at least one ticked patient; an empty list or no ticks fails
            // validation.
            return base.Validate() && SelectedItems.Count > 0;
        }

        public ObservableCollection<BedPatientModel> DataList
        {
            get { return (ObservableCollection<BedPatientModel>)this.GetValue(NAME_DATA_LIST); }
            set { this.SetValue(value, NAME_DATA_LIST); }
        }

        public BedPatientModel SelectedDataItem
        {
            get { return (BedPatientModel)this.GetValue(NAME_SELECTED_DATA_ITEM); }
            set { this.SetValue(value, NAME_SELECTED_DATA_ITEM); }
        }

        public bool AllSelected
        {
            get { return this.GetBool(NAME_ALL_SELECTED); }
            set { 
                // Overwrites every row's IsSelected, including rows ticked one by one; rows added
                // to DataList later keep their own state.
                this.SetValue(value, NAME_ALL_SELECTED);
                foreach (var item in DataList)
                {
                    item.IsSelected = value;
                }
            }
        }

        public List<BedPatientModel> SelectedItems
        {
            // Rebuilt from the rows' IsSelected on every read, so each read gives a new list,
            // empty when nothing is ticked.
            get { return DataList.ToList().FindAll(doc => doc.IsSelected); }
        }

        /// <summary>
        /// 是否进行预览。
        /// </summary>
        public bool IsPreview
        {
            get { return this.GetBool(NAME_PREVIEW); }
            set { this.SetValue(value, NAME_PREVIEW); }
        }
    }




    /// <summary>
    /// SelectPatientListFgm the interaction logic.
    /// </summary>
    public partial class SelectPatientListFgm : DialogFragmentModal
    {
        /// <summary>
        /// SelectPatientListFgm id in "Module" table.
        /// </summary>
        public static int MODULE_ID = 802005;

        /// <summary>
        /// Initialize a SelectPatientListFgm.
        /// </summary>
        public SelectPatientListFgm() : base()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }
}
