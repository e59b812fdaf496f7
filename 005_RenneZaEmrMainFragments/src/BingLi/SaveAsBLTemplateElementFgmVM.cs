/*
 * Builds the category tree for saving a template element. It fetches the hospital's template
 * records, adds three synthetic roots with ids -2, -3 and -4 under parent -99, and turns each
 * record into a tree item. Top-level records are re-parented by who owns them. It then preselects
 * the -3 node. Validate must pass before GetSelectedTypeId, GetTopType, IsKeShi or IsPrivate is
 * used, because they read SelectedItem without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Helper;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;
using System.Collections.ObjectModel;
using RenneZa.Emr.Models.Db;
using System.Windows.Controls;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class SaveAsBLTemplateElementFgmVM : TreeDialogFragmentVM
    {
        public SaveAsBLTemplateElementFgmVM()
        {
            base.Title = "是否保存为模板元素";
            base.ResultMode = ResultMode.All;
            base.IsOnlyShowFilterItem = false;
            base.TreeList = new ObservableCollection<WDTreeItem>();
        }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get { return this.GetString("TemplateName"); }
            set
            {
                // The value is copied to a local so the validation lambda checks the name that was
                // just set.
                string tempValue = value;
                this.SetValue(value, "TemplateName");
                this.Validate(() => !string.IsNullOrEmpty(tempValue), "请输入名称", "TemplateName");
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        internal async void Init()
        {
            try
            {
                List<DictDeCaseTmpl> list = await RenneZa.Api.V2.Emr.Api.DictDeCaseTmplApi.List(RenneZa.His.Common.His.his.HospitalCode, (int?)DeCaseTmplType.Template, null, null);
                // A null result is treated as empty, so the three synthetic roots still appear.
                if (list == null) list = new List<DictDeCaseTmpl>();
                DictDeCaseTmpl data = new DictDeCaseTmpl();
                data.Pid = -99;
                data.Id = -2;
                data.Name = "科室模板";
                data.Type = 1;
                list.Add(data);

                data = new DictDeCaseTmpl();
                data.Pid = -99;
                data.Id = -3;
                data.Name = "个人模板";
                data.Type = 1;
                list.Add(data);

                data = new DictDeCaseTmpl();
                data.Pid = -99;
                data.Id = -4;
                data.Name = "基础模板";
                data.Type = 1;
                list.Add(data);

                WDTreeItem defTreeItem = null;
                // Records with Pid 0 are moved under synthetic parents. The checks run in order
                // and a later match overrides an earlier one. Example: DeptId 0, the current
                // hospital code and the current user's id first matches the hospital rule (-2),
                // then the personal rule (-3), so it ends as -3. If the current user id is 0, a
                // hospital-wide record with UserId 0 also lands under -3. A record with Pid 0 that
                // matches no rule keeps PID "0".
                this.SetDataList(list, delegate (DictDeCaseTmpl tmpl)
                {
                    long pid = tmpl.Pid;
                    if (tmpl.Pid == 0)
                    {
                        if (tmpl.DeptId == 0 && tmpl.HospCode == "renneza"
                        && tmpl.UserId == 0)
                        {
                            pid = -1;
                        }
                        if (tmpl.DeptId == 0 && tmpl.HospCode == RenneZa.His.Common.His.his.HospitalCode
                        && tmpl.UserId == 0)
                        {
                            pid = -2;
                        }
                        if (RenneZa.His.Common.His.his.DepartmentIdInt == tmpl.DeptId && tmpl.HospCode == RenneZa.His.Common.His.his.HospitalCode
                        && tmpl.UserId == 0)
                        {
                            pid = -2;
                        }
                        if (tmpl.DeptId == 0 && tmpl.HospCode == RenneZa.His.Common.His.his.HospitalCode
                        && RenneZa.His.Common.His.his.UserId == tmpl.UserId)
                        {
                            pid = -3;
                        }
                    }

                    WDTreeItem item = new WDTreeItem
                    {
                        Name = tmpl.Name,
                        ID = tmpl.Id + "",
                        PID = pid + "",
                        Type = tmpl.Type == 1 ? 1 : 0,
                        Data = tmpl
                    };
                    return item;
                }, "-99");

                // Clears Parent on each item in TreeList and remembers the one with ID "-3" as the
                // default selection.
                foreach (WDTreeItem item in TreeList)
                {
                    item.Parent = null;
                    if ("-3".Equals(item.ID))
                    {
                        defTreeItem = item;
                    }
                }

                // If no item in TreeList has ID "-3", null is passed as the selection.
                this.OnSelectedItem(defTreeItem);
            }
            catch (Exception ex)
            {
                // An exception from the API call or the tree build is shown as an error message
                // and nothing is selected.
                this.ShowErrorMsg("初始化失败:" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Only the first failure is reported: a missing selection is checked before the name. The
        /// base validation runs only when both checks pass.
        /// </summary>
        public override bool Validate()
        {
            if (this.SelectedItem == null)
            {
                this.AddError("请选择一项模板类型", null);
                return false;
            }
            if (string.IsNullOrEmpty(this.TemplateName))
            {
                this.AddError("请输入名称", null);
                return false;
            }

            return base.Validate();
        }
        /// <summary>
        /// 选中的模板类型
        /// </summary>
        /// <returns></returns>
        public string GetSelectedTypeId()
        {
            // The synthetic category ids are returned as they are. Real record ids get a "DE"
            // prefix, so an ID of "15" becomes "DE15".
            if (new string[] { "-2", "-3", "-4" }.Contains(this.SelectedItem.ID))
            {
                return this.SelectedItem.ID;
            }
            else
            {
                return "DE" + this.SelectedItem.ID;
            }
        }
        /// <summary>
        /// 选中的模板类型 顶级分类
        /// </summary>
        /// <returns></returns>
        public WDTreeItem GetTopType()
        {
            return WDTreeItem.GetTopType(this.SelectedItem);
        }
        /// <summary>
        /// 模板是否是科室的
        /// </summary>
        /// <returns></returns>
        public bool IsKeShi()
        {
            // The template is treated as departmental when the top ancestor of the selection has
            // ID "-2". IsPrivate checks for "-3" in the same way.
            WDTreeItem topType = GetTopType();
            return "-2".Equals(topType.ID);
        }
        /// <summary>
        /// 模板是否是个人的
        /// </summary>
        /// <returns></returns>
        public bool IsPrivate()
        {
            WDTreeItem topType = GetTopType();
            return "-3".Equals(topType.ID);
        }
    }
}
