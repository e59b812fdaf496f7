/*
 * Modal dialog for adding or editing a GyDrugWay row, where the caller does the saving. Submit
 * passes the edited row to ActionTask and then closes the dialog.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    /// <summary>
    /// 新增or修改给药途径数据
    /// </summary>
    public partial class AddOrModifyGeiYaoTuJingFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 201004;
        /// <summary>
        /// Set by the opener to persist the edited row; if it is left null, submit just closes the
        /// dialog.
        /// </summary>
        public Func<GyDrugWay, Task> ActionTask { get; set; }

        public AddOrModifyGeiYaoTuJingFragment(GyDrugWay args)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.InitData(args);
        }

        protected override async void OnCommandSubmit(object obj)
        {
            // An exception from ActionTask skips the close below, so the dialog stays open for
            // another attempt.
            try
            {
                if (ActionTask != null)
                {
                    await ActionTask(Model.DrugWayInfo);
                }

                ParentFragment.FragmentClose(this);
            }
            catch (Exception)
            {
            }
        }
    }
}
