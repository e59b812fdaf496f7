/*
 * Two modal pick dialogs: insurance types built from a dictionary passed in, and payment types
 * fetched asynchronously for outpatient use from BasePayTypeApi. Each list item keeps its values
 * through the base GetValue/SetValue store and raises its own PropertyChanged event. The
 * constructors that take arguments chain to the parameterless one, so InitializeComponent runs
 * before the model is filled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.Common.Fragments;
using System.ComponentModel;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public class YbTypeItem : ModalViewModel
    {
        public bool IsSelected { get { return GetBool("IsSelected"); } set { this.SetValue(value); OnPropertyChanged("IsSelected"); } }
        public string YbTypeId { get { return GetString("YbTypeId"); } set { this.SetValue(value); OnPropertyChanged("YbTypeId"); } }
        public string YbTypeName { get { return GetString("YbTypeName"); } set { this.SetValue(value); OnPropertyChanged("YbTypeName"); } }

        /// <summary>
        /// The new event hides the base PropertyChanged, so handlers attached through a
        /// ModalViewModel reference are not called by this OnPropertyChanged.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    
    public class YbTypeFgmVM : ModalViewModel
    {
        public YbTypeFgmVM()
        {
            Title = "医保类型";
        }

        public string Id { get { return GetString("Id"); } set { this.SetValue(value); } }
        public string SelBrlx { get { return GetString("SelBrlx"); } set { this.SetValue(value); } }

        public ObservableCollection<YbTypeItem> YbTypeList { get { return (ObservableCollection<YbTypeItem>)GetValue("YbTypeList"); } set { this.SetValue(value); OnPropertyChanged("YbTypeList"); } }
    }

    public partial class YbTypeFgm : DialogFragmentModal
    {
        public YbTypeFgmVM ViewModel { get { return Model; } }

        public YbTypeFgm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One item is built per dictionary entry, with the key text as id and the value text as
        /// name.
        /// </summary>
        public YbTypeFgm(Dictionary<object, object> BrlxDictYB, string SelBrlxValue) : this()
        {
            Model.YbTypeList = new ObservableCollection<YbTypeItem>();
            YbTypeItem typeItem = null;

            foreach (var d in BrlxDictYB)
            {
                typeItem = new YbTypeItem();
                typeItem.YbTypeId = d.Key.ToString();
                typeItem.YbTypeName = d.Value.ToString();
                // An item is selected only when its id equals SelBrlxValue exactly, so a null
                // SelBrlxValue matches nothing.
                typeItem.IsSelected = typeItem.YbTypeId.Equals(SelBrlxValue);

                Model.YbTypeList.Add(typeItem);
            }
            // If no key matched, the first item is selected, so a non-empty list opens with a
            // selection; for keys "1" and "2" with SelBrlxValue "3", item "1" is selected. An
            // empty dictionary leaves an empty list with nothing selected.
            if (Model.YbTypeList.Count > 0 && Model.YbTypeList.ToList().Find(a => a.IsSelected) == null)
                Model.YbTypeList.First().IsSelected = true;
        }
    }

    public class PayTypeItem : ModalViewModel
    {
        public bool IsSelected { get { return GetBool("IsSelected"); } set { this.SetValue(value); OnPropertyChanged("IsSelected"); } }
        public string PayCode { get { return GetString("PayCode"); } set { this.SetValue(value); OnPropertyChanged("PayCode"); } }
        public string PayName { get { return GetString("PayName"); } set { this.SetValue(value); OnPropertyChanged("PayName"); } }

        public new event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class PayTypeFgmVM : ModalViewModel
    {
        public PayTypeFgmVM()
        {
            Title = "支付类型";
        }
        
        public string Id { get { return GetString("Id"); } set { this.SetValue(value); } }
        public string SelPayCode { get { return GetString("SelPayCode"); } set { this.SetValue(value); } }

        public ObservableCollection<PayTypeItem> ZhiFuTypeList { get { return (ObservableCollection<PayTypeItem>)GetValue("ZhiFuTypeList"); } set { this.SetValue(value); OnPropertyChanged("ZhiFuTypeList"); } }

        /// <summary>
        /// This is async void, so the caller returns before the list exists and cannot await the
        /// call; ZhiFuTypeList is assigned only after the API call completes.
        /// </summary>
        internal async void InitData()
        {
            var basePayTypes = await BasePayTypeApi.List(Common.His.his.HospitalCode, SysConstant.MZ);
            // The collection is created after the await, so a view bound earlier sees it through
            // the YbTypeList-style change notification on assignment.
            ZhiFuTypeList = new ObservableCollection<PayTypeItem>();

            PayTypeItem typeItem = null;
            foreach (var d in basePayTypes)
            {
                typeItem = new PayTypeItem();
                typeItem.PayCode = d.PayCode;
                typeItem.PayName = d.PayName;
                // Unlike the insurance list, there is no fallback: if SelPayCode matches no code,
                // every item stays unselected.
                typeItem.IsSelected = d.PayCode == this.SelPayCode;

                ZhiFuTypeList.Add(typeItem);
            }
        }
    }

    public partial class PayTypeFgm : DialogFragmentModal
    {
        public PayTypeFgmVM ViewModel { get { return Model; } }

        public PayTypeFgm()
        {
            InitializeComponent();
        }

        public PayTypeFgm(string id, string selPayCode) : this()
        {
            // Id and SelPayCode are set before InitData because the selection test inside it reads
            // SelPayCode.
            Model.Id = id;
            Model.SelPayCode = selPayCode;

            Model.InitData();
        }
    }
}
