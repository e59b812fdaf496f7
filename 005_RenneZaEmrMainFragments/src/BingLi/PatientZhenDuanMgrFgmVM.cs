/*
 * Backs a modal list of one patient's diagnosis records. Init loads the records from a JSON string
 * or through PatientDiagnosisRecApi, and Save writes the whole list back. Commands add, edit,
 * delete, move and sort the records. Add and edit push an EditZhenDuanFgm onto the Fragment stack
 * and apply its result in the submit callback. Add, edit, delete and move set IsChanged, which
 * Init and Save clear. The static popup handler shows this view model in a dialog for a document
 * element, then on confirm saves and writes the semicolon-joined names back into the document.
 */
using EMRView;
using HC.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientZhenDuanMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// The action argument tells listeners what happened: Add for a new record, Replace for an
        /// edited one (the same instance), Remove for a deleted one. Move and sort raise nothing.
        /// </summary>
        public delegate void AddZhenDuanHandle(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zhenDuanObj, NotifyCollectionChangedAction action);

        public event AddZhenDuanHandle OnAddZhenDuanEvent;

        /// <summary>
        /// Backing field for Fragment. Add and edit call FragmentStackPushToTopParent on it, so it
        /// must be set before either command runs.
        /// </summary>
        DialogFragmentModal _fgm;

        /// <summary>
        /// Wires each command to its private handler. Data stays empty until one of the Init
        /// overloads runs.
        /// </summary>
        public PatientZhenDuanMgrFgmVM()
        {
            Title = $"患者诊断列表";

            AddZhenDuanCommand = new ActionCommand(OnAddZhenDuanCommand);
            EditZhenDuanCommand = new ActionCommand(OnEditZhenDuanCommand);
            DeleteZhenDuanCommand = new ActionCommand(OnDeleteZhenDuanCommand);
            MoveZhenDuanCommand = new ActionCommand(OnMoveZhenDuanCommand);

            SortCommand = new ActionCommand(OnSortCommand);
        }

        public ObservableCollection<PatientDiagnosisRec> ZhenDuanList
        {
            get => (ObservableCollection<PatientDiagnosisRec>)GetValue();
            set => SetValue(value);
        }

        public PatientDiagnosisRec SelectedZhenDuan
        {
            get => (PatientDiagnosisRec)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Maps base-dictionary Id to Name for the lookups Init loads. The keys are boxed as object
        /// so every map shares one type.
        /// </summary>
        public Dictionary<object, object> ZhuenDuanTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> RuYuanBingQingMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> ZhiLiaoResultTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Keys are booleans rather than dictionary ids, so the upload flag of a record maps to one
        /// of two fixed labels.
        /// </summary>
        public Dictionary<object, object> UploadTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public ICommand EditZhenDuanCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand AddZhenDuanCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand DeleteZhenDuanCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand MoveZhenDuanCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand SortCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public bool IsNotNull
        {
            get => GetBool();
            set => SetValue(value);
        }

        public DialogFragmentModal Fragment { get => _fgm; set => _fgm = value; }
        public long? PatientId { get; set; }
        public string PatientCode { get; set; }

        /// <summary>
        /// 数据是否改变.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// 默认转归情况代码.
        /// </summary>
        public string DefaultTreatmentEffectCode { get; set; }

        /// <summary>
        /// 是否入院诊断.
        /// </summary>
        public bool IsRuYuanDiag { get; set; }

        /// <summary>
        /// 加载.
        /// </summary>
        /// <returns></returns>
        public async Task Init(long? patientId, bool isRuYuanDiag)
        {
            try
            {
                // Passes null for both json and patientCode, so this overload always loads from
                // the API and needs a patientId.
                await Init(patientId, null, null, isRuYuanDiag);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// 初始化.
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="json"></param>
        /// <param name="patientCode"></param>
        /// <param name="isRuYuanDiag"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task Init(long? patientId, string json = "", string patientCode = "", bool isRuYuanDiag = false)
        {
            // At least one source is required: a patientId, or a non-empty JSON string.
            if (!patientId.HasValue && string.IsNullOrEmpty(json))
            {
                throw new Exception("参数错误,患者信息不能为空");
            }

            IsRuYuanDiag = isRuYuanDiag;
            PatientCode = patientCode;
            PatientId = patientId;

            // ToDictionary throws if the cached dictionary holds the same Id twice, so these
            // lookups depend on unique ids.
            var zhuenDuanTypeMap = HisLocalCacheUtil.LoadBaseDict("061");
            ZhuenDuanTypeMap = zhuenDuanTypeMap.ToDictionary(k => (object)k.Id, v => (object)v.Name);

            var ruYuanBingQingMap = HisLocalCacheUtil.LoadBaseDict("031");
            RuYuanBingQingMap = ruYuanBingQingMap.ToDictionary(k => (object)k.Id, v => (object)v.Name);

            var zhiLiaoResultTypeMap = HisLocalCacheUtil.LoadBaseDict("033");
            ZhiLiaoResultTypeMap = zhiLiaoResultTypeMap.ToDictionary(k => (object)k.Id, v => (object)v.Name);

            UploadTypeMap = new Dictionary<object, object> { { false, "待上传" }, { true, "已上传" } };

            List<PatientDiagnosisRec> rs = null;
            // A non-empty JSON string takes precedence, and the API is not called even when
            // patientId is also given.
            if (!string.IsNullOrEmpty(json))
            {
                // 直接加载json.
                rs = JsonConvert.DeserializeObject<List<PatientDiagnosisRec>>(json);
            }
            else
            {
                if (PatientId != null)
                {
                    // 加载数据库.
                    rs = await PatientDiagnosisRecApi.List(PatientId.Value, isRuYuanDiag);
                }
            }

            // A null result, for example from the JSON text "null", gives an empty list instead of
            // a null ZhenDuanList.
            if (rs == null)
            {
                ZhenDuanList = new ObservableCollection<PatientDiagnosisRec>();
            }
            else
            {
                ZhenDuanList = new ObservableCollection<PatientDiagnosisRec>(rs);
            }
            // A freshly loaded list counts as unchanged.
            IsChanged = false;
        }

        /// <summary>
        /// 保存.
        /// </summary>
        /// <returns></returns>
        public async Task Save()
        {
            // The cast needs PatientId to have a value; casting a null long? throws
            // InvalidOperationException. The list is copied into a new List before it is passed
            // on.
            await PatientDiagnosisRecApi.Save((long)PatientId, new List<PatientDiagnosisRec>(ZhenDuanList), IsRuYuanDiag);
            IsChanged = false;
        }

        /// <summary>
        /// Builds one XML-like string with a Rec element per record in the current list order. Seq
        /// is 1-based, so two records get Seq 1 and 2. DiagDate is formatted as yyyyMMdd. No
        /// newlines are added between the elements.
        /// </summary>
        public string BuildData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<Msg>");
            for (int i = 0; i < ZhenDuanList.Count; i++)
            {
                var m = ZhenDuanList[i];
                sb.Append($"  <Rec>");
                sb.Append($"     <Seq>{i + 1}</Seq>");
                sb.Append($"     <TypeId>{m.Type}</TypeId>");
                sb.Append($"     <BingZhengMingChen>{m.Name}</BingZhengMingChen>");
                sb.Append($"     <BingZhengDaiMa>{m.Code}</BingZhengDaiMa>");
                sb.Append($"     <RuYuanBingQing>{m.RuYuanStatus}</RuYuanBingQing>");
                sb.Append($"     <ZhiLiaoJieGuo>{m.ChuYuanStatus}</ZhiLiaoJieGuo>");
                sb.Append($"     <ZhenDuanRiQi>{m.DiagDate:yyyyMMdd}</ZhenDuanRiQi>");
                sb.Append($"     <SurgeryName>{m.SurgeryName}</SurgeryName>");
                sb.Append($"     <SurgeryCode>{m.SurgeryCode}</SurgeryCode>");
                sb.Append($"  </Rec>");
            }
            sb.Append("</Msg>");

            return sb.ToString();
        }

        /// <summary>
        /// 新增诊断.
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddZhenDuanCommand(object obj)
        {
            var fgm = new EditZhenDuanFgm();
            fgm.Model.LoadData();
            fgm.Model.TreatmentEffectCode = DefaultTreatmentEffectCode;
            // The first diagnosis gets type "1" and any later one gets "2". Adding to an empty
            // list therefore yields "1", and adding to a list of three yields "2".
            fgm.Model.ZhenDuanType = ZhenDuanList.Any() ? "2" : "1";
            // Runs only when the edit fragment is submitted. A new record is filled by SaveInfo
            // and appended to the end of the list.
            fgm.ActionSubmited = (model) =>
            {
                PatientDiagnosisRec rec = new PatientDiagnosisRec();
                fgm.Model.SaveInfo(rec);
                ZhenDuanList.Add(rec);
                IsChanged = true;
                OnAddZhenDuanEvent?.Invoke(this, rec, NotifyCollectionChangedAction.Add);
            };

            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm));
        }

        /// <summary>
        /// 编辑诊断.
        /// </summary>
        /// <param name="obj"></param>
        private void OnEditZhenDuanCommand(object obj)
        {
            if (SelectedZhenDuan == null) return;

            // The callback captures this local copy, so the submitted values go to the record that
            // was selected when the dialog opened, even if the selection changes meanwhile.
            var zhenDuan = SelectedZhenDuan;

            var fgm = new EditZhenDuanFgm();
            // The record is handed to the model before LoadData runs, and the submit callback
            // writes back into the same instance.
            fgm.Model.SetInfo(zhenDuan);
            fgm.Model.LoadData();
            fgm.ActionSubmited = (model) =>
            {
                fgm.Model.SaveInfo(zhenDuan);
                IsChanged = true;
                OnAddZhenDuanEvent?.Invoke(this, zhenDuan, NotifyCollectionChangedAction.Replace);
            };

            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm));
        }

        /// <summary>
        /// 删除诊断.
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteZhenDuanCommand(object obj)
        {
            if (SelectedZhenDuan == null) return;

            if (WdWinUtils.AskYesNo($"确定要删除当前诊断[{SelectedZhenDuan.Name}]?") == MessageBoxResult.Yes)
            {
                // The reference is kept before removal so the event receives the deleted record
                // whatever SelectedZhenDuan holds afterwards.
                var f = SelectedZhenDuan;
                ZhenDuanList.Remove(SelectedZhenDuan);
                IsChanged = true;

                OnAddZhenDuanEvent?.Invoke(this, f, NotifyCollectionChangedAction.Remove);
            }
        }

        /// <summary>
        /// 移动诊断.
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveZhenDuanCommand(object obj)
        {
            if (SelectedZhenDuan == null) return;
            if (obj == null) return;

            // The command parameter is a signed step. A non-numeric parameter does nothing.
            if (int.TryParse(obj.ToString(), out int step))
            {
                var oldPos = ZhenDuanList.IndexOf(SelectedZhenDuan);
                var newPos = oldPos + step;
                // Moves past either end are ignored. At index 0 a step of -1 gives -1 and returns;
                // in a list of 3 at index 2, a step of +1 gives 3 and returns.
                if (newPos < 0) return;
                if (newPos > ZhenDuanList.Count - 1) return;
                ZhenDuanList.Move(oldPos, newPos);
                // Re-selects the moved record at its new index.
                SelectedZhenDuan = ZhenDuanList[newPos];
                IsChanged = true;
            }
        }

        /// <summary>
        /// 编辑弹出框.
        /// </summary>
        /// <param name="de"></param>
        public static bool OnCaseDocDeDefaultPopupEvent(frmRecordPop pop, DeItem de)
        {
            // Returns false when there is no element or its ElementId is neither diagnosis tag.
            // Otherwise it returns true, including when the element is blocked by a read-only
            // group, when loading fails, and when the dialog is cancelled.
            if (de == null) return false;

            var data = pop.ViewVM.EmrView.ActiveSectionTopLevelData() as HCViewData;
            // When the active domain spans items, the item at its BeginNo is read as a group. If
            // that group's ElementId is "诊断综合" and it is read-only, no dialog opens.
            if (data.ActiveDomain.EndNo > 0)
            {
                var p = data.Items[data.ActiveDomain.BeginNo] as DeGroup;
                if ("诊断综合".Equals(p["ElementId"]))
                {
                    if (p.ReadOnly)
                    {
                        return true;
                    }
                }
            }

            var tag = de["ElementId"];
            if (!"ZD_PTEL_ALL".Equals(tag) && !"ZD_PEPEL_ALL".Equals(tag))
            {
                return false;
            }

            // "ZD_PEPEL_ALL" selects the admission diagnoses and "ZD_PTEL_ALL" the other list; the
            // flag drives both the title and the Init filter.
            bool isRuyuan = "ZD_PEPEL_ALL".Equals(tag);

            var patientId = de["PatientId"];
            var patientCode = de["Code"];
            var meAx = de["Ax"];
            var meBx = de["Bx"];
            var fgm = new PatientZhenDuanMgrDialog();
            fgm.Model.Title = isRuyuan ? "入院诊断" : "出院诊断";
            try
            {
                // Init runs on a worker thread and this call blocks until it finishes. A PatientId
                // that long.Parse rejects also lands in the catch below.
                Task.Run(() => fgm.Model.Init(long.Parse(patientId), null, patientCode, isRuyuan)).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("诊断信息加载出错：" + ex.Message, "提示");
                return true;
            }
            FragmentDialogWindow win = new FragmentDialogWindow(fgm);
            var r = win.ShowDialog();
            // Only an OK result (true) saves; a false or null result leaves the document
            // untouched.
            if (r == true)
            {
                OnSavePopupData(pop, de, fgm.Model);
            }

            return true;
        }

        private static async void OnSavePopupData(frmRecordPop pop, DeItem de, PatientZhenDuanMgrFgmVM vm)
        {
            try
            {
                // The document text is written only after Save completes. If Save throws, the
                // alert is shown and the element keeps its text.
                await vm.Save();
                string txt = "";
                foreach (var v in vm.ZhenDuanList)
                {
                    // Joins the names with ';'. Names A, B, C give "A;B;C", an empty list gives
                    // "", and names "" then B give "B".
                    if (string.IsNullOrEmpty(txt))
                    {
                        txt = v.Name;
                    }
                    else
                    {
                        txt = txt + ';' + v.Name;
                    }
                }

                bool cancel = false;
                // The popup's handler replaces the element's text. The cancel value is passed by
                // reference but not read afterwards.
                pop.OnSetActiveItemText?.Invoke(de, txt, ref cancel);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("诊断信息保存出错：" + ex.Message, "提示");
            }
        }

        /// <summary>
        /// 排序.
        /// </summary>
        /// <param name="obj"></param>
        private void OnSortCommand(object obj)
        {
            if (ZhenDuanList == null) return;
            // Orders by numeric type, and a type that does not parse sorts as 99. Types "2", "1",
            // "x" end up as "1", "2", "x". OrderBy is stable, so records with equal types keep
            // their relative order. The list is replaced by a new collection rather than
            // rearranged in place.
            ZhenDuanList = new ObservableCollection<PatientDiagnosisRec>(ZhenDuanList.OrderBy(zd => int.TryParse(zd.Type, out int tp) ? tp : 99));
        }
    }
}
