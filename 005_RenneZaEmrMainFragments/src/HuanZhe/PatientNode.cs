/*
 * Builds the tree node for one patient. The constructor formats a display title from PatientModel
 * fields, sets a message when quality control is over its time limit, and sets context-menu flags
 * by edit mode and status. DetailLoader fills the DocTypeNode children the first time the node is
 * expanded. FindChild searches those children and their documents, and DocTypeNode calls
 * CanApprovalBy to decide on its approval entries.
 */
using System.Collections.ObjectModel;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.HuanZhe {
	public partial class PatientNode : BaseNode {
		public PatientNode() {
			IsLoaded = false;
			Children = new ObservableCollection<DocTypeNode>();
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="patient">病人信息</param>
		/// <param name="titleFormat">病人节点的显示格式</param>
		/// <param name="mode">病历编辑模式</param>
		public PatientNode(PatientModel patient, string titleFormat, BingLiEditMode mode = BingLiEditMode.Edit) : this() {
			// Info and Mode must be assigned first, because ShowMenu at the end reads both.
			Info = patient;
			Mode = mode;

			// Stays empty when ZyDoctorId is not in DoctorMap, and becomes null when the mapped
			// value is null. string.Format prints either one as nothing.
			var zyDoctorName = "";
			if (HuanZheMgrVM.Domain.DoctorMap.ContainsKey(patient.ZyDoctorId)) {
				zyDoctorName = HuanZheMgrVM.Domain.DoctorMap[patient.ZyDoctorId]?.ToString();
			}

			// Placeholder indices for titleFormat are 0 name, 1 bed code, 2 sex, 3 age, 4 ZyCode,
			// 5 RuYuanDate, 6 EnterDiagName and 7 doctor name. A format that uses an index above 7
			// makes string.Format throw FormatException.
			var args = new object[] {
				patient.Name,
				patient.BedCode,
				patient.SexName,
				patient.Age,
				patient.ZyCode,
				patient.RuYuanDate,
				patient.EnterDiagName,
				zyDoctorName
			};

			var title = "";
			// Status 9 selects the second default format, which shows name, sex, age, RuYuanDate
			// and bed code. Any other status shows bed code, name, sex and age. A titleFormat from
			// the caller is used in either case.
			if (patient.Status != 9) {
				if (string.IsNullOrEmpty(titleFormat)) {
					titleFormat = "<{1}> [黄色闪烁线]{0} [绿色闪烁线]{2}[/绿色闪烁线] {3}[/黄色闪烁线]";
				}
				title = string.Format(titleFormat, args);
			} else {
				//归档后展示的效果
				if (string.IsNullOrEmpty(titleFormat)) {
					titleFormat = "[L绿=line=100%]{0} {2} {3} {5} {1}";
				}
				title = string.Format(titleFormat, args);
			}

			Title = title;

			if (patient.IsQcOvertime == true) {
				NodeMessage = "病人【" + patient.Name + "】质控已超过最大时限！";
			}

			ShowMenu();
		}
		public ObservableCollection<DocTypeNode> Children { get; set; }

		/// <summary>
		/// 病人基本信息
		/// </summary>
		public PatientModel Info { get; set; }

		/// <summary>
		/// 是否已经加载节点详情
		/// </summary>
		public bool IsLoaded { get; set; }

		/// <summary>
		/// 节点详情加载器
		/// </summary>
		public ILoadNodeDetail DetailLoader { get; set; }

		/// <summary>
		/// 节点是否展开
		/// </summary>
		public bool? IsExpanded {
			get { return (bool?)GetValue(IsExpandedProperty); }
			set {
				SetValue(value, IsExpandedProperty);
				// IsLoaded becomes true only when the loader's task returns true. Expanding again
				// before the task finishes, or after a false result, starts another load.
				if (!IsLoaded && value == true && DetailLoader != null) {
					DetailLoader.LoadNodeDetail(this).ContinueWith(r => IsLoaded = r.Result);
				}
			}
		}

		public bool IsShowChuYuan { get; private set; }
		public bool IsShowCancelChuYuan { get; private set; }
		public bool IsShowFinish { get; private set; }
		public bool IsShowCancelFinish { get; private set; }
		public long Id => Info?.Id ?? -999;
		public string Name => Info?.Name;
		public string HospCode => Info?.HospCode;
		public string Code => Info?.PatientCode;
		public BingLiEditMode Mode { get; set; }
		public bool? IsShowFengCun {
			get { return (bool?)GetValue(IsShowFengCunProperty); }
			set { SetValue(value, IsShowFengCunProperty); }
		}
		public bool? IsShowAgreeGuiDang {
			get { return (bool?)GetValue(IsShowAgreeGuiDangProperty); }
			set { SetValue(value, IsShowAgreeGuiDangProperty); }
		}
		public bool? IsShowRejectGuiDang {
			get { return (bool?)GetValue(IsShowRejectGuiDangProperty); }
			set { SetValue(value, IsShowRejectGuiDangProperty); }
		}
		public bool? IsShowCancelGuiDang {
			get { return (bool?)GetValue(IsShowCancelGuiDangProperty); }
			set { SetValue(value, IsShowCancelGuiDangProperty); }
		}
		public bool? IsShowCunDang {
			get { return (bool?)GetValue(IsShowCunDangProperty); }
			set { SetValue(value, IsShowCunDangProperty); }
		}
		public bool? IsShowChangeCunDangLocation {
			get { return (bool?)GetValue(IsShowChangeCunDangLocationProperty); }
			set { SetValue(value, IsShowChangeCunDangLocationProperty); }
		}
		public bool? IsShowCancelCunDang {
			get { return (bool?)GetValue(IsShowCancelCunDangProperty); }
			set { SetValue(value, IsShowCancelCunDangProperty); }
		}

		private void ShowMenu() {
			IsShowOpen = true;
			IsShowRefresh = true;

			// In Edit mode, entries appear only for the user's own patients, as decided by
			// PatientUtil.IsMyPatient. For any other patient the early return leaves only Open and
			// Refresh.
			if (Mode == BingLiEditMode.Edit) {
				if (!PatientUtil.IsMyPatient(Info)) return;

				switch (Info.PatientStatus) {
					case PatientStatus.Active:
						IsShowEdit = true;
						IsShowSeparator1 = true;
						IsShowZhuanKe = true;
						IsShowGuaQi = true;
						IsShowDelete = true;
						// An empty HisId allows ChuYuan here and CancelChuYuan in the Outed case.
						// JiaoBan stays hidden when Status is 3.
						if (string.IsNullOrEmpty(Info.HisId)) {
							IsShowChuYuan = true;
						}
						if (Info.Status != 3) {
							IsShowJiaoBan = true;
						}
						IsShowSeparator2 = true;
						IsShowNewDir = true;
						break;
					case PatientStatus.Outed: //还可以新建病历记录
						if (string.IsNullOrEmpty(Info.HisId)) { //测试的病人不允许操作
							IsShowCancelChuYuan = true;
						}
						IsShowFinish = true;
						break;
					case PatientStatus.Finished:
						IsShowCancelFinish = true;
						break;
				}
			}

			if (Mode == BingLiEditMode.QualityControl) {
				// All quality-control flags are cleared first, and then the switch turns on one
				// group for the matching CaseStatus. Any other status leaves every one of them
				// hidden.
				IsShowFengCun = false;

				IsShowSeparator1 = false;
				IsShowAgreeGuiDang = false;
				IsShowRejectGuiDang = false;

				IsShowSeparator2 = false;
				IsShowCancelGuiDang = false;
				IsShowCunDang = false;

				IsShowSeparator3 = false;
				IsShowChangeCunDangLocation = false;
				IsShowCancelCunDang = false;

				switch (Info.CaseStatus) {
					case CaseStatus.DanangZanStoped:
						IsShowFengCun = true;
						break;
					case CaseStatus.ZkSaved:
						IsShowSeparator1 = true;
						IsShowAgreeGuiDang = true;
						IsShowRejectGuiDang = true;
						break;
					case CaseStatus.ZkApproved:
						IsShowSeparator2 = true;
						IsShowCancelGuiDang = true;
						IsShowCunDang = true;
						break;
					case CaseStatus.DanangSaved:
						IsShowSeparator3 = true;
						IsShowChangeCunDangLocation = true;
						IsShowCancelCunDang = true;
						break;
				}
			}
		}

		/// <summary>
		/// Returns true when doctorId equals ZrDoctorId, ZzDoctorId or KzrDoctorId. Info must be
		/// set.
		/// </summary>
		public bool CanApprovalBy(long doctorId) {
			if (doctorId == Info.ZrDoctorId || doctorId == Info.ZzDoctorId || doctorId == Info.KzrDoctorId) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Searches two levels and compares ids as strings. With isDocOnly false, a directory's own
		/// id is checked before its documents, and the first match wins. Directories without Info
		/// are skipped, null means no match, and childId must not be null.
		/// </summary>
		public BaseNode FindChild(string childId, bool isDocOnly) {
			foreach (var doctype in Children) {
				if (doctype.Info == null) {
					continue;
				}
				if (!isDocOnly) {
					if (doctype.Id.ToString().Equals(childId)) return doctype;
				}
				foreach (var doc in doctype.Children) {
					if (childId.Equals(doc.Id.ToString())) return doc;
				}
			}
			return null;
		}
	}
}
