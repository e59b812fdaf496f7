/*
 * Holds the bindable state of a prescription workflow list view model. Each property reads and
 * writes its value through GetString, GetBool, GetInt, GetDateTime, GetValue and SetValue, under a
 * string key equal to the property's own name. Several string codes, credential fields and service
 * objects sit in plain fields beside that keyed store, and the static ones are shared by every
 * instance in the process. Setting QueryKey is the only property setter here that does anything
 * beyond storing the value.
 */
namespace RenneZa.His.MenZhen.Fragments {
	using System;
	using System.Collections.Generic;
	using RenneZa.His.YiBao.Model;
	using RenneZa.His.YiBao.Service;
	using RenneZa.Common.Fragments;
	using RenneZa.His.Common.HisCache;
	using RenneZa.His.Models.Db;

	public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object> {
		/// <summary>
		/// Public field rather than a keyed property, so assigning it does not pass through
		/// SetValue like the properties below.
		/// </summary>
		public PrescriptionWorkflowLnDlFgm CurrFgm;
		/// <summary>
		/// Each of these private strings holds a fixed numeric code as text; they are instance
		/// fields, so every view model has its own copy that can be reassigned independently.
		/// </summary>
		private string uploadChk = "60451";
		private string rxFixmedinsSign = "60573";
		private string rxFileUpld = "60751";
		private string rxUndo = "60753";
		private string rxChkInfoQuery = "60172";
		private string rxSetlInfoQuery = "60174";

		/// <summary>
		/// Static readonly, so it is assigned once and is the same for every instance.
		/// </summary>
		static readonly string _reptName = "电子处方模板";
		List<CachedDepartment> _allDeptList;
		/// <summary>
		/// The getter and setter must use the same key string; renaming the property without
		/// changing both keys would split the value across two separate entries.
		/// </summary>
		public string ChronicDiseaseName {
			get { return GetString("ChronicDiseaseName"); }
			set { SetValue(value, "ChronicDiseaseName"); }
		}

		public string ChronicDiseaseCode {
			get { return GetString("ChronicDiseaseCode"); }
			set { SetValue(value, "ChronicDiseaseCode"); }
		}
		public string QueryKey {
			get { return GetString("QueryKey"); }
			// The value is stored before FilterRegInfoDatas runs so the filter reads the new key.
			// Every assignment refilters, even one that repeats the current value, because the
			// call is unconditional.
			set {
				SetValue(value, "QueryKey");
				FilterRegInfoDatas();
			}
		}
		public DateTime StartTime {
			get { return GetDateTime("StartTime"); }
			set { SetValue(value, "StartTime"); }
		}

		public DateTime EndTime {
			get { return GetDateTime("EndTime"); }
			set { SetValue(value, "EndTime"); }
		}
		public List<YbTyGrxx01> RegisterList {
			// The stored object is cast back on each read: a null entry yields null, while an
			// entry of another type throws InvalidCastException.
			get { return (List<YbTyGrxx01>)GetValue("RegisterList"); }
			set { SetValue(value, "RegisterList"); }
		}
		public YbTyGrxx01 SelRegisterItem {
			get { return (YbTyGrxx01)GetValue("SelRegisterItem"); }
			set { SetValue(value, "SelRegisterItem"); }
		}
		public bool IsAllowedChooseDoctor {
			get { return GetBool("IsAllowedChooseDoctor"); }
			set { SetValue(value, "IsAllowedChooseDoctor"); }
		}
		public string ShenFenZhengCode {
			get { return GetString("ShenFenZhengCode"); }
			set { SetValue(value, "ShenFenZhengCode"); }
		}
		public bool NameFocus {
			get { return GetBool("NameFocus"); }
			set { SetValue(value, "NameFocus"); }
		}
		public string PatientName {
			get { return GetString("PatientName"); }
			set { SetValue(value, "PatientName"); }
		}

		public Dictionary<object, object> RxTypeDict {
			get { return (Dictionary<object, object>)GetValue("RxTypeDict"); }
			set { SetValue(value, "RxTypeDict"); }
		}

		public string RxTypeValue {
			get { return GetString("RxTypeValue"); }
			set { SetValue(value, "RxTypeValue"); }
		}
		public string RxTypeName {
			get { return GetString("RxTypeName"); }
			set { SetValue(value, "RxTypeName"); }
		}
		public bool RxTypeFocus {
			get { return GetBool("RxTypeFocus"); }
			set { SetValue(value, "RxTypeFocus"); }
		}
		public Dictionary<object, object> BingRenType {
			get { return (Dictionary<object, object>)GetValue("BingRenType"); }
			set { SetValue(value, "BingRenType"); }
		}

		/// <summary>
		/// Declared dynamic, so any member access on the returned object is resolved only at run
		/// time.
		/// </summary>
		public dynamic BingRenTypeItem {
			get { return GetValue("BingRenTypeItem"); }
			set { SetValue(value, "BingRenTypeItem"); }
		}

		public int BingRenTypeIndex {
			get { return GetInt("BingRenTypeIndex"); }
			set { SetValue(value, "BingRenTypeIndex"); }
		}
		public string ReqYiBaoYaoPinParam {
			get { return GetString("ReqYiBaoYaoPinParam"); }
			set { SetValue(value, "ReqYiBaoYaoPinParam"); }
		}

		public string Remark {
			get { return GetString("Remark"); }
			set { SetValue(value, "Remark"); }
		}
		public Dictionary<object, object> MenZhenTypeDatas {
			get { return (Dictionary<object, object>)GetValue("MenZhenTypeDatas"); }
			set { SetValue(value, "MenZhenTypeDatas"); }
		}

		public string MenZhenValue {
			get { return GetString("MenZhenValue"); }
			set { SetValue(value, "MenZhenValue"); }
		}

		public string MenZhenName {
			get { return GetString("MenZhenName"); }
			set { SetValue(value, "MenZhenName"); }
		}
		public List<object> KaiDanDoctorDatas {
			get { return (List<object>)GetValue("KaiDanDoctorDatas"); }
			set { SetValue(value, "KaiDanDoctorDatas"); }
		}
		public string KaiDanDoctorValue {
			get { return GetString("KaiDanDoctorValue"); }
			set { SetValue(value, "KaiDanDoctorValue"); }
		}
		public bool OpenDoctFocus {
			get { return GetBool("OpenDoctFocus"); }
			set { SetValue(value, "OpenDoctFocus"); }
		}
		public string KaiDanDoctorText {
			get { return GetString("KaiDanDoctorText"); }
			set { SetValue(value, "KaiDanDoctorText"); }
		}
		public string KaiDanDoctorYbCode {
			get { return GetString("KaiDanDoctorYbCode"); }
			set { SetValue(value, "KaiDanDoctorYbCode"); }
		}
		#region

		//AccessToken
		private DateTime tokenExpiresTime;
		/// <summary>
		/// Static, so these values are shared by all instances; a value set through one view model
		/// is seen by every other.
		/// </summary>
		private static string appId;
		private static string appSecret;
		private static string privateKey;
		private static string publicKey;
		private static string epc_url;
		private static string API_KEY;
		#endregion
		YBService ybService;
		YBPatient ybPatientInfo;
		/// <summary>
		/// Static as well, unlike the instance fields around it, so one array is shared across all
		/// view models.
		/// </summary>
		private static string[] sysParam100272Arr;
		YbTyGrxx01 currYbGrxx;
		string strSql;
	}
}
