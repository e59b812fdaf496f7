/*
 * View model for a "save as" dialog that loads case templates for the current hospital and user
 * and arranges them in a tree under three added roots with ids -2, -3 and -4. Top-level templates
 * are hung under one of those roots by ownership rules. Validation requires a selected node and a
 * non-empty TemplateName. The remaining helpers read the selection: they return its own id unless
 * it is one of the added roots, and report which root it sits under.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class SaveAsBLTemplateFgmVM : TreeDialogFragmentVM
    {
        public SaveAsBLTemplateFgmVM()
        {
            this.Title = "另存登记单";
            this.ResultMode = ResultMode.Node;
            this.IsOnlyShowFilterItem = false;
            this.TreeList = new ObservableCollection<WDTreeItem>();
        }

        #region 登记单名称TemplateName
        public string TemplateName
        {
            get { return this.GetString("TemplateName"); }
            set
            {
                this.SetValue(value, "TemplateName");
                // The name is checked on each assignment, so clearing it reports the error
                // straight away rather than only when Validate() runs.
                Validate(() => { return !string.IsNullOrEmpty(value); }, "登记单名称不能为空", nameof(TemplateName));
            }
        }
        #endregion

        #region 初始化

        /// <summary>
        /// Because this is async void, the caller cannot await it, so the tree fills in after the
        /// constructor returns. Any exception is caught below and shown as a message instead of
        /// being thrown.
        /// </summary>
        internal async void Init()
        {
            try
            {
                var lst = await DictCaseTmplApi.List("", RenneZa.His.Common.His.his.HospitalCode, null, RenneZa.His.Common.His.his.UserId, " 态3");
                // Three added roots, hospital (-2), department (-3) and personal (-4), all get Pid
                // -99. GetSelectedTypeId and the Is* checks compare against these negative ids.
                DictCaseTmpl DeptTop = new DictCaseTmpl();
                DeptTop.Id = -2;
                DeptTop.Pid = -99;
                DeptTop.Name = "医院";
                lst.Add(DeptTop);

                DictCaseTmpl DeptDepartment = new DictCaseTmpl();
                DeptDepartment.Id = -3;
                DeptDepartment.Pid = -99;
                DeptDepartment.Name = "科室";
                lst.Add(DeptDepartment);

                DictCaseTmpl PrivateTop = new DictCaseTmpl();
                PrivateTop.Id = -4;
                PrivateTop.Pid = -99;
                PrivateTop.Name = "个人";
                lst.Add(PrivateTop);

                WDTreeItem PrivateRoot = null;

                SetDataList(lst, data =>
                {
                    var item = new WDTreeItem();
                    long Pid = data.Pid;
                    // Only templates with Pid 0 are re-parented, and the checks run in order. For
                    // example, a non-private, non-system template with DeptId 0 and the current
                    // HospitalCode gets Pid -2. A Pid 0 template that matches none of the checks
                    // keeps Pid 0.
                    if (data.Pid == 0)
                    {
                        // ID的特殊处理情况
                        if (data.DeptId == 0 && !data.IsPrivate && !data.IsSys && RenneZa.His.Common.His.his.HospitalCode.Equals(data.HospCode))
                        {
                            Pid = -2;
                        }
                        else if (RenneZa.His.Common.His.his.DepartmentIdInt == data.DeptId && !data.IsPrivate && !data.IsSys)
                        {
                            Pid = -3;
                        }
                        else if (RenneZa.His.Common.His.his.UserId == data.UserId && data.IsPrivate && !data.IsSys)
                        {
                            // A personal template must be private, not a system one, and owned by
                            // the current UserId.
                            Pid = -4;
                        }
                    }
                    item.PID = Pid.ToString();
                    item.ID = data.Id.ToString();
                    item.Name = data.Name;
                    item.Type = 1;
                    item.Data = data;
                    return item;
                }, "ID");

                // After SetDataList has filled TreeList, each item there has its Parent cleared,
                // and the one with id -4 is kept so it starts selected. If none is found, null is
                // passed on.
                foreach (var item in this.TreeList)
                {
                    item.Parent = null;
                    if ("-4".Equals(item.ID))
                    {
                        PrivateRoot = item;
                    }
                }

                this.OnSelectedItem(PrivateRoot);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg($"操作失败：{ex.Message}", IconType.Error);
            }
        }
        #endregion

        #region 校验
        public override bool Validate()
        {
            // The selection check comes first, so each failing call adds just one error, always
            // under the key 数据类型.
            if (this.SelectedItem == null)
            {
                this.AddError("请选择登记单保存的地方", "数据类型");
                return false;
            }
            else if (string.IsNullOrEmpty(this.TemplateName))
            {
                this.AddError("登记单名称不能为空", "数据类型");
                return false;
            }

            return base.Validate();
        }
        #endregion

        /// <summary>
        /// 获取选中的类型Id
        /// </summary>
        /// <returns></returns>
        public string GetSelectedTypeId()
        {
            // Any of the added roots gives an empty string. For example, selecting 个人 (-4) returns
            // "", while a template with id 57 returns "57". This assumes SelectedItem is not null.
            if(!"-2,-3,-4".Split(',').Contains(SelectedItem.ID))
            {
                return SelectedItem.ID;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取最顶层节点
        /// </summary>
        /// <returns></returns>
        public WDTreeItem GetTopType()
        {
            return WDTreeItem.GetTopType(this.SelectedItem);
        }

        /// <summary>
        /// 判断选中的treeItem是否是医院的类型
        /// </summary>
        public bool IsChos()
        {
            var item = GetTopType();
            // Compares the top node's ID with the hospital root id added in Init; IsKeShi and
            // IsPrivate do the same with -3 and -4.
            return "-2".Equals(item.ID);
        }
        /// <summary>
        /// 判断选中的treeItem是否是科室的类型
        /// </summary>
        public bool IsKeShi()
        {
            var item = GetTopType();
            return "-3".Equals(item.ID);
        }
        /// <summary>
        /// 判断选中的treeItem是否是个人的类型
        /// </summary>
        public bool IsPrivate()
        {
            var item = GetTopType();
            // "-4" is the personal root, the same node Init passes to OnSelectedItem when it is
            // found.
            return "-4".Equals(item.ID);
        }
    }
}
