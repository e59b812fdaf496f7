/*
 * Helpers for hospital inpatient screens: they parse age text, build print parameters for a
 * patient record, map codes to names through locally cached dictionaries, and choose prescription
 * report templates. They also locate or download a doctor's handwritten signature image and count
 * inpatient days. Name lookups read from HisLocalCacheUtil or LocalCachedQuery caches. The
 * signature methods share state through HisSession and DoctorQmImageMap: the last update times and
 * documents stored there let later calls return a local file without downloading it again.
 */
using System;
using System.Dynamic;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Api.V2;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Model;
using Newtonsoft.Json;

using log4net;
using Newtonsoft.Json.Serialization;
using System.Drawing.Printing;
using RenneZa.His.Models.Db;
using NPOI.SS.Formula;
using NPOI.POIFS.Crypt;
using System.Web;
using RenneZa.Controls;
using System.Data.Common;
using System.Net.Http;
using System.Windows.Interop;
using RenneZa.His.Common.HisCache;
using Xceed.Wpf.Toolkit;
using ICSharpCode.SharpZipLib.Zip;

namespace RenneZa.His.Common
{
	public partial class HisUtils
    {
		/// <summary>
		/// Splits an age string at the first unit character, checked in the order 岁, 月, 天. For
		/// example, "3月" gives y "3" and m "月", while "1岁2月" gives y "1" and m "岁". Text with no
		/// unit is returned whole as y, and m stays the default "岁".
		/// </summary>
		public static dynamic FormateAgeWithUnit( string nl )
		{
            dynamic ee = new ExpandoObject();
			ee.y = "0";
			ee.m = "岁";
            if (nl.Contains("岁"))
			{
				ee.y = nl.Substring(0,nl.IndexOf("岁"));
				ee.m = "岁";
            }
			else if (nl.Contains("月"))
			{
				ee.y = nl.Substring(0, nl.IndexOf("月"));
				ee.m = "月";
			}
			else if (nl.Contains("天"))
			{
				ee.y = nl.Substring(0, nl.IndexOf("天"));
				ee.m = "天";
			}
            else
            {
                ee.y = nl;
            }
			
			return ee;
		}

		/**
		 * 构建病人基本信息
		 */
		private static Dictionary<string, object> BuildPatientPrintParams(ZyRegisterInfoModel dr, DateTime dateTime )
		{
			// Keys m_0 to m_14 are the field names the print template reads. m_13 and m_14 are set
			// through the indexer, so they replace any existing value instead of throwing the way
			// Dictionary.Add does on a duplicate key.
			var p = new Dictionary<string, Object>();

			p.Add("m_0", dr.EnterTime?.ToString( "yyyy-MM-dd" ));
            // Formatting and parsing again drops the time of day, so the day count compares
            // calendar dates only.
            var d1 = DateTime.Parse(dr.EnterTime?.ToString("yyyy-MM-dd"));
            // A patient who has not been discharged is counted up to the supplied dateTime instead
            // of the leave date.
            var d2 = !dr.LeaveTime.HasValue ? dateTime : DateTime.Parse(Convert.ToDateTime(dr.LeaveTime).ToString("yyyy-MM-dd"));
            if (dr.LeaveTime.HasValue)
            {
				p.Add("m_1", Convert.ToDateTime(dr.LeaveTime).ToString("yyyy-MM-dd"));
			}
            else { p.Add("m_1", ""); }
            p.Add("m_2", DaySpanUtils.BuildRuYuanDays(d1,d2));
			p.Add("m_3", dr.Name.ToString());
            p.Add("m_4", HisUtils.FindDeptName(dr.EnterDeptId));
			p.Add("m_5", dr.YiLiaoIdNo);
			// m_6 and m_9 both receive the same medical-type name.
			p.Add("m_6", HisUtils.FindMedicalTypeName(dr.MedicalTypeCode.HasValue? dr.MedicalTypeCode.GetValueOrDefault().ToString():null));
			p.Add("m_7", dr.BedNo);
			p.Add("m_8", dr.RegisterId);
			p.Add("m_9", HisUtils.FindMedicalTypeName(dr.MedicalTypeCode.HasValue? dr.MedicalTypeCode.GetValueOrDefault().ToString():null));
			p.Add("m_10", dr.Address);
			// The discharge diagnosis is used when present; otherwise the admission diagnosis is
			// printed.
			if (string.IsNullOrEmpty(dr.LeaveDiagName))
			{
				p.Add("m_11", dr.EnterDiagName);
			}
			else
			{
				p.Add("m_11", dr.LeaveDiagName);
			}
            p.Add("m_12", His.his.UserName);
			p["m_13"] = dr.IdNo;
			p["m_14"] = dr.Deposit;

			// Unlike m_0, this entry keeps the raw nullable EnterTime value rather than a
			// formatted string.
			p.Add("m_back_hr", dr.EnterTime);
			p.Add("m_back_ps", "");

			return p;
		}

