/*
 * Builds and sends a fee-status update to the insurance service, sets up the reconciliation
 * screen, and supplies shared helpers for dates and field display. UpdateCaseCostDetailStatus
 * wraps three values in XML, passes it through inputFormat and CallSvr under trade code 9008, and
 * turns any failure into a YBException. InitDuiZhang stores the view model, field maps, panel and
 * commands that the reconciliation handlers use later. InitYbDuiZhang reads DuiZhangViewModel, so
 * InitDuiZhang must run first. The AddGroupProperty overloads and GetFieldValueByKey use the
 * static FieldValueMap to turn stored codes into display text, and AddGroupProperty also uses
 * ShowFieldMap to decide which fields are visible.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System;
    using System.Windows;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Service;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.Common;
    using RenneZa.Common.Command;

    /// <summary>
    /// 银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 上传费用
        /// <summary>
        /// 上传费用
        /// </summary>
        /// <param name="detail">上传费用</param>
        public override void BuildCaseCostDetail(YBUploadCostDetail detail)
        {
        }

        /// <summary>
        /// 更新费用状态 [上传费用时调用]
        /// </summary>
        /// <param name="statusInfo">费用状态</param>
        public override void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo)
        {
            try
            {
                // The three values are taken as object, so String.Format writes each one with
                // ToString. A null value becomes an empty element, such as <zcxh></zcxh>.
                object sfmxh = statusInfo.CostDetail.CaseInfo.sfmxh;
                object zcxh = statusInfo.CostDetail.CaseInfo.zcxh;
                object newStatus = statusInfo.NewStatus;

                string body = @"<contentsss>";
                body += String.Format(@"<sfmxh>{0}</sfmxh>", sfmxh);
                body += String.Format(@"<zcxh>{0}</zcxh>", zcxh);
                body += String.Format(@"<bczt>{0}</bczt>", newStatus);
                body += "</contentsss>";

                // inputFormat is a format string whose {0} placeholder receives the body built
                // above, giving the full request XML.
                string astr_jysr_xml = string.Format(inputFormat, body);
                string astr_jysc_xml = "";
                YBException exception = null;

                // CallSvr reports failure by returning a YBException rather than throwing it. The
                // reply left in astr_jysc_xml is not read afterwards, so only success or failure
                // matters here.
                exception = CallSvr(context, "9008", "9008_element_upload", astr_jysr_xml, ref astr_jysc_xml, false);

                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (YBException)
            {
                // The YBException thrown just above, or one raised by CallSvr, is passed on
                // unchanged so it is not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is recorded on the shared context and rethrown as a YBException.
                // Callers therefore only ever see YBException from this method.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        #endregion

        #region 对账
        /// <summary>
        /// 对账界面数据模型
        /// </summary>
        private YBDuiZhangVMBase DuiZhangViewModel
        {
            get { return duiZhangViewModel; }
            set { duiZhangViewModel = value; }
        }

        private GzOrg.Fragments.GzOrgDuiZhangPanelVM DuiZhangPanelVM
        {
            get { return duiZhangPanelViewModel; }
            set { duiZhangPanelViewModel = value; }
        }

        private void InitYbDuiZhang()
        {
            // This writes DUI_ZHANG_MODE into a new context, keyed by its own value. It
            // dereferences DuiZhangViewModel, which is only assigned in InitDuiZhang.
            DuiZhangViewModel.NewYbContext()[DUI_ZHANG_MODE] = DUI_ZHANG_MODE;
            // The service is created once and reused by every later call, because the null check
            // skips re-creation.
            if (baseLineService == null)
            {
                //对账服务
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }
        }

        /// <summary>
        /// 初始化对账界面
        /// </summary>
        /// <param name="vm">界面数据模型</param>
        public override void InitDuiZhang(YBDuiZhangVMBase vm)
        {
            // This enables the local refund table for the reconciliation screen.
            vm.IsHaveRefund = true;//是否支持本地退费表
            DuiZhangViewModel = vm;

            vm.InsureTypeMap = FieldValueMap["ylfl"];
            vm.QingSuanTypeMap = FieldValueMap["jsfs"];
            // Each key maps a screen field to a source column. Some columns feed two keys: ksmc
            // fills both code and name, and cfh fills both caseNo and medNo.
            var stationNameMap = new Dictionary<string, string>()
            {
                { "code", "ksmc" }, { "name", "ksmc" }, { "areaCode", "hospOrg" }, { "deptNo", "ksbm" }, { "doctorName", "kdys" }, { "doctorNo", "kdysid" }, { "discDate", "sysj" }, { "admDate", "ryrq" }, { "areaName", "dydz" }, { "empName", "kpr" }, { "srtCode", "jylsh" }, { "invoiceNo", "sfdjh" }, { "maxlimit", "zbxe" }, {"caseNo","cfh"}, { "medNo", "cfh" }, { "actCode", "rylsh" }, { "orgCode", "yljgmc" }
            };
            // The same map serves both the patient list and the HIS result, so changing it affects
            // both views.
            vm.SetPatientFieldMap(stationNameMap);
            vm.SetHisResultPatientFieldMap(stationNameMap);

            // Results from the insurance side use their own column names, so they need a separate
            // map.
            vm.SetYBResultPatientFieldMap(new Dictionary<string, string>()
            {
                { "name", "yhxm" },
                { "maxlimit", "jxfy" },
                { "deptName", "kkjgmc" },
                { "medFeeSumamt", "ylzfy"},
                { "totalPayment", "ljpay"},
                { "overallplanning","tczfy" },
                { "basemedinsurance","jbyld" },
            });

            var panel = new GzOrg.Fragments.GzOrgDuiZhangPanel();
            // The panel's model is kept so that later reconciliation handlers can read the panel's
            // inputs.
            DuiZhangPanelVM = panel.Model;
            vm.SetDuiZhangPanel(panel);

            // The search button runs DuiZhangBtn_Click, and the panel's own button runs the
            // upload-reconciliation routine.
            vm.SearchCommand = new ActionCommand(o => DuiZhangBtn_Click(), 500);
            panel.Model.DuiZhangCommand = new ActionCommand(o => DuiZhangMedicalUploadReconciliationDetail(), 500);

            vm.GuiShuTypeMap = new Dictionary<string, string>()
            {
                { "1", "本地" }, { "2", "异地" }
            };
            // This starts empty rather than as either of the two codes listed above.
            vm.GuiShuType = "";
        }

        /// <summary>
        /// 根据key获取value
        /// 如果没查到。就直接返回key
        /// </summary>
        /// <param name="code"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetFieldValueByKey(string code, string key)
        {
            if (!string.IsNullOrWhiteSpace(key)
                && FieldValueMap.ContainsKey(code)
                && FieldValueMap[code].ContainsKey(key))
            {
                return FieldValueMap[code][key];
            }
            return key;
        }

        /// <summary>
        /// 根据业务类型确定是不是门诊
        /// </summary>
        /// <param name="ylType"></param>
        /// <returns></returns>
        private bool IsMenZhen(string ylType)
        {
            // Commas on both sides force a whole-code match. "0120" finds ",0120,", while "012"
            // builds ",012," and is not found. An empty or null ylType gives ",,", which is also
            // absent, so the result is false.
            return ",0120,0220,0320,".Contains($",{ylType},");
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 获取字符串日期
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string GetStrDate(object obj)
        {
            // A null object becomes "". Any text that DateTime.TryParse rejects falls back to
            // today's date, so the result is always an eight-digit yyyyMMdd string.
            string str = obj?.ToString() ?? "";
            if (DateTime.TryParse(str, out DateTime dt))
            {
                return dt.ToString("yyyyMMdd");
            }
            return DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// 获取字符串日期
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string GetStrDateTime(object obj)
        {
            // This works like GetStrDate but keeps the time, and an unparsable input also falls
            // back to the current moment.
            string str = obj?.ToString() ?? "";
            if (DateTime.TryParse(str, out DateTime dt))
            {
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 时间转成字符串
        /// </summary>
        /// <param name="dtm"></param>
        /// <returns></returns>
        private static string DateToStr(DateTime? dtm)
        {
            // Null yields "" rather than null. Other values are formatted with the shared
            // DateFormat.
            if (dtm == null)
            {
                return "";
            }
            return dtm?.ToString(DateFormat);

        }

        /// <summary>
        /// 生成分组对象
        /// </summary>
        /// <param name="xeleRow">数据行</param>
        /// <param name="code">输入参数的Key</param>
        /// <param name="name">显示名称</param>
        /// <param name="showName">显示Key</param>
        /// <param name="valueCode">显示Value</param>
        /// <param name="isShow">显示</param>
        /// <returns></returns>
        private YBJieSuanPropertyGroup AddJieSuanPropertyGroup(XElement xeleRow, string code, string name, string showName = "", string valueCode = "", bool isShow = false)
        {
            // Each call creates a new one-property group whose Id comes from the row's ajsid
            // element. If ajsid or the code element is missing, .Value is read on null and throws
            // NullReferenceException.
            YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup { Id = xeleRow.Element("ajsid").Value, Name = "结算信息" };
            group.Add(code, name, xeleRow.Element(code).Value, isShow, showName, valueCode);
            return group;
        }

        /// <summary>
        /// 基本信息添加属性
        /// </summary>
        /// <param name="group"></param>
        /// <param name="code"></param>
        /// <param name="xeleRow"></param>
        private static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, XElement xeleRow)
            where T : YBProperty
        {
            string validCode = "";
            // The element is looked up first by the all-lowercase name, then by the all-uppercase
            // name, and lowercase wins when both exist. A mixed-case element name matches neither,
            // and the property is then skipped without error.
            if (xeleRow.Elements(code.ToLower()).Any())
            {
                validCode = code.ToLower();
            }
            else if (xeleRow.Elements(code.ToUpper()).Any())
            {
                validCode = code.ToUpper();
            }
            if (string.IsNullOrWhiteSpace(validCode))
            {
                return;
            }
            code = validCode;

            string name = code;
            string showName = code;
            bool isShow = false;
            // A ShowFieldMap entry supplies the display label and also makes the field visible.
            // Fields without an entry stay hidden and show their own code as the label.
            if (ShowFieldMap.ContainsKey(code))
            {
                showName = ShowFieldMap[code];
                isShow = true;
            }
            string value = xeleRow.Element(code)?.Value;
            string valueCode = value;
            // The raw code is kept in valueCode and the translated text in value. When no
            // translation exists, both hold the same string.
            if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(valueCode))
            {
                value = FieldValueMap[code][valueCode];
            }
            group.Add(code, name, value, isShow, showName, valueCode);
        }

        /// <summary>
        /// This overload takes the value directly instead of reading it from an XElement. It
        /// applies the same visibility and code-to-text rules.
        /// </summary>
        private static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value)
            where T : YBProperty
        {
            string name = code;
            string showName = code;
            bool isShow = false;
            if (ShowFieldMap.ContainsKey(code))
            {
                showName = ShowFieldMap[code];
                isShow = true;
            }
            string valueCode = value;
            if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(valueCode))
            {
                value = FieldValueMap[code][valueCode];
            }
            group.Add(code, name, value, isShow, showName, valueCode);
        }

        /// <summary>
        /// 医生代码通过医生ID查詢
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string FindYBCodeById(string id, string defValue = "")
        {
            // The optional defValue is passed through unchanged to HisUtils.FindJobNumberById.
            return HisUtils.FindJobNumberById(id, defValue);
        }
        #endregion

    }
}
