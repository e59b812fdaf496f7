using HC.View;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Common.Constant;
using System.IO;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Main.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// Async void, so every failure must be caught here; nothing is reported to the caller.
        /// </summary>
        private async void RefreshHeaderFooter()
        {
            try
            {
                // Both header and footer are fetched before the editor is touched, so a failed
                // fetch leaves the current header and footer unchanged.
                string content = (await DictCaseHeaderFooterAutoApi.Get(EmrVM.Paper.HeaderID)).GetContent();
                string footerContent = (await DictCaseHeaderFooterAutoApi.Get(EmrVM.Paper.FooterID)).GetContent();
                // The editor is made fully writable only around SetContent; the next call sets the
                // last two flags back to true.
                EmrVM.SetReadOnly(false, false, false);
                EmrVM.SetContent(null, content, footerContent);
                EmrVM.SetReadOnly(false, true, true);
                content = null;
            }
            catch (Exception e)
            {
                ShowErrorMsg("更新页眉页脚失败，错误信息：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// The command parameter picks the action; any other value does nothing.
        /// </summary>
        private async void DictCode_SingleDone0(object obj)
        {
            if ("yizhutmpl".Equals(obj))
            {
                var yiZhus = YiZhuList;
                var list = yiZhus?.GroupBy(p => p).Distinct().Select(p => p.Key);
                if (list != null)
                {
                    foreach (dynamic item in list)
                    {
                        // This toggles the checked state rather than setting it, so running the
                        // command twice restores it.
                        item.Tmpl.IsChecked = !item.Tmpl.IsChecked;
                    }
                }
            }
            else if ("yizhu".Equals(obj))
            {
                // A null or empty list inserts nothing; otherwise orders are inserted in list
                // order.
                List<object> yiZhus = await GetYiJiList();
                if (yiZhus?.Count > 0)
                {
                    yiZhus.ForEach(p => EmrVM.InsertYiZhu(p));
                }
            }
        }

        private async void DictCode_SingleSaveAsTmplCmd(object obj){

            var saveTmplFragment = new SaveAsBLTemplateFgm();
            saveTmplFragment.Model.TemplateName = EmrVM.Document.Name;
            // Nothing is serialized or saved unless the dialog returns true.
            if (new FragmentDialog(saveTmplFragment).ShowDialog() == true)
            {
                try
                {
                    string saveTmplString = "";
                    using (MemoryStream stream = new MemoryStream())
                    {
                        EmrVM.SaveToStream(stream);
                        // The document is copied into a separate view model, so the tag rewriting
                        // below never touches the open document.
                        WDEmrBaseVM serializeVM = new WDEmrBaseVM(new View.WDEmrView());
                        serializeVM.LoadFromStream(stream);
                        serializeVM.TraverseElement(p =>
                        {
                            if (p.DeTypeValue == EMRView.DeType.InstractionItem)
                            {
                                var detailElement = p as DetailElement;
                                //医嘱的临时保存，使用ItemID
                                if (!IsUseYijiId && detailElement.Tag != null)
                                {
                                    // Only instruction items whose tag holds the "xx" property get
                                    // "itemid" set to its value; other tags are left as they are.
                                    if (JsonUtil.GetPropertyJsonString(detailElement.Tag, "xx", out string value))
                                    {
                                        JsonUtil.SetPropertyToJsonString(detailElement.Tag, "itemid", value, out string newTag);
                                        detailElement.Tag = newTag;
                                    }
                                }
                            }
                        });
                        // The template content is stored as a Base64 string.
                        saveTmplString = serializeVM.SaveBase64String();
                    }
                    var typeId = saveTmplFragment.Model.GetSelectedTypeId();
                    var paper = EmrVM.Paper;
                    // Layout is 1 for portrait and 2 otherwise; DepartmentId is 0 when IsChos() is
                    // true.
                    await DictCaseTmplApi.Add(new Dictionary<string, object>()
                    {
                        {"Saas_Id",SnowflakeTool.NextId() },
                        {"InstanceID", typeId},
                        {"Content", saveTmplString},
                        {"SpellCode",0},
                        {"PaperID", paper.Code },
                        {"Layout",paper.Orientation==HC.View.PaperOrientation.cpoPortrait?1:2 },
                        {"MarginLeft", paper.MarginLeft },
                        {"MarginBottom",paper.MarginBottom },
                        {"MarginTop",paper.MarginTop },
                        {"MarginRight",paper.MarginRight },
                        {"MarginHeader",paper.MarginHeader },
                        {"MarginFooter",paper.MarginFooter },
                        {"HeaderID",paper.HeaderID },
                        {"FooterID",paper.FooterID },
                        {"Name",saveTmplFragment.Model.TemplateName},
                        {"PyCode",PyWbCode.getPyCode(saveTmplFragment.Model.TemplateName,9) },
                        {"WBCode",PyWbCode.getWbCode(saveTmplFragment.Model.TemplateName,9) },
                        {"WordWeb",0 },
                        {"ShareType",0 },
                        {"IsTemplate","1" },
                        {"StandardId",EmrVM.Document.Info.StandardId },
                        {"IsReferAll",0 },
                        {"HospitalCode",His.Common.His.his.HospitalCode },
                        {"DepartmentId",saveTmplFragment.Model.IsChos()?0:His.Common.His.his.DepartmentIdInt},
                        {"UserId",His.Common.His.his.UserId },
                        {"IsPublicDep","16387".Equals(His.Common.His.his.HospitalCode)?1:0 },
                        {"IsPrivate",saveTmplFragment.Model.IsPrivate()?1:0 },
                        {"UpdateTime",DateTime.Now },
                        {"DataFrom",0 },
                        {"IsActive",0 },
                        {"IsUsing",1 }
                    });
                    // Shown only if Add completes without throwing.
                    WdWinUtils.Alert("已保存为病历模板", "保存成功");
                }
                catch (Exception e)
                {
                    ShowErrorMsg("保存为病历模板失败，错误信息：" + e.Message, IconType.Error);
                }
            }
        }
    }
}
