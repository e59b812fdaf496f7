/*
 * Modal dialog for adding or editing a frequency dictionary record: the constructor tags the model
 * with module ID 201008 before loading the passed record, and submit closes the dialog only when
 * the asynchronous save returns true.
 */
using System.Windows;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    /// <summary>
    /// AddOrModifyYiZhuPinLvFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AddOrModifyYiZhuPinLvFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 201008;
        public AddOrModifyYiZhuPinLvFragment(GyDictFrequency args)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.InitData(args);
        }

        protected async override void OnCommandSubmit(object obj)
        {
            if (await Model.SaveData())
            {
                ParentFragment.FragmentClose(this);
            }
        }
    }
}
