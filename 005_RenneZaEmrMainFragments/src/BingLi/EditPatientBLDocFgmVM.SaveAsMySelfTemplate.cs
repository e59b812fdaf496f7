#pragma warning disable 1591

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using Common.Constant;
    using Common.Fragments;
    using Common.Helper;
    using Emr.Models;
    using Emr.View;
    using EMRView;
    using HC.View;
    using Models;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using ViewModel;
    using RenneZa.Api.V2.Emr.Api;
    using RenneZa.His.Common.Helper;
    using BingLiSystemSettings = Main.Fragments.BingLiSystemSettings;
    using WdWinUtils = His.Common.WdWinUtils;

    /// <summary>
    /// 编辑病历文档
    /// </summary>
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        #region async

        /// <summary>
        /// 另存为我的模板
        /// </summary>
        private async void SaveAsMySelfTemplate()
        {
            try
            {
                // The dialog starts with the document's name; the row below uses whatever name the
                // user leaves in it, including for the pinyin and wubi codes.
                var refVM = new SaveAsBLTemplateElementFgm();
                refVM.Model.TemplateName = EmrVM.Document.Name;
                var result = new BingLiSystemSettings.FragmentDialog(refVM).ShowDialog();
                // ShowDialog returns a nullable bool, so only an explicit true saves; false or
                // null cancels silently.
                if (result == true)
                {
                    var base64Str = "";
                    using (var ms = new System.IO.MemoryStream())
                    {
                        EmrVM.SaveToStream(ms);
                        // Properties are cleared on a separate copy loaded from the stream, so the
                        // open record's elements stay unchanged.
                        var docVM = new WDEmrBaseVM(new WDEmrView());
                        docVM.LoadFromStream(ms);
                        docVM.TraverseElement(DeCaseSetTabitemOnSelectEvt.ClearProp);
                        base64Str = docVM.SaveBase64String();
                    }
                    var id = Common.Util.SnowflakeTool.NextId();
                    // DepartmentId and UserId are written as "0" unless the dialog chose
                    // department or private scope.
                    var row = new Dictionary<string, object>
                    {
                        [MdtDictDecaseTmplColumn.DecaseTmplName] = refVM.Model.TemplateName,
                        [MdtDictDecaseTmplColumn.ThickTmplNo] = "TemplateType.PatientMedicalRecord",
                        [MdtDictDecaseTmplColumn.DecaseTmplType] = (int)DecaseTmplType.Word,
                        [MdtDictDecaseTmplColumn.DepartmentId] = refVM.Model.IsKeShi() ? His.Common.His.his.DepartmentIdInt.ToString() : "0",
                        [MdtDictDecaseTmplColumn.DecaseTmplId] = id,
                        [MdtDictDecaseTmplColumn.DecaseTmplTypeId] = refVM.Model.GetSelectedTypeId(),
                        [MdtDictDecaseTmplColumn.PyCode] = Common.Util.PyWbCode.getPyCode(refVM.Model.TemplateName, 9),
                        [MdtDictDecaseTmplColumn.WbCode] = Common.Util.PyWbCode.getWbCode(refVM.Model.TemplateName, 9),
                        [MdtDictDecaseTmplColumn.ValidFlag] = 0,
                        [MdtDictDecaseTmplColumn.IsThemeTemplate] = (int)MetaEmrTemplateVisit.Hidden,
                        [MdtDictDecaseTmplColumn.UserId] = refVM.Model.IsPrivate() ? His.Common.His.his.UserId.ToString() : "0",
                        [MdtDictDecaseTmplColumn.CreateTime] = DateTime.Now,
                        [MdtDictDecaseTmplColumn.HospitalCode] = His.Common.His.his.HospitalCode,
                        [MdtDictDecaseTmplColumn.DocumentBase64] = base64Str
                    };
                    // The inner catch reports a failed Add and skips LoadData; the outer one
                    // covers the dialog and serialization, so no exception leaves this async void
                    // method.
                    try
                    {
                        await DictDeCaseTmplApi.Add(row);
                        WdWinUtils.Alert("保存成功，请到系统设置中查看", Designation);
                        LoadData();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败：" + ex.Message, IconType.Error);
            }
        }

#if false // calls a view model (GetBLDocTemplateYiZhuElementFgmVM) that exists nowhere in the program; nothing calls GetResult
        /// <summary>
        /// 获取医技结果（类型 检验 检查 医技 医嘱列表）
        /// </summary>
        /// <param name="obj"></param>
        private async void GetResult(object obj)
        {
            // A non-string obj never matches either key, and a null order list is skipped.
            if ("Doctor".Equals(obj) && YiZhuList != null)
            {
                YiZhuList.ForEach(GetBLDocTemplateYiZhuElementFgmVM.HirsSelectedItemChanged);
            }
            if ("Master".Equals(obj))
            {
                //获取医技
                var yiJiList = await this.GetYiJiList();
                // A null result compares as false, so null and empty lists both skip the loop.
                if (yiJiList?.Count > 0)
                {
                    yiJiList.ForEach(GetBLDocTemplateYiZhuElementFgmVM.HirsSelectedItemChanged);
                }
            }
        }
#endif

        #endregion async
    }
}

#pragma warning restore 1591
