/*
 * Handles the edit dialog and the batch-add actions of a grid that maps hospital items to
 * medical-insurance codes. Save builds an edit fragment inside the parent dialog, fills its form
 * from a node's service API and writes the edited record back through YbHisItemAutoApi.Update.
 * Each Add method takes the grid's selected YBXiangMuMapping rows and rejects the batch if any row
 * lacks its code fields. It then turns every row into a key-value record, removes the rows from
 * the parent tab's GidData and posts all records in one YbRequest call. The four Add methods
 * differ only in which numbered fields (none, 1, 2, 3) they read, the record id and key names they
 * send, and the request they call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BribeFen.TDataDriver;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

using RenneZa.His.YiBao.Model;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Opens an edit form for the selected grid row inside the parent dialog. nodeId picks both
        /// the form node whose data is loaded and the key of the input dictionary read on save.
        /// ybId, hisCode and ybCode are sent both when loading and when saving.
        /// </summary>
        public void Save(string nodeId, string ybId, string hisCode, string ybCode)
        {
            try
            {
                EditFragment fgm = new EditFragment();
                fgm.Name = "DrugWidgetManageFragment";
                fgm.TitleTemplate = FragmentManager.GetDataTemplate("TitleEditCancelSave_AutoEdit");
                // The form starts bound to the grid's currently selected row; the service data
                // loaded below is set on the node afterwards.
                fgm.DataContext = GridViewRow.SelectedItem;
                // The dialog is taken before the handlers are bound so that OnSave can close it
                // with ResultOk after a successful update.
                FragmentDialogWindow dialog = (FragmentDialogWindow)this.Parent;
                fgm.Model.Bind("OnSave", async delegate (IDictionary<string, object> input)
                {
                    try
                    {
                        // The form's values arrive grouped by node id; only the dictionary under
                        // nodeId is converted, with '_' passed to ParseCamelCase as the separator.
                        YbHisItem yzModel = DbDataConvert.ParseCamelCase<YbHisItem>((IDictionary<string, object>)input[nodeId], '_');
                        // The four key fields are overwritten from the Save arguments and the
                        // current hospital, so whatever the form held for them is replaced before
                        // the update.
                        yzModel.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                        yzModel.YlType = ybId;
                        yzModel.FareItemId = hisCode;
                        yzModel.YbCode = ybCode;
                        // The success message and ResultOk run only after the update completes; if
                        // Update throws, the dialog stays open and the error is shown on the form.
                        await YbHisItemAutoApi.Update(yzModel);
                        this.ShowMessage("保存成功", IconType.Info);
                        dialog.ResultOk();
                    }
                    catch (Exception ex)
                    {
                        fgm.Model.ShowErrorMsg("保存失败。 [" + ex.Message, IconType.Error);
                    }
                });

                // Finds the node whose Id equals nodeId and configures it: sets its validation
                // flag, uses its Name as the dialog title and starts loading its data.
                fgm.FindNode(x => { return x.Id.Equals(nodeId); }, delegate (DataNode node)
                {
                    // For a node whose Id equals nodeId this sets IsNotValidateData to false, so
                    // that node is validated.
                    node.IsNotValidateData = !node.Id.Equals(nodeId);
                    fgm.Model.Title = node.Name;

                    // Loading runs through Task.Run, so Save returns and the dialog is shown
                    // without waiting for the service; errors are reported on the form instead of
                    // escaping.
                    Task.Run(async () =>
                    {
                        try
                        {
                            // The node's ApiId names the service to post to; the input array order
                            // is hospital code, ybId, hisCode, ybCode.
                            var result = await ServiceRequestV2.Post(node.ApiId)
                                                        .Json()
                                                        .Add("input", new string[] { RenneZa.His.Common.His.his.HospitalCode, ybId, hisCode, ybCode })
                                                        .RequestAsync();
                            // Only the first returned row is used; a null result, an empty result
                            // or a null first row all end in the empty-data message and leave the
                            // node unchanged.
                            dynamic model = result.Dynamics()?.FirstOrDefault();
                            if (model == null)
                            {
                                fgm.Model.ShowErrorMsg("接口数据为空", IconType.Error);
                                return;
                            }
                            node.SetData(model);
                        }
                        catch (Exception ex)
                        {
                            fgm.Model.ShowErrorMsg("获取接口数据失败：" + ex.Message, IconType.Error);
                        }
                    });
                });
                BribeFen.TDataDriver.WorkDriver work = fgm.GetWork<EditFragment>();
                dialog.FragmentManager.ViewModel.AddAttr("OkButtonEnabled", false);
                // After the root step runs, ExcuteWork(true) is invoked on the work driver; any
                // exception it throws is shown in an alert box rather than passed to the caller.
                work.Root.SetExcuteAfter(delegate (ModalViewModel model)
                {
                    try
                    {
                        work.ExcuteWork(true);
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message, "提示");
                    }
                });
                // Showing happens last, after the OnSave handler, the node setup and the
                // after-step are all registered.
                dialog.ShowFragment(fgm);
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the form, including a Parent that is not a
                // FragmentDialogWindow, lands here; errors raised later inside the handlers are
                // caught by their own try blocks.
                this.Model.ShowErrorMsg("【编辑】页面打开失败。[异常:" + ex.Message + "]", IconType.Error);
            }
        }
        /// <summary>
        /// Posts the selected rows as YbHisItem records. It is async void, so callers cannot await
        /// it; the outer try catches every exception, including those from the awaited request.
        /// </summary>
        public async void AddYiLiaoXiangMu()
        {
            try
            {
                // ToList copies the selection, so clearing SelectedItems below does not empty this
                // list.
                List<YBXiangMuMapping> list = GridViewRow.SelectedItems.Cast<YBXiangMuMapping>().ToList();
                if (list.Count == 0)
                {
                    this.ShowMessage("请先选中需要添加的医疗项目", IconType.Error);
                    return;
                }
                // One row with a null Code or HisCode rejects the whole batch before anything is
                // cleared, removed or posted; both checks show the same message.
                if (list.Exists(x => { return x.Code == null; }))
                {
                    this.ShowMessage("医院医疗项目设置错误，请先完成医院侧malh节点的医疗项目设置!", IconType.Error);
                    return;
                }
                if (list.Exists(x => { return x.HisCode == null; }))
                {
                    this.ShowMessage("医院医疗项目设置错误，请先完成医院侧malh节点的医疗项目设置!", IconType.Error);
                    return;
                }
                GridViewRow.SelectedItems.Clear();
                YiBaoXiangMuMappingMgr_TabsVM parent = (YiBaoXiangMuMappingMgr_TabsVM)this.Parent;
                // An empty delegate is handed to the parent's ChangeSelectionChanged before rows
                // are taken out of GidData.
                parent.ChangeSelectionChanged(delegate { });
                List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                // The loop walks the selection backwards, so the posted order is reversed:
                // selecting rows A, B, C gives i = 2, 1, 0 and postDataList = [C, B, A]. Each row
                // is removed from the parent's GidData as its record is built.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    YBXiangMuMapping model = list[i];
                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add("id", "YbHisItem");
                    keyValuePairs.Add("FareItemID", model.HisCode);
                    keyValuePairs.Add("FareItemName", model.MedName);
                    keyValuePairs.Add("YbCode", model.YbCode);
                    keyValuePairs.Add("YlType", model.YLType);
                    // In test mode the hospital code is replaced by TestModeV2.TEST, so records
                    // post under that code instead of the current hospital's.
                    keyValuePairs.Add("HospitalCode", TestModeV2.IsTest ? TestModeV2.TEST : RenneZa.His.Common.His.his.HospitalCode);
                    postDataList.Add(keyValuePairs);
                    parent.GidData.Remove(model);
                }
                if (postDataList.Count == 0)
                {
                    this.ShowMessage("医保项目已添加，请勿重复添加", IconType.Info);
                    return;
                }
                // IsList is set on the parent before the request; if the request fails, the rows
                // already removed from GidData are not put back and only the error message is
                // shown.
                parent.IsList = true;
                // The request is awaited. "添加成功" shows only after the service answers, and errors
                // from the request reach the catch below.
                await YbRequest.addMedInfoAsync(postDataList);
                this.ShowMessage("添加成功", IconType.Info);
            }
            catch (Exception ex)
            {
                this.ShowMessage("操作失败 [异常:" + ex.Message + "]", IconType.Error);
            }
        }
        /// <summary>
        /// Same flow as AddYiLiaoXiangMu, but reads the fields numbered 1 and posts OpTreatHisItem
        /// records through addOpTreatHisItemAsync.
        /// </summary>
        public async void AddShouShuXiangMu()
        {
            try
            {
                List<YBXiangMuMapping> list = GridViewRow.SelectedItems.Cast<YBXiangMuMapping>().ToList();
                if (list.Count == 0)
                {
                    this.ShowMessage("请先选中需要添加的手术项目", IconType.Error);
                    return;
                }
                // Validation here reads Code1 and HisCode1; a null in either for any selected row
                // stops the batch.
                if (list.Exists(x => { return x.Code1 == null; }))
                {
                    this.ShowMessage("医院手术项目设置错误，请先完成医院侧malh节点的手术项目设置!", IconType.Error);
                    return;
                }
                if (list.Exists(x => { return x.HisCode1 == null; }))
                {
                    this.ShowMessage("医院手术项目设置错误，请先完成医院侧malh节点的手术项目设置!", IconType.Error);
                    return;
                }
                GridViewRow.SelectedItems.Clear();
                YiBaoXiangMuMappingMgr_TabsVM parent = (YiBaoXiangMuMappingMgr_TabsVM)this.Parent;
                parent.ChangeSelectionChanged(delegate { });
                List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    YBXiangMuMapping model = list[i];
                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add("id", "OpTreatHisItem");
                    keyValuePairs.Add("FareItemID", model.HisCode1);
                    keyValuePairs.Add("FareItemName", model.MedName1);
                    // The insurance code is sent under ShsscCode here rather than YbCode; YlType
                    // still comes from the unnumbered YLType field.
                    keyValuePairs.Add("ShsscCode", model.YbCode1);
                    keyValuePairs.Add("YlType", model.YLType);
                    keyValuePairs.Add("HospitalCode", TestModeV2.IsTest ? TestModeV2.TEST : RenneZa.His.Common.His.his.HospitalCode);
                    postDataList.Add(keyValuePairs);
                    parent.GidData.Remove(model);
                }
                if (postDataList.Count == 0)
                {
                    this.ShowMessage("该手术项目已添加，请勿重复添加", IconType.Info);
                    return;
                }
                parent.IsList = true;
                await YbRequest.addOpTreatHisItemAsync(postDataList);
                this.ShowMessage("添加成功", IconType.Info);
            }
            catch (Exception ex)
            {
                this.ShowMessage("操作失败 [异常:" + ex.Message + "]", IconType.Error);
            }
        }
        /// <summary>
        /// Same flow for diagnoses, reading the fields numbered 2 and posting YbDiseaseDictHisItem
        /// records through addYbDiseaseDictHisItemAsync.
        /// </summary>
        public async void AddzdzhuanXiangMu()
        {
            try
            {
                List<YBXiangMuMapping> list = GridViewRow.SelectedItems.Cast<YBXiangMuMapping>().ToList();
                if (list.Count == 0)
                {
                    this.ShowMessage("请先选中需要添加的诊断项目", IconType.Error);
                    return;
                }
                if (list.Exists(x => { return x.Code2 == null; }))
                {
                    this.ShowMessage("医院诊断项目设置错误，请先完成医院侧malh节点的诊断项目设置!", IconType.Error);
                    return;
                }
                if (list.Exists(x => { return x.HisCode2 == null; }))
                {
                    this.ShowMessage("医院诊断项目设置错误，请先完成医院侧malh节点的诊断项目设置!", IconType.Error);
                    return;
                }
                GridViewRow.SelectedItems.Clear();

                YiBaoXiangMuMappingMgr_TabsVM parent = (YiBaoXiangMuMappingMgr_TabsVM)this.Parent;
                parent.ChangeSelectionChanged(delegate { });
                List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    YBXiangMuMapping model = list[i];
                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add("id", "YbDiseaseDictHisItem");
                    // Diagnosis records carry the hospital code and name as DiseaseCode and
                    // DiseaseName instead of FareItemID and FareItemName.
                    keyValuePairs.Add("DiseaseCode", model.HisCode2);
                    keyValuePairs.Add("DiseaseName", model.MedName2);
                    keyValuePairs.Add("YbCode", model.YbCode2);
                    keyValuePairs.Add("YlType", model.YLType);
                    keyValuePairs.Add("HospitalCode", TestModeV2.IsTest ? TestModeV2.TEST : RenneZa.His.Common.His.his.HospitalCode);
                    postDataList.Add(keyValuePairs);
                    parent.GidData.Remove(model);
                }
                if (postDataList.Count == 0)
                {
                    this.ShowMessage("该诊断项目已添加，请勿重复添加", IconType.Info);
                    return;
                }
                parent.IsList = true;
                await YbRequest.addYbDiseaseDictHisItemAsync(postDataList);
                this.ShowMessage("添加成功", IconType.Info);
            }
            catch (Exception ex)
            {
                this.ShowMessage("操作失败 [异常:" + ex.Message + "]", IconType.Error);
            }
        }
        /// <summary>
        /// Same flow for outpatient pooled items, reading the fields numbered 3 and posting
        /// YbTherapyItemOutpatientHisItem records through addYbTherapyItemOutpatientHisItemAsync.
        /// </summary>
        public async void AddwaiZhen()
        {
            try
            {
                List<YBXiangMuMapping> list = GridViewRow.SelectedItems.Cast<YBXiangMuMapping>().ToList();
                if (list.Count == 0)
                {
                    this.ShowMessage("请先选中需要添加的门外诊统筹", IconType.Error);
                    return;
                }
                // Validation here reads Code3 and HisCode3; both checks reuse the diagnosis
                // wording in their message.
                if (list.Exists(x => { return x.Code3 == null; }))
                {
                    this.ShowMessage("医院诊断项目设置错误，请先完成医院侧malh节点的门外诊统筹设置!", IconType.Error);
                    return;
                }
                if (list.Exists(x => { return x.HisCode3 == null; }))
                {
                    this.ShowMessage("医院诊断项目设置错误，请先完成医院侧malh节点的门外诊统筹设置!", IconType.Error);
                    return;
                }
                GridViewRow.SelectedItems.Clear();
                YiBaoXiangMuMappingMgr_TabsVM parent = (YiBaoXiangMuMappingMgr_TabsVM)this.Parent;
                parent.ChangeSelectionChanged(delegate { });
                List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    YBXiangMuMapping model = list[i];
                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add("id", "YbTherapyItemOutpatientHisItem");
                    // These records use TherapyName and TherapyCode for the hospital name and
                    // code, while the insurance code stays under YbCode.
                    keyValuePairs.Add("TherapyName", model.MedName3);
                    keyValuePairs.Add("TherapyCode", model.HisCode3);
                    keyValuePairs.Add("YbCode", model.YbCode3);
                    keyValuePairs.Add("YlType", model.YLType);
                    keyValuePairs.Add("HospitalCode", TestModeV2.IsTest ? TestModeV2.TEST : RenneZa.His.Common.His.his.HospitalCode);
                    postDataList.Add(keyValuePairs);
                    parent.GidData.Remove(model);
                }
                if (postDataList.Count == 0)
                {
                    this.ShowMessage("该门外诊统筹已添加，请勿重复添加", IconType.Info);
                    return;
                }
                parent.IsList = true;
                await YbRequest.addYbTherapyItemOutpatientHisItemAsync(postDataList);
                this.ShowMessage("添加成功", IconType.Info);
            }
            catch (Exception ex)
            {
                this.ShowMessage("操作失败 [异常:" + ex.Message + "]", IconType.Error);
            }
        }
    }
}
