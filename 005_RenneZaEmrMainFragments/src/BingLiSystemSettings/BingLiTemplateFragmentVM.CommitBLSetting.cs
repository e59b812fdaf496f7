/*
 * Three dialog-commit handlers for a tree of record templates and template types, each sending one
 * record to the server API and then updating the view. CommitBLSetting builds a column-keyed
 * dictionary from the edit dialog's paper, margin, naming and ownership values, adds it as a new
 * template under the selected type, and selects that type again. CommitBLType inserts a new type
 * node and, once the insert succeeds, links it into the in-memory tree and selects it. ResetBLType
 * rewrites an existing type's name and remark and then reloads the selected type's template list.
 * Every handler reports success or the exception message through ShowErrorMsg.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Emr.Main.Constant;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Emr.View;
using RenneZa.Emr.Models;
using RenneZa.Common.Util;
using RenneZa.Api.V2;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    using His = RenneZa.His.Common.His;
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {
        internal async void CommitBLSetting(string content, EditBLFragmentVM model)
        {
            try
            {
                // Parent and path are read before the await, so the later SelectType call uses the
                // node that was selected when the save began.
                BingLiTemplateType parent = SelectedType;
                string path = TypePath;
                bool parentIsSystemNode = SelectedType.IsSystemNode;
             
                // A null body is replaced with an empty template, so the stored Content is never
                // null.
                if (content == null)
                {
                    content = WDEmrViewVM.GetEmptyTemplateBase64String();
                }

                Dictionary<string, Object> data = new Dictionary<string, Object>();

                data.Add("id", SnowflakeTool.NextId());
                // System nodes are stored under ParentId 0; any other parent contributes its own
                // Id.
                data.Add("ParentId", parentIsSystemNode ? 0 : parent.Id);
                data.Add("Content", content);
                data.Add("IsUseDefaultPaper",model.IsUseDefaultPaper ? 1:0);
                data.Add("PaperKind",model.PaperCode);
                data.Add("Orientation",(int)model.PaperOrientation);
                data.Add("MarginLeft",model.Left);
                data.Add("MarginBottom",model.Bottom);
                data.Add("MarginTop",model.Top);
                data.Add("MarginRight",model.Right);
                data.Add("HeaderMargin",model.HeaderMargin);
                data.Add("FooterMargin",model.FooterMargin);
                data.Add("Headerid",model.HeaderId);
                data.Add("Footerid",model.FooterId);
                data.Add("name",model.Name);
                data.Add("pycode",PyWbCode.getPyCode(model.Name, 9));
                data.Add("wbcode",PyWbCode.getWbCode(model.Name, 9));
                data.Add("Sex",(int)model.PatientSex);
                data.Add("CreatorType",(int)model.CreatorType);            
                data.Add("Remark",model.Remark);
                data.Add("StandardId",model.StandardTypeId);
                // The new template takes the next position after the loaded list: with 4 templates
                // shown, Idx is 4; with no list, it is 0.
                data.Add("Idx",TemplateList != null ? TemplateList.Count : 0);
                data.Add("HospCode",His.his.HospitalCode);
                // This test uses IndexOf, so the 【科室病历】 marker can appear anywhere in the path.
                // When it is present, DeptId is 0 instead of the user's department.
                data.Add("DeptId",path.IndexOf("【科室病历】") > -1 ? 0 : His.his.DepartmentIdInt);
                data.Add("UserId",His.his.UserId);
                // The flag is 1 only when the hospital code is exactly "1".
                data.Add("IsFromClinicTmpl", "1".Equals(His.his.HospitalCode) ? 1:0);
                data.Add("IsFromInhosTmpl", path.IndexOf("【住院病程】") > -1 ? 1 : 0);
                data.Add("CreateTime", DateTime.Now);
                data.Add("IsEnable", 0);
                data.Add("TempType", 1);
                
                // If the add throws, the success message and the reselect are skipped and the
                // catch shows the error.
                await DictCaseTmplApi.Add(data);

                ShowErrorMsg("保存成功！", IconType.Info);

                SelectType(parent, true);

            }
            catch (Exception ex)
            {
                ShowErrorMsg($"保存失败！错误信息：{ex.Message}", IconType.Error);
            }
        }
        
        
        internal async void CommitBLType(EditBLTypeFragmentVM model,BingLiTemplateType parent)
        {
            BingLiTemplateType blType = new BingLiTemplateType();
            blType.Name = model.Name;
            blType.Remark = model.Remark;
            blType.PyCode = PyWbCode.getPyCode(model.Name, 9);
            blType.WbCode = PyWbCode.getWbCode(model.Name, 9);

            blType.Pid = parent.Pid; 
            // The parent's Pid assigned just above is overwritten here. The final value is 0 for a
            // system parent and parent.Id otherwise; for example, a parent with Id 57 gives Pid
            // 57.
            blType.Pid = 0;
            if (!parent.IsSystemNode)
            {
                blType.Pid = parent.Id;
            }
            // The type goes after its siblings: a parent with 3 children gives Idx 3, and the new
            // node becomes the fourth child.
            blType.Idx = parent.Children.Count; 
            // Unlike CommitBLSetting, these checks use StartsWith, so a marker only counts at the
            // start of the type path.
            if (TypePath.StartsWith("【科室病历】"))
            {
                blType.DeptId = 0;
            }
            else
            {
                blType.DeptId = His.his.DepartmentIdInt;
            }
            blType.StandardId = GetStandardTypeId(parent);
            blType.IsPrivate = false;
            blType.UserId = 0;
            // Types under the 【个人病历】 root are private and belong to the current user; all others
            // get UserId 0.
            if (TypePath.StartsWith("【个人病历】"))
            {
                blType.IsPrivate = true;   
                blType.UserId = His.his.UserId;
            }
            blType.IsSys = false;
            if (TypePath.StartsWith("【系统病历】"))
            {        
                blType.IsSys = true;    
            }

            try
            {
                blType.IsType = true;  
                blType.IsEnable = true;

                blType.Id = SnowflakeTool.NextId();   
                blType.HospCode = His.his.HospitalCode;
                blType.UpdateTime = DateTime.Now;
                
                // Only this insert and the lines after it are inside the try; an exception earlier
                // in the method is not caught here.
                await RenneZa.Api.V2.Emr.Api.Auto.DictCaseTmplAutoApi.Insert(blType);

                ShowErrorMsg("保存成功！", IconType.Info);
                
                blType.Id = blType.Id;
                // The node is linked into the parent, its children and BLList only after the
                // insert succeeds, so the tree updates without a reload.
                blType.Parent = parent;
                parent.Children.Add(blType);
                BLList.Add(blType);

                SelectType(blType, true);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"保存失败！错误信息：{ex.Message}", IconType.Error);
            }
        }
        
        
        internal async void ResetBLType(EditBLTypeFragmentVM model,DictCaseTmpl type)
        { 
            try
            {
                // The update carries the existing type's keys and ownership fields, resets sex,
                // creator type and enabled state to fixed values, and takes only the name, its
                // derived codes and the remark from the dialog.
                await RenneZa.Api.V2.Emr.Api.Auto.DictCaseTmplAutoApi.Update(new DictCaseTmpl()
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
                    PyCode = PyWbCode.getPyCode(model.Name, 9),
                    WbCode = PyWbCode.getWbCode(model.Name, 9),
                    Remark = model.Remark
                });
               
                // The edited type is looked up by Id among the selected node's children. If it is
                // not there, the in-memory copy stays unchanged, but the list is still reloaded.
                BingLiTemplateType updatedType = SelectedType.Children.ToList().Find(t => t.Id.Equals(type.Id));
                if (updatedType != null)
                {
                    updatedType.Name = model.Name;
                    updatedType.Remark = model.Remark;
                }

                LoadTemplateList(SelectedType);
                ShowErrorMsg("修改成功！", IconType.Info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"修改失败！错误信息：{ex.Message}", IconType.Error);
            }
        }
    }
}