		/*
		 * 根据医保类型id查找医保类型名称
		 */
		public static string FindMedicalTypeName( string id )
		{
			// Returns null when the cache is null, when no entry's Code matches, or when the match
			// has no name.
			return (string) (HisLocalCacheUtil.HospitalYiBaoDatas()?.Find((dict) => dict.Code == id))?.Name?.ToString();
		}

		/*
		 * 根据科室id查找科室名称
		 */
		public static string FindDeptName( string id )
		{
			// Ids are compared in their string form because the caller passes a string id.
			return LocalCachedQuery<HisCache.CachedDepartment>.New().Query()
				?.Find( dict => dict.Id.ToString() == id )?.Name?.ToString();
		}

		/*
		 * 获取医生签名PNG 1. 用医生姓名获取2.用his医生id获取
		 */

		public static async Task<byte[]> GetDoctNameIamgeString( string doctorId, string savePath = "" )
		{
			// Without a save path there is nowhere to store or re-read the image, so the method
			// returns null without contacting the server.
			if ( string.IsNullOrEmpty( savePath ) ) return null;
			var signInfoDoc = await wspHttpUtil.GetHisSignInfoBySignId2( doctorId, HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH));
			if ( signInfoDoc == null || string.IsNullOrEmpty( ( (dynamic)signInfoDoc ).FileName ) )
				return null;

			// Records the signature's check date for this doctor so later calls can tell whether
			// the local image is current.
			DoctorQmImageMap[doctorId] = ( (dynamic)signInfoDoc ).CheckDate;

			var filePath = ( (dynamic)signInfoDoc ).FileOldName;
			// Drops the first character of the hashed name before appending it to savePath.
			var hashedFileName = ( ( (dynamic)signInfoDoc ).HashedFileName as string ).Substring( 1 );
			savePath += hashedFileName;

			var imageBytes = await wspHttpUtil.GetNetPictureByUrl(filePath,savePath );
            // An empty download falls back to the copy already stored at savePath.
            if (((IList<byte>)imageBytes).Count == 0)
            {
                imageBytes = File.ReadAllBytes(savePath);
            }

            return imageBytes;
		}

