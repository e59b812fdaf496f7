/*
 * Holds the signed-in user's and hospital's session data: identity, department, insurance, invoice
 * and regional settings, plus static state such as granted rights and loaded parameters. A shared
 * static instance, his, is what the derived flags read, and InitSysParam copies the static
 * HisParam list into that instance's SysParam dictionary, so HisParam must be loaded before that
 * call. Several boolean properties are computed on each read from the hospital code and
 * HisModule.HaveHisParam, and their setters do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Network;

namespace RenneZa.His.Common
{
	/// <summary>
	/// Mixes static members, which are shared process-wide, with instance properties, which
	/// describe one session's user and hospital.
	/// </summary>
	public class His
	{
		public static bool IsHospitalAdmin = false;

		/// <summary>
		/// 医技类型（0：检验，1：检查，2：全部）
		/// </summary>
		public static string YIJI_TYPE = "2";

		/// <summary>
		/// Shared instance that IsRootHospital, InitSysParam and the regional flags read, whichever
		/// His instance they are called on.
		/// </summary>
		public static HIS his = new HIS();

		public static SystemInitedEvent InitedEvent;

		public string UUID { get; set; }

		public string HospitalCode { get; set; }

		public string HospitalName { get; set; }

		public string ShortName { get; set; }

		public string PlatformCode { get; set; }

		public string WsjCode { get; set; }

		public long UserId { get; set; }

		public DateTime? PwdUpdateDate { get; set; }

		public bool IsDefaultPwd { get; set; }

		/// <summary>
		/// Decimal text of UserId, so 42 gives "42".
		/// </summary>
		public string UserIdString
		{
			get
			{
				return this.UserId.ToString();
			}
		}

		public string UserAccount { get; set; }

		public string UserName { get; set; }

		public string PostName { get; set; }

		public string DepartmentName { get; set; }

		public string DepartmentId { get; set; }

		public bool IsDoctor { get; set; }

		public long DepartmentIdInt { get; set; }

		public long DoctorId { get; set; }

		public string DoctorIdString { get; set; }

		public int DoctorPostId { get; set; }

		public int HospitalType { get; set; }

		public bool Iswsj { get; set; }

		public string SuperiorHospitalCode { get; set; }

		public string UserYbCode { get; set; }

		public string YBLevel { get; set; }

		public string YBHospitalCode { get; set; }

		public string YBCenterCode { get; set; }

		public string HospitalLevel { get; set; }

		public string ZYCostLevel { get; set; }

		public string MZCostLevel { get; set; }

		public string MZInvoiceCode { get; set; }

		public bool IsInvoiceEnable { get; set; }

		public DateTime PlatformDate { get; set; }

		public static List<GyParameter> HisParam { get; set; }

		public static List<ZyAdvancePaymentConf> TabtsYjj { get; set; }

		public bool YaoPinBelvoVanEnable { get; set; }

		public string FpUser { get; set; }

		public string FpPassword { get; set; }

		public string FpTzh { get; set; }

		public Dictionary<string, object> SysParam { get; set; }

		public int OrgLevel { get; set; }

		public string HospitalYjCode { get; set; }

		public string OrganizationCode { get; set; }

		public string GWAccount { get; set; }

		/// <summary>
		/// True only when his has Iswsj set, its SuperiorHospitalCode is exactly "UNKNOWN" and its
		/// OrgLevel is 0; the setter discards the value.
		/// </summary>
		public bool IsRootHospital
		{
			get
			{
				return his.Iswsj && string.Equals(his.SuperiorHospitalCode, "UNKNOWN") && his.OrgLevel == 0;
			}
			private set
			{
			}
		}

		public string JobNumber { get; set; }

		public string CountryOrgCode { get; set; }

		public string CountryOrgName { get; set; }

		public string PointOrgCode { get; set; }

		public string PointOrgName { get; set; }

		public string YBName { get; set; }

		public string YBOperator { get; set; }

		public string ParentHosCode { get; set; }

		public string HospitalTIN { get; set; }

		public string GzWomanChildUrl { get; set; }

		/// <summary>
		/// 是否妇幼医院 (the signed-in hospital is a women's and children's hospital)
		/// </summary>
		public bool IsSydeLiaWomanChild { get; set; }

		public string GzWomanChildSysToken { get; set; }

		public string GzWomanChildHospitalToken { get; set; }

		public string GzWomanChildStaffToken { get; set; }

		public string GzWomanChildHosptialStaffToken { get; set; }

		public string GzWomanChildBirthToken { get; set; }

		public string GzWomanChildBirthBabyToken { get; set; }

		public string GzWomanChildDefectToken { get; set; }

		public string MedinsTypeValue { get; set; }

		public string CoreType { get; set; }

		public string ChangeCode { get; set; }

		/// <summary>
		/// Returns without change when HisParam is null or empty.
		/// </summary>
		public static void InitSysParam()
		{
			bool flag = HisParam == null || HisParam.Count == 0;
			if (!flag)
			{
				// Each entry is keyed by its Id as text, so a later parameter with the same Id
				// overwrites the earlier value.
				foreach (GyParameter gyParameter in HisParam)
				{
					his.SysParam[gyParameter.Id.ToString()] = gyParameter.SysValue;
				}
			}
		}

		/// <summary>
		/// Always returns 2, whatever user is signed in.
		/// </summary>
		public static int GetSysRoleKind()
		{
			return 2;
		}

		public static List<string> Right { get; set; }

		/// <summary>
		/// False when Right is null; otherwise looks for the decimal text of rid, so 1001 matches
		/// "1001".
		/// </summary>
		public static bool HaveRight(long rid)
		{
			return Right != null && Right.Contains(rid.ToString());
		}

		public static bool IsOutline { get; set; }

		public static bool IsWeiHuOrg { get; set; }

		public static string WeiHuUserName { get; set; }

		public static long WeiHuUserId { get; set; }

		public Dictionary<string, string> ModuleReportMap { get; set; }

		public bool IsShowCountryInfo
		{
			get
			{
				// Passes "1" as the fourth argument when HospitalCode starts with "430050003",
				// else "UNKNOWN"; assigning to this property has no effect.
				return HisModule.HaveHisParam(990000L, HisSysParam.SYS_PA_100203, "1", his.HospitalCode.StartsWith("430050003") ? "1" : "UNKNOWN", false);
			}
			set
			{
			}
		}

		public bool IsGuiZhouSys
		{
			get
			{
				// Recomputed on every read from the prefix "52", so his.HospitalCode must not be
				// null.
				return his.HospitalCode.StartsWith("52");
			}
			set
			{
			}
		}

		public bool IsGuiZhouHealthCode
		{
			get
			{
				// Requires both the "52" prefix and parameter SYS_PA_100225 matching "1".
				return his.HospitalCode.StartsWith("52") && HisModule.HaveHisParam(990000L, HisSysParam.SYS_PA_100225, "1", "", false);
			}
			set
			{
			}
		}

		public bool IsGuiZhouWomanChild
		{
			get
			{
				// Same prefix test as IsGuiZhouHealthCode, but checks SYS_PA_100226.
				return his.HospitalCode.StartsWith("52") && HisModule.HaveHisParam(990000L, HisSysParam.SYS_PA_100226, "1", "", false);
			}
			set
			{
			}
		}

		public string HospitalAddress { get; set; }

		public static bool IsWeiHuOrgExt
		{
			get
			{
				// The row is dynamic, so Name is resolved at run time.
				dynamic addressRow = NetUtils.AddressRowByCurrentUrl();
				// Only an address whose Name contains "MAINTAINER" defers to IsWeiHuOrg; a missing
				// row or any other name yields true.
				if (addressRow != null && addressRow.Name.Contains("MAINTAINER"))
				{
					return IsWeiHuOrg;
				}
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// 单条记录的查询条件: the signed-in hospital's code and the given key.
		/// </summary>
		public Dictionary<string, object> MakeQueryData(string key, object value)
		{
			// Uses this instance's HospitalCode rather than his; passing "hospital_code" as key
			// makes the initializer add a duplicate key, which throws ArgumentException.
			return new Dictionary<string, object> { { "hospital_code", HospitalCode }, { key, value } };
		}
	}
}
