/*
 * A view model that lists a patient's lab, imaging and ECG check records and opens a viewer tab in
 * the owning fragment for the selected record. Init stores the patient code and builds the
 * status-icon maps. It then looks up the patient's info and loads the list. Each of the three type
 * flags reloads the list whenever it is set. Selecting a record opens its viewer, or focuses it if
 * one is already open. Fragment and ApplySource are read by the loading, refresh and tab code, so
 * they need to be assigned before those paths run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Data;

using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Emr.Main.Dao;

using RenneZa.His.YiJi.Constant;
using RenneZa.His.YiJi.Fragments.PACS;
using RenneZa.His.YiJi.Fragments.LIS;

namespace RenneZa.His.YiJi.Fragments {
    public class LisPacsViewerVM : ModalViewModel {
        private LisPacsViewerFragment _fragment;
        private string _patientCode;
        private ApplySource _applySource;
        
        public LisPacsViewerVM(){
            // Each of these setter calls also runs LoadData, because the flag setters reload the
            // list.
            IsLis = true;
            IsPacs = true;
            IsXinDian = true;
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
        }
        
        public LisPacsViewerFragment Fragment {
            get { return _fragment;  }
            internal set { _fragment = value; }
        }

        public string PatientCode {
            get { return _patientCode;  }
            set { _patientCode = value; }
        }

        public dynamic PatientInfo {
            get { return GetValue("PatientInfo"); }
            set { SetValue(value, "PatientInfo"); }
        }

        /// <summary>
        /// A non-null selection opens or focuses that record's viewer through ShowCheck. Setting
        /// null only clears the stored value.
        /// </summary>
        public dynamic SelectedCheck {
            get { return GetValue("SelectedCheck"); }
            set {
                SetValue(value, "SelectedCheck");
                if (value != null) {
                    ShowCheck(value);
                }
            }
        }

         public ApplySource ApplySource {
            get { return _applySource; }
            set { _applySource = value; }
        }
        
        public ICommand RefreshCommand {
            get { return (ICommand)GetValue("RefreshCommand"); }
            set { SetValue(value, "RefreshCommand"); }
        }
        
        /// <summary>
        /// The setter stores the flag and then re-queries every enabled type, so toggling one
        /// filter rebuilds the whole list.
        /// </summary>
        public bool IsLis {
            get { return GetBool("IsLis"); }
            set { 
                SetValue(value, "IsLis");
                LoadData();
            }
        }

        public bool IsPacs {
            get { return GetBool("IsPacs"); }
            set { 
                SetValue(value, "IsPacs");
                LoadData();
            }
        }

        public bool IsXinDian {
            get { return GetBool("IsXinDian"); }
            set { 
                SetValue(value, "IsXinDian");
                LoadData();
            }
        }
        
        public List<dynamic> CheckList {
            get { return (List<dynamic>)GetValue("CheckList"); }
            set { SetValue(value, "CheckList"); }
        }

        public Dictionary<dynamic, dynamic> CheckStatusMap {
            get { return (Dictionary<dynamic, dynamic>)GetValue("CheckStatusMap"); }
            set { SetValue(value, "CheckStatusMap"); }
        }

         public Dictionary<dynamic, dynamic> CheckTypeMap {
            get { return (Dictionary<dynamic, dynamic>)GetValue("CheckTypeMap"); }
            set { SetValue(value, "CheckTypeMap"); }
        }
        
        /// <summary>
        /// Being async void, this reports every failure through ShowErrorMsg rather than to the
        /// caller.
        /// </summary>
        public async void Init(string patientCode) {
            PatientCode = patientCode;
            // These maps key status text to icon file names.
            CheckStatusMap = new Dictionary<dynamic, dynamic>() {
                {"已登记", "paientRES_ItemGet_16.png"},
                {"已取部位", "former_text_check_done.png"},
                {"已采集", "check_done.png"},
                {"已发送", "content_paste.png"},
                {"已签到", "ok.png"},
                {"已接收", "new_search_folder_32x32.png"},
                {"已出报告", "search-list.png"},
                {"已审核", "recipe_template2.png"},
                {"已发布", "signature.png"}
            };

            CheckTypeMap = new Dictionary<dynamic, dynamic>() {
                {"已采集", "check_done.png"},
                {"已出报告", "search-list.png"},
                {"已审核", "recipe_template2.png"},
                {"已发布", "signature.png"}
            };

            try {
                // Only the first returned row is kept as PatientInfo. A null or empty result
                // throws, so the catch below reports it and LoadData is skipped.
                List<dynamic> patientInfo = await LisPacsRisDao.FindPatientCheckInfo(patientCode, (int)ApplySource);
                if(patientInfo != null && patientInfo.Count > 0) {
                    PatientInfo = patientInfo[0];
                } else {
                    throw new Exception("未能找到当前患者记录：" + patientCode);
                }
                    
                LoadData();    
            } catch(Exception ex) {
                
                ShowErrorMsg("初始化报告错误，" + ex.Message);
            }
        }
        
        /// <summary>
        /// This builds a fresh list from one query per enabled type, in the order lab, imaging,
        /// ECG, treating a null result as empty. For example, with only IsLis and IsXinDian true,
        /// two queries run and the lab rows come before the ECG rows.
        /// </summary>
        private async void LoadData() {
            try {
                List<dynamic> checkList = new List<dynamic>();
                if(IsLis == true)
                    checkList.AddRange(await LisPacsRisDao.ListPatientCheck(PatientCode, (int)ApplySource, Lis.ApplyType.Jy) ?? new List<dynamic>());
                    
                if(IsPacs == true)
                    checkList.AddRange(await LisPacsRisDao.ListPatientCheck(PatientCode, (int)ApplySource, Lis.ApplyType.Jc) ?? new List<dynamic>());
                
                if(IsXinDian == true)
                    checkList.AddRange(await LisPacsRisDao.ListPatientCheck(PatientCode, (int)ApplySource, Lis.ApplyType.Xd) ?? new List<dynamic>());
                
                // CheckList is replaced only after every query has succeeded. If any query throws,
                // the previous list stays in place.
                CheckList = checkList;
                ShowErrorMsg("当前报告记录载入完成！", IconType.Info);
            } catch(Exception ex) {
                
                ShowErrorMsg("获取报告记录错误，" + ex.Message);
            }
        }

        /// <summary>
        /// This closes every open viewer tab and then reloads the list.
        /// </summary>
        private void OnRefreshCommand(object obj) {
            Fragment.CloasAllItem();
            LoadData();
        }
        
        private void ShowCheck(object checkInfo) {
            if(checkInfo == null)
                return;

            // The record object itself is the tab's tag, so the same record maps to the same tab.
            TryDoAddItemAction(checkInfo, () => 
            {
                dynamic info = checkInfo;
                string checkType = info.CHECK_TYPE;
                // CT, MR and DR records open an imaging viewer titled with CHECK_NAME, and Lab
                // records open a lab viewer titled with ITEM_NAME. Any other type adds no tab.
                if("CT".Equals(checkType) || "MR".Equals(checkType) || "DR".Equals(checkType)) {
                    // 影像报告查看
                    PacsViewer fragment = new PacsViewer();
                    fragment.Model.Init(checkInfo);
                    Fragment.AddItem($"【影像】{info.CHECK_NAME}", this, checkInfo, fragment);
                }
                if("Lab".Equals(checkType)) {
                    // LIS报告查看
                    LisViewerFragment fragment = new LisViewerFragment();
                    fragment.Model.Init(checkInfo);
                    Fragment.AddItem($"【检验】{info.ITEM_NAME }", this, checkInfo, fragment);
                }
            });
            
        }
        
        /// <summary>
        /// If a tab for the tag exists, it is brought forward instead of running the action. A tag
        /// already in OpeningItems is ignored, so a second request during the same open does not
        /// add a duplicate tab.
        /// </summary>
        private void TryDoAddItemAction(object tag, Action action) {
            if(Fragment.HasItem(tag)) {
                Fragment.ShowItem(tag);
                return;
            }

            if(Fragment.OpeningItems.Contains(tag))
                return;
            Fragment.OpeningItems.Add(tag);
            try {
                action.Invoke();
            } finally {
                // Running this in finally releases the tag even when the action throws, so a
                // failed open does not block later attempts.
                Fragment.OpeningItems.Remove(tag);
            }
        }
    }
}
