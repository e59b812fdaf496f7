/*
 * Modal dialog that edits one equipment-function row against a map of quality-control functions.
 * The constructor keeps both arguments. The load handler passes them to the view model's
 * InitDatas, and submit calls Model.Save.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Lis.DictManagement.ViewModel.QualityControl;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.DictManagement.Fragments.QualityControl
{
    /// <summary>
    /// EquipFunctionSettingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EquipFunctionSettingFragment : FragmentModal
    {
        public QcEquipFunction EquipFunctionRow { get; }
        public Dictionary<object, object> QcFunctionMap { get; }
        
        internal EquipFunctionSettingFragment(QcEquipFunction equipFunctionRow, Dictionary<object, object> qcFunctionMap)
        {
            InitializeComponent();
            // The model is linked in the constructor, so it is already set when the load handler's
            // InitDatas runs. The sibling dialogs link it on load instead.
            Model.fragment = this; 
            
            EquipFunctionRow = equipFunctionRow;
            QcFunctionMap = qcFunctionMap;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas(EquipFunctionRow, QcFunctionMap);
        }

        protected override void OnCommandSubmit(object obj)
        {
            // Unlike the other dialogs in this folder, submit does not call Close itself.
            Model.Save();
        }
    }
}
