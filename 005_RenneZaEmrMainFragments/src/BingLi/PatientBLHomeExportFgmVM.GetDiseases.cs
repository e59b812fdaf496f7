/*
 * Builds the rows listed below the discharge diagnosis for the record home-page export, each row a
 * dictionary keyed by export field names. GetDiseases reads DiseaseList, RuYuanBingQingMap, id and
 * mdtrt_sn, which belong to the partial class, and calls GetOPRNInformation for operation records.
 * Diagnoses come first in two sets split by BmType, then one row per operation. All rows share the
 * same core keys, and operation rows add operation-specific fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Data;
using System.Windows;
using RenneZa.Common.Helper;
using RenneZa.Common.Fragments;
using Newtonsoft.Json;
using RenneZa.His.Common.HisCache;
using System.Windows.Threading;
using RenneZa.Api.V2;
using System.IO.Compression;
using Xceed.Wpf.AvalonDock;
using RenneZa;
using System.Data.Common;
using log4net;
using System.Diagnostics.CodeAnalysis;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using RenneZa.Common.Util;
namespace RenneZa.Emr.Main.Fragments.BingLi
{
/// <summary>
/// 病历首页导出的ViewModel基类
/// </summary>
public partial class PatientBLHomeExportFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
{
#region 基本信息
/// <summary>
/// 出院诊断下方数据
/// </summary>
/// <returns></returns>
public List<Dictionary<string, object>> GetDiseases()
{
// Rows are appended in a fixed order: the first diagnosis set, the second diagnosis set, then
// operations.
List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
// Counter written to "timeo". The diagnosis projections read it while ToList runs, before any
// increment, so every diagnosis row gets "1"; only the operation loop advances it.
int i = 1;
//中医
var ZhongYi = DiseaseList.Where(d => d.Zhuyaozhenduan != "Y" && !"100000,610000,620000,620101".Contains(d.BmType)).Select(d => new Dictionary<string, object>
{
{
"timeo" , i.ToString()
},
{
"diseases_name" , ""
},
{
"diag_type" , "3"
},
{
"MODIDATE" , d.AddDateTime
},
{
"MODIOPID" , d.CreateDoctorId
},
{
"MODIOPNAME" , d.CreateDoctorText
},
{
"modi_fage_date" , ""
},
{
"modi_fage_opid" , ""
},
{
"modi_fage_opname" , ""
},
{
"ICDCODE" , ""
},
{
"STANDERDYZD" , ""
},
{
"STANDERDYZD1" , ""
},
{
"YLLB" , ""
},
{
"SFJDYZD" , ""
},
{
"CYRYBQMAP" , RuYuanBingQingMap.ContainsKey(d.RuyuanBqId)?RuYuanBingQingMap[d.RuyuanBqId]:""
},
{
"XGBQMAP" , ""
},
{
"ZYZTMAP" , ""
},
{
"SFFSBCQKZT" , ""
},
{
"name" , d.Jibingmingcheng
},
{
"diagtype_name" , d.ZdName
},
{
"BODY_STATUS_NAME" , RuYuanBingQingMap.ContainsKey(d.RuyuanBqId)?RuYuanBingQingMap[d.RuyuanBqId]:""
},
{
"BODY_STATUS_TYPE" , ""
},
{
"SERIOUSLEVEL_NAME" , ""
},
{
"SERIOUSLEVEL_TYPE" , ""
},
{
"diseases_code" , d.Jibingbianma
},
{
"STANDERD_NAME" , ""
},
{
"CORE_GROUP_FLAG" , ""
},
{
"ILLNESS_STATE_NAME" , ""
},
{
"ILLNESS_STATE_TYPE" , ""
},
{
"diag_confir_flag" , ""
},
{
"DIAG_DESC" , ""
},
{
"DIAG_DORS" , d.AddDoctorId
},
{
"DIAG_DORS_NAME" , d.AddDoctorText
},
{
"MDTRT_SN" ,id
},
{
"id" , mdtrt_sn
}
}).ToList();
// The BmType test is a substring search on the comma-separated text, not a match against its
// items. For example, a BmType of "6200" is found inside "620000" and so goes to the second set,
// not this one.
list.AddRange(ZhongYi);
//非中医
var XiYi = DiseaseList.Where(e => e.RuyuanBqId != "4" && "100000,610000,620000,620101".Contains(e.BmType)).Select(e => new Dictionary<string, object>
{
{
"timeo" , i.ToString()
},
{
"diseases_name" , ""
},
{
"diag_type" , "3"
},
{
"MODIDATE" , e.AddDateTime
},
{
"MODIOPID" , e.CreateDoctorId
},
{
"MODIOPNAME" , e.CreateDoctorText
},
{
"modi_fage_date" , ""
},
{
"modi_fage_opid" , ""
},
{
"modi_fage_opname" , ""
},
{
"ICDCODE" , ""
},
{
"STANDERDYZD" , ""
},
{
"STANDERDYZD1" , ""
},
{
"YLLB" , ""
},
{
"SFJDYZD" , ""
},
{
"CYRYBQMAP" , RuYuanBingQingMap.ContainsKey(e.RuyuanBqId)?RuYuanBingQingMap[e.RuyuanBqId]:""
},
{
"XGBQMAP" , ""
},
{
"ZYZTMAP" , ""
},
{
"SFFSBCQKZT" , ""
},
{
"name" , e.Jibingmingcheng
},
{
"diagtype_name" , e.ZdName
},
{
"BODY_STATUS_NAME" , RuYuanBingQingMap.ContainsKey(e.RuyuanBqId)?RuYuanBingQingMap[e.RuyuanBqId]:""
},
{
"BODY_STATUS_TYPE" , ""
},
{
"SERIOUSLEVEL_NAME" , ""
},
{
"SERIOUSLEVEL_TYPE" , ""
},
{
"diseases_code" , e.Jibingbianma
},
{
"STANDERD_NAME" , ""
},
{
"CORE_GROUP_FLAG" , ""
},
{
"ILLNESS_STATE_NAME" , ""
},
{
"ILLNESS_STATE_TYPE" , ""
},
{
"diag_confir_flag" , ""
},
{
"DIAG_DESC" , ""
},
{
"DIAG_DORS" , e.AddDoctorId
},
{
"DIAG_DORS_NAME" , e.AddDoctorText
},
{
"MDTRT_SN" ,id
},
{
"id" , mdtrt_sn
}
}).ToList();
// These rows carry "diag_type" "3", like the first set. The second filter skips admission
// condition "4" but does not look at Zhuyaozhenduan. Its list holds the same types, 620101
// included, that the first list's text excludes, so the two sets never share a BmType.
list.AddRange(XiYi);
//手术
List<Dictionary<string, object>> oprninfo = this.GetOPRNInformation();
// Each element is bound dynamically, so member names such as CreateDatetime are resolved at
// runtime against the object's actual type, not checked when compiling.
foreach (dynamic item in oprninfo)
{
// A new dictionary per operation keeps rows from sharing entries.
Dictionary<string, object> diseinfo = new Dictionary<string, object>();
diseinfo["timeo"] = i.ToString();
diseinfo["diseases_name"] = "";
// "4" marks operation rows, while both diagnosis sets use "3".
diseinfo["diag_type"] = "4";
diseinfo["MODIDATE"] = item.CreateDatetime;
diseinfo["MODIOPID"] = item.CreateDoctorId;
diseinfo["MODIOPNAME"] = item.CreateDoctorText;
diseinfo["modi_fage_date"] = "";
diseinfo["modi_fage_opid"] = "";
diseinfo["modi_fage_opname"] = "";
diseinfo["ICDCODE"] = "";
diseinfo["STANDERDYZD"] = "";
diseinfo["STANDERDYZD1"] = "";
diseinfo["YLLB"] = "";
diseinfo["SFJDYZD"] = "";
// A fixed key "3" is looked up for every operation rather than a value from the item; if the map
// lacks it, the field is an empty string.
diseinfo["CYRYBQMAP"] = RuYuanBingQingMap.ContainsKey("3") ? RuYuanBingQingMap["3"] : "";
diseinfo["XGBQMAP"] = "";
diseinfo["ZYZTMAP"] = "";
diseinfo["SFFSBCQKZT"] = "";
diseinfo["name"] = item.OprnName;
// Fixed label for every operation row, unlike diagnoses, which take ZdName.
diseinfo["diagtype_name"] = "医师";
diseinfo["BODY_STATUS_NAME"] = RuYuanBingQingMap.ContainsKey("3") ? RuYuanBingQingMap["3"] : "";
diseinfo["BODY_STATUS_TYPE"] = "";
diseinfo["SERIOUSLEVEL_NAME"] = "";
diseinfo["SERIOUSLEVEL_TYPE"] = "";
diseinfo["diseases_code"] = item.OprnCode;
diseinfo["STANDERD_NAME"] = "";
diseinfo["CORE_GROUP_FLAG"] = "";
diseinfo["ILLNESS_STATE_NAME"] = "";
diseinfo["ILLNESS_STATE_TYPE"] = "";
diseinfo["diag_confir_flag"] = "";
diseinfo["DIAG_DESC"] = "";
// The doctor fields come from the user currently held by the API, not from the operation record,
// so every row carries the exporting user.
diseinfo["DIAG_DORS"] = HttpBribefenInderface.Api.UserInfo.EmpID;
diseinfo["DIAG_DORS_NAME"] = HttpBribefenInderface.Api.UserInfo.EmpName;
diseinfo["MDTRT_SN"] = id;
diseinfo["id"] = mdtrt_sn;
// Fields from here on exist only in operation rows; oprn_oprt_code repeats the OprnCode already
// stored in diseases_code.
diseinfo["oprn_oprt_time"] = "";
diseinfo["oprn_oprt_code"] = item.OprnCode;
diseinfo["anst_dr_code"] = "";
diseinfo["anst_dr_name"] = "";
diseinfo["vsit_anst_codg"] = "";
diseinfo["vsit_anst_name"] = "";
diseinfo["opter_codg"] = item.OpterCodg;
diseinfo["opter_name"] = item.OpterName;
diseinfo["oprn_oprt_type"] = "";
diseinfo["ANST_LEVL"] = "";
diseinfo["ANST_WAY"] = "";
diseinfo["STSQ"] = "";
diseinfo["MEDIC_STAT"] = "";
diseinfo["TOPETORDR"] = "";
diseinfo["OP_BLEEDING_VOL"] = "";
diseinfo["OP_TRANS_BLOOD_VOL_PL"] = "";
diseinfo["OP_TRANS_BLOOD_VOL_RBC"] = "";
list.Add(diseinfo);
// Incrementing after the add numbers the operation rows 1, 2, 3 and so on in GetOPRNInformation
// order.
i++;
}
// Returns an empty list when no diagnosis passes either filter and there are no operations.
return list;
}
#endregion
}
}
