/*
 * Represents one CaseType directory under a PatientNode in the patient tree and holds its
 * BingLiDocNode children. At construction it picks which context-menu entries to show from the
 * patient's status, the directory's settings and the signed-in user's post and id.
 */
using System.Collections.ObjectModel;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.HuanZhe {
	public class DocTypeNode : BaseNode {
		public DocTypeNode() {
			Children = new ObservableCollection<BingLiDocNode>();
		}

		/// <summary>
		/// Patient and its Info must not be null, because ShowMenu reads
		/// Patient.Info.PatientStatus. The parameterless constructor leaves Info unset, so Id
		/// cannot be read until Info is assigned.
		/// </summary>
		public DocTypeNode(CaseType row, PatientNode patient) : this() {
			Info = row;
			Patient = patient;
			Title = Info.DirName;
			ShowMenu();
		}

		/// <summary>
		/// This method only turns flags on and never clears them. A Finished patient gets no
		/// writing or signing entries, but the approval entries still depend on CanApprovalBy.
		/// </summary>
		private void ShowMenu() {
			if (Patient.Info.PatientStatus != PatientStatus.Finished) {
				if (Info.AllowDoctor) {
					//通过病历目录设置 允许医生们书写
					if (RenneZa.His.Common.His.his.DoctorPostId == DoctorPost.DOCTOR || RenneZa.His.Common.His.his.DoctorPostId == DoctorPost.RESIDENT_DOCTOR) {
						IsShowSeparator1 = true;
						IsShowNewFromTemplate = true; //从模板新建
						IsShowNewEmpty = true; //新建空白
						if (Info.StandardId == 1) {
							IsShowNewRiChang = true; //新建日常记录
						}
					}
				} else {
					// When AllowDoctor is false, nurses can create documents here instead of
					// resident doctors.
					if (RenneZa.His.Common.His.his.DoctorPostId == DoctorPost.DOCTOR || RenneZa.His.Common.His.his.DoctorPostId == DoctorPost.NURSE) {
						IsShowSeparator1 = true;
						IsShowNewFromTemplate = true; //从模板新建
						IsShowNewEmpty = true; //新建空白
						if (Info.StandardId == 1) {
							IsShowNewRiChang = true; //新建日常记录
						}
					}
				}

				IsShowSeparator2 = true;
				IsShowQianZi = true; //签字
				IsShowCancelQianZi = true; //撤销签字

				IsShowSeparator3 = true;
				IsShowProperty = true; //属性
				IsShowHistory = true; //历史
				IsShowDelete = true; //删除
			}

			if (Patient.CanApprovalBy(RenneZa.His.Common.His.his.DoctorId)) {
				IsShowApproval = true; //质控
				IsShowCancelApproval = true; //撤销质控
				IsShowSeparator4 = true;
			}
		}

		public ObservableCollection<BingLiDocNode> Children { get; set; }
		public CaseType Info { get; set; }
		public PatientNode Patient { get; set; }

		public long Id => Info.DirId;

		public object Tag { get; set; }
	}
}
