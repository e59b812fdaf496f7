/*
 * Loads the patient's orders into a two-level tree for display, and inserts template content into
 * the editor's document. Loading round-trips each record through JSON into ZyOrderDto, cuts the
 * date strings down, then places children under roots by parent id. Template insertion either
 * replaces the whole document with a chosen template or inserts a base64-encoded element at the
 * caret. Both insertion paths resync document content afterwards. Load and insert failures are
 * shown as messages rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        private async void OnLoadPatientYz()
        {
            try
            {
                // Each record is serialized and deserialized to become a ZyOrderDto; the list is
                // null if the API returns null.
                var list = (await ZyYzRecApi.ListPatientYz(RenneZa.His.Common.His.his.HospitalCode, EmrVM.Patient.Info.HisId))?.ConvertAll(r => Newtonsoft.Json.JsonConvert.DeserializeObject<ZyOrderDto>(Newtonsoft.Json.JsonConvert.SerializeObject(r)));
                list?.ForEach(f =>
                {
                    if (f is ZyOrderDto dto)
                    {
                        // Keeps the first ten characters; a shorter non-empty string throws and
                        // lands in the catch below.
                        dto.BeginDate = dto.BeginDate?.Substring(0, 10);
                        if (!string.IsNullOrEmpty(dto.EndDate))
                        {
                            dto.EndDate = dto.EndDate.Substring(0, 10);
                        }
                    }
                });
                var tree = new List<object>();
                // Only orders without a parent id become roots, and each root's Children are the
                // orders whose ParOrderId equals its OrderId. Children's own Children are never
                // set, so a grandchild is neither a root nor attached anywhere.
                list.FindAll(f => (f as ZyOrderDto).ParOrderId == null).ForEach(f =>
                {
                    tree.Add(f);
                    (f as ZyOrderDto).Children = list.FindAll(cf => (cf as ZyOrderDto).ParOrderId == (f as ZyOrderDto).OrderId);
                });
                // The finished tree replaces YiZhuList in one assignment.
                YiZhuList = tree;
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"加载病人医嘱信息失败：{ex.Message}");
            }
        }

        private async void OnSelectCaseModel(object obj)
        {
            if ("ImportByCaseModel".Equals(obj))
            {
                // Switching to this mode unchecks every loaded order.
                YiZhuList?.ForEach(f => (f as TreeModel)!.IsChecked = false);
            }
            else if ("ImportByYiZhu".Equals(obj))
            {
                var yzList = await GetYiJiList();
                if (yzList?.Count > 0)
                {
                    yzList.ForEach(f => (f as TreeModel)!.IsChecked = false);
                }
            }
        }

        private async void OnInsertCaseModel()
        {
            try
            {
                var fgm = new BingLiTemplateListFgm();
                // Continues only when the dialog returns true and a template was selected.
                if (new FragmentDialog(fgm, Application.Current.MainWindow).ShowDialog() == true)
                {
                    if (fgm.Model.SelectedTemplate != null)
                    {
                        try
                        {
                            var content = await DictCaseTmplContentApi.Get(fgm.Model.SelectedTemplate.Id);
                            // Editing is enabled before SetContent replaces the document, and the
                            // resync then brings the view model in line with the new content.
                            EmrVM.ReadOnly = false;
                            EmrVM.SetContent(content.GetContent());
                            await EmrVM.ReSyncDocumentContent();
                        }
                        catch (Exception ex)
                        {
                            // A failure to insert shows an info message, separate from the outer
                            // error for reading the template list.
                            this.ShowMessage($"插入小模版失败：{ex.Message}", IconType.Info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"读取小模版表失败：{ex.Message}");
            }
        }

        private async void OnInserDeCaseModel()
        {
            if (SelectedTemplateElement == null)
            {
                return;
            }
            try
            {
                var content = (await DictDeCaseTmplContentApi.Get(SelectedTemplateElement.Id)).GetContent();
                // Empty content, or content equal to the editor's empty-template marker, is
                // rejected before decoding.
                if (string.IsNullOrEmpty(content) || content.Equals(WDEmrViewVM.EmptyTemplateContent))
                {
                    ShowErrorMsg("小模板章节内容为空！");
                    return;
                }
                // The decoded bytes are inserted at the current position. The caret then moves
                // after the last inserted item, and the editor takes focus.
                using (var stream = new MemoryStream(Convert.FromBase64String(content)))
                {
                    EmrVM.EmrView.InsertStream(stream);
                    EmrVM.EmrView.ActiveSection.ActiveData.SelectLastItemAfterWithCaret();
                    EmrVM.EmrView.Focus();
                }
                await EmrVM.ReSyncDocumentContent();
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"插入小模版内容失败：{ex.Message}");
            }
        }
    }
}
