/*
 * Saves edits to a document template by building a column-keyed dictionary from the existing
 * template record and the edit model, then passing it to the template API's Edit call. Identity,
 * creator, modifier and department values are copied from the template, while paper layout,
 * header/footer, name and classification come from the model. Failures are shown as an error
 * message instead of propagating.
 */
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.DocView.ViewModels;
using HC.View;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Emr.View;
using System.Collections.Generic;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {

        /// <summary>
        /// Declared async void, so callers cannot await it; the try block keeps exceptions inside.
        /// </summary>
        internal async void EditTemplate(dynamic template, EditBLFragmentVM model)
        {
            try
            {
                var data = new Dictionary<string, object>();
                data.Add("ID", template.ID);
                data.Add("STANDARD_ID", template.STANDARD_ID);
                // Flags and enums are sent as integers, e.g. true becomes 1.
                data.Add("IS_USE_DEFAULT_PAPER", model.IsUseDefaultPaper ? 1 : 0);
                data.Add("PAPER_CODE", model.PaperCode);
                data.Add("PAPER_ORIENTATION", (int)model.PaperOrientation);
                data.Add("PAPER_LEFT", model.Left);
                data.Add("PAPER_BOTTOM", model.Bottom);
                data.Add("PAPER_TOP", model.Top);
                data.Add("PAPER_RIGHT", model.Right);
                data.Add("HEADER_OFFSET", model.HeaderMargin);
                data.Add("FOOTER_OFFSET", model.FooterMargin);
                data.Add("HEADER_ID", model.HeaderId);
                data.Add("FOOTER_ID", model.FooterId);
                data.Add("NAME", model.Name);
                // Search codes are recomputed from the new name.
                data.Add("PYCODE", PyWbCode.getPyCode(model.Name, 9));
                data.Add("WBCODE", PyWbCode.getWbCode(model.Name, 9));
                data.Add("PATIENT_SEX", (int)model.PatientSex);
                data.Add("CREATOR_TYPE", (int)model.CreatorType);
                data.Add("REMARK", model.Remark);
                data.Add("STANDARD_TYPE_ID", model.StandardTypeId);
                data.Add("CREATOR_ID", template.CREATOR_ID);
                data.Add("CREATOR_NAME", template.CREATOR_NAME);
                data.Add("MODIFIER_ID", template.MODIFIER_ID);
                data.Add("MODIFIER_NAME", template.MODIFIER_NAME);
                data.Add("DEPT_ID", template.DEPT_ID);
                data.Add("DEPT_NAME", template.DEPT_NAME);
                // Uses this machine's local clock.
                data.Add("MODIFY_TIME", DateTime.Now);
                // The record is always sent as not deleted, with DOC_SAVE set to 1.
                data.Add("DEL_FLAG", 0);
                data.Add("DOC_SAVE", 1);
                // Awaited, so the success message and reload run only after Edit completes without
                // throwing.
                await Api().DictDocTmplApi.Edit(data);
                ShowErrorMsg("保存成功", IconType.Info);
                // Reloads the currently selected type so the list shows the saved values.
                LoadTemplateList(SelectedType);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败," + ex.Message, IconType.Error);
            }
        }
    }
}
