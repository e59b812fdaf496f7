/*
 * Builds the category tree for the save-as dialog and turns the user's pick into save parameters.
 * Init loads template categories through the API chosen by ParentModule, so ParentModule must be
 * set first. It then adds three root nodes (ids -2, -3, -4), hangs top-level categories under one
 * of them, and selects -4 by default. Validate needs a selection and a non-empty TemplateName
 * before the base checks run. The remaining methods read SelectedItem, either mapping it to a type
 * id or testing which root it sits under.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.DocView.Api;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 病历文书另存为ViewModel
    /// </summary>
    public class SaveAsBLTemplateFgmVM: TreeDialogFragmentVM
    {
        /// <summary>
        /// 所属模块
        /// </summary>
        private string parentModule;

        public SaveAsBLTemplateFgmVM()
        {
            Title = "另存为";
            ResultMode = ResultMode.All;
            IsOnlyShowFilterItem = false;
            TreeList = new System.Collections.ObjectModel.ObservableCollection<WDTreeItem>();
        }

        public string ParentModule
        {
            get { return parentModule; }
            set { parentModule = value; }
        }

        /// <summary>
        /// 模版名称
        /// </summary>
        public string TemplateName
        {
            get { return GetString("TemplateName"); }
            set
            {
                SetValue(value, "TemplateName");
                // The value is stored before validation, so an empty name is still kept and only
                // flagged as an error under the "TemplateName" key.
                Validate(() => !string.IsNullOrEmpty(value), "TemplateName不能为空", "TemplateName");
            }
        }



        /// <summary>
        /// This is async void and the caller does not await it, so the tree fills in later; any
        /// failure is caught below and shown as a message, not thrown.
        /// </summary>
        internal async void Init()
        {
            try
            {

                List<DictDocTmpl> data = await WdDocViewApiFactory.Get(ParentModule).DictDocTmplApi.List(string.Empty, DocSysParam.HospitalCode, null, DocSysParam.UserId, "IsDept Desc",  null, null, null, null, null, null);
                DictDocTmpl addItem = new DictDocTmpl();
                // The ids -2, -3 and -4 are the values that the mapping below, GetSelectedTypeId
                // and the Is* methods test against; all three share Pid -99.
                addItem.Id = -2;
                addItem.Pid = -99;
                addItem.Name = "本机构共享";
                data.Add(addItem);
                addItem = new DictDocTmpl();
                addItem.Id = -3;
                addItem.Pid = -99;
                addItem.Name = "本科室共享";
                data.Add(addItem);
                addItem = new DictDocTmpl();
                addItem.Id = -4;
                addItem.Pid = -99;
                addItem.Name = "个人使用";
                data.Add(addItem);
                WDTreeItem chos = null;
                SetDataList<DictDocTmpl>(data,
                    (tmpl) =>
                    {
                        var item = new WDTreeItem();
                        long pid = tmpl.Pid;
                        // Only categories with Pid 0 are moved, and the first matching test wins.
                        // For example, a non-private, non-system record whose DeptId is the user's
                        // department goes under -3. A record that matches no test keeps Pid 0.
                        if (tmpl.Pid == 0)
                        {
                            if (tmpl.DeptId == 0 && !tmpl.IsPrivate && !tmpl.IsSys && DocSysParam.HospitalCode.Equals(tmpl.HospCode))
                            {
                                pid = -2;
                            }
                            else if (DocSysParam.DepartmentIdInt == tmpl.DeptId && !tmpl.IsPrivate && !tmpl.IsSys)
                            {
                                pid = -3;
                            }
                            else if (DocSysParam.UserId == tmpl.UserId && tmpl.IsPrivate && !tmpl.IsSys)
                            {
                                pid = -4;
                            }
                        }
                        item.PID = pid.ToString();
                        item.ID = tmpl.Id.ToString();
                        item.Name = tmpl.Name;
                        item.Type = 1;
                        item.Data = tmpl;
                        return item;
                    } , "CustomAssorted");

                // Only top-level nodes are scanned, so -4 is picked only if it is one of them. If
                // it is absent, chos stays null and null is passed on.
                foreach (WDTreeItem child in TreeList)
                {
                    child.Parent = null;
                    // 默认选中个人使用
                    if ("-4".Equals(child.ID))
                    {
                        chos = child;
                    }
                }
                OnSelectedItem(chos);
            }
            catch (System.Exception ex)
            {
                ShowErrorMsg("获取模版类别失败:" + ex.Message);
            }
        }

        public override bool Validate()
        {
            // These checks return before base.Validate, so only the first failure is reported,
            // under the "ALL" key.
            if (SelectedItem == null)
            {
                AddError("至少选中一项", "ALL");
                return false;
            }
            if (string.IsNullOrEmpty(TemplateName))
            {
                AddError("TemplateName不能为空", "ALL");
                return false;
            }
            return base.Validate();
        }

        public string GetSelectedTypeId()
        {
            // The three root ids map to "0" and any real category id is returned unchanged:
            // selecting "-3" gives "0", while "15" gives "15". SelectedItem must not be null,
            // which Validate ensures.
            if (System.Array.IndexOf("-2,-3,-4".Split(','), SelectedItem.ID) < 0)
            {
                return SelectedItem.ID;
            }
            else
            {
                return "0";
            }
        }

        public WDTreeItem GetTopType()
        {
            return WDTreeItem.GetTopType(SelectedItem);
        }

        /// <summary>
        /// Each Is* method tests the top ancestor of the selection. A node under none of the three
        /// roots makes all three return false.
        /// </summary>
        public bool IsChos()
        {
            var top = GetTopType();
            return "-2".Equals(top.ID);
        }

        public bool IsKeShi()
        {
            var top = GetTopType();
            return "-3".Equals(top.ID);
        }

        public bool IsPrivate()
        {
            var top = GetTopType();
            return "-4".Equals(top.ID);
        }
    }
}
