using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    using His = RenneZa.His.Common.His;
    public partial class BingLiTemplateFragmentVM:ModalViewModel
    {
        #region Actions
        private async void Save()
        {
            // A selected template takes precedence over the selected category.
            if (SelectedTemplate== null && SelectedType == null)
            {
                ShowErrorMsg("请先选中模板", IconType.Warning);
                return;
            }
            bool isType = false;
            long id = 0L;
            long pid = 0L;
            string name = null;
            if (SelectedTemplate != null)
            {
                isType = "Y".Equals(SelectedTemplate.IsType);
                id = SelectedTemplate.Id;
                pid = SelectedTemplate.Pid;
                name = SelectedTemplate.Name;
                // A node whose HospCode is null or belongs to another hospital is refused, since
                // Equals returns false.
                if ( !His.his.HospitalCode.Equals(SelectedTemplate.HospCode))
                {
                    ShowErrorMsg("系统分类，不允许删除");
                    return;
                }
            }
            else
            {
                isType = true;
                id = SelectedType.Id;
                pid = SelectedType.Pid;
                name = SelectedType.Name;
                if (!His.his.HospitalCode.Equals(SelectedType.HospCode))
                {
                    ShowErrorMsg("系统分类，不允许删除");
                    return;
                }
            }
            BingLiTemplateType type = null;
            if (isType)
            {
                // The tree node is looked up again because only it carries Children and Parent.
                type = FindType(id);
                if (type == null)
                {
                    ShowErrorMsg("分类节点未找到，请刷新后重试");
                    return;
                }
                if (type.Children.Count>0)
                {
                    ShowErrorMsg("没有清空子节点无法删除", IconType.Warning);
                    return;
                }
            }
            if (System.Windows.MessageBox.Show("确定要删除" + name + "吗？", "文件删除", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    await DictCaseTmplAutoApi.Delete(id);
                    ShowErrorMsg("删除成功", IconType.Success);
                    BingLiTemplateType parent = null;
                    // A deleted category is removed from its parent's Children so the tree updates
                    // without a full reload.
                    if (type != null)
                    {
                        parent = type.Parent;
                        parent?.Children.Remove(type);
                    }
                    else
                    {
                        // A template's list is refreshed through its category, falling back to the
                        // selected category when pid is not in the tree.
                        parent = FindType(pid);
                        if (parent == null)
                        {
                            parent = SelectedType;
                        }
                    }
                    // A root category or an unresolved parent reloads the whole tree.
                    if (parent == null)
                    {
                        _ = LoadBLT();
                    }
                    else
                    {
                        LoadTemplateList(parent);
                    }

                }
                catch (Exception ee)
                {
                    // On failure the tree and selection are left unchanged.
                    Message = "删除时发送错误" + ee.Message;
                    MessageLevel = IconType.Error;
                }
            }
        }
        #endregion
    }

    public class BingLiTemplateType : DictCaseTmpl
    {
        public BingLiTemplateType()
        {
            // Starts empty so Count and Remove work on new nodes.
            Children = new ObservableCollection<BingLiTemplateType>();
        }
        public ObservableCollection<BingLiTemplateType> Children
        {
            get { return (ObservableCollection<BingLiTemplateType>)this.GetValue("Children"); }
            set { this.SetValue(value, "Children"); }
        }
        public bool IsExpanded 
        {
            get { return this.GetBool("IsExpanded"); }
            set 
            {
                this.SetValue(value, "IsExpanded");
                // Expanding a node also expands its parent, and so on up to the root, so a deep
                // node becomes visible; collapsing does not propagate.
                if (value&& Parent!=null)
                {
                    Parent.IsExpanded = true;
                }
            }
        }
        
        public bool IsSelected
        {
            get { return this.GetBool("IsSelected"); }
            set { this.SetValue(value, "IsSelected"); }
        }
        
        public BingLiTemplateType Parent
        {
            get { return (BingLiTemplateType)this.GetValue("Parent"); }
            set { this.SetValue(value, "Parent"); }
        }

        /// <summary>
        /// Unlike the other properties, this is a plain field and is not stored through SetValue.
        /// </summary>
        private bool isSytemNode = false;
        /// <summary>
        /// 是否是系统节点
        /// </summary>
        public bool IsSystemNode { get => isSytemNode; set => isSytemNode = value; }
    }
}
