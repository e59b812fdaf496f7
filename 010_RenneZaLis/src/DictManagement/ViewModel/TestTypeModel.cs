/*
 * Backs an editor for a list of test types. InitDatas sets IsSuperAdmin from the hospital code,
 * loads the rows through TestTypeInit and creates the commands. RootTestTypes holds the rows, and
 * TestTypeItem is the selected row that every command handler reads and changes. When IsSuperAdmin
 * is false, each loaded row is merged by TypeId with a second query's row, or marked with an empty
 * Id and IsUse 0. Save, delete, enable and disable post to the service first and update the local
 * row only after the request returns; exceptions end as warnings, and Loading.Hide runs in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
using static RenneZa.Lis.HiddenStrings;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    internal partial class TestTypeModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Assigned here only in InitDatas. It decides whether the NameChanged and SuperAdd
        /// commands are created, whether AddTestType does anything, and whether TestTypeInit merges
        /// in the second query.
        /// </summary>
        public bool IsSuperAdmin
        {
            get { return GetBool( _s(14970) ); }
            set { SetValue( value, _s(14970)); }
        }
        public ObservableCollection<TestType> RootTestTypes
        {
            get { return (ObservableCollection<TestType>) GetValue(_s(18322)); }
            set { SetValue(value, _s(18322));  }
        }
        
        /// <summary>
        /// Filled only when IsSuperAdmin is false, by the query called with false. TestTypeInit
        /// uses it to give each row its Id, IsUse and codes.
        /// </summary>
        public List<TestType> HosTestTypes
        {
            get { return (List<TestType>)GetValue(_s(18352)); }
            set { SetValue(value, _s(18352)); }
        }

        /// <summary>
        /// The selected row that Save, Delete, Enable, Disable and NameChanged all act on.
        /// TestTypeInit sets it to the first loaded row, and DeleteTestType moves it after a
        /// removal.
        /// </summary>
        public TestType TestTypeItem
        {
            get { return (TestType)GetValue(_s(18380)); }
            set { SetValue(value, _s(18380)); }
        }
        public ICommand CommandSuperAdd
        {
            get { return (ICommand) GetValue(_s(14766)); }
            set { SetValue(value, _s(14766)); }
        }
        public ICommand CommandReload
        {
            get { return (ICommand)GetValue(_s(14800)); }
            set { SetValue(value, _s(14800)); }
        }
        public ICommand CommandSave
        {
            get { return (ICommand)GetValue(_s(14830)); }
            set { SetValue(value, _s(14830)); }
        }
        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue(_s(14856)); }
            set { SetValue(value, _s(14856)); }
        }
        public ICommand CommandEnable
        {
            get { return (ICommand)GetValue(_s(14886)); }
            set { SetValue(value, _s(14886)); }
        }
        public ICommand CommandDisable
        {
            get { return (ICommand)GetValue(_s(14916)); }
            set { SetValue(value, _s(14916)); }
        }
        public ICommand CommandNameChanged
        {
            get { return (ICommand)GetValue(_s(15108)); }
            set { SetValue(value, _s(15108)); }
        }
        /// <summary>
        /// 添加一个检验类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTestType(object obj)
        {
            // The new blank item only replaces the selection. It is not added to RootTestTypes
            // until TestTypeSave gets an id back from the service.
            if (IsSuperAdmin)
            {
                TestTypeItem = new TestType();
                // Validation runs and its errors are then cleared, so the blank item starts with
                // no errors recorded.
                TestTypeItem.Validate();
                TestTypeItem.ClearError();
            }
        }
 

        private void NameChanged(object obj)
        {
            // Runs on the thread pool and reads TestTypeItem when the task runs, not when the
            // command fires. If the selection changes in between, the new row is the one updated.
            Task.Run(() =>
            {
                // Only rows with no Id, meaning not yet saved, get generated codes. Saved rows
                // keep the codes they have.
                if (TestTypeItem == null || !string.IsNullOrEmpty(TestTypeItem.Id)) return;
                if (string.IsNullOrEmpty(TestTypeItem.TypeName))
                {
                    TestTypeItem.PyCode = "";
                    TestTypeItem.WbCode = "";
                    return;
                }
                TestTypeItem.PyCode = Common.Util.PyWbCode.getPyCode(TestTypeItem.TypeName);
                TestTypeItem.WbCode = Common.Util.PyWbCode.getWbCode(TestTypeItem.TypeName);
            });
        }

        /// <summary>
        /// 检验类型保存
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void TestTypeSave(object obj)
        {
            try
            {
                // An invalid item shows its ErrorMessage as a warning, and no request is sent.
                if (!TestTypeItem.Validate())
                {
                    Messager?.Warning(TestTypeItem.ErrorMessage);
                    return;
                }
                //新增
                if (string.IsNullOrWhiteSpace(TestTypeItem.Id))
                {
 
                    // A blank or whitespace Id means a new record. The service returns the new id,
                    // and the item is then marked as in use and appended to RootTestTypes.
                    var id = await ServiceRequestV2.Post(LisConstant.TEST_TYPE_ADD)
                        .AddDataValues(TestTypeItem, true, true)
                        .Add(_s(35740), true)
                        .RequestOne<string>(_s(35662));
                    TestTypeItem.Id = id;
                    TestTypeItem.IsUse = 1;
                    RootTestTypes.Add(TestTypeItem);
                    Messager?.Success(_s(40422));
                }
                else //修改
                {
                    // An update needs user confirmation. Cancelling returns before any request;
                    // the finally block still runs.
                    if (!WdWinUtils.WinConfirm(_s(40444), _s(16122)))
                    {
                        return;
                    }
                    // A disabled row (IsUse 0) cannot be updated. The exception is caught below
                    // and shown as a warning.
                    if (string.IsNullOrEmpty(TestTypeItem.Id) || TestTypeItem.IsUse == 0)
                    {
                        throw new Exception(_s(37426));
                    }
                    await ServiceRequestV2.Post(LisConstant.TEST_TYPE_UPDATE)
                        .AddDataValues(TestTypeItem, true, false)
                        .RequestAsync("", true, 1);
                    Messager?.Success(_s(40474));

                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void DeleteTestType(object obj)
        {
            try
            {
                // Throws when nothing is selected. The catch turns it into a warning.
                CheckEmptyRow();
                // Rows with an empty Id, such as rows with no hospital match from TestTypeInit,
                // have nothing on the server to delete.
                if (string.IsNullOrEmpty(TestTypeItem.Id))
                {
                    throw new Exception(_s(40254));
                }
                await ServiceRequestV2.Post(LisConstant.TEST_TYPE_DEL)
                    .Arg(_s(20390), TestTypeItem.Id)
                    .RequestAsync("", true, 1);
                // The selection moves to the row that now sits at the same index, or to the
                // previous row if the last one was removed. Example: with 3 rows, deleting index 2
                // leaves 2 rows, so idx equals Count and becomes 1. Deleting index 0 selects the
                // former second row. If the list becomes empty, TestTypeItem is left pointing at
                // the removed item.
                var idx = RootTestTypes.IndexOf(TestTypeItem);
                RootTestTypes.RemoveAt(idx);
                if (RootTestTypes.Count > 0)
                {
                    if (idx == RootTestTypes.Count && idx > 0)
                        idx--;
                    TestTypeItem = RootTestTypes[idx];
                }
                Messager?.Success(_s(40284));
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 启用检验类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void EnableTestType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = TestTypeItem.Id;
                // Enabling an already enabled row is rejected through the catch.
                if (TestTypeItem.IsUse == 1)
                {
                    throw new Exception(_s(40364));
                }
                // A row with no server record is created with the add request, and the returned id
                // is stored. Otherwise the existing record is switched on with the use flag set to
                // true.
                if (string.IsNullOrEmpty(TestTypeItem.Id))
                {
                    // Turns an empty Id into null before the item's values are sent with the add
                    // request.
                    TestTypeItem.Id = null;
                    id = await ServiceRequestV2.Post(LisConstant.TEST_TYPE_ADD)
                        .AddDataValues(TestTypeItem, true, true)
                        .RequestOne<string>(_s(35662));
                    TestTypeItem.Id = id;
                }
                else
                {
                    await ServiceRequestV2.Post(LisConstant.TEST_TYPE_IS_USE)
                        .Add(_s(20390), TestTypeItem.Id)
                        .Add(_s(37044), true)
                        .RequestAsync("", true, 1);
                }
                // Set locally only after the request succeeds. On failure the catch shows the
                // message and IsUse keeps its old value.
                TestTypeItem.IsUse = 1;
                Messager?.Success(_s(40400));
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 停用检验类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void DisableTestType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = TestTypeItem.Id;
                // Disabling an already disabled row is rejected through the catch.
                if (TestTypeItem.IsUse == 0)
                {
                    throw new Exception(_s(40306));
                }
                await ServiceRequestV2.Post(LisConstant.TEST_TYPE_IS_USE)
                    .Add(_s(20390), TestTypeItem.Id)
                    .Add(_s(37044), false)
                    .RequestAsync("", true, 1);
                // Updated locally only after the service accepts the request with the flag set to
                // false.
                TestTypeItem.IsUse = 0;
                Messager?.Success(_s(40342));
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 检测检查表格行记录是否为空
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckEmptyRow()
        {
            // Shared guard for delete, enable and disable. It turns a missing selection into an
            // exception that each caller's catch shows as a warning.
            if (TestTypeItem ==null)
            {
                throw new Exception(_s(15148));
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitDatas()
        {
            // Must be set before TestTypeInit, which reads IsSuperAdmin to decide whether to
            // merge.
            IsSuperAdmin = His.Common.His.his.HospitalCode.Equals( _s(15174) );
            //查询检验类型列表
            TestTypeInit(null);
            // TestTypeInit is async void, so it returns at its first await. These commands are
            // therefore created before the load finishes.
            CommandReload = new ActionCommand(TestTypeInit,500);
            CommandSave = new ActionCommand(TestTypeSave,500);
            CommandDelete = new ActionCommand(DeleteTestType, 500);
            CommandEnable = new ActionCommand(EnableTestType, 500);
            CommandDisable = new ActionCommand(DisableTestType, 500);
            // Without IsSuperAdmin, the name-change and add commands are not assigned here.
            if(IsSuperAdmin)
            {
                CommandNameChanged = new ActionCommand(NameChanged, 0);
                CommandSuperAdd = new ActionCommand(AddTestType, 0);
            }
            
        }
        private async void TestTypeInit(object obj)
        {

            try
            {
                Loading?.Show();
                // Rows from this query form the list. When IsSuperAdmin is false, a second query
                // supplies the values from the matching hospital rows.
                var datas = await LisApiUtils.TestTypdDatas(StateType.All, true);
                if (!IsSuperAdmin)
                {
                    HosTestTypes = await LisApiUtils.TestTypdDatas(StateType.All, false);
                    foreach (var item in datas)
                    {
                        // Matches on TypeId. Example: list rows A and B, hospital rows only A (Id
                        // 7, IsUse 1). A takes Id 7 and IsUse 1; B gets Id "" and IsUse 0, so
                        // enabling B goes through the add request.
                        var isuse = HosTestTypes.FirstOrDefault((a) => string.Equals(a.TypeId, item.TypeId));
                        if (isuse != null)
                        {
                            item.Id = isuse.Id;
                            item.IsUse = isuse.IsUse;
                            item.PyCode = isuse.PyCode;
                            item.WbCode = isuse.WbCode;
                        }
                        else
                        {
                            item.Id = "";
                            item.IsUse = 0;
                        }
                    }

                }

                // Replaces the whole collection and selects the first row. With no rows,
                // TestTypeItem keeps its previous value.
                RootTestTypes = new ObservableCollection<TestType>(datas);
                if (datas?.Count > 0)
                {
                    TestTypeItem = datas[0];
                }
                

            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
