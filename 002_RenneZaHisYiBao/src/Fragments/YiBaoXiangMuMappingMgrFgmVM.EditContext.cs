using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataDriver;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM
    {
        /// <summary>
        /// State of one mapping edit opened by OnEditCommand (.3): the work loads the node's record for the
        /// four ids and saves it back as the hospital item's link (the same load and save as the other
        /// version's Save in .7).
        /// </summary>
        private sealed class EditContext
        {
            public YiBaoXiangMuMappingMgrFgmVM Owner;
            public string ybId;
            public string hisCode;
            public string ybCode;
            public string nodeId;
            public EditFragment Editor;
            public FragmentDialogWindow dialog;
            public WorkDriver work;

            internal bool IsNodeMatch(DataNode node)
            {
                return node.Id.Equals(nodeId);
            }

            internal async void OnNodeSelected(DataNode node)
            {
                Editor.Model.Title = node.Name;
                try
                {
                    var rows = await ServiceRequestV2.Post(node.ApiId)
                                                     .Json()
                                                     .Add("input", new string[] { RenneZa.His.Common.His.his.HospitalCode, ybId, hisCode, ybCode })
                                                     .RequestList();
                    if (!(rows?.FirstOrDefault() is IDictionary<string, object> model))
                    {
                        Editor.Model.ShowErrorMsg("接口数据为空", IconType.Error);
                        return;
                    }
                    node.FillData(model);
                }
                catch (Exception ex)
                {
                    Editor.Model.ShowErrorMsg("获取接口数据失败：" + ex.Message, IconType.Error);
                }
            }

            internal async void SaveMappingAsync(IDictionary<string, object> input)
            {
                try
                {
                    YbHisItem item = DbDataConvert.ParseCamelCase<YbHisItem>((IDictionary<string, object>)input[nodeId], '_');
                    item.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                    item.YlType = ybId;
                    item.FareItemId = hisCode;
                    item.YbCode = ybCode;
                    await YbHisItemAutoApi.Update(item);
                    Owner.ShowMessage("保存成功", IconType.Info);
                    dialog.ResultOk();
                }
                catch (Exception ex)
                {
                    Editor.Model.ShowErrorMsg("保存失败。 [" + ex.Message, IconType.Error);
                }
            }

            internal void RunWorkSafely(ModalViewModel model)
            {
                try
                {
                    work.ExcuteWork(true);
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "提示");
                }
            }
        }
    }
}