		/// <summary>
		/// 获取用户手写签名图片目录
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="isSave">是否保存手写签名到用户本地</param>
		/// <returns></returns>
		public static async Task<string> GetUserNameIamgePath( string userId, bool isSave = false )
		{
			try
			{
				long? updateTime = null;
                if (HisSession.sWDate == null)
                {
                    updateTime = await wspHttpUtil.GetSignInfoLastUpdatetime(userId, "");
                }

				var dateTime = DateTime.UtcNow.ToLocalTime();
				if (HisSession.sWDate == null)
				{
                    // Reuses the local signature when the server's last update was at most 30 days
                    // ago and the hashed file exists. The path is built from the executable
                    // location with "CDSS" replaced, followed by the signature directory
                    // parameter.
                    if (dateTime.Subtract(DateTimeUtil.ConvertLongToDateTime(updateTime.GetValueOrDefault())).TotalDays <= 30 && File.Exists(HisUtils.GetFullPath(HisSession.DocInfo.SignFile.HashedFileName)))
                        return string.Format("{0}{1}{2}", Utils.ExeLocation().Replace("CDSS", "RenneZa_HIS_UI_v3"), HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH).ToString(), HisSession.DocInfo.SignFile.HashedFileName);
				}
				else
				{
					var lastest_lastupdatetime = HisSession.sWDate?.Source.lastupdatetime as long?;
					// lastupdatetime is in Unix milliseconds. For example, 86,400,000 ms ×
					// TicksPerMillisecond added to the 1970-01-01 ticks gives 1970-01-02, which is
					// then converted to local time and compared by date.
					if ( lastest_lastupdatetime != null && new DateTime( lastest_lastupdatetime.GetValueOrDefault()*TimeSpan.TicksPerMillisecond +new DateTime(1970, 1, 1).Ticks ).ToLocalTime().Date.Subtract( dateTime.Date ).TotalDays <= 30 && File.Exists( HisUtils.GetFullPath( HisSession.sWDate.Source.HashedFileName as string ) ) )
					{
						HisSession.DoctorQmImageUpdateTime[userId] = updateTime;
						return string.Format( "{0}{1}{2}", Utils.ExeLocation().Replace( "CDSS", "RenneZa_HIS_UI_v3" ), HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH), HisSession.sWDate.Source.HashedFileName );
					}
				}

				// If the stored timestamp still equals updateTime and the resolved file exists,
				// that path is returned without downloading anything.
				var pathTimestamp = HisSession.DoctorQmImageUpdateTime[userId];
                if (pathTimestamp == updateTime && File.Exists(HisUtils.GetFullPath(await wspHttpUtil.GetHisSignInfoBySignId(userId))))
                { 
                    return HisUtils.GetFullPath( await wspHttpUtil.GetHisSignInfoBySignId( userId ) );
                }
				var pathHash = await wspHttpUtil.GetHisSignInfoBySignId(userId);
				// When the first lookup does not point to an existing file, the second sign-info
				// service is asked for a path.
				if ( !File.Exists(pathHash) )
				{
					pathHash = await wspHttpUtil.GetHisSignInfoBySignId2( userId );
				}

				var signInfoDoc = null as dynamic;

				if ( !string.IsNullOrEmpty( pathHash ) )
				{
					// Strips the signature directory prefix so the path passed to
					// GetHisSignInfoByPath is relative to that directory.
					var filePath = pathHash.Substring( HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH).Length );

