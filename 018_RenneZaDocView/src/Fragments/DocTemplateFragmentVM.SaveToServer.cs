/*
 * Publishes a template to the server under a chosen category. It first checks that the category
 * has a hospital code, that the template belongs to that code and that the template's category is
 * not the one refused by name, and it stops with an error message on any failure. After the user
 * confirms, it copies the fetched detail into a dictionary, sends it through the template API's
 * Edit call, and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Api;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {
        /// <summary>
        /// Because the method is async void, callers cannot observe its exceptions, so the
        /// try/catch turns every failure into a message.
        /// </summary>
        async void SaveToServer(dynamic type, dynamic template)
        {
            try
            {
                if (string.IsNullOrEmpty(type.HospCode))
                {
                    ShowErrorMsg("科室模板暂不支持发布到服务器！", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                // The detail is fetched before the ownership check, so a mismatched template still
                // costs one request.
                var detail = await GetTemplateDetail(template.doc_id);
                // If template.hosp_code is null, the dynamic Equals call throws, and the catch
                // reports it as an upload failure.
                if (!template.hosp_code.Equals(type.HospCode))
                {
                    ShowErrorMsg("当前模板不属于该单位，暂不支持发布到服务器！", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                // When TypeName is null, ?. yields null, Equals returns false, and publishing
                // continues.
                if ("科室常用词".Equals(detail.TypeName?.ToString()))
                {
                    ShowErrorMsg("科室常用词类目暂不支持发布到服务器！", RenneZa.Common.Constant.IconType.Error);
                    return;
                }
                // Any answer other than Yes ends the method without a message.
                if (WdMessageBox.AskYesNo($"确定要发布 “{template.doc_name}” 模板到服务器 “{type.Name}” 吗？", "发布确认") == MessageBoxResult.Yes)
                {
                    var api = Api().DictDocTmplApi;

                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("doc_id", detail.DocId);
                    // The type_id comes from the target category rather than the detail, so the
                    // template is filed under the chosen category.
                    obj.Add("type_id", type.Id);
                    obj.Add("doc_code", detail.DocCode);
                    obj.Add("doc_content", detail.DocContent);
                    obj.Add("doc_text", detail.DocText);
                    obj.Add("doc_kind", detail.DocKind);
                    obj.Add("doc_class", detail.DocClass);
                    obj.Add("sort_no", detail.SortNo);
                    obj.Add("spell_code", detail.SpellCode);
                    obj.Add("wb_code", detail.WbCode);
                    obj.Add("sex_limit", detail.SexLimit);
                    obj.Add("age_limit", detail.AgeLimit);
                    obj.Add("remark", detail.Remark);
                    obj.Add("doc_name", detail.DocName);
                    obj.Add("version", detail.Version);
                    obj.Add("status", detail.Status);
                    // The source_code field reuses the detail's DocCode.
                    obj.Add("source_code", detail.DocCode);
                    obj.Add("create_user", detail.CreateUser);
                    obj.Add("create_time", detail.CreateTime);
                    obj.Add("modify_time", detail.ModifyTime);
                    obj.Add("comp_code", detail.CompCode);
                    obj.Add("hosp_code", detail.HospCode);
                    // The department, user, system and private flags all come from the target
                    // category.
                    obj.Add("dept_id", type.DeptId);
                    obj.Add("user_id", type.UserId);
                    obj.Add("is_sys", type.IsSys);
                    obj.Add("is_private", type.IsPrivate);
                    obj.Add("rec_time", DateTime.Now);
                    obj.Add("type_name", detail.TypeName);
                    // The is_used field is always sent as 1, whatever the detail holds.
                    obj.Add("is_used", 1);
                    await api.Edit(obj);
                    ShowErrorMsg($"科室模板上传更新成功！", RenneZa.Common.Constant.IconType.Success);
                    // The list reloads for SelectedType, which need not be the type argument.
                    LoadTemplateList(SelectedType);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("科室模板上传更新失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }
    }
}
