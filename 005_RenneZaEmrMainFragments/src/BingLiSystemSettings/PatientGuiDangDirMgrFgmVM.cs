/*
 * Manages a hospital's medical-record archive directories as a tree, with search, add, edit and
 * delete. LoadData fetches the hospital's directory records, wraps each one as a tree node in
 * DataList, and links the nodes under a synthetic "全部" root by matching each node's PID to its
 * parent's ID. Each command acts on SelectedItem. Add and edit open an EditTreeItemFgm on
 * Fragment's stack, and its submit callback saves the record. After a successful change, LoadData
 * rebuilds the whole tree from the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Controls.Component;
using System.Windows;
using RenneZa.Common.Extension;
using RenneZa.Common.Command;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Constant;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.His.Common;
using RenneZa.Api.V2;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class PatientGuiDangDirMgrFgmVM : ModalViewModel
    {
        
        
        public PatientGuiDangDirMgrFgmVM()
        {
            this.TreeList = new ObservableCollection<WDTreeItem>();
            this.SearchCommand = new ActionCommand(this.OnSearchCommand, 500);
            this.AddCommmand = new ActionCommand(this.OnAddCommmand, 500);
            this.UpdateCommmand = new ActionCommand(this.OnUpdateCommand, 500);
            this.DeleteCommand = new ActionCommand(this.OnDeleteCommand, 500);
        }
        /// <summary>
        /// 数据原型
        /// </summary>
        List<WDTreeItem> DataList
        { get; set; }


        /// <summary>
        /// The node every command acts on. It is null when nothing is selected, and each command
        /// then refuses with an error message.
        /// </summary>
        public WDTreeItem SelectedItem
        {
            get { return (WDTreeItem)GetValue(); }
            set { SetValue(value); }
        }
        public ObservableCollection<WDTreeItem> TreeList
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand AddCommmand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand UpdateCommmand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public Fragment Fragment { get; set; }
        /// <summary>
        /// The method is async void, so callers do not wait for it. Any failure while fetching or
        /// building is caught here and shown as a message instead of being thrown.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // DataList is replaced on each load, so nodes and Children links from an earlier
                // load are never reused.
                DataList = new List<WDTreeItem>();
                (await DictCaseArchiveDirApi.List(His.Common.His.his.HospitalCode)).ForEach(AddTreeItem);
                // The root's ID "0" matches the PID that top-level directories get from a parent
                // id of 0, so BuildTree hangs them directly under it.
                WDTreeItem tree = new WDTreeItem() { ID = "0", Name = "全部" };
                BuildTree(tree);
                // After a load, TreeList holds exactly one element, the root.
                TreeList.Clear();
                TreeList.Add(tree);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载失败：" + ex.Message, msgLevel: RenneZa.Common.Constant.IconType.Error);
            }
        }
        /// <summary>
        /// Sets the node's expand and select flags before storing it, so the view shows the chosen
        /// branch open. A null element just clears the selection.
        /// </summary>
        public void OnSelectedItem(WDTreeItem element)
        {
            if (element != null)
            {
                element.IsExpanded = true;
                element.IsSelected = true;
            }
            this.SelectedItem = element;
        }
        /// <summary>
        /// Recursive, depth-first: it fills each child's subtree before adding the child to
        /// root.Children. Nodes whose PID matches no loaded ID are never reached, so they do not
        /// show.
        /// </summary>
        private void BuildTree(WDTreeItem root)
        {
            // For example, records (1, pid 0) and (2, pid 1) become root "0" → node 1 → node 2.
            // DataList is scanned again for every node visited.
            foreach (var deb in DataList.FindAll(deb => string.Equals(deb.PID, root.ID)))
            {
                if (deb != null)
                {
                    BuildTree(deb);
                }

                deb.Parent = root;
                root.Children.Add(deb);
            }
        }
        private async void OnDeleteCommand(object obj)
        {
            if (this.SelectedItem == null)
            {
                this.ShowErrorMsg("请选择目录",msgLevel:RenneZa.Common.Constant.IconType.Error);  
                return;
            }
            // The synthetic root has no server record behind it, so it cannot be deleted.
            if ("0".Equals(this.SelectedItem.ID))
            {
                this.ShowErrorMsg("根目录不能删除",msgLevel:RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if (this.SelectedItem.Children.Count>0)
            {
                ShowErrorMsg("请先删除其子目录", msgLevel: RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
            // The ID is parsed back to the long that AddTreeItem turned into text. Deletion is
            // blocked while any archived record still points at this directory.
            var cnt= await CaseArchiveApi.CountByDirId(His.Common.His.his.HospitalCode,long.Parse(SelectedItem.ID));
            if (cnt>0)
            {
                this.ShowErrorMsg("已有病历归档到该目录下，不可删除", msgLevel: RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if(WdWinUtils.AskYesNo("确定是否删除:["+SelectedItem.Name+"]", "提示")!=MessageBoxResult.Yes)
            {
                return;
            }
            await DictCaseArchiveDirAutoApi.Delete(SelectedItem.ID);
            MessageBox.Show("删除成功");
            // Reloading rebuilds the tree, so the deleted node disappears and the old node objects
            // are dropped.
            this.LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除失败：" + ex.Message, msgLevel: IconType.Error);
            }
        }

        private void OnUpdateCommand(object obj)
        {
            if (this.SelectedItem == null)
            {
                this.ShowErrorMsg("请选择目录", msgLevel: RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if ("0".Equals(this.SelectedItem.ID))
            {
                this.ShowErrorMsg("根目录不能修改", msgLevel: RenneZa.Common.Constant.IconType.Error);
                return;
            }

            EditTreeItemFgm fgm = new EditTreeItemFgm();
            fgm.Model.Title = "修改病历目录";
            fgm.Model.ParentName = this.SelectedItem.Parent?.Name;
            fgm.Model.Name = this.SelectedItem.Name;
            // Data holds the DictCaseArchiveDir that AddTreeItem stored, so Remark is read from
            // the original record through dynamic binding.
            fgm.Model.Remark = ((dynamic)this.SelectedItem.Data).Remark;
            // The callback reads SelectedItem when the form is submitted, not when it was opened.
            fgm.ActionSubmited =async (model) =>
            {
                DictCaseArchiveDir data=new DictCaseArchiveDir();
                data.Id = long.Parse(this.SelectedItem.ID);
                // The parent is kept as it was, so editing can rename a directory or change its
                // remark but never move it.
                data.Pid = long.Parse(this.SelectedItem.PID);
                data.Name = fgm.Model.Name;
                data.Remark = fgm.Model.Remark;
                data.HospCode = His.Common.His.his.HospitalCode;
                try
                {
                    await DictCaseArchiveDirAutoApi.Update(data);
                    this.ShowMessage("修改成功",type:IconType.Info);
                    this.LoadData();
                }catch(Exception ex)
                {
                    ShowErrorMsg("更新失败：" + ex.Message, msgLevel: IconType.Error);
                }
                

            };
            // Fragment must be assigned before this command runs, because the edit form is pushed
            // onto its stack.
            this.Fragment.FragmentStackPush(new FragmentHolder(fgm), -1);
        }
        private void OnAddCommmand(object obj)
        {
            if (this.SelectedItem == null)
            {
                this.ShowErrorMsg("请选择类型", msgLevel: RenneZa.Common.Constant.IconType.Error);
                return;
            }
            EditTreeItemFgm fgm = new EditTreeItemFgm();
            fgm.Model.Title = "添加病历目录";
            fgm.Model.ParentName = this.SelectedItem.Name;
            fgm.ActionSubmited = async (model) =>
            {
                DictCaseArchiveDir data = new DictCaseArchiveDir();
                // Adding under the root gives a parent id of 0 (from "0"), so after reload the new
                // directory shows at the top level.
                data.Pid = long.Parse(this.SelectedItem.ID);
                // An id of 0 is sent for a new record, and no id from the insert is read back
                // here.
                data.Id = 0;
                data.Name = fgm.Model.Name;
                data.Remark = fgm.Model.Remark;
                data.HospCode = His.Common.His.his.HospitalCode;
                try
                {
                    
                    await DictCaseArchiveDirAutoApi.Insert(data);
                    this.ShowMessage("添加成功", type: IconType.Info);

                     // This reload is how the new node's server-assigned id reaches the tree.
                     this.LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("添加失败：" + ex.Message, msgLevel: IconType.Error);
                }

            };
            this.Fragment.FragmentStackPush(new FragmentHolder(fgm), -1);
        }
        private void OnSearchCommand(object obj)
        {
            this.LoadData();
        }
        /// <summary>
        /// Converts one record into a detached node. The numeric ids are stored as text so
        /// BuildTree can compare them with string.Equals against the root's "0".
        /// </summary>
        void AddTreeItem(DictCaseArchiveDir data)
        {
            WDTreeItem node = new WDTreeItem();
            node.ID = data.Id.ToString();
            node.PID = data.Pid.ToString();
            node.Name = data.Name;
            node.Type = 1;
            node.Data = data;
            DataList.Add(node);
        }
    }
}
