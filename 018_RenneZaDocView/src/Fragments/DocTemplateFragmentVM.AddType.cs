/*
 * Creates and edits document-template records and the type (directory) nodes that group them, and
 * sends each record to DictDocTmplApi. It works from the view model's shared state: SelectedType,
 * TypePath, TemplateList, BLList and the session values in DocSysParam. AddTemplate writes a
 * template under the selected type and then reselects that type. AddType inserts a new directory
 * node and links it into the local tree only after the insert succeeds. EditType sends a full
 * replacement record and then patches the matching child of SelectedType.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using RenneZa.Emr.View;
using RenneZa.Controls;
using RenneZa.DocView.Api;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {
/// <summary>
/// Stores the template under the selected type node, using the paper, margin, header and footer
/// settings from the model. A null content argument is replaced with an empty template encoded as
/// Base64.
/// </summary>
public async void AddTemplate(EditBLFragmentVM model, string content = null)
        {
            // The node, path and system flag are read once before the await. Work after the call
            // then uses this node even if the selection changes while the request is running.
            var type = SelectedType;
            var path = TypePath;
            var isSysNode = SelectedType.IsSystemNode;

            if(content == null)
            {
                var newContent = RenneZa.Emr.View.WDEmrViewVM.GetEmptyTemplateBase64String();
                content = newContent;
            }

            try
            {
                // PyCode and WbCode are computed from the name. Idx places the new template after
                // the current list, so a list of 3 gives Idx 3 and a null list gives 0. IsSys is 1
                // only when the path contains the system-template text.
                var add = new Dictionary<string, object>
                {
                    ["id"] = SnowflakeTool.NextId(),
                    ["pid"] = isSysNode ? 0 : type.Id,
                    ["content"] = content,

                    ["isUseDefaultPaper"] = model.IsUseDefaultPaper ? 1 : 0,
                    ["paperCode"] = model.PaperCode,
                    ["paperOrientation"] = (int)model.PaperOrientation,
                    ["left"] = model.Left,
                    ["bottom"] = model.Bottom,
                    ["top"] = model.Top,
                    ["right"] = model.Right,
                    ["headerMargin"] = model.HeaderMargin,
                    ["footerMargin"] = model.FooterMargin,
                    ["headerId"] = model.HeaderId,
                    ["footerId"] = model.FooterId,

                    ["Name"] = model.Name,
                    ["PyCode"] = PyWbCode.getPyCode(model.Name),
                    ["WbCode"] = PyWbCode.getWbCode(model.Name),
                    ["PatientSex"] = (int)model.PatientSex,
                    ["CreatorType"] = (int)model.CreatorType,
                    ["Remark"] = model.Remark,
                    ["StandardId"] = model.StandardTypeId,
                    ["Idx"] = TemplateList == null ? 0 : TemplateList.Count,
                    ["HospCode"] = DocSysParam.HospitalCode,
                    // 公共模板不传科室ID
                    ["DeptId"] = path.IndexOf("公用模板") > -1 ? 0 : DocSysParam.DepartmentIdInt,
                    ["UserId"] = DocSysParam.UserId,
                    ["IsPrivate"] = "ff871046-f5a5-4b5c-b35d-f763cd84f8b5".Equals(DocSysParam.HospitalCode) ? 1 : 0,
                    ["IsSys"] = path.IndexOf("系统模板") > -1 ? 1 : 0,
                    ["UpdateTime"] = DateTime.Now,
                    ["IsType"] = 0,
                    ["IsEnable"] = 1
                };
                // If Add throws, control goes straight to the catch block, so no success message
                // is shown and the type is not reselected.
                await Api().DictDocTmplApi.Add(add);

                ShowErrorMsg("添加成功");

                // Runs only after a successful add and reselects the captured type node.
                SelectType(type, true);
            }
            catch (Exception exp)
            {
                ShowErrorMsg("复制失败：" + exp.Message, IconType.Error);
            }

        }

        /// <summary>
        /// Builds a directory record (IsType true) under the given parent. The department, owner
        /// and system fields are set by checking the start of TypePath.
        /// </summary>
        internal async void AddType(BingLiTemplateType parent, EditBLTypeFragmentVM model)
        {
            var type = new BingLiTemplateType();
            type.Name = model.Name;
            type.Remark = model.Remark;
            type.PyCode = PyWbCode.getPyCode(model.Name);
            type.WbCode = PyWbCode.getWbCode(model.Name);
            type.Pid = parent.Pid;
            // The final Pid is 0 under a system node and parent.Id otherwise.
            type.Pid = 0;
            if (!parent.IsSystemNode)
            {
                type.Pid = parent.Id;
            }
            // The new node goes after the parent's existing children: a parent with 2 children
            // gives Idx 2.
            type.Idx = parent.Children.Count;
            // Templates under this prefix are stored with department 0. Every other path uses the
            // current department.
            if (TypePath.StartsWith("...中心模板/"))
            {
                type.DeptId = 0;
            }
            else
            {
                type.DeptId = DocSysParam.DepartmentIdInt;
            }
            type.StandardId = GetStandardTypeId(parent);
            type.IsPrivate = false;
            type.UserId = 0;
            // IsPrivate and UserId are set only for the personal-template prefix. Otherwise the
            // record has no owner (UserId 0).
            if (TypePath.StartsWith("......中心个人模板"))
            {
                type.IsPrivate = true;
                type.UserId = DocSysParam.UserId;
            }
            type.IsSys = false;
            if (TypePath.StartsWith("......中心模板/"))
            {
                type.IsSys = true;
            }
            try
            {
                type.IsType = true;
                type.IsEnable = true;
                type.Id = SnowflakeTool.NextId();
                type.HospCode = DocSysParam.HospitalCode;
                type.UpdateTime = DateTime.Now;

                // The local tree is not changed until the insert returns. A failure leaves the
                // parent's children and BLList untouched.
                await Api().DictDocTmplApi.Insert(type);

                ShowErrorMsg("添加成功");

                type.Id = type.Id;
                // Linking the node to its parent and to BLList keeps the local tree consistent
                // with the stored record.
                type.Parent = parent;
                parent.Children.Add(type);

                BLList.Add(type);

                // 选中目录
                SelectType(type, true);

            }
            catch (Exception exp)
            {
                ShowErrorMsg("添加失败：" + exp.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Sends a complete record. Id, Pid, Idx, owner, department and flags are copied from the
        /// existing type. PatientSex and CreatorType are reset to 0, and the name, remark and codes
        /// are taken from the model.
        /// </summary>
        internal async void EditType(DictDocTmpl type, EditBLTypeFragmentVM model)
        {
            try
            {
                await Api().DictDocTmplApi.Update(new DictDocTmpl
                {
                    Id = type.Id,
                    Pid = type.Pid,
                    Idx = type.Idx,
                    UserId = type.UserId,
                    StandardId = type.StandardId,
                    DeptId = type.DeptId,
                    IsPrivate = type.IsPrivate,
                    IsSys = type.IsSys,
                    HospCode = type.HospCode,
                    IsType = true,
                    PatientSex = 0,
                    IsEnable = true,
                    CreatorType = 0,
                    UpdateTime = DateTime.Now,
                    Name = model.Name,
                    PyCode = PyWbCode.getPyCode(model.Name),
                    WbCode = PyWbCode.getWbCode(model.Name),
                    Remark = model.Remark,
                });

                // Looks for the edited node only among the children of SelectedType, working on a
                // copy of the list. If it is not there, only the template list is reloaded.
                var bl = SelectedType.Children.ToList().Find(t => t.Id == type.Id);
                if (bl != null)
                {
                    bl.Name = model.Name;
                    bl.Remark = model.Remark;
                }
                // Reloads the templates for SelectedType after the update so the list shows the
                // new name.
                LoadTemplateList(SelectedType);

                ShowErrorMsg("编辑成功");
            }
            catch (Exception exp)
            {
                ShowErrorMsg("编辑失败：" + exp.Message, IconType.Error);
            }

        }
    }
}
