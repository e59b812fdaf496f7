/*
 * Loads one page of patients for insurance sales upload, filtered by the view model's date range,
 * key, upload status, visit type and cost type, and loads the sale details of one chosen patient
 * into DataList. Both methods catch any exception and show it as an error message rather than
 * throwing.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;


using RenneZa.His.YiBao.Constant;



using Renneza.Service.Client.Data;
using RenneZa.His.Common.Fragments;



#pragma warning restore CS1591

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments {
	using Api = global::RenneZa.Api.V2.His.Api.RaldaVioYbApi;
	using HisCore = global::RenneZa.His.Common.His;

	public partial class DrugListViewModel : ListViewModel<object> {
		public async Task ListPatients(int index) {
			try {
				Dictionary<string, object> paras = new Dictionary<string, object> {{ReceiptDocumentFields.医院编号.ToString(), HisCore.his.HospitalCode}, {nameof(Begin), Begin}, {nameof(End), End}, {nameof(Key), Key}, {nameof(UploadStatus), UploadStatus}, {"MzOrZy", VisitType}, {nameof(PatientCostType), PatientCostType}};
                    // The returned task is awaited twice below, but only one API call is made; the
                    // second await reuses the completed result.
                    var patientApiResult = Api.ListYbUploadXiaoShouPatient(paras, PageSize, index);
				var patients = (await patientApiResult).DataList;
				// Paging state is updated only after the query succeeds, so a failed query keeps
				// the previous page and total.
				this.PageIndex = index;
				this.PageTotal = (await patientApiResult).Total;

				this.PatientList = patients;
			} catch(System.Exception ex) {
				ShowErrorMsg("His系统查询异常:" + ex.Message);
			}
		}

		/// <summary>
		/// 查询选择的病人的明细,未选择病人时清空列表
		/// </summary>
		/// <returns></returns>
		public async Task ListPatientXiaoShouDetail(dynamic patient) {
			try {
				if (patient != null) {
					//如果有病人,只查询当前病人
					Dictionary<string, object> paras = new Dictionary<string, object> {{ReceiptDocumentFields.医院编号.ToString(), HisCore.his.HospitalCode}, {"病人id", patient.病人id}, {"MzOrZy", patient.MzOrZy}, {"医保编码", HisUtils.GetYbCode()}};
					// A page size of 99999 from index 0 asks for the patient's details as a single
					// page.
					var dataListWithDetail = await ListPatientXiaoShouDetail(paras, 99999, 0);

					DataList = dataListWithDetail.DataList;
				} else {
					// With no patient, the list is cleared and the message below reports 0
					// records.
					DataList = new List<object>();
				}

				ShowSuccessMsg(string.Format("共查询到{0}条有效记录!", DataList.Count));
			} catch(System.Exception ex) {
				ShowErrorMsg("查询异常:" + ex.Message);
			}
		}
	}
}
