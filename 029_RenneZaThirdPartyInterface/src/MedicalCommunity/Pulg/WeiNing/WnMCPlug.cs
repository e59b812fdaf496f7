/*
 * Bridges the HIS client to a native medical-insurance library through one exported function,
 * XTFW_JKHS, which takes a business code and an XML payload and returns an ANSI XML reply that is
 * deserialized into CHSS. Init runs first: it registers a logger, picks the operator id and loads
 * the dosage-form and unit dictionaries. PostLoginInfo sends the login XML and caches it in the
 * static LoginXML. PostPatientInfo reuses that cached login, building it if absent, wrapped in
 * CDATA ahead of the patient XML. Both methods warn on STATUS "-1" but still return true, and
 * return false only after catching an exception.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.ThirdParty.Interface.Utils;
using log4net;
using System.Text;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    public partial class WnMCPlug : MCBase
    {
        private string userId;
        private int ID;
        private string sysCode;//业务系统端标识
        /// <summary>
        /// Static, so it is shared by every instance. It holds the login XML without the CDATA
        /// wrapper, set by PostLoginInfo or lazily by PostPatientInfo.
        /// </summary>
        private static string LoginXML;
        private System.Collections.Generic.Dictionary<string, string> jxMap = new System.Collections.Generic.Dictionary<string, string>();
        private System.Collections.Generic.Dictionary<object, object> unitMap;

        /// <summary>
        /// The relative library path is resolved when XTFW_JKHS is first called, so a missing file
        /// surfaces there as DllNotFoundException, which both Post methods catch. CharSet.Ansi
        /// marshals the StringBuilder arguments as ANSI text, matching the PtrToStringAnsi reads of
        /// the result.
        /// </summary>
        [DllImport("Libs/WinningChssInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static nint XTFW_JKHS(StringBuilder YWGNDM, StringBuilder YWXML);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Init()
        {
            RenneZa.ThirdParty.Interface.Utils.BiiLogger.RegisterLog(this.ID, log4net.LogManager.GetLogger(("wn")));
            // Prefers JobNumber and falls back to the numeric UserId when JobNumber is null, empty
            // or whitespace.
            userId = string.IsNullOrWhiteSpace(His.Common.His.his.JobNumber) ? His.Common.His.his.UserId.ToString() : His.Common.His.his.JobNumber;
            // Loads the dictionaries only while jxMap is empty, so repeated Init calls on one
            // instance skip the cache reads.
            if (jxMap.Count == 0)
            {
                var jx = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict(("药剂"));
                // Maps each entry's Id to its Name. A duplicate Id makes ToDictionary throw
                // ArgumentException.
                jxMap = jx?.ToDictionary(k => k.Id, v => v.Name);
                var units = His.Common.HisCache.HisLocalCacheUtil.LoadTableData(His.Common.HisCache.HisLocalCacheUtil.Project_Unit, null, "");
                unitMap = units?.ToDictionary(k => k, v => v);
            }
            #region 加载字典表
            ThirdDictUtils.InitDictData();
            #endregion
        }

        // 登录信息交互
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool PostLoginInfo(int buzType = 0)
        {
            try
            {
                #region 构建业务XML
                var xmlString = XmlHelper.Serialize(this.getLoginInfo(), false);

                // 去除 XMLNS 命名空间属性
                xmlString = XmlHelper.RemoveXMLNamespaces(xmlString);
                // Embeds the serialized login as character data, so the library receives it as
                // text rather than nested markup.
                var k = "<![CDATA[" + xmlString + "]]>";
                #endregion
                // A buzType of 1 selects the inpatient login code; any other value uses the
                // default login code.
                var result = XTFW_JKHS(new StringBuilder(buzType == 1 ? WnBuzCode.CODE_LOGIN_ZY : WnBuzCode.CODE_LOGIN), new StringBuilder(k));
                var resultXml = Marshal.PtrToStringAnsi(result);
                var d = XmlHelper.Deserialize<CHSS>(resultXml);
                // A "-1" status only shows a warning. Execution continues, stores the login XML
                // and returns true.
                if (d.STATUS == "-1")
                {
                    WdWinUtils.WinConfirm("医保服务器连接异常：" + d.MSG + "", "系统提示");
                }
                // Cached without the CDATA wrapper, because PostPatientInfo adds its own wrapper.
                LoginXML = xmlString;
                return true;
            }
            catch (DllNotFoundException r)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.ResetColor();
                WdWinUtils.WinConfirm("调用医保系统失败：" + r.Message + "", "系统提示");
            }
            catch (EntryPointNotFoundException r)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("找不到医保函数：" + r.Message);
                Console.ResetColor();
                WdWinUtils.WinConfirm("调用远程调用医保函数失败：" + r.Message + "", "系统提示");
            }
            catch (Exception r)
            {
                WdWinUtils.WinConfirm("调用医保接口-登录-错误提示：" + r.Message + "", "系统提示");
            }
            return false;
        }

        /// <summary>
        /// 参保人员登记（参保人员登记包含住院和门诊）
        /// </summary>
        /// <param name="patient">主诊信息</param>
        /// <param name="buzType">业务类型(门诊挂号/住院登记)</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool PostPatientInfo(dynamic patient, int buzType = 0)
        {
            if (patient == null)
            {
                return false;
            }
            try
            {
                var businessCode = WnBuzCode.CODE_JBXX;
                var k = "";
                // Covers the case where PostLoginInfo never stored a login.
                if (string.IsNullOrWhiteSpace(LoginXML))
                {
                    LoginXML = XmlHelper.RemoveXMLNamespaces(XmlHelper.Serialize(this.getLoginInfo(), false));
                }
                string info = this.getPatientInfoXML(patient, 1, buzType);
                if (buzType == 1)
                {
                    // For inpatient registration, a non-null IsSelf selects CODE_JBXX_ZY,
                    // otherwise CODE_ZY_RYDJ. A missing member on the dynamic patient throws at
                    // runtime and lands in the general catch.
                    businessCode = patient.IsSelf != null ? WnBuzCode.CODE_JBXX_ZY : WnBuzCode.CODE_ZY_RYDJ;

                    string CardId = this.getAdmissionInfoXML(patient);
                    // Appends the closing body and message tags after the patient and admission
                    // fragments.
                    k = "<![CDATA[" + LoginXML + "]]>" + info + CardId + "</body></message>";//插入门诊挂号号码

                }
                else
                {
                    k = "<![CDATA[" + LoginXML + "]]>" + info + "</body></message>";
                }
                var output = XTFW_JKHS(new StringBuilder(businessCode), new StringBuilder(k));
                // A malformed or null reply fails here and is reported through the general catch.
                var d = XmlHelper.Deserialize<CHSS>(Marshal.PtrToStringAnsi(output));
                if (d.STATUS == "-1")
                {
                    WdWinUtils.WinConfirm("连接医保服务器异常：" + d.MSG + "", "系统提示");
                }

                return true;
            }
            catch (DllNotFoundException r)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.ResetColor();
                WdWinUtils.WinConfirm("调用医保系统失败：" + r.Message + "", "系统提示");
            }
            catch (EntryPointNotFoundException r)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("找不到医保函数：" + r.Message);
                Console.ResetColor();
                WdWinUtils.WinConfirm("调用远程调用医保函数失败：" + r.Message + "", "系统提示");
            }
            catch (Exception r)
            {
                WdWinUtils.WinConfirm("调用医保接口-参保人员登记-错误提示：" + r.Message + "", "系统提示");
            }
            // Reached only after one of the catch blocks has shown its dialog.
            return false;
        }
    }
}