					signInfoDoc = await wspHttpUtil.GetHisSignInfoByPath( filePath );
				}

				if (signInfoDoc == null)
				    return null;

				var filePathOld = (string)signInfoDoc.FileOldName;

				var historyPaths = new List<string>();
				// The current file name comes first, followed by the history paths, so
				// GetValidSignPath sees them in that order.
				historyPaths.Add(filePathOld);
				historyPaths.AddRange(signInfoDoc.HistorySignPaths as IEnumerable<string>);

				await wspHttpUtil.GetValidSignPath(historyPaths);
				if (isSave)
				{
					// Saving writes the image to the local signature path and then records the
					// check date and document. Later calls compare against these values to skip
					// the download.
					var imageBytes = await wspHttpUtil.GetValidSignPath( historyPaths, Utils.ExeLocation().Replace( "CDSS", "RenneZa_HIS_UI_v3" ) + HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH) + signInfoDoc.HashedFileName );
					HisSession.DoctorQmImageUpdateTime[userId] = signInfoDoc.CheckDate;
					HisSession.DoctorQmImageInfo[userId] = signInfoDoc;
				}

				return Utils.ExeLocation().Replace( "CDSS", "RenneZa_HIS_UI_v3" ) + HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH) + signInfoDoc.HashedFileName;
			}
			catch ( Exception e )
			{
				// Any failure is logged, and the method returns null.
				Utils.RecordErrorInfo( "", ErrorLog, e );
			}

			return null;
		}

		/* 获取处方单模块
		 */
		public static string ChuFangReportCode( int moduleId, string fareType, bool useA5 )
		{
			//  1、获取到模块后，再判断是否为中药，显示不同的报表
			string report = "";
			// The print style comes from SysConstant.CfPrintType. Only "S1" and "S2" select a
			// template; any other value leaves report empty.
			var printType = SysConstant.CfPrintType;

			// Fare type "3" selects the Chinese patent medicine (中成药) templates; every other type
			// uses the herbal (中药) templates.
			if ( "3".Equals( fareType ) )
			{ 
				if ( "S1".Equals( printType ) )
				{ 
					report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZCF_S1, "");                    //中成药
					// The A5 template is looked up first and then replaced by the _V1 template
					// when useA5 is false.
					if ( !useA5 ) 
						report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZCF_S1_V1, "");			//中成药
				}
				else if ( "S2".Equals( printType ) )
				{ 
					report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZCF_S2, "");				//中成药
					if ( !useA5 ) 
						report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZCF_S2_V1, "");			//中成药
				}
			}
			else
			{
				if ( "S1".Equals( printType ) )
				{ 
					report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZY_S1, "");				//中药
					if ( !useA5 ) 
						report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZY_S1_V1, "");                //中药
				}
				else if ( "S2".Equals( printType ) )
				{ 
					report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZY_S2, "");				//中药
					if ( !useA5 )
						report = HisModule.HisReport( moduleId, ReportType._PRINT_MODULE_CF_ZY_S2_V1, "");                //中药
				}
			}

			// An empty template code alerts the user and throws, so callers never receive an empty
			// report code.
			if(string.IsNullOrEmpty(report))
            {
				WdWinUtils.Alert($"选择的处方打印格式{HisSysParam.SYS_PA_100074}没有对应的套打文件，\n请检查当前统方是否正确！", "");
				throw new Exception("打印文件缺失");
			}

			return report;
		}

		/**
		 * 根据id查找字典名称
		 */

		public static string GetDictNameById( string groupId, string id ) => HisLocalCacheUtil.LoadBaseDict( groupId )?.Find(( dict ) => dict.Id == id )?.Name;

		/**
		 * 病人fzzb编码的名称（字典FZZB），字典没有时为编码本身，空为""
		 */

		public static string GetFzzb( string code ) => string.IsNullOrEmpty( code ) ? "" : GetDictNameById( "FZZB", code ) ?? code;

		/**
		 * 采样管/打印类型编码的显示名称（字典PRINT，本地缓存加载完成后查找），字典没有时为编码本身
		 */

		public static async Task<string> GetPrint( string code )
		{
			// Empty codes are returned unchanged, before waiting for the cache.
			if ( string.IsNullOrEmpty( code ) ) return code;
			// Waits for the local cache to finish loading, so the PRINT dictionary lookup is not
			// made while it is still loading.
			await HisLocalCacheUtil.WaitCacheLoaded();
			return GetDictNameById( "PRINT", code ) ?? code;
		}

		/*
		 * 住院病人住院天数计算,统一规则：入院当天算一天
		 */

		public static int BuildRuYuanDays( DateTime begin, DateTime end )
		{
			var d1 = DateTime.Parse( begin.ToString( DateTimeUtil.DateFormatShort ) );
			var d2 = DateTime.Parse( end.ToString( DateTimeUtil.DateFormatShort ) );

			// The same calendar date counts as one day; otherwise the plain difference is used.
			// For example, admission on the 3rd and end on the 5th gives 2.
			if ( !d1.Equals( d2 ) )
			{
				var span = d2 - d1;
				return (int)span.TotalDays;
			}
			else
			{
				return 1;
			}
		}

		public static int BuildRuYuanDays( string start, string end )
		{
			// Both strings are parsed with DateTime.Parse and then counted by the DateTime
			// overload.
			return HisUtils.BuildRuYuanDays( DateTime.Parse( start ), DateTime.Parse( end ) );
		}
		public static void RecordErrorInfo( string message, Exception exception )
		{
			// Writes the message and exception to the shared ErrorLog.
			HisUtils.ErrorLog.Error( message, exception );
		}
	}
}
