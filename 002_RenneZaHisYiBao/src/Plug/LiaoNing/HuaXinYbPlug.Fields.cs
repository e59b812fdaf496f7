/*
 * Holds the static configuration and session state that every instance of this partial plug-in
 * class shares: formats, connection and key settings, sign-in flags, and lookup tables that pair a
 * code field with its display-name field. Because every member is static, a value set by one
 * instance or call is seen by all others. URL, CONTEXT_VERSION, DEPT_LIST, CHECK_FEE_DETAIL_FIELDS
 * and DUI_ZHANG_MODE have no initializer, so they stay null until other code assigns them.
 */
using System.Web;
using System.Windows;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.His.YiBao.Interface;
using RenneZa.His.Models;

using RenneZa.Controls;

using BribeFen;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using RenneZa.His.Common;
using System.Net.Http;
using System.IO.Compression;
using Renneza.Service.Client;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.SS.Util;
using NPOI.HSSF.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信插件
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// These are date-only and 24-hour date-time patterns for formatting or parsing, with
        /// DateTimeFormat carrying precision to the second.
        /// </summary>
        public static string DateFormat = "yyyy-MM-dd";
        public static string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Because this object is static, a lock taken on it serializes callers across all
        /// instances, not just within one.
        /// </summary>
        public static object lockObject = new object();
        public static int ID = 2106;

        /// <summary>
        /// Each key names a code field and its value names the field that holds its readable label.
        /// Most labels add "Name" to the key, but NationCode maps to NationName and YWLX_CODE maps
        /// to YWLX_NAME, so the label field cannot always be derived by appending a suffix.
        /// </summary>
        public static Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>() { { "hplableItem","hplableItemName" },{ "hospitalizationClassField","hospitalizationClassFieldName" },{ "InHosEmFieldFlag","InHosEmFieldFlagName" },{ "InsitSttusField","InsitSttusFieldName" },{ "InsuFildFieldFlag","InsuFildFieldFlagName" },{ "InsuFlagField","InsuFlagFieldName" },{ "InsuresPropertyField","InsuresPropertyFieldName" },{ "InsuStatusField","InsuStatusFieldName" },{ "InUnitTypeField","InUnitTypeFieldName" },{ "IsFetus","IsFetusName" },{ "IsInhospItemCheck","IsInhospItemCheckName" },{ "IsInnerMedOtpt","IsInnerMedOtptName" },{ "IsPregInc","IsPregIncName" },{ "IsPregnancy","IsPregnancyName" },{ "IsReach","IsReachName" },{ "IsRetransferField","IsRetransferFieldName" },{ "IsReturn","IsReturnName" },{ "IsSSField","IsSSFieldName" },{ "IsToMid","IsToMidName" },{ "IsXujian","IsXujianName" },{ "LeaveHosp","LeaveHospName" },{ "LodgrPymCashItem","LodgrPymCashItemName" },{ "LodgrPymCheckItem","LodgrPymCheckItemName" },{ "LodgrPymDrugItem","LodgrPymDrugItemName" },{ "LodgrPymOpItem","LodgrPymOpItemName" },{ "LodgrPymOthItem","LodgrPymOthItemName" },{ "LodgrPymTreatItem","LodgrPymTreatItemName" },{ "NationCode","NationName" },{ "OtptIptSetlItem","OtptIptSetlItemName" },{ "OtptNoItem","OtptNoItemName" },{ "OutHospTakeWay","OutHospTakeWayName" },{ "PacemarkerItem","PacemarkerItemName" },{ "pcItem","pcItemName" },{ "PhoBirthSex","PhoBirthSexName" },{ "psnGender","psnGenderName" },{ "psnIdType","psnIdTypeName" },{ "renewalStyle","renewalStyleName" },{ "retransferPlace","retransferPlaceName" },{ "rsAreaSet","rsAreaSetName" },{ "servitem","servitemName" },{ "servFlag","servFlagName" },{ "servType","servTypeName" },{ "ShutInhospField","ShutInhospFieldName" },{ "stomItem","stomItemName" },{ "subEvtFlag","subEvtFlagName" },{ "totBedItem","totBedItemName" },{ "totHospFlag","totHospFlagName" },{ "totSubBedFlag","totSubBedFlagName" },{ "triaMarkProm","triaMarkPromName" },{ "triageLevel","triageLevelName" },{ "triaOutProm","triaOutPromName" },{ "triaOutResn","triaOutResnName" },{ "YKB170","YKB170Name" },{ "YKB926","YKB926Name" },{ "YKC101","YKC101Name" },{ "YKC106","YKC106Name" },{ "YKC123","YKC123Name" },{ "YKC130","YKC130Name" },{ "YKC308","YKC308Name" },{"YKC507","YKC507Name"},{ "YWLX_CODE","YWLX_NAME" },{ "zycbblx","zycbblxName" },{"ZKC043","ZKC043Name"}
            };
        /// <summary>
        /// This holds a reference to the same dictionary instance as HuaXinDict.DICT, so a change
        /// made through either name is visible through both.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> FieldValueMap = HuaXinDict.DICT;

        public static string URL;
        /// <summary>
        /// These start as empty strings rather than null, so string operations on them do not throw
        /// before they are configured.
        /// </summary>
        public static string PRIVATE_KEY_SM4 = "";
        public static string PRIVATE_KEY = "";
        public static string USER = "";
        public static string KEY = "";
        public static string AREA_CODE = "";
        public static List<string> AREA_CODE_Map = new List<string>();
        public static string READ_CAR_NET_CODE = "";

        /// <summary>
        /// The value of this string is its own name.
        /// </summary>
        public static string CONTEXT_CALL_INDEX = "CONTEXT_CALL_INDEX";
        public static string CONTEXT_VERSION;

         public static List<dynamic> DEPT_LIST;
         /// <summary>
         /// These flags default to false until other code sets them.
         /// </summary>
         public static bool IS_INITED;
         public static bool IS_SIGN_IN;
         public static bool IS_SIGN_OUT;
         public static string SIGN_NO = "";
         public static bool isOnlyIdCardCheck;

        /// <summary>
        /// An explicit static constructor, even an empty one, stops the type from being marked
        /// beforefieldinit, so the field initializers run just before the type is first used.
        /// </summary>
        static HuaXinYbPlug()
        {
        }

        public static string CHECK_FEE_DETAIL_FIELDS;

        public static string DUI_ZHANG_MODE;

        /// <summary>
        /// Each of the two keys maps to itself, and a lookup with any other key finds no entry.
        /// </summary>
        public static Dictionary<string, string> DUI_ZHANG_RESULT_MAP = new Dictionary<string, string>() { { "2","2" },{ "3","3" } };
    }
}
