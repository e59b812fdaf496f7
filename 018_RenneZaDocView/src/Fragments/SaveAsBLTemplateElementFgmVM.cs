/*
 * Backs the "save to" tree dialog in which the user picks a template folder and enters a name.
 * Init loads the template directory entries and adds three synthetic root folders with ids -2, -3
 * and -4 under parent -99. It maps each entry to a tree node, moves top-level entries under a root
 * by hospital, department and user scope, and then preselects the -4 root. Validate needs both a
 * selected folder and a name. GetSelectedTypeId, IsKeShi and IsPrivate then read the selection to
 * find the parent id and the root it falls under.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.DocView.Api;
using RenneZa.DocView.Common;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 另存为模板元素
    /// </summary>
    public class SaveAsBLTemplateElementFgmVM : Controls.Component.TreeDialogFragmentVM
    {
        /// <summary>
        /// 父级模块
        /// </summary>
        public string ParentModule { get; set; }

        public SaveAsBLTemplateElementFgmVM()
        {
            Title = "保存到";

            ResultMode = Controls.Component.ResultMode.All;
            IsOnlyShowFilterItem = false;
            TreeList = new System.Collections.ObjectModel.ObservableCollection<Controls.Component.WDTreeItem>();
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string TemplateName
        {
            get { return GetString("TemplateName"); }
            set
            {
                SetValue(value, "TemplateName");
                Validate(() => !string.IsNullOrEmpty(value), "TemplateName", "TemplateName");
            }
        }

        internal async void Init()
        {
            try
            {
                List<Models.DictDeDocTmpl> list = await WdDocViewApiFactory.Get(ParentModule).DictDeDocTmplApi.List(DocSysParam.HospitalCode, 1, null, null, null);
                // A null result is treated as an empty list, so the three synthetic roots still
                // appear.
                if (list == null)
                {
                    list = new List<Models.DictDeDocTmpl>();
                }

                list.Add(new Models.DictDeDocTmpl()
                {
                    Pid = -99,
                    Id = -2,
                    Name = "院区文件夹",
                    Type = 1
                });
                list.Add(new Models.DictDeDocTmpl()
                {
                    Pid = -99,
                    Id = -3,
                    Name = "科室文件夹",
                    Type = 1
                });
                list.Add(new Models.DictDeDocTmpl()
                {
                    Pid = -99,
                    Id = -4,
                    Name = "个人文件夹",
                    Type = 1
                });

                Controls.Component.WDTreeItem item = null;
                // Each entry becomes a tree node, and its parent id is remapped where needed so
                // that the tree hangs from the synthetic roots.
                SetDataList(list, (data) =>
                {
                    long pid = data.Pid;

                    // Only entries with Pid 0 are remapped, and the first matching branch wins.
                    // For example, Pid 0, DeptId 0, HospCode equal to the current hospital and
                    // UserId 0 gives -2. The same entry with the current DeptId gives -3. Entries
                    // with a nonzero Pid keep their own parent.
                    if (data.Pid == 0 && data.DeptId == 0 && "0".Equals(data.HospCode) && data.UserId == 0)
                    {
                        pid = -1;
                    }
                    else if (data.Pid == 0 && data.DeptId == 0 && DocSysParam.HospitalCode.Equals(data.HospCode) && data.UserId == 0)
                    {
                        pid = -2;
                    }
                    else if (data.Pid == 0 && DocSysParam.DepartmentIdInt == data.DeptId && DocSysParam.HospitalCode.Equals(data.HospCode) && data.UserId == 0)
                    {
                        pid = -3;
                    }
                    else if (data.Pid == 0 && data.DeptId == 0 && DocSysParam.HospitalCode.Equals(data.HospCode) && DocSysParam.UserId == data.UserId)
                    {
                        pid = -4;
                    }

                    Controls.Component.WDTreeItem node = new Controls.Component.WDTreeItem()
                    {
                        Name = data.Name,
                        ID = data.Id.ToString(),
                        PID = pid.ToString(),
                        Type = data.Type == 1 ? 1 : 0,
                        Data = data
                    };

                    return node;
                }, "TreeView");

                // Each item in TreeList has its Parent cleared, and the node with id -4 is kept
                // for preselection.
                foreach (Controls.Component.WDTreeItem TreeItem in TreeList)
                {
                    TreeItem.Parent = null;
                    if ("-4".Equals(TreeItem.ID))
                    {
                        item = TreeItem;
                    }
                }

                // If no -4 node is found, item stays null and null is passed on.
                OnSelectedItem(item);
            }
            catch (Exception ex)
            {
                // Because the method is async void, failures are shown as an error message rather
                // than thrown to the caller.
                ShowErrorMsg("获取病历目录信息失败：" + ex.Message, IconType.Error);
            }
        }

        public override bool Validate()
        {
            // The folder selection is checked before the name, so only the first problem is
            // reported.
            if (SelectedItem == null)
            {
                AddError("请选择具体模板目录。", "TreeView");
                return false;
            }

            if (string.IsNullOrEmpty(TemplateName))
            {
                AddError("TemplateName", "TreeView");
                return false;
            }

            return base.Validate();
        }

        public string GetSelectedTypeId()
        {
            // Synthetic roots have negative ids, so choosing a root itself gives "0". For example,
            // "-3" gives "0" and "15" gives "15". SelectedItem must be non-null, which Validate
            // checks.
            if (SelectedItem.ID.StartsWith("-", StringComparison.Ordinal))
            {
                return "0";
            }
            else
            {
                return SelectedItem.ID;
            }
        }

        public Controls.Component.WDTreeItem GetTopType()
        {
            return Controls.Component.WDTreeItem.GetTopType(SelectedItem);
        }

        public bool IsKeShi()
        {
            // Both checks compare the selection's topmost ancestor, so nested folders count under
            // their root. For example, a folder under the -3 root makes IsKeShi true and IsPrivate
            // false.
            Controls.Component.WDTreeItem TopType = GetTopType();

            return "-3".Equals(TopType.ID);
        }

        public bool IsPrivate()
        {
            Controls.Component.WDTreeItem TopType = GetTopType();

            return "-4".Equals(TopType.ID);
        }
    }
}
