/*
 * Backs a patient-list screen that searches an external referral web service for received patients
 * and hands the chosen row back to its owner. InitDatas must run first: it builds the reason and
 * sex lookup maps, sets a default date range of the last seven days, and creates both commands.
 * The search command reads the filter properties, Base64-encodes them, calls the service, and
 * decodes the XML reply into the JieZhenPatientDatas rows. Picking a row passes PatientRow to
 * SelectedJieZhenAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Client.Sql;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    public class JieZhenPatientListFgmVM : ListViewModel<System.Dynamic.ExpandoObject>
    {
        public DateTime BeginDate
        {
            get => GetDateTime(nameof(BeginDate));
            set => SetValue(value, nameof(BeginDate));
        }

        public DateTime EndDate
        {
            get => GetDateTime(nameof(EndDate));
            set => SetValue(value, nameof(EndDate));
        }


        /// <summary>
        ///     患者姓名
        /// </summary>
        public string PatientName
        {
            get => GetString(nameof(PatientName));
            set => SetValue(value, nameof(PatientName));
        }

        /// <summary>
        ///     患者身份证号
        /// </summary>
        public string PatientIdNo
        {
            get => GetString(nameof(PatientIdNo));
            set => SetValue(value, nameof(PatientIdNo));
        }

        /// <summary>
        ///     患者病历号
        /// </summary>
        public string PatientRecNo
        {
            get => GetString(nameof(PatientRecNo));
            set => SetValue(value, nameof(PatientRecNo));
        }

        /// <summary>
        /// Holds one ExpandoObject per queue-list element in the last successful reply, and is null
        /// while a search runs or after it fails.
        /// </summary>
        public List<dynamic> JieZhenPatientDatas
        {
            get => (List<dynamic>) GetValue(nameof(JieZhenPatientDatas));
            set => SetValue(value, nameof(JieZhenPatientDatas));
        }

        /// <summary>
        /// The currently selected row, which is one of the JieZhenPatientDatas entries or null.
        /// </summary>
        public dynamic PatientRow
        {
            get => GetValue(nameof(PatientRow));
            set => SetValue(value, nameof(PatientRow));
        }

        public Dictionary<dynamic, dynamic> SexDatas
        {
            get => (Dictionary<dynamic, dynamic>) GetValue(nameof(SexDatas));
            set => SetValue(value, nameof(SexDatas));
        }

        public Dictionary<dynamic, dynamic> ReasonDatas
        {
            get => (Dictionary<dynamic, dynamic>) GetValue(nameof(ReasonDatas));
            set => SetValue(value, nameof(ReasonDatas));
        }

        public ICommand SearchCommand
        {
            get => (ICommand) GetValue(nameof(SearchCommand));
            set => SetValue(value, nameof(SearchCommand));
        }

        public ICommand CommandSelectedRow
        {
            get => (ICommand) GetValue(nameof(CommandSelectedRow));
            set => SetValue(value, nameof(CommandSelectedRow));
        }

        /// <summary>
        /// Set by the owning view; SelectedRowClose calls it with the chosen row.
        /// </summary>
        internal Action<dynamic> SelectedJieZhenAction;

        /// <summary>
        /// Any exception, such as a duplicate code in the sex group data, is shown as a warning and
        /// skips the remaining steps, so the dates and commands stay unset.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                dynamic reasonData = new System.Dynamic.ExpandoObject();
                reasonData.CODE = "1";
                reasonData.NAME = nameof(reasonData.CODE);
                dynamic reason2Data = new System.Dynamic.ExpandoObject();
                reason2Data.CODE = "2";
                reason2Data.NAME = nameof(reason2Data.CODE);
                dynamic reason3Data = new System.Dynamic.ExpandoObject();
                reason3Data.CODE = "3";
                reason3Data.NAME = nameof(reason3Data.CODE);
                dynamic reason4Data = new System.Dynamic.ExpandoObject();
                reason4Data.CODE = "4";
                reason4Data.NAME = nameof(reason4Data.CODE);
                dynamic reason5Data = new System.Dynamic.ExpandoObject();
                reason5Data.CODE = "5";
                reason5Data.NAME = nameof(reason5Data.CODE);
                var reasonData1 = new List<dynamic>();
                reasonData1.Add(reasonData);
                reasonData1.Add(reason2Data);
                reasonData1.Add(reason3Data);
                reasonData1.Add(reason4Data);
                reasonData1.Add(reason5Data);
                // ToDictionary keys the reason map on the codes "1" to "5", so a repeated code
                // would throw here.
                ReasonDatas = reasonData1.ToDictionary(k => k.CODE, v => v.NAME);

                var sexDatas = HisLocalCacheUtil.LoadGroupData("SEX_CODE");
                // Turns the cached SEX_CODE group into a CODE-to-NAME lookup, assuming each item
                // exposes CODE and NAME members.
                SexDatas = sexDatas.Cast<dynamic>().ToDictionary(k => k.CODE, v => v.NAME);

                BeginDate = DateTime.Now.AddDays(-7);
                EndDate = DateTime.Now;
                SearchCommand = new ActionCommand(SearchJieZhenPatient, 100);
                CommandSelectedRow = new ActionCommand(SelectedRowClose, 0);
            }
            catch (Exception exception)
            {
                Messager?.Warning(exception.Message);
            }
        }

        /// <summary>
        /// Runs behind SearchCommand. Every failure path ends in either an alert or a warning, and
        /// the loading indicator is always hidden in the finally block.
        /// </summary>
        private async void SearchJieZhenPatient(dynamic obj)
        {
            try
            {
                Loading?.Show(null);
                // Clears the old results first, so a failed search leaves no stale rows on screen.
                JieZhenPatientDatas = null;
                // The service URL comes from a module parameter, and a missing value becomes an
                // empty string.
                var mApplyUrl = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100143, "") ?? "";
                const string sServiceName = "RenneZa.ZhuanZhen";
                // Both dates are sent as short-format date strings and then Base64-encoded, just
                // like the other text filters.
                var sBeginDate = ReceivePatientUtils.EncodeBase64(DateTimeUtil.DateFormatString(BeginDate, DateTimeUtil.DateFormatShort));
                var sEndDate = ReceivePatientUtils.EncodeBase64(DateTimeUtil.DateFormatString(EndDate, DateTimeUtil.DateFormatShort));
                var sSourceCode = ReceivePatientUtils.EncodeBase64(His.Common.His.his.PlatformCode);
                var sPatientName = ReceivePatientUtils.EncodeBase64(PatientName);
                var sPatientIdNo = ReceivePatientUtils.EncodeBase64(PatientIdNo);
                var sPatientRecNo = ReceivePatientUtils.EncodeBase64(PatientRecNo);

                var webServiceProxy = new WebServiceProxy(mApplyUrl, sServiceName);
                // Slots 8, 9 and 10 start as 0, false and "" and are read back after the call. If
                // the proxy leaves them unchanged, parsing the empty string throws, and the catch
                // shows a warning.
                var args = new object[] {sSourceCode, sPatientName, sPatientIdNo, "", sPatientRecNo, sBeginDate, sEndDate, "", 0, false, ""};
                await webServiceProxy.ExecuteQuery(sServiceName, args);

                int Code = (int) args[8];
                bool Success = (bool) args[9];
                string Parameters = args[10]?.ToString();
                var xml = XElement.Parse(Parameters);
                // A reply counts as a success only when the flag is true and the code equals 1.
                // Any other combination shows the decoded error text.
                if (Success && Code == 1)
                {
                    var beds = new List<dynamic>();
                    // Each child element becomes a property named after the element and holding
                    // its Base64-decoded text. A repeated child name overwrites the earlier value.
                    foreach (var item in xml.Descendants("排队列表"))
                    {
                        dynamic data = new System.Dynamic.ExpandoObject();
                        var hashH = (IDictionary<string, object>) data;
                        foreach (var kv in item.Elements())
                            hashH[kv.Name.ToString()] = ReceivePatientUtils.DecodingBase64(kv.Value);
                        beds.Add(data);
                    }

                    JieZhenPatientDatas = beds;
                }
                else
                {
                    // If the reply has no error element, Element returns null. Reading Value then
                    // throws, and the catch shows a warning instead of the alert.
                    var strErrmsg = ReceivePatientUtils.DecodingBase64(xml.Element("错误信息").Value);
                    WdWinUtils.Alert(strErrmsg, "错误");
                }
            }
            catch (Exception exception)
            {
                Messager?.Warning(exception.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Runs behind CommandSelectedRow and does nothing until a row is selected.
        /// </summary>
        private void SelectedRowClose(dynamic obj)
        {
            if (PatientRow == null)
                return;
            SelectedJieZhenAction?.Invoke(PatientRow);
        }
    }
}
