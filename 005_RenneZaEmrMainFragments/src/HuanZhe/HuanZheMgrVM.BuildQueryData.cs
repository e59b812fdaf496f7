using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 医生端-患者病情管理
    /// </summary>
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        /// <summary>
        /// 初始化表头排序配置项
        /// </summary>
        void InitTitleConfig()
        {
            // Keys are header texts; two headers share BingLiId, so toggling between them counts
            // as the same sort field.
            SortFieldMap = new Dictionary<object, object>
            {
                {"我的列表","BingLiId" },
                {"住院流水号","BingLiId" },
                { "病案号","Id"   },
                { "姓名","Name"   },
                {"性别","Sex" },
                {"床号","BedNum" },
                {"入院日期","BeginTime"  },
                {"住院质控", "BLDocState"  },
                {"入院质控", "InHosQCState" } ,
                {"小结状态", "SummaryState" } ,
                {"评分状态", "ScoreState" } ,
                {"医师签名","HZQM"  },
                {"管床医生","ZYDocName"  },
                {"离院日期","EndTime"  },
            };
            string defVal = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100006, "");
            string defOrderField = "BingLiId";
            if (!string.IsNullOrEmpty(defVal))
            {
                defVal = defVal
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "")
                    .Replace("", "");
                // TitleFormat is the text from offset 6 up to the marker. The sort field is the
                // text after marker plus 6, used only when it is a key of SortFieldMap; otherwise
                // BingLiId stays.
                int startLength = defVal.IndexOf("");
                if (defVal.IndexOf("") > -1 && startLength - 6 > 0)
                {
                    TitleFormat = defVal.Substring(6, startLength-6);
                }

                int length = defVal.Length - (startLength + 6);
                if (startLength > -1 && length > 0)
                {
                    string field = defVal.Substring(startLength + 6, length);
                    if (SortFieldMap.ContainsKey(field))
                    {
                        defOrderField = SortFieldMap[field].ToString();
                    }
                }
            }
            // Refresh is disabled only while the default sort field is assigned. It is re-enabled
            // at once, so it always ends true.
            CanRefresh = false;
            SortField = defOrderField;
            CanRefresh = true;
        }
        #region 数据加载相关 LoadData
        /// <summary>
        /// 停止GridView点击事件
        /// </summary>
        /// <param name="item"></param>
        public void SetSelectItem(object item)
        {
            // A non-null item that is not a BingLiDocNode leaves SelectedItem unchanged.
            if (item == null)
            {
                SelectedItem = null;
            }
            else if(item is BingLiDocNode)
            {
                BingLiDocNode node = item as BingLiDocNode;
                SelectedItem = node;
            }
        }
        /// <summary>
        /// 刷新。【PanelTools】Refresh按钮事件绑定的此方法
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);
            // Refresh keeps the current page, while OnRefreshCommand goes back to page 0.
            LoadData(PageIndex);
        }

        /// <summary>
        /// 生成请求数据的参数
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> BuildQueryData(HuanZheAdvancedSearchVM advanced = null)
        {
            // Patient mode sends only hospital and patient code; filters, paging fields and sort
            // are ignored.
            if (IsPatientMode)
            {
                return new Dictionary<string, object>
                {
                    {"HospitalCode",His.his.HospitalCode },
                    {"PatientCode",PatientCode }
                };
            }
            HuanZheAdvancedSearchVM search = advanced;
            // With no advanced search, both toolbar dates set builds one. It uses the leave date
            // for discharged patients and the admission date otherwise.
            if (advanced == null && BeginTime != null && EndTime != null)
            {
                search = new HuanZheAdvancedSearchVM { BeginTime = BeginTime, EndTime = EndTime, DateType = SelectedPatientState == PatientState.出院患者 ? "离院日期" : "入院日期" };
            }
            // The toolbar Key is applied only when no advanced search was passed; an advanced
            // search keeps its own Key.
            if (advanced == null)
            {
                search = search ?? new HuanZheAdvancedSearchVM();
                search.Key = Key;
            }
            // After this point advanced is never null, so the null-conditional reads below always
            // see a value.
            advanced = search;
            string hospitalCode = His.his.HospitalCode,
                   doctorId = His.his.DoctorIdString,
                   userId = His.his.UserId.ToString(),
                   deptId = His.his.DepartmentId;
            int mode = (int)Mode,
                patientType = (int)PatientFilterType,
                qcState = (int)SelectedQCFilterMode,
                state = (int)SelectedPatientState;
            DateTime? beginTime = advanced?.BeginTime,
                      endTime = advanced?.EndTime;
            String sex = advanced?.Sex.ToString();
            String key = !String.IsNullOrWhiteSpace(advanced?.Key) ? advanced.Key : "";
            String selectedKeShi = "";
            // WardId is sent only for a positive SelectedPatientType; otherwise it is an empty
            // string.
            String depID = advanced?.SelectedPatientType > 0 ? advanced.SelectedPatientType.ToString() : "";

            String patientDiag = !String.IsNullOrEmpty(advanced?.PatientDiag) ? advanced.PatientDiag : "";
            String bQCode = !String.IsNullOrEmpty(advanced?.BingQingCode) ? advanced.BingQingCode : "";
            String zyDocId = !String.IsNullOrEmpty(advanced?.ZYDoctorId) ? advanced.ZYDoctorId : "";


            // DateType stays empty unless both dates are set; "离院日期" maps to LeaveTime and
            // anything else to BeginTime.
            String dateType = "";
            if (advanced != null)
            {
                if (advanced.BeginTime != null && advanced.EndTime != null)
                {
                    dateType = "离院日期".Equals(advanced.DateType) ? "LeaveTime" : "BeginTime";
                }
                // Choosing a department replaces the user's own DepartmentId in DepID and sets
                // CheckKeShi.
                if (!String.IsNullOrEmpty(advanced.SelectedKeShi))
                {
                    selectedKeShi = "BeginTime";
                    deptId = advanced.SelectedKeShi;
                }
            }
            // In mode 0 with a this-month filter, any toolbar or advanced range is replaced by the
            // current calendar month. The range runs from the 1st at 00:00:00 to one second before
            // the next month's 1st, which is the last day at 23:59:59.
            if (Mode == 0)
            {
                if (PatientFilterType == PatientType.我的本月 || PatientFilterType == PatientType.本科本月)
                {
                    beginTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    endTime = beginTime.Value.AddMonths(1).AddSeconds(-1);
                }
            }
            //拼装参数
            Dictionary<string, object> qc = new Dictionary<string, object>
            {
                { "HospitalCode", hospitalCode },
                { "Mode", mode },
                { "PatientType", patientType },
                { "QCType", qcState },
                { "DoctorID", doctorId },
                { "UserID", userId },
                { "DepID", deptId },
                { "State", state },
                { "BeginTime", beginTime },
                { "EndTime", endTime },
                { "Gender", sex },
                { "Key", key },
                { "CheckKeShi", selectedKeShi },
                { "WardId", depID }, //病区
                { "PatientDiag", patientDiag },  //诊断
                { "BQCode", bQCode }, //病情Code
                { "ZYDocId", zyDocId },
                { "SortField", SortField },
                { "Order", OrderBy },
            };
            //是否是科员
            qc.Add("CheckKeYuan", mode == 1 && state == 2 && qcState == 9 ? 1 : 0);
            qc.Add("DateType", dateType);
            qc.Add("IsKZR", IsMyKzr ? 1 : 0);
            qc.Add("IsMyZR", IsMyZr ? 1 : 0);
            qc.Add("IsMyZZ", IsMyZz ? 1 : 0);
            return qc;
        }
