/*
 * Backs a dialog for importing nurse order templates. The user picks a use range and an optional
 * search key, and QueryTemplate loads the matching templates from the service. Assigning
 * NurseTemplateRow is the hub of the flow: its setter starts a detail load for that template.
 * ImportTemplate hands the ticked detail rows to the ActionImport callback and closes the parent
 * fragment, and DeleteTemplate removes the current template on the server and then moves the
 * selection to a neighbouring row. InitData must run first, because it fills the lookup
 * dictionaries and creates both commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// View-model state lives in the base class's keyed store, so each property reads and writes
    /// the value under its own name.
    /// </summary>
    public class NurseTemplatesViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Hosting fragment. ImportSelectedRowImport closes its ParentFragment, so this must be set
        /// before an import succeeds.
        /// </summary>
        internal Fragment Fragment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fragment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fragment = value;
            }
        }

        /// <summary>
        /// Called only at the end of InitData, so both command properties stay null until InitData
        /// has got that far without an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitCommand()
        {
            CommandQueryTemplate = new ActionCommand(QueryTemplate, 500L, null);
            CommandImportTemplate = new ActionCommand(ImportTemplate, 500L, null);
        }

        /// <summary>
        /// Resets the selection, list and details before querying, so an empty use range leaves the
        /// dialog blank without any request. The first returned template is selected, and through
        /// the NurseTemplateRow setter that triggers LoadDetailsDatas. Being async void, it must
        /// catch its own exceptions, and here it only clears WaitMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void QueryTemplate(object obj)
        {
            try
            {
                Loading?.Show(null);
                NurseTemplateRow = null;
                NurseTemplateDatas = null;
                TemplateDetailDatas = null;
                // UseRangeValue holds one of the keys from GetUseRange ("0", "1" or "2") and is
                // sent as is, along with the current department id.
                if (!string.IsNullOrEmpty(UseRangeValue))
                {
                    var templates = (await ServiceRequestV2.Get("PG/Nurse/ZyDictNurseCost/QueryListByUseRange")
                                .Arg("UseRangeValue", UseRangeValue)
                                .Arg("DeptInterId", His.Common.His.his.DepartmentId)
                                .Arg("SearchKey", SearchKey)
                                .RequestList<ZyDictNurseCostModel>("ZyDictNurseCost"));
                    NurseTemplateDatas = new ObservableCollection<ZyDictNurseCostModel>(templates);
                    NurseTemplateRow = ((NurseTemplateDatas?.Count > 0) ? NurseTemplateDatas[0] : null);
                    // A null row here means the query returned nothing, so the user is warned to
                    // change the item or the use range.
                    if (NurseTemplateRow == null)
                    {
                        ShowErrorMsg("没有查询到常用医嘱，请重新选择项目和使用范围", IconType.Warning);
                    }
                }
            }
            catch
            {
                base.WaitMessage = "";
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Runs from the NurseTemplateRow setter every time the selection changes. It returns early
        /// when there is no row or the row has no ModelId. Each returned row is copied into the
        /// extended type with IsSelected set to true, so every detail starts ticked for import. If
        /// no rows come back, TemplateDetailDatas is not reassigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadDetailsDatas()
        {
            try
            {
                if (!(NurseTemplateRow == null) && !string.IsNullOrEmpty(NurseTemplateRow.ModelId))
                {
                    Loading?.Show(null);
                    var details = (await ServiceRequestV2.Get("PG/Nurse/ZyDictNurseCost/QueryListByModelId").Arg("ModelId", NurseTemplateRow.ModelId).RequestList<ZyDictNurseCostModel>("ZyDictNurseCost"));
                    if (details?.Count > 0)
                    {
                        List<ZyDictNurseCostModelExt> detailExts = new List<ZyDictNurseCostModelExt>();
                        foreach (var zyDictNurseCostModel in details)
                        {
                            // The copy is needed because only the extended type carries the
                            // IsSelected flag that the import filter reads.
                            var detailExt = TransExp<ZyDictNurseCostModel, ZyDictNurseCostModelExt>.Trans(zyDictNurseCostModel);
                            detailExt.IsSelected = true;
                            detailExts.Add(detailExt);
                        }
                        TemplateDetailDatas = detailExts;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Does nothing but show an info message when no details are loaded. Otherwise it delegates
        /// to ImportSelectedRowImport.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportTemplate(object obj)
        {
            if (TemplateDetailDatas?.Count > 0)
            {
                this.ImportSelectedRowImport();
                return;
            }
            base.Messager?.Send("请选常用医嘱明细", IconType.Info);
        }

        /// <summary>
        /// Runs only after the user confirms in a dialog. After the server delete, the row is
        /// dropped from the local list and the same index stays selected, clamped to the new end.
        /// For example, deleting index 2 from three rows leaves two rows, so the index drops to 1.
        /// Setting NurseTemplateRow then reloads that row's details. When the list becomes empty,
        /// the details are cleared directly. Any failure is shown as a warning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void DeleteTemplate(object obj)
        {
            try
            {
                if (!(NurseTemplateRow == null) && !string.IsNullOrEmpty(NurseTemplateRow.ModelId))
                {
                    if (WdWinUtils.WinConfirm("是否确定删除 [" + NurseTemplateRow.ModelName + "]？", null))
                    {
                        await ServiceRequestV2.Post("PG/Nurse/ZyDictNurseCost/DeleteByModelId").Add("ModelId", NurseTemplateRow.ModelId, false).RequestAsync("", true, 1);
                        WdWinUtils.Alert("常用医嘱[" + NurseTemplateRow.ModelName + "]删除成功！", null);
                        int index = NurseTemplateDatas.IndexOf(NurseTemplateRow);
                        NurseTemplateDatas.RemoveAt(index);
                        if (NurseTemplateDatas.Count > 0)
                        {
                            if (index > NurseTemplateDatas.Count - 1)
                            {
                                index = NurseTemplateDatas.Count - 1;
                            }
                            NurseTemplateRow = NurseTemplateDatas[index];
                        }
                        else
                        {
                            TemplateDetailDatas = null;
                        }
                    }
                }
            }
            catch (Exception ex) {
                base.Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Keeps only the ticked detail rows. With none ticked, nothing is passed on and the dialog
        /// stays open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportSelectedRowImport()
        {
            List<ZyDictNurseCostModelExt> selectedRows = (from a in TemplateDetailDatas
                                                  where a.IsSelected
                                                  select a).ToList();
            if (selectedRows?.Count > 0)
            {
                List<ZyDictNurseCostModel> importRows = new List<ZyDictNurseCostModel>();
                foreach (ZyDictNurseCostModelExt zyDictNurseCostModelExt in selectedRows)
                {
                    // Adding the extended row to a base-typed list works because
                    // ZyDictNurseCostModelExt derives from ZyDictNurseCostModel, so the callback
                    // receives the same objects.
                    importRows.Add(zyDictNurseCostModelExt);
                }
                Action<List<ZyDictNurseCostModel>> actionImport = ActionImport;
                if (actionImport != null)
                {
                    actionImport(importRows);
                }
                // The close comes after the callback, so the receiver gets the rows before the
                // dialog goes away.
                Fragment.ParentFragment.Close();
            }
        }

        /// <summary>
        /// Key-to-label choices for the use range, filled from GetUseRange in InitData.
        /// </summary>
        public Dictionary<object, object> UseRangeDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue("UseRangeDatas");
            }
            set
            {
                SetValue(value, "UseRangeDatas");
            }
        }

        public string UseRangeValue
        {
            get
            {
                return GetString("UseRangeValue");
            }
            set
            {
                SetValue(value, "UseRangeValue");
            }
        }

        public string SearchKey
        {
            get
            {
                return GetString("SearchKey");
            }
            set
            {
                SetValue(value, "SearchKey");
            }
        }

        public ObservableCollection<ZyDictNurseCostModel> NurseTemplateDatas
        {
            get
            {
                return (ObservableCollection<ZyDictNurseCostModel>)GetValue("NurseTemplateDatas");
            }
            set
            {
                SetValue(value, "NurseTemplateDatas");
            }
        }

        /// <summary>
        /// The setter does more than store the value: every assignment, including null, calls
        /// LoadDetailsDatas. Code that sets this property therefore also starts a detail request.
        /// </summary>
        public ZyDictNurseCostModel NurseTemplateRow
        {
            get
            {
                return (ZyDictNurseCostModel)GetValue("NurseTemplateRow");
            }
            set
            {
                SetValue(value, "NurseTemplateRow");
                LoadDetailsDatas();
            }
        }

        /// <summary>
        /// Rows shown for the selected template. ImportTemplate checks this list for entries, and
        /// ImportSelectedRowImport filters it by IsSelected.
        /// </summary>
        public List<ZyDictNurseCostModelExt> TemplateDetailDatas
        {
            get
            {
                return (List<ZyDictNurseCostModelExt>)GetValue("TemplateDetailDatas");
            }
            set
            {
                SetValue(value, "TemplateDetailDatas");
            }
        }

        /// <summary>
        /// Fixed lookup from fare-type code to label, with the codes "1", "0" and "N", built in
        /// InitData.
        /// </summary>
        public Dictionary<object, object> FareTypeDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue("FareTypeDatas");
            }
            set
            {
                SetValue(value, "FareTypeDatas");
            }
        }

        public bool IsTemplateEdit
        {
            get
            {
                return GetBool("IsTemplateEdit");
            }
            set
            {
                SetValue(value, "IsTemplateEdit");
            }
        }

        /// <summary>
        /// Department lookup keyed by the DeptId text, built from the local cache in InitData.
        /// </summary>
        public Dictionary<object, object> ReceiveDeptDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue("ReceiveDeptDatas");
            }
            set
            {
                SetValue(value, "ReceiveDeptDatas");
            }
        }

        public ICommand CommandQueryTemplate
        {
            get
            {
                return (ICommand)GetValue("CommandQueryTemplate");
            }
            set
            {
                SetValue(value, "CommandQueryTemplate");
            }
        }

        public ICommand CommandImportTemplate
        {
            get
            {
                return (ICommand)GetValue("CommandImportTemplate");
            }
            set
            {
                SetValue(value, "CommandImportTemplate");
            }
        }

        /// <summary>
        /// Sets the title and the lookup tables, then creates the commands as the last step. The
        /// catch block is empty, so an exception partway through leaves later properties, including
        /// the commands, unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitData()
        {
            try
            {
                Loading?.Show(null);
                Title = "常用医嘱模板导入";
                UseRangeDatas = GetUseRange();
                FareTypeDatas = new Dictionary<object, object>
                {
                    {
                        "1",
                        "药物"
                    },
                    {
                        "0",
                        "非药物"
                    },
                    {
                        "N",
                        "护理类"
                    }
                };
                List<dynamic> departments = HisLocalCacheUtil.DepartmentDatas(false);
                // ToDictionary throws on a duplicate DeptId, and that exception lands in the empty
                // catch. A null cache result leaves ReceiveDeptDatas null.
                ReceiveDeptDatas = departments != null ? departments.ToDictionary((dynamic k) => k.DeptId.ToString(), (dynamic v) => v.DeptName) : null;
                InitCommand();
            }
            catch
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call. Its keys are the values sent as UseRangeValue in
        /// QueryTemplate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<object, object> GetUseRange()
        {
            return new Dictionary<object, object>
            {
                {
                    "0",
                    "个人"
                },
                {
                    "1",
                    "科室"
                },
                {
                    "2",
                    "全院"
                }
            };
        }

        private Fragment fragment;

        /// <summary>
        /// Receives the ticked detail rows on import. If it is null, the rows are dropped but the
        /// parent fragment is still closed.
        /// </summary>
        public Action<List<ZyDictNurseCostModel>> ActionImport;
    }
}
