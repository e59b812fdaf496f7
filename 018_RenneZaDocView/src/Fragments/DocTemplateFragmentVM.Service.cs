using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Api;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM
    {
        /// <summary>The template categories and lists, through the module's template API.</summary>
        private DocTemplateService _docService => new DocTemplateService(Api().DictDocTmplApi);

        /// <summary>Moves a template (a row dragged from the template list) into the category.</summary>
        public async void MoveTemplate(object t, BingLiTemplateType type)
        {
            if (!(t is DictDocTmpl template) || type == null)
            {
                return;
            }
            try
            {
                template.Pid = type.Id;
                await Api().DictDocTmplApi.Update(template);
                LoadTemplateList(SelectedType);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("移动模板失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>The template's detail (template and paper fields); null, after a message, when it fails.</summary>
        private async Task<object> GetTemplateDetail(long tId)
        {
            try
            {
                return await Api().DictDocTmplApi.GetDetail(tId);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(string.Format("获取模板[{0}]详情失败: {1}", tId, ex.Message), IconType.Warning);
            }
            return null;
        }
    }

    /// <summary>
    /// Template categories and lists. A category is a template record flagged IsType; a category's
    /// templates and sub-categories have its Id as Pid.
    /// </summary>
    public class DocTemplateService
    {
        private readonly IDictDocTmplApi _api;

        public DocTemplateService(IDictDocTmplApi api)
        {
            _api = api;
        }

        /// <summary>The hospital's categories (as tree nodes, not yet linked).</summary>
        public async Task<List<BingLiTemplateType>> GetTemplateTypeList(string hospCode)
        {
            var all = await _api.List("", hospCode, null, DocSysParam.UserId) ?? new List<DictDocTmpl>();
            return all.Where(t => t.IsType).Select(t =>
            {
                var node = new BingLiTemplateType();
                foreach (var kv in t.KeyValues)
                {
                    node.KeyValues[kv.Key] = kv.Value;
                }
                return node;
            }).ToList();
        }

        /// <summary>The entries (templates and sub-categories) of a category.</summary>
        public Task<List<DictDocTmpl>> GetTemplateList(string hospCode, long typeId)
        {
            return _api.List("", hospCode, DocSysParam.DepartmentIdInt, DocSysParam.UserId, null, typeId);
        }

        /// <summary>Whether the category may be deleted without asking: it holds no entry.</summary>
        public async Task<bool> IsDelType(long typeId)
        {
            var entries = await _api.List("", DocSysParam.HospitalCode, null, null, null, typeId);
            return entries == null || entries.Count == 0;
        }

        public async Task<bool> DeleteType(BingLiTemplateType type)
        {
            await _api.Delete(type.Id);
            return true;
        }
    }

    /// <summary>Names of the template tree's fixed roots and of the editor tab.</summary>
    public static class DocResource
    {
        // The template pages read the roots back by name (DocTemplateFragmentVM.AddType: "系统模板", "公用模板").
        public const string SystemTemplateTypeName = "系统模板";
        public const string RenMinBillTypeName = "公用模板";
        public const string KeShiBingLiTypeName = "科室模板";
        public const string YongHuBingLiTypeName = "个人模板";
        public const string EditTemplateTabTitle = "编辑模板-";
    }

    public enum DialogBoxResult
    {
        Yes,
        No
    }

    /// <summary>Asks the user to confirm.</summary>
    public static class DialogBox
    {
        public static Task<DialogBoxResult> Confirm(string message)
        {
            var answer = WdMessageBox.AskYesNo(message, "确认") == MessageBoxResult.Yes ? DialogBoxResult.Yes : DialogBoxResult.No;
            return Task.FromResult(answer);
        }
    }
}
