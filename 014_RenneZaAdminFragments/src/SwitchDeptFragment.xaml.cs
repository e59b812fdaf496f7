/*
 * Lets the user switch the working department. On load, the view model waits for the local cache,
 * reads the current user's departments into a DEPT_ID to NAME dictionary and preselects the
 * current department. On submit, the chosen id, its name and its numeric form are written to the
 * shared His.Common.His.his object, then the caller's callback runs and the fragment closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Admin.Fragments
{
    public class SwitchDeptViewModel : ModalViewModel
    {
        /// <summary>
        /// Set by the fragment's constructor so LoadData can close the dialog when no departments
        /// are found.
        /// </summary>
        public SwitchDeptFragment Fragment;
        public Dictionary<object, object> DeptDict { get => (Dictionary<object, object>)GetValue("DeptDict"); set => SetValue(value, "DeptDict"); }
        public long SelDeptValue { get => GetLong("SelDeptValue"); set => SetValue(value, "SelDeptValue"); }

        internal async void LoadData()
        {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading); //先等待加载数据

            List<dynamic> UsingDepts = HisLocalCacheUtil.ListBySqlId("UserIsdeptBySql", His.Common.His.his.UserId);
            if (UsingDepts == null || UsingDepts.Count == 0)
            {
                WdWinUtils.Alert("请在本地缓存同步界面更新科室数据字典后重试", "提 示");
                Fragment.Close();
                return;
            }

            // ToDictionary throws if two rows share a DEPT_ID.
            DeptDict = UsingDepts.ToDictionary(t => t.DEPT_ID, t => t.NAME);
            SelDeptValue = His.Common.His.his.DepartmentIdInt;            
        }
    }

    /// <summary>
    /// SwitchDeptFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchDeptFragment : FragmentModal
    {
        public Action OnSelectDeptAction;

        public SwitchDeptFragment()
        {
            InitializeComponent();
            this.Model.Title = "切换科室";
            this.Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Model.LoadData();
        }

        protected override void OnCommandSubmit(object obj)
        {
            base.OnCommandSubmit(obj);
            long selDepartmentId = Model.SelDeptValue;
            // An id of zero or less means nothing valid is selected, so submit leaves the
            // department unchanged and the dialog open.
            if (selDepartmentId > 0)
            {
                His.Common.His.his.DepartmentId = selDepartmentId + "";
                His.Common.His.his.DepartmentName = Model.DeptDict[selDepartmentId].ToString();
                His.Common.His.his.DepartmentIdInt = selDepartmentId;

                // Invoked only after all three fields are updated, so the callback sees the new
                // department.
                OnSelectDeptAction?.Invoke();
                this.Close();
            }
        }
    }
}
