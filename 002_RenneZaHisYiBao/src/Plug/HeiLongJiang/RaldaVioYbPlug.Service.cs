using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// The plug-in's start-up, context and centre call, written from the pieces that use them:
    /// the settings come from the insurance parameters of this plug-in (YBCommUtil.GetYbParam),
    /// and every transaction goes to the centre as one JSON message over HTTP, as the Guizhou
    /// plug-ins send theirs.
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// The reconciliation page's model and panel model (DuiZhangViewModel, DuiZhangPanelVM).
        /// </summary>
        private YBDuiZhangVMBase ReconcileModel;
        private GuiZhou.GzOrg.Fragments.GzOrgDuiZhangPanelVM ReconcilePanel;

        /// <summary>
        /// The local area code (AREA_CODE), as the Guizhou plug-ins read it.
        /// </summary>
        public static string AreaCode
        {
            get { return AREA_CODE; }
        }

        public RaldaVioYbPlug()
        {
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("YbDebugger"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Id()
        {
            return ID;
        }

        /// <summary>
        /// Reads the plug-in's parameters: address; version; SM4 key; SM2 key; user; password; area
        /// code(s, ';'-separated); card reader code. A failure is kept in context.Exception and
        /// Init returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Init(YBContext context)
        {
            this.context = context;
            this.context[CONTEXT_CALL_INDEX] = 0;
            // The inpatient settlement reads the data source (test data when Normal); a context
            // from the card reader starts without one.
            if (!this.context.ContainsKey(EK黑龙.数据来源))
            {
                this.context[EK黑龙.数据来源] = "";
            }
            try
            {
                string[] param = YBCommUtil.GetYbParam(ID);
                if (param == null || param.Length < 8 || string.IsNullOrWhiteSpace(param[0]))
                {
                    throw new Exception("黑龙江医保参数未配置或为空");
                }
                URL = param[0];
                CONTEXT_VERSION = param[1];
                PRIVATE_KEY_SM4 = param[2];
                PRIVATE_KEY = param[3];
                USER = param[4];
                KEY = param[5];
                AREA_CODE = param[6];
                READ_CAR_NET_CODE = param[7];
                if (!string.IsNullOrWhiteSpace(AREA_CODE))
                {
                    if (AREA_CODE.Contains(";"))
                    {
                        var areaArray = AREA_CODE.Split(';');
                        AREA_CODE_Map = new List<string>(areaArray);
                        AREA_CODE = areaArray[0];
                    }
                }
                else
                {
                    AREA_CODE = RenneZa.His.Common.His.his.YBCenterCode;
                }
                if (DEPT_LIST == null)
                {
                    DEPT_LIST = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData(RenneZa.His.Common.HisCache.HisLocalCacheUtil.Department);
                }
                IS_INITED = true;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBContext GetContext()
        {
            return context;
        }

        /// <summary>
        /// Shows the card-reading dialog with the plug-in's queries attached and returns the
        /// selected patient. Cancelling throws a YBException with IsCancel set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBPatient> GetPatients()
        {
            RaldaVioReadCardFgm fgm = new RaldaVioReadCardFgm();
            fgm.Model.DevInfo = READ_CAR_NET_CODE;
            fgm.Model.Init(true);
            fgm.Model.OnQueryPatients = LoadPatientData;
            fgm.Model.OnQueryManTe = LoadFeeDetails;
            fgm.Model.OnCheckDaiYu = LoadTreatmentInfo;
            fgm.Model.OnQueryLeiJi = LoadCumulativeInfo;
            fgm.Model.OnQuery5205 = LoadFeeDetails2;
            fgm.Model.OnQuery5302 = LoadPersonalFixedMedicines;
            fgm.Model.OnQuery5303 = LoadPeriodData;
            fgm.Model.OnQuery5304 = LoadReferralMedicines;
            FragmentDialogWindow win = new FragmentDialogWindow(fgm);
            if (win.ShowDialog() != true || fgm.Model.SelectedPatient == null)
            {
                throw new YBException("取消操作！", context) { IsCancel = true };
            }
            return new List<YBPatient> { fgm.Model.SelectedPatient };
        }

        /// <summary>
        /// 通用调用: sends one transaction (code, its input) to the centre and returns the reply's
        /// output as text in result. A refusal by the centre is returned, not thrown.
        /// </summary>
        public static YBException CallService(YBContext context, string infno, string infoName,
            IDictionary<string, object> input, ref string result, string insuplc_admdvs = "", bool isDownloadFile = false, string mdtrtarea_admvs = "", bool multTime = false)
        {
            result = "";
            string inputLog = "";
            string outputLog = "";
            try
            {
                if (!context.ContainsKey(CONTEXT_CALL_INDEX) || context[CONTEXT_CALL_INDEX] == null)
                {
                    context[CONTEXT_CALL_INDEX] = 0;
                }
                context[CONTEXT_CALL_INDEX] = (int)context[CONTEXT_CALL_INDEX] + 1;
                var his = RenneZa.His.Common.His.his;
                string msgid = his.YBHospitalCode + DateTime.Now.ToString("yyyyMMddHHmmss")
                    + context[CONTEXT_CALL_INDEX].ToString().PadLeft(4, '0');
                var head = new Dictionary<string, object>();
                head["infno"] = infno;
                head["msgid"] = msgid;
                head["mdtrtarea_admvs"] = string.IsNullOrEmpty(mdtrtarea_admvs) ? AREA_CODE : mdtrtarea_admvs;
                head["insuplc_admdvs"] = string.IsNullOrEmpty(insuplc_admdvs) ? AREA_CODE : insuplc_admdvs;
                head["recer_sys_code"] = USER;
                head["dev_no"] = READ_CAR_NET_CODE;
                head["dev_safe_info"] = "";
                head["cainfo"] = "";
                head["signtype"] = "";
                head["infver"] = CONTEXT_VERSION;
                head["opter_type"] = "1";
                head["opter"] = string.IsNullOrWhiteSpace(his.UserYbCode) ? his.UserId.ToString() : his.UserYbCode;
                head["opter_name"] = his.UserName;
                head["inf_time"] = DateTime.Now.ToString(DateTimeFormat);
                head["fixmedins_code"] = his.YBHospitalCode;
                head["fixmedins_name"] = his.HospitalName;
                head["sign_no"] = SIGN_NO;
                head["input"] = ENCRYPTION_CODES.Contains(infno) ? SignInput(input) : input;
                context[$"{CONTEXT_CALL_INDEX}.{infno}{CONTEXT_VERSION}"] = msgid;

                string json = JsonConvert.SerializeObject(head);
                inputLog = $"URL：{URL}，参数：{json}";
                HttpContent content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(json));
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                using (var hc = new HttpClient())
                {
                    hc.Timeout = TimeSpan.FromSeconds(120);
                    var response = hc.PostAsync(new Uri(URL), content).Result;
                    response.EnsureSuccessStatusCode();
                    if (isDownloadFile)
                    {
                        byte[] arr = response.Content.ReadAsByteArrayAsync().Result;
                        var saveDir = AppDomain.CurrentDomain.BaseDirectory + "Down";
                        if (!System.IO.Directory.Exists(saveDir))
                        {
                            System.IO.Directory.CreateDirectory(saveDir);
                        }
                        string fileName = input.ContainsKey("filename") ? input["filename"]?.ToString() : msgid;
                        saveDir = System.IO.Path.Combine(saveDir, fileName);
                        System.IO.File.WriteAllBytes(saveDir, arr);
                        outputLog = $"保存路径：{saveDir}";
                        result = saveDir;
                        return null;
                    }
                    var resContent = response.Content.ReadAsStringAsync().Result;
                    outputLog = $"\r\n返回值：{resContent}";
                    var reply = JsonConvert.DeserializeObject<Dictionary<string, object>>(resContent);
                    if (reply == null || !reply.ContainsKey("infcode"))
                    {
                        return new YBException($"医保返回格式错误：{resContent}", context);
                    }
                    if ("0".Equals(reply["infcode"]?.ToString()))
                    {
                        object output = reply.ContainsKey("output") ? reply["output"] : null;
                        result = output is string text
                            ? (DECRYPT_FIELDS.Contains(infno) ? DesignOutput(text) : text)
                            : JsonConvert.SerializeObject(output);
                        outputLog = $"{outputLog}\r\n业务数据：{result}";
                        return null;
                    }
                    return new YBException(reply.ContainsKey("err_msg") ? reply["err_msg"]?.ToString() : resContent, context);
                }
            }
            catch (YBException ex)
            {
                outputLog = outputLog + "\r\n医保异常：" + ex.Message;
                return ex;
            }
            catch (Exception ex)
            {
                Exception innerException = FindInnerException(ex);
                context.Exception = innerException ?? ex;
                outputLog = outputLog + "\r\n医保异常：" + (innerException ?? ex).Message;
                return new YBException((innerException ?? ex).Message, context);
            }
            finally
            {
                YBLogger.Log(ID, $"{infno}:{infoName}", inputLog, outputLog);
            }
        }
    }
}