#if false // repeat of ListPatient and LoadData(int, ...), built once from the fuller HuanZheMgrVM.LoadData.cs
        /// <summary>
        /// 获取患者列表
        /// </summary>
        /// <param name="index"></param>
        /// <param name="advanced"></param>
        /// <returns></returns>
        protected virtual async Task<Paged<PatientModel>> ListPatient(int index, HuanZheAdvancedSearchVM advanced = null)
        {
            Dictionary<String, object> qc = BuildQueryData(advanced);
            var r = await Api.HuanZheMgr.Search(index, qc);
            return r?.List;
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="index"></param>
        /// <param name="advanced"></param>
        public async void LoadData(int index, HuanZheAdvancedSearchVM advanced = null)
        {
            // Patient mode loads no list; it completes without touching Items or the loading
            // state.
            if (IsPatientMode)
            {
                //独立的病历管理框，不加载数据，Select病人
                await LoadData(null);
                return;
            }
            StartLoadItem();
            #region 加载患者列表
            var result = await ListPatient(index, advanced);
            // A null response or null item list only ends the loading state; the previous Items
            // stay shown.
            if (result?.Items == null)
            {
                EndLoadItem();
                return;
            }
            for (int i = 0; i < result.Items.Count; i++)
            {
                // Only levels 1 and 2 get an icon and tooltip; other levels keep whatever the
                // model already holds.
                switch (result.Items[i].HuLiLevel)
                {
                    case 1:
                        {
                            result.Items[i].TagImageToolTip = "特级护理";

                            // The image bytes are read again for every matching row.
                            byte[] imgBytes = GetImage("RenneZa.Emr.Main", "病历.RenneZa.Emr.Main.images.HuLi.tejihugli.png");
                            result.Items[i].TagImage = ImageBrushExtensions.GetImageBrush(imgBytes);
                        }
                        break;
                    case 2:
                        {
                            result.Items[i].TagImageToolTip = "1级护理";

                            byte[] imgBytes = GetImage("RenneZa.Emr.Main", "病历.RenneZa.Emr.Main.images.HuLi.1jihugli.png");
                            result.Items[i].TagImage = ImageBrushExtensions.GetImageBrush(imgBytes);
                        }
                        break;
                }
            }
            // A new collection replaces Items rather than refilling the old one.
            Items = new ObservableCollectionEx<object>(result.Items);
            TotalPageCount = (int)result.Paginator.TotalPageCount;
            TotalItemCount = (int)result.Paginator.TotalCount;
            // PageIndex follows the page number the server returned, not the requested index.
            PageIndex = result.Paginator.PageNo;
            EndLoadItem();
            #endregion
        }

#endif
#if false // repeats LoadData(PatientNode), built once from the fuller HuanZheMgrVM.LoadData.cs
        /// <summary>
        /// 加载节点详情
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public async Task<bool> LoadData(PatientNode patient)
        {
            // Always completes with true and loads nothing.
            return true;
        }
#endif
        #region 加载节点"病历"对应病人详情数据
#if false // repeats LoadNodeDetail(BaseNode), built once from the fuller HuanZheMgrVM.LoadData.cs
        /// <summary>
        /// 加载节点"病历"对应病人详情数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public async Task<bool> LoadNodeDetail(BaseNode node)
        {
            if (node == null)
            {
                return true;
            }
            else if(node is BingLiDocNode)
            {
                return true;
            }
            return true;
        }
#endif
        /// <summary>
        /// 打开指定子节点
        /// </summary>
        public void DoOpen(PatientNode patient, string childId, bool isDocOnly = false)
        {
            BaseNode childNode = patient.FindChild(childId, isDocOnly);
            if (childNode != null)
            {
                // The node is expanded before it is opened and selected only afterwards.
                childNode.IsExpanded = true;
                LoadNodeDetail(childNode, HuanZheMgrOperation.OPEN);
                childNode.IsSelected = true;
            }
        }
        #endregion
        /// <summary>
        /// 是否已经加载。
        /// </summary>
        public bool Loaded
        {
            get { return aym; }
            internal set { aym = value; }
        }
        #endregion
        #region 字段
        public static string HuLiSetting
        {
            get { return ayn; }
            private set { ayn = value; }
        }
        /// <summary>
        /// 护理等级
        /// </summary>
        public static ChildHuLiRange ChildHuLiRange
        {
            get { return ayo; }
            private set { ayo = value; }
        }
        #endregion
        /// <summary>
        /// 所属的fragment
        /// </summary>
        public HuanZheMgrFragments Fragment
        {
            get { return ayp; }
            internal set { ayp = value; }
        }

        public bool IsMyKzr
        {
            get { return ayq; }
            private set { ayq = value; }
        }
        public bool IsMyZr
        {
            get { return ayr; }
            private set { ayr = value; }
        }
        public bool IsMyZz
        {
            get { return ays; }
            private set { ays = value; }
        }

        #region Operation
        private void OnOperateCommand(object obj)
        {
            // Expects an object array holding sender then option; option becomes null if the
            // second element is not a string.
            if (obj == null || !(obj is object[]))
            {
                return;
            }
            object[] objs = obj as object[];
            object sender = objs[0];
            string option = objs[1] as string;
            LoadNodeDetail(sender, option);
        }

        /// <summary>
        /// 按指定方式排序后重新加载
        /// </summary>
        /// <param name="option"></param>
        private void DoOperation(string option)
        {
            // "全部" reloads with the current sort; unrecognised options return without reloading.
            switch (option)
            {
                case "全部":
                    break;
                case "我的列表":
                    SortField = "BingLiId";
                    break;
                case "住院流水号":
                    SortField = "BingLiId";
                    break;
                case "病案号":
                    SortField = "Id";
                    break;
                default:
                    return;
            }
            LoadData(0);
        }

        private void OnRefreshCommand(object parameter)
        {
            LoadData(0);
        }

        private void OnCommandPage(object parameter)
        {
            if (parameter is int)
            {
                int index = (int)parameter;
                LoadData(index);
            }
        }

        /// <summary>
        /// 是否可编辑护理文书
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CanEditHuLi(PatientModel patient, string type)
        {
            if ("儿童护理".Equals(type))
            {
                // Read once and cached in a static field for all instances.
                if (ChildHuLiRange == null)
                {
                    ChildHuLiRange = new ChildHuLiRange(HisModule.HisParam(HuanZheMgrFragments.MODULE_ID, HisSysParam.SYS_PA_100051, "", false));
                }
                // Age is converted through its text form, and both bounds are inclusive, so an age
                // equal to MaxAge passes.
                return int.Parse(patient.Age + "") >= ChildHuLiRange.MinAge
                    && int.Parse(patient.Age + "") <= ChildHuLiRange.MaxAge;
            }
            if ("产妇护理".Equals(type) || "新生儿护理".Equals(type))
            {
                // Both types allow editing when the patient is flagged puerpera or baby; a null
                // flag counts as false.
                return patient.IsPuerpera.GetValueOrDefault() || patient.IsBaby.GetValueOrDefault();
            }
            // Re-read on every call; an empty value defaults to LeaveTime. Editing is allowed only
            // when the setting is exactly LeaveTime or BeginTime.
            HuLiSetting = HisModule.HisParam(HuanZheMgrFragments.MODULE_ID, HisSysParam.SYS_PA_100147, "", false);
            HuLiSetting = string.IsNullOrEmpty(HuLiSetting) ? "LeaveTime" : HuLiSetting;
            return HuLiSetting.Equals("LeaveTime") || HuLiSetting.Equals("BeginTime");
        }

        /// <summary>
        /// 表头排序
        /// </summary>
        /// <param name="o"></param>
        private void OnSortCommand(object o)
        {
            if (o == null)
            {
                return;
            }
            // Equals compares the header value with the current field. A new field always starts
            // ascending, the same field toggles, and any OrderBy other than "asc" becomes "asc".
            if (!Equals(o, SortField))
            {
                SortField = o.ToString();
                OrderBy = "asc";
            }
            else if ("asc".Equals(OrderBy))
            {
                OrderBy = "desc";
            }
            else
            {
                OrderBy = "asc";
            }
            // Every sort change reloads from page 0.
            LoadData(0);
        }
        #endregion
    }
}
