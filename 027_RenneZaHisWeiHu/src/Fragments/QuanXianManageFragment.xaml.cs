/*
 * Manages a list of BaseRight permissions. The fragment sets the view model's back-reference and
 * module id when constructed, and starts the load once it is loaded. LoadData fetches the rows
 * from "/core/db/manage" by calling "GetData" and sorts them by numeric RightId. Add and edit both
 * open an AddOrModifyPermissionFragment on the fragment stack. When that form is submitted, the
 * returned row is appended, or it replaces the selected row. The current selection also decides
 * whether the edit actions are enabled.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class QuanXianManageFragment : FragmentList
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public QuanXianManageViewModel Model => (QuanXianManageViewModel)Resources["Model"];

        public static int MODULE_ID = 206003;
        public QuanXianManageFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }

    public class QuanXianManageViewModel : ListViewModel<ExpandoObject>
    {
        private Fragment __Fragment;
        public Fragment Fragment { get => __Fragment; set => __Fragment = value; }
        /// <summary>
        /// Defaults to false. The SelPermissionData setter updates it.
        /// </summary>
        public bool CanHandlePermission { get => GetBool(false); set => SetValue(value); }

        public ObservableCollection<BaseRight> PermissionDatas { get => (ObservableCollection<BaseRight>)GetValue(); set => SetValue(value); }

        public BaseRight SelPermissionData
        {
            get => (BaseRight)GetValue(); set
            {
                SetValue(value);
                // Clearing the selection disables the actions that need a row.
                CanHandlePermission = value != null;
            }
        }
        public void InitData() => LoadData();

        /// <summary>
        /// This is async void, so callers cannot await it. Every failure is caught here and shown
        /// as an alert instead.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                Loading?.Show();
                var baseRights = await ServiceRequestV2.Get("/core/db/manage").RequestList<BaseRight>("GetData");
                // A null result is reported as a missing remote method. The finally block still
                // hides the loading indicator.
                if (baseRights == null)
                {
                    WdWinUtils.Alert(Messager, "远程方法不存在", IconType.Error);
                    return;
                }
                // RightId is parsed as a number, so "2", "10", "9" sort as 2, 9, 10, not in text
                // order. A RightId that does not parse throws and reaches the catch below.
                PermissionDatas = new ObservableCollection<BaseRight>(baseRights.OrderBy(a => long.Parse(a.RightId)).ToList());
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, "系统异常:" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        private void CommonEditAndAdd(BaseRight baseRight = null)
        {
            // Called with no argument, this is an add. Called with a row, it is an edit.
            bool isAdd = baseRight == null;
            var f = new AddOrModifyPermissionFragment(baseRight);
            f.Model.Title = isAdd ? "新增权限" : "编辑权限";
            f.SubmitedAction = (row) =>
            {
                var items = PermissionDatas;
                // The list can be null here after a refresh has cleared it or a load has failed.
                if (items == null)
                    PermissionDatas = items = new ObservableCollection<BaseRight>();
                if (isAdd)
                    items.Add(row);
                else
                {
                    // The submitted row replaces the item at the current selection's position.
                    // That selection must therefore still be in the list when the form is
                    // submitted.
                    var index = items.IndexOf(SelPermissionData);
                    items[index] = row;
                }
                WdWinUtils.Alert(Messager, isAdd ? "新增成功" : "修改成功", IconType.Success);
            };
            Fragment.FragmentStackPush(new FragmentHolder(f));
        }

        /// <summary>
        /// The list is cleared before reloading, so stale rows are not shown while the request
        /// runs.
        /// </summary>
        public ICommand CommandRefresh => new ActionCommand(pbj => { PermissionDatas = null; LoadData(); });
        public ICommand CommandAdd => new ActionCommand(obj => CommonEditAndAdd());
        public ICommand CommandEdit => new ActionCommand(obj =>
        {
            var baseRight = TransExp<BaseRight, BaseRight>.Trans(SelPermissionData);
            CommonEditAndAdd(baseRight);
        });
    }
}
