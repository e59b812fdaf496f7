using System;
using System.Net.Sockets;
using System.Text;
using RenneZa.His.YiBao;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using System.Linq;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    using His = RenneZa.His.Common.His;
    public partial class HuaXinYbPlug : YBBase
    {

#if false // repeats: these fields are built once, with their values, in HuaXinYbPlug.Fields.cs (context in .6)
        static readonly string DateFormat;
        static readonly string DateTimeFormat;
        static readonly object lockObject;
        public static readonly int ID;

        YBContext context;

        static readonly Dictionary<string, string> ShowFieldMap;

        static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap;

        static string URL;

        public static string PRIVATE_KEY_SM4;
        public static string PRIVATE_KEY;
        static string USER;
        static string KEY;
        static string AREA_CODE;
        static List<string> AREA_CODE_Map;
#endif
        public static string AreaCode => AREA_CODE;
#if false // repeats (HuaXinYbPlug.Fields.cs)
        static string READ_CAR_NET_CODE;
        static readonly string CONTEXT_CALL_INDEX;
        static string CONTEXT_VERSION;
        // 科室列表
        static List<object> DEPT_LIST;

        static readonly string CHECK_FEE_DETAIL_FIELDS;
#endif

        YBDuiZhangVMBase duiZhangBase;
        HuaXinDuiZhangPanelVM duiZhangPanel;

#if false // repeats (HuaXinYbPlug.Fields.cs)
        static readonly string DUI_ZHANG_MODE;
        static readonly Dictionary<string, string> DUI_ZHANG_RESULT_MAP;
#endif

        [DllImport("OltpTransIc2101.dll", EntryPoint = "OltpReadPSNInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int OltpReadPSNInfo(byte[] inData, byte[] inDataLength, byte[] outData, StringBuilder outDataLength);

        [DllImport("OltpTransIc2101.dll", EntryPoint = "OltpCallFsi", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int OltpCallFsi(byte[] inData, byte[] inDataLength, byte[] outData, StringBuilder outDataLength);

        public HuaXinYbPlug() : base()
        {
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("医保"));
        }

        /// <summary>
        /// 调用接口服务
        /// </summary>
        public static YBException CallService(YBContext context, string infno, string infoName, IDictionary<string, object> input, ref string result, string insuplc_admdvs = "", bool isDownloadFile = false, string mdtrtarea_admvs = "")
        {
            result = "";
            string log = "";
            string output = "";
            try
            {
                // Init sets this counter to 0 for each context. The int cast needs that value
                // already stored.
                context[CONTEXT_CALL_INDEX] = (int)context[CONTEXT_CALL_INDEX] + 1;
                var t = JsonConvert.SerializeObject(input);
                Dictionary<string, object> inputContext = new Dictionary<string, object>
                {
                    { "infno", infno}
                };
                // The message id is hospital code + yyyyMMdd + the call counter padded to four
                // digits, so the 7th call gives "...0007". PadLeft never truncates, so call 10000
                // yields five digits.
                string msgid = His.his.YBHospitalCode + DateTime.Now.ToString("yyyyMMdd") + context[CONTEXT_CALL_INDEX].ToString().PadLeft(4, '0');
                inputContext["msgid"] = msgid;
                // The order matters: the treatment area falls back to AREA_CODE first, then the
                // insured area falls back to the treatment area. With both empty, both become
                // AREA_CODE.
                if (string.IsNullOrEmpty(mdtrtarea_admvs))
                {
                    mdtrtarea_admvs = AREA_CODE;
                }
                if (string.IsNullOrEmpty(insuplc_admdvs))
                {
                    insuplc_admdvs = mdtrtarea_admvs;
                }
                inputContext["mdtrtarea_admvs"] = mdtrtarea_admvs;
                inputContext["insuplc_admdvs"] = insuplc_admdvs;
                inputContext["recer_sys_code"] = "1001";
                inputContext["dev_no"] = "";
                inputContext["dev_safe_info"] = "";
                inputContext["cainfo"] = "";
                inputContext["signtype"] = "0";
                inputContext["infver"] = CONTEXT_VERSION;
                inputContext["opter_type"] = "1";
                inputContext["opter"] = string.IsNullOrWhiteSpace(His.his.UserYbCode) ? His.his.UserId.ToString() : His.his.UserYbCode;
                inputContext["opter_name"] = His.his.UserName;
                inputContext["inf_time"] = DateTime.Now.ToString(DateTimeFormat);
                inputContext["fixmedins_code"] = His.his.PointOrgCode;
                inputContext["fixmedins_name"] = His.his.PointOrgName;
                inputContext["sign_no"] = SIGN_NO;
                inputContext["input"] = input;


                // This keeps the message id of the latest call per service, keyed as
                // "<infno>_msgid".
                context[infno + "_msgid"] = msgid;

                var s = JsonConvert.SerializeObject(inputContext);

                log = $"input:{s}";

                // 称为utf8编码
                byte[] inDataBytes = Encoding.UTF8.GetBytes(s);
                // The native side receives the UTF-8 byte count as decimal text, not the character
                // count. For example, 12 bytes gives "12". Multi-byte characters make this larger
                // than s.Length.
                byte[] inLengthBytes = Encoding.UTF8.GetBytes(inDataBytes.Length.ToString());

                int outMaxNum = 1024 * 1024;

                byte[] outData = new byte[outMaxNum];
                // The length buffer starts as the capacity in text, "1048576". After the call its
                // text is parsed as the byte count. Non-numeric text makes int.Parse throw, and a
                // count above 1048576 makes GetString throw. Both end in the generic handler.
                StringBuilder outDataLength = new StringBuilder(outMaxNum.ToString().PadLeft(6, '0'));
                string outStr = "";
                int outLength = 0;

                // Only 1156 and Card01 use the card-reading entry point. Every other service goes
                // through OltpCallFsi.
                if (infno == "1156" || infno == "Card01")
                {
                    outLength = OltpReadPSNInfo(inDataBytes, inLengthBytes, outData, outDataLength);
                }
                else
                {
                    outLength = OltpCallFsi(inDataBytes, inLengthBytes, outData, outDataLength);
                }

                if (outDataLength.Length > 0)
                {
                    // 此处可能很大
                    outStr = Encoding.UTF8.GetString(outData, 0, int.Parse(outDataLength.ToString()));
                    output += $"，output:{outStr}";
                }

                if (outLength != 0)
                {
                    // A native -1 for 9001–9004 counts as success: null is returned and result
                    // stays "". Any other code, or -1 for other services, raises an error.
                    if (outLength == -1)
                    {
                        var netException = new string[] { "9001", "9002", "9003", "9004" };
                        if (netException.Contains(infno))
                        {
                            return null;
                        }
                    }
                    var e = $"智能插件调用异常：{outLength}";
                    if (HuaXinDict.CallErrors.ContainsKey(outLength))
                    {
                        e += $"，异常描述：{HuaXinDict.CallErrors[outLength]}";
                    }
                    // When the native side returns any reply text, that text replaces the
                    // code-based message.
                    if (!string.IsNullOrWhiteSpace(outStr))
                    {
                        e = outStr;
                    }
                    // This throw is caught by the YBException handler below, which logs and
                    // rethrows it. A native failure therefore reaches the caller as an exception,
                    // while a gateway error (non-"0" infcode) comes back as a return value.
                    throw new YBException(e, context);
                }

                // An empty reply counts as success with result "".
                if (string.IsNullOrWhiteSpace(outStr))
                {
                    return null;
                }

                Dictionary<string, object> resultContext = JsonConvert.DeserializeObject<Dictionary<string, object>>(outStr);
                // A reply without "infcode" throws KeyNotFoundException. It is turned into a
                // returned YBException by the generic handler.
                var msg = resultContext["infcode"];
                if ("0".Equals(msg?.ToString()))
                {

                    resultContext.TryGetValue("output", out object outputObject);
                    if (outputObject is string outputString)
                    {
                        // Card10 output is never SM4-decrypted. Other string outputs are decrypted
                        // only when an SM4 key is configured.
                        if ("Card10".Equals(infno))
                        {
                            result = outputString;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(PRIVATE_KEY_SM4))
                            {
                                result = YbSmUtil.DecryptSM4(outputString, PRIVATE_KEY_SM4);
                            }
                            else
                            {
                                result = outputString;
                            }
                        }

                    }
                    else
                    {
                        // A non-string output, such as a JSON object, is returned as its JSON
                        // text. A missing output gives null.
                        result = outputObject?.ToString();
                    }
                    output = output + $"，private output:{result}";
                    return null;
                }
                else
                {
                    // A rejected request is returned, not thrown, so callers must check the return
                    // value as well as catch exceptions.
                    return new YBException(resultContext["err_msg"]?.ToString(), context);
                }
            }
            catch (YBException e)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("发生异常：" + e.Message);
                output += sb.ToString();
                throw;
            }
            catch (Exception e)
            {
                var inner = FindInnerException(e.InnerException);
                string netMsg = null;
                if (inner != null)
                {
                    if (inner is SocketException se)
                    {
                        netMsg = "请检查医保接口是否启动，医保服务器是否正常；" + se.Message;
                    }
                }
                // The context keeps the innermost cause when one is found, so socket errors
                // surface with the network hint.
                context.Exception = inner ?? e;

                output = output + "发生异常：" + (netMsg ?? e.Message);
                return new YBException(netMsg ?? e.Message, context);
            }
            finally
            {
                // This runs on every path, including the rethrow, so each call is logged once with
                // whatever output was collected.
                YBLogger.Log(ID, $"接口{infno}-{infoName}", log, output);
                // A call without a service code (the reversal) is logged above only.
                if (infno != null && ",1101,1102,9001,9002,9003,9004".Contains(infno))
                {
                    YbTyOpLogApi.AddLogBackgroud(new YbTyOpLog()
                    {
                        Id = SnowflakeTool.NextId(),
                        HospCode = His.his.HospitalCode,
                        UserId = His.his.UserId,
                        UserName = His.his.UserName,
                        OpDate = DateTime.Now,
                        YbId = HuaXinYbPlug.ID,
                        ServiceCode = infno,
                        ServiceName = infoName,
                        InputData = log,
                        OutputData = output,
                    });
                }
            }
        }

        public override int GetUploadCostDetailNumber()
        {
            var file = $"{AppDomain.CurrentDomain.BaseDirectory}UploadCostDetailNum.txt";
            if (System.IO.File.Exists(file))
            {
                try
                {
                    // Only a positive number in the file overrides the default. A missing,
                    // unreadable, non-numeric, zero or negative value falls back to the base
                    // count.
                    int.TryParse(System.IO.File.ReadAllText(file), out var n);
                    if (n > 0)
                    {
                        return n;
                    }
                }
                catch (Exception)
                {
                }
            }
            return base.GetUploadCostDetailNumber();
        }


        public override int Id()
        {
            return ID;
        }

#if false // repeats (HuaXinYbPlug.Fields.cs)
        static bool IS_INITED = false;
        static bool IS_SIGN_IN = false;
        static bool IS_SIGN_OUT = false;
        static string SIGN_NO;
        static bool isOnlyIdCardCheck = false;
#endif

        // isUploadDel: built once in HuaXinYbPlug.MenZhenJieSuanRefund.cs

        public override bool Init(YBContext context)
        {

            this.context = context;
            // Each Init restarts the message-id sequence for this context.
            this.context[CONTEXT_CALL_INDEX] = 0;

            // The department list is cached for the whole process and loaded only on first use.
            if (DEPT_LIST == null)
            {
                DEPT_LIST = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            }
            try
            {
                // Settings are static and read once per process; later Init calls on other
                // contexts reuse them. IS_INITED is set only after parsing succeeds, so a failure
                // here is retried on the next Init.
                if (!IS_INITED)
                {
                    var ybParams = YBCommUtil.GetYbParam(HuaXinYbPlug.ID);

                    URL = ybParams[0];
                    CONTEXT_VERSION = ybParams[1];
                    PRIVATE_KEY_SM4 = ybParams[2];
                    PRIVATE_KEY = ybParams[3];
                    USER = ybParams[4];
                    KEY = ybParams[5];
                    AREA_CODE = ybParams[6];
                    READ_CAR_NET_CODE = ybParams[7];
                    if (!string.IsNullOrWhiteSpace(AREA_CODE))
                    {
                        // A list such as "a;b;c" keeps every code in AREA_CODE_Map and uses "a" as
                        // the default area. A single code leaves AREA_CODE_Map unset.
                        if (AREA_CODE.Contains(";"))
                        {
                            string[] arr = AREA_CODE.Split(';');
                            AREA_CODE_Map = new List<string>(arr);
                            AREA_CODE = arr[0];
                        }
                    }
                    else
                    {
                        AREA_CODE = His.his.YBCenterCode;
                    }
                    if (string.IsNullOrWhiteSpace(READ_CAR_NET_CODE))
                    {
                        READ_CAR_NET_CODE = "030100006000000000C83400108E4226";
                    }

                    var inMap = new Dictionary<string, string>();
                    var outMap = new Dictionary<string, string>();
                    // The expected format is "in1:v1;in2:v2|out1:w1|1". Items without a colon are
                    // skipped, a repeated key keeps its last value, and text after a second colon
                    // is dropped. When the setting is empty, FieldValueMap and isOnlyIdCardCheck
                    // keep their earlier values.
                    if (!string.IsNullOrEmpty(ybParams[8]))
                    {
                        string[] arr1 = ybParams[8].Split('|');
                        if (arr1.Length >= 1)
                        {
                            var arr2 = arr1[0].Split(';');
                            foreach (var item in arr2)
                            {
                                var arr3 = item.Split(':');
                                if (arr3.Length >= 2)
                                {
                                    inMap[arr3[0]] = arr3[1];
                                }
                            }
                        }
                        if (arr1.Length >= 2)
                        {
                            var arr2 = arr1[1].Split(';');
                            foreach (var item in arr2)
                            {
                                var arr3 = item.Split(':');
                                if (arr3.Length >= 2)
                                {
                                    outMap[arr3[0]] = arr3[1];
                                }
                            }
                        }
                        // Each side always ends up with at least one entry, even when no pair was
                        // parsed.
                        if (inMap.Count == 0)
                        {
                            inMap[""] = "1";
                        }
                        if (outMap.Count == 0)
                        {
                            outMap[""] = "1";
                        }
                        FieldValueMap["医保规则替换入参"] = inMap;
                        FieldValueMap["医保规则替换出参"] = outMap;
                        if (arr1.Length >= 3)
                        {
                            // Only the exact text "1" turns this on.
                            isOnlyIdCardCheck = "1".Equals(arr1[2]);
                        }
                    }
                    IS_INITED = true;
                }
                // Sign-in also happens once per process. An exception from it makes Init return
                // false, with the cause stored in context.Exception.
                if (!IS_SIGN_IN)
                {
                    SignIn();
                }
            }
            catch (Exception e)
            {
                context.Exception = e;
                return false;
            }
            return true;
        }
        public override YBContext GetContext()
        {
            return context;
        }
        /// <summary>
        /// 获取患者
        /// </summary>
        public override List<YBPatient> GetPatients()
        {
            try
            {
                var fgm = new HuaXinReadCardFgm();
                fgm.Model.DevInfo = READ_CAR_NET_CODE;
                fgm.Model.Init();
                // The patient query replaces any earlier handler, while the other queries are
                // added to existing handlers.
                fgm.Model.OnQueryPatients = QueryPatientInfo;
                fgm.Model.OnQueryManTe += LoadFeeDetail;
                fgm.Model.OnCheckDaiYu += LoadTreatmentInfo;
                fgm.Model.OnQueryLeiJi += LoadCumulativeInfo;
                fgm.Model.OnQuery5205 += LoadFeeDetails;
                fgm.Model.OnQuery5302 += LoadPsnFixMedIn;
                fgm.Model.OnQuery5303 += LoadData5303;
                fgm.Model.OnQuery5304 += LoadRefMedIn;
                fgm.Model.UpdatePasswordCommand = new ActionCommand((m) =>
                {
                    var flag = new FragmentDialogWindow(new UpdatePasswordFgm() { Model = { Model = fgm.Model, } }).ShowDialog();
                    if (flag == true)
                    {
                        throw new YBException(null, context) { IsCancel = true };
                    }
                });
                var win = new FragmentDialogWindow(fgm);
                var dialogResult = win.ShowDialog();
                if (dialogResult != true || fgm.Model.SelectedPatient == null)
                {
                    throw new YBException("您已取消操作", context) { IsCancel = true };
                }

                // When chronic-disease entries exist but none is chosen, staff must confirm
                // picking one later, or registration is cancelled.
                if (fgm.Model.FEEDETAIL != null && fgm.Model.FEEDETAIL.Count > 0)
                {
                    if (fgm.Model.SelectedFEEDETAIL == null)
                    {
                        if (WdWinUtils.AskYesNo("慢特病病种中存在多个疾病，建议选择与本次就医相关性最高的病种。", "您确定要稍后再选择病种？") != MessageBoxResult.Yes)
                        {
                            throw new YBException("您已取消操作", context) { IsCancel = true };
                        }
                    }
                }

                if (fgm.Model.SelectedFEEDETAIL != null)
                {
                    string value = fgm.Model.SelectedFEEDETAIL.Value<string>("chronic_dise_code");
                    string name = fgm.Model.SelectedFEEDETAIL.Value<string>("sp_dise_name");
                    // The chosen entry is copied to the patient fields, the patient indexer and
                    // the first group. At least one group is required.
                    var group = fgm.Model.SelectedPatient.Groups[0];
                    fgm.Model.SelectedPatient.ChronicDiseaseCode = value;
                    fgm.Model.SelectedPatient.ChronicDiseaseName = name;
                    fgm.Model.SelectedPatient["chronic_dise_code"] = value;
                    fgm.Model.SelectedPatient["sp_dise_name"] = name;
                    AddGroupProperty<YBProperty>(group, "chronic_dise_code", value);
                    AddGroupProperty<YBProperty>(group, "sp_dise_name", name);
                }

                return new List<YBPatient>() { fgm.Model.SelectedPatient };
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new YBException("医保识别异常：" + e.Message, context);
            }
        }

    }

}
