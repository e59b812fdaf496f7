using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DocView;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        private Fragment fragment;
#if false // repeat: ReqYiBaoMaterialParam is built from MaterialManageViewModel.Commands.cs
        /// <summary>
        /// Plain auto-property, unlike the SetValue-backed properties below, so bindings are not
        /// notified when it changes.
        /// </summary>
        public string ReqYiBaoMaterialParam { get; set; }
#endif

        internal Fragment Fragment { get => fragment; set => fragment = value; }
        public bool IsWholeData { get => GetBool(); set => SetValue(value); }
        public int EditIndex { get => editIndex; set => editIndex = value; }
        public Dictionary<object, object> TrueFalseMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public bool AddMaterialFocus { get => GetBool(); set => SetValue(value); }
        public bool IsAdding { get => GetBool(); set => SetValue(value); }
        public bool EditMaterialFocus { get => GetBool(); set => SetValue(value); }
        public bool IsEditing { get => GetBool(); set => SetValue(value); }
        public string ReqMaterialCode { get => GetString(); set => SetValue(value); }
        public bool ReqMaterialCodeFocus { get => GetBool(); set => SetValue(value); }
        public string MaterialName { get => GetString(); set => SetValue(value); }
        public string PiZhunWenHao { get => GetString(); set => SetValue(value); }
        public string ChangJia { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> InitMaterialState { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string State { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> UseTargetMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> UseGenderMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> UseRangeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public dynamic MaterialStateItem { get => GetValue(); set => SetValue(value, nameof(MaterialStateItem)); }
        public ObservableCollection<WdYaoPin> MaterialDatas { get => (ObservableCollection<WdYaoPin>)GetValue(); set => SetValue(value); }
        public WdYaoPin MaterialDataRow
        {
            get => (WdYaoPin)GetValue(); set
            {
                SetValue(value);
                // Clearing the selection with null leaves the previous edit row, conversion,
                // markup rate and insurance matches in place.
                if (value != null)
                {
                    // The edit row is built before ConvertRelate and ClAddRate are set, because
                    // both setters write into MaterialEditRow and would throw on a null edit row.
                    MaterialEditRow = Renneza.Service.Client.Data.TransExp<WdYaoPin, WdYaoPin>.Trans(value);
                    ConvertRelate = value.ConvertRelate;
                    ClAddRate = value.JiaChengLv;
                    // Runs on every non-null selection, after the edit row is ready.
                    LoadYiBaoDuiMaDatas(value);
                }
            }
        }
        public WdYaoPin MaterialEditRow { get => (WdYaoPin)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> ProjiectDanWeiMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public List<object> ProjiectDanWeiDatas { get => (List<object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> ProjectTypeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> FeiYongTypeMap { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> CaiWuTypeMap { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        public List<object> ClYbExportDatas { get => (List<object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Writes through to MaterialEditRow.JiaChengLv, so MaterialEditRow must be non-null
        /// whenever this is set.
        /// </summary>
        public string ClAddRate { get => GetString(); set { SetValue(value); MaterialEditRow.JiaChengLv = value; } }
        public Dictionary<object, object> TracingCodeMap { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> CodeLengthMap { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Writes through to MaterialEditRow.ConvertRelate, so MaterialEditRow must be non-null
        /// whenever this is set.
        /// </summary>
        public string ConvertRelate { get => GetString(); set { SetValue(value); MaterialEditRow.ConvertRelate = value; } }
        public List<dynamic> YiBaoDuiMaDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        public List<dynamic> PTYiBaoDuiMaDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        public Dictionary<object,object> HospitalYiBaoDatas { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Also copied into ReqYiBaoMaterialParam.
        /// </summary>
        public string YiBaoType { get => GetString(); set { SetValue(value); ReqYiBaoMaterialParam = value; } }
        /// <summary>
        /// Public delegate field that stays null until something assigns it.
        /// </summary>
        public Action<int> SelectTabControlIndex;
        private string hospitalCoreType;
        private int editIndex;
        private string matchedAuthor;
        private bool isInited;
    }
}
