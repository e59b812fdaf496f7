/*
 * Hosts the add-or-modify dialog for a supplier. The constructor treats a null supplier as add
 * mode, seeds a new one whose licence expiry is one year ahead, and hands it and MODULE_ID to
 * Model. On load, Model.InitData fills the lookup data. On submit, Model.SaveDataAsync runs, and
 * only a true result passes the saved supplier to SubmitedAction and closes the dialog through
 * ParentFragment.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 药品厂商维护 - 新增or修改界面
    /// </summary>
    public partial class AddOrModifyYaoPinChangShangFragment : DialogFragmentModal
    {

        public static int MODULE_ID = 213001;

        //提交完成的回调方法
        public Action<BaseSupplierInfo> SubmitedAction { get; set; }

        public AddOrModifyYaoPinChangShangFragment(BaseSupplierInfo supplierInfo)
        {
            InitializeComponent();

            var IsAdd = supplierInfo == null;
            Model.IsAdd = IsAdd;
            if (IsAdd)
            {
                supplierInfo = new BaseSupplierInfo()
                {
                    LicenceExpiryDate = DateTime.Now.AddYears(1),
                };

            }
            Model.SupplierInfo = supplierInfo;

            //ModuleId
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        protected async override void OnCommandSubmit(object obj)
        {
            var res = await Model.SaveDataAsync();
            // A false result leaves the dialog open, because SaveDataAsync has already shown a
            // warning.
            if (res == true)
            {
                SubmitedAction?.Invoke(Model.SupplierInfo);
                //关闭自身
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
