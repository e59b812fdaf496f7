/*
 * Publishes a case template by merging paper layout and naming fields from the edit model with
 * department, age, patient-type and version fields from a dynamically typed template into one
 * keyed parameter set. It sends that set to the edit API, then reports the outcome and reloads the
 * list for the selected type.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Models;
using SysClts = System.Collections;
using SysDr = System.Drawing;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Callers cannot await this async void method, so every failure is caught below and shown
        /// as a message, including runtime binding errors on the dynamic template.
        /// </summary>
        internal async void saveCaseTmpl(dynamic template, EditBLFragmentVM model)
        {
            try
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                //纸张参数
                param.Add("HeaderCode", template.HeaderCode);
                // Footer values go under Setup-prefixed keys, and the footer margin and show id
                // below follow the same pairing.
                param.Add("SetupCode", template.FooterCode);
                param.Add("IsUserPaper", model.IsUseDefaultPaper ? 1 : 0);
                param.Add("PaperCode", model.PaperCode);
                param.Add("Orientation", (int)model.PaperOrientation);
                param.Add("Left", model.Left);
                param.Add("Bottom", model.Bottom);
                param.Add("Top", model.Top);
                param.Add("Right", model.Right);
                param.Add("HeaderMargin", model.HeaderMargin);
                param.Add("SetupMargin", model.FooterMargin);
                param.Add("HeaderShowId", model.HeaderId);
                param.Add("SetupShowId", model.FooterId);
                param.Add("CaseTmplName", model.Name);
                // Both identifier codes are derived from the template name, with 9 passed to each
                // call.
                param.Add("Identifier", PyWbCode.getPyCode(model.Name, 9));
                param.Add("IdentifierWB", PyWbCode.getWbCode(model.Name, 9));
                param.Add("SexLimit", (int)model.PatientSex);
                param.Add("OwnerType", (int)model.CreatorType);
                param.Add("Remark", model.Remark);
                param.Add("StandardTypeId", model.StandardTypeId);
                param.Add("DeptId", template.DeptCode);
                param.Add("SpanLimit", template.AgeLimit);
                param.Add("PatientTypeIdLimit", template.MedicalTypeCode);
                param.Add("InpatientSheetCode", template.InpatientCode);
                param.Add("DictVersion", template.Version);
                param.Add("CaseTypeId", template.CaseTypeId);
                // Each publish stamps the current local time, resets the visit count to zero and
                // marks the template active.
                param.Add("CaseStartDate", DateTime.Now);
                param.Add("VisitCount", 0);
                param.Add("IsActive", 1);
                await DictCaseTmplApi.Edit(param);
                this.ShowErrorMsg("已发布病历模板", Common.Constant.IconType.Info);
                // This runs only after Edit completes without throwing, so a failed publish shows
                // no success notice and does not reload the list.
                this.LoadTemplateList(this.SelectedType);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("发布病历模板出错：" + ex.Message, Common.Constant.IconType.Error);
            }
        }
    }
}
