/*
 * Runs two modal dialogs: one uploads a patient's case home page to the medical insurance service,
 * the other edits the settings that upload needs. The settings are a JSON object stored in system
 * parameter SYS_PA_100252. The constructor loads them into a dynamic ExpandoObject, and the
 * settings dialog rewrites them. SetPatient must be called before the upload command, because the
 * register id selects the patient rows. Both dialogs reuse one work loaded from the same fragment,
 * each binding its own node table into a new EditUploadChuYuanCaseFgm. An upload fetches the rows,
 * builds and signs an XML message, sends it through hisWsService, and records the upload status
 * when MsgCode is "0".
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using BribeFen.TDataDriver;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
	using His = RenneZa.His.Common.His;

	public class CaseUploadApi : ModalViewModel {

		private static readonly ILog log = LogManager.GetLogger("case.api");

		public ICommand UploadChuYuanCaseCommand {
			get { return (ICommand)GetValue(nameof(UploadChuYuanCaseCommand)); }
			set { SetValue(value, nameof(UploadChuYuanCaseCommand)); }
		}
		public ICommand UploadChuYuanCaseSettingsCommand {
			get { return (ICommand)GetValue(nameof(UploadChuYuanCaseSettingsCommand)); }
			set { SetValue(value, nameof(UploadChuYuanCaseSettingsCommand)); }
		}

		/// <summary>
		/// Settings read through IDictionary casts, so keys are looked up by string. This is null
		/// until a non-empty parameter parses or the settings dialog saves, and while it is null
		/// the upload command only shows an alert.
		/// </summary>
		public dynamic UploadChuYUanCaseSettingsInfo { get; set; }

		public WorkDriverManager WorkDriverManager { get; set; }

		public delegate Task<string> GetCaseContentTextHandle(string hospCode, string patientCode, string patientId = "", string docId = "10");
		/// <summary>
		/// Static, so one handler serves every instance. The upload dialog awaits it directly to
		/// fill CASE_CONTENT, so it has to be assigned before a row loads.
		/// </summary>
		public static GetCaseContentTextHandle OnGetCaseContentTextEvent { get; set; }

		#region patient infomation

		private string RegisterId { get; set; }
		public string CaseUploadId { get; private set; }
		public string PatientId { get; private set; }
		public string PatientType { get; private set; }
		public Action OnCaseUploaded { get; set; }

		#endregion

		#region ctor

		public CaseUploadApi() {
			UploadChuYuanCaseCommand = new ActionCommand(OnUploadChuYuanCaseCommand, 3000);
			UploadChuYuanCaseSettingsCommand = new ActionCommand(OnUploadChuYuanCaseSettingsCommand, 500);

			// A missing parameter or invalid JSON leaves the settings null instead of failing
			// construction.
			try {
				string settingsInfo = HisModule.HisParam<string>(ModuleId, HisSysParam.SYS_PA_100252, "");
				if (!string.IsNullOrEmpty(settingsInfo)) {
					UploadChuYUanCaseSettingsInfo = JsonConvert.DeserializeObject<ExpandoObject>(settingsInfo);
				}
			} catch { }

			WorkDriverManager = new WorkDriverManager();
			WorkDriverManager.LoadWork(Wds.FragmentUploadCaseHomeToYb, typeof(UploadCaseHomeToYBMgrFgm), Wds.FragmentUploadCaseHomeToYb, System.Text.Encoding.UTF8);
		}
		#endregion

		#region 基础方法

		/// <summary>
		/// HIS_CODE becomes the register id sent as patientCode. PATIENT_ID must parse as a long if
		/// the diagnosis option is enabled.
		/// </summary>
		public void SetPatient(string HIS_CODE, string PATIENT_ID, string CASE_UPLOAD_ID, string TYPE) {
			RegisterId = HIS_CODE;
			CaseUploadId = CASE_UPLOAD_ID;
			PatientId = PATIENT_ID;
			PatientType = TYPE;
		}
		#endregion

		#region 方法1-病案首页上传


		/// <summary>
		/// Checks the settings first and the patient second, then builds a fresh fragment and
		/// dialog for every invocation.
		/// </summary>
		private void OnUploadChuYuanCaseCommand(object obj) {
			if (UploadChuYUanCaseSettingsInfo == null) {
				WdWinUtils.Alert(HisErr.YIBAO_KS.ErrMsg, HisErr.Alert);
				return;
			}
			if (string.IsNullOrEmpty(RegisterId)) {
				WdWinUtils.Alert(HisErr.NO_PATIENT.ErrMsg, HisErr.Alert);
				return;
			}

			var work = WorkDriverManager.GetWork(Wds.FragmentUploadCaseHomeToYb);

			var fgm = new EditUploadChuYuanCaseFgm();
			var dialog = new FragmentDialogWindow(fgm);

			// The loader runs on a background task and keeps only the first returned row. An empty
			// response leaves the table unrefreshed.
			work.BindingView(Wds.FragmentNodeListTable, fgm.mainPanel).InitDataDriver(node => {
				Task.Run(async () => {
					var response = await ServiceRequestV2.Get(node.ApiId)
						.Arg("hospCode", His.his.HospitalCode)
						.Arg("patientCode", RegisterId)
						.RequestAsync("", true, 1);
					List<object> rows = response.Dynamics(false);
					dynamic data = rows?.FirstOrDefault();
					if (data == null) {
						return;
					}

					var settings = (IDictionary<string, object>)UploadChuYUanCaseSettingsInfo;
					// The settings must contain CASE_HOME_DOC_ID, which is passed as the document
					// id for the case text.
					data.CASE_CONTENT = await OnGetCaseContentTextEvent(His.his.HospitalCode, RegisterId, PatientId ?? "", settings["CASE_HOME_DOC_ID"].ToString());

					try {
						// Only the exact string "true" enables this step, and only for rows
						// without a DICT_ID. It takes the first diagnosis whose Type is "0" and
						// applies it only if that diagnosis has an insurance code.
						if (settings.ContainsKey("CASE_HOME_YB_DIAGNOSIS") && "true".Equals(settings["CASE_HOME_YB_DIAGNOSIS"]) && string.IsNullOrEmpty(data.DICT_ID)) {
							var list = await PatientDiagnosisRecApi.List(long.Parse(PatientId));
							var item = list.Find(zd => "0".Equals(zd.Type));
							if (item != null && !string.IsNullOrEmpty(item.YbCode)) {
								data.LENGTH = Db.YES;
								data.DICT_ID = item.YbCode;
								data.DICT_NAME = item.YbName;
							}
						}
					} catch (Exception ex) {
						Console.WriteLine(ex.Message);
					}

					// Replaces the node's data with the single enriched row.
					work.RefreshNodeDataList(node, new List<IDictionary<string, object>> { data });
				});
			});

			work.OnSubmitEvent = async (input) => {
				try {
					// Each table row becomes one DATA_ITEM, in table order.
					List<IDictionary<string, object>> items = (List<IDictionary<string, object>>)input[Wds.FragmentNodeListTable];

					HisUtils.Sha1Sign(HisCase.HIS_SIGNATURE_STR);

					// Builds the message by concatenation in a fixed order: header constant,
					// client IP and MAC, hospital-code body, one ROW with empty PATIENT_ID,
					// SHA1_CODE and REMARK, the data items, then the closing constant. Every item
					// value passes through XmlText, so markup characters in free text cannot break
					// the document.
					string xmlData = HisCase.CASE_XML_BEGIN;
					xmlData += $@"<IPADDRESS>{HisUtils.GetIP()}</IPADDRESS>";
					xmlData += $@"<IFADDRESS>{HisUtils.GetMACAddress()}</IFADDRESS>";

					xmlData += HisCase.CASE_XML_BODY_HOSP_CODE;
					xmlData += $@"<ROWS>";
					xmlData += $@"<ROW>";
					xmlData += $@"<PATIENT_ID></PATIENT_ID>";
					xmlData += $@"<SHA1_CODE></SHA1_CODE>";
					xmlData += $@"<REMARK></REMARK>";
					items.ForEach(item => {
						xmlData += $@"<DATA_ITEM>";
						xmlData += $@"<DATA_ITEM_CODE>{XmlText(item["DATA_ITEM_CODE"])}</DATA_ITEM_CODE>";
						xmlData += $@"<DATA_ITEM_NAME>{XmlText(item["DATA_ITEM_NAME"])}</DATA_ITEM_NAME>";
						xmlData += $@"<DATA_ITEM_VALUE>{XmlText(item["DATA_ITEM_VALUE"])}</DATA_ITEM_VALUE>";
						xmlData += $@"<DATA_ITEM_GROUP>{XmlText(item["DATA_ITEM_GROUP"])}</DATA_ITEM_GROUP>";
						xmlData += $@"<DATA_ITEM_GROUP_NAME>{XmlText(item["DATA_ITEM_GROUP_NAME"])}</DATA_ITEM_GROUP_NAME>";
						xmlData += $@"<DATA_ITEM_TYPE>{XmlText(item["DATA_ITEM_TYPE"])}</DATA_ITEM_TYPE>";
						xmlData += $@"<VALUE_ITEM_TYPE>{XmlText(item["VALUE_ITEM_TYPE"])}</VALUE_ITEM_TYPE>";
						xmlData += $@"<LENGTH>{XmlText(item["LENGTH"])}</LENGTH>";
						xmlData += $@"<DICT_ID>{XmlText(item["DICT_ID"])}</DICT_ID>";
						xmlData += $@"<DICT_NAME>{XmlText(item["DICT_NAME"])}</DICT_NAME>";
						xmlData += $@"<CASE_CONTENT>{XmlText(item["CASE_CONTENT"])}</CASE_CONTENT>";
						xmlData += $@"<DATA_ITEM_REMARK>{XmlText(item["DATA_ITEM_REMARK"])}</DATA_ITEM_REMARK>";
						xmlData += $@"<DATA_ITEM_SORT>{XmlText(item["DATA_ITEM_SORT"])}</DATA_ITEM_SORT>";
						xmlData += $@"</DATA_ITEM>";
					});
					xmlData += HisCase.CASE_XML_END;

					// Strips the SIGN_MESSAGE/CDATA marker strings wherever they occur. The same
					// stripped text is both signed and sent.
					string signMessage = xmlData.Replace(
						@"<SIGN_MESSAGE><![CDATA[",
						"").Replace(
						@"]]></SIGN_MESSAGE>",
						"");
					// SHA1_REPLACE is removed from the signature before it is sent.
					string mySignFlag = HisUtils.Sha1Sign(signMessage).Replace(HisCase.SHA1_REPLACE, "");

					var yb = (IDictionary<string, object>)UploadChuYUanCaseSettingsInfo;
					string func_code = HisCase.func_code;
					// Each of these keys must exist in the settings. A missing one throws, and the
					// outer catch turns that into an alert.
					string nationalCode = yb[HisSysParam.YB_HOSPITAL_CODE].ToString();
					string caseYLService = yb[HisSysParam.CASE_HOME_YL_SERVICE].ToString();
					string caseUploadYLAddress = yb[HisSysParam.CASE_HOME_UPLOAD_YL_ADDRESS].ToString();
					string caseUploadYLFunc = yb[HisSysParam.CASE_HOME_UPLOAD_YL_FUNC].ToString();
					string caseUploadAddress = yb[HisSysParam.CASE_HOME_UPLOAD_ADDRESS].ToString();

					log.Info($@"UploadChuYuanCaseCommand SHA1SignFlag {mySignFlag}: [{signMessage}] ");

					var his = new hisWsService(caseUploadYLAddress);

					// The service reply must be well-formed XML. Success is read only from
					// CONTENT/MsgCode.
					var xmlResult = System.Xml.Linq.XElement.Parse(
						his.sendRecv4HIS(caseYLService, caseUploadAddress, nationalCode, caseUploadYLFunc, func_code, mySignFlag, signMessage));
					string MSGCODE = xmlResult.Element("CONTENT")?.Element("MsgCode")?.Value;
					log.Info($@"UploadChuYuanCaseCommand RETURN xml: {xmlResult}");
					// On success, an existing CaseUploadId is kept as the record id and updated.
					// Otherwise a new GUID id is generated and the record is inserted. UploadType
					// is YES only when PatientType equals Db.YES, and NO for any other value,
					// including null.
					if ("0".Equals(MSGCODE)) {
						var uploadRec = new ZyPatientUploadStatus {
							Id = string.IsNullOrEmpty(CaseUploadId) ? Guid.NewGuid().ToString() : CaseUploadId,
							HospCode = His.his.HospitalCode,
							PatientCode = RegisterId,
							UpdateDate = DateTime.Now,
							UploadId = Guid.NewGuid().ToString(),
							OpDate = DateTime.Now,
							OpUserId = His.his.UserId.ToString(),
							OpUserName = His.his.UserName,
							Status = Db.YES,
							UploadType = Db.YES.Equals(this.PatientType) ? Db.YES : Db.NO,
						};
						if (string.IsNullOrEmpty(CaseUploadId)) {
							await ZyPatientUploadStatusAutoApi.Insert(uploadRec);
						} else {
							await ZyPatientUploadStatusAutoApi.Update(uploadRec);
						}
						// Notifies the owner before the work is marked done and the dialog closes.
						OnCaseUploaded?.Invoke();

						work.SubmitOk(uploadRec);
						dialog.ResultOk();
					} else {
						// A non-"0" code leaves the dialog open, so the user can correct the rows
						// and submit again.
						string errMsg = xmlResult.Element("CONTENT")?.Element("MsgText")?.Value;
						string errCode = xmlResult.Element("CONTENT")?.Element("MsgCode")?.Value;

						WdWinUtils.Alert($@"上传医保出错: {errMsg}[{errCode}]", HisErr.Alert);
					}
				} catch (Exception ex) {
					log.Info($@"UploadChuYuanCaseCommand ERROR {ex.Message}");
					WdWinUtils.Alert($@"上传医保出错: {ex.Message}", HisErr.Alert);
				}
			};

			// Exceptions thrown synchronously by ExcuteWork are alerted here. Failures inside the
			// async submit handler are handled by its own catch.
			fgm.ActionSubmited = model => {
				try {
					work.ExcuteWork(true);
				} catch (Exception ex) {
					WdWinUtils.Alert(ex.Message, HisErr.Alert);
				}
			};

			dialog.ShowDialog();
		}

		#endregion

		#region 方法2-病案首页上传参数配置


		/// <summary>
		/// Reuses the upload fragment with the button relabelled. NaN width and height let WPF size
		/// the fragment to its content.
		/// </summary>
		private void OnUploadChuYuanCaseSettingsCommand(object obj) {
			var fgm = new EditUploadChuYuanCaseFgm();
			fgm.btnOk.Content = "设置";
			fgm.Width = double.NaN;
			fgm.Height = double.NaN;

			var work = WorkDriverManager.GetWork(Wds.FragmentUploadCaseHomeToYb);
			work.BindingView(Wds.FragmentUploadCaseHomeParamTable, fgm.mainPanel).InitDataDriver(node => {
				fgm.Model.Title = node.Name;
				// Saved settings prefill the form. On first use only the insurance hospital code
				// is seeded from the running session.
				if (UploadChuYUanCaseSettingsInfo != null) {
					node.FillData(UploadChuYUanCaseSettingsInfo);
				} else {
					node.Data[HisSysParam.YB_HOSPITAL_CODE] = His.his.YBHospitalCode;
				}
			});

			work.OnSubmitEvent = async (input) => {
				try {
					// The form output replaces the in-memory settings at once, so the next upload
					// uses them without reloading.
					UploadChuYUanCaseSettingsInfo = input[Wds.FragmentUploadCaseHomeParamTable];
					var gyParam = new GyParameter {
						Id = HisSysParam.SYS_PA_100252,
						HospitalCode = His.his.HospitalCode,
						SysName = "病案首页上传参数配置",
						SysValue = JsonConvert.SerializeObject(UploadChuYUanCaseSettingsInfo),
						SysExplain = "UploadChuYUanCaseSettingsInfo",
					};

					await GyParameterApi.Save(gyParam);
					// Updates the session's cached copy of the parameter with the same JSON,
					// keeping later parameter reads consistent with what was saved.
					His.his.SysParam[HisSysParam.SYS_PA_100252.ToString()] = gyParam.SysValue;
					WdWinUtils.Alert("病案首页上传参数配置,保存成功.", HisErr.Alert);
					work.SubmitOk(null);
				} catch (Exception ex) {
					work.SubmitFailed(ex);
				}
			};

			var dialog = new FragmentDialogWindow(fgm);
			fgm.ActionSubmited = model => {
				try {
					work.ExcuteWork(true);
					// The dialog closes as soon as ExcuteWork returns.
					dialog.ResultOk();
				} catch (Exception ex) {
					WdWinUtils.Alert(ex.Message, HisErr.Alert);
				}
			};

			dialog.ShowDialog();
		}
		#endregion

		#region 新病案首页/草稿

		/// <summary>
		/// Returns null instead of a task when no handler is assigned.
		/// </summary>
		public static Task<string> GetCaseContentText(string hospCode, string patientCode, string patientId = "", string docId = "10") {
			return OnGetCaseContentTextEvent?.Invoke(hospCode, patientCode, patientId, docId);
		}

		/// <summary>
		/// SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with entities. A null value
		/// yields null, which interpolates as an empty element.
		/// </summary>
		private static string XmlText(object value) {
			return SecurityElement.Escape(value?.ToString());
		}
		#endregion

	}
}
