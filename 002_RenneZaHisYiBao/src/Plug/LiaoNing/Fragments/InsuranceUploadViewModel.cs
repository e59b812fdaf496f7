using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using BribeFen.TDataDriver;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<string, string> UploadStatusMap
        {
            get { return (Dictionary<string, string>)GetValue("_UploadStatusMap"); }
            set { SetValue(value, "_UploadStatusMap"); }
        }

        public string UploadStatus
        {
            get { return GetString("_UploadStatus"); }
            set { SetValue(value, "_UploadStatus"); }
        }

        public ICommand SearchCommand {
            get { return (ICommand)GetValue("_SearchCommand"); }
            set { SetValue(value, "_SearchCommand"); }
        }

        public ICommand UploadCommand
        {
            get { return (ICommand)GetValue("_UploadCommand"); }
            set { SetValue(value, "_UploadCommand"); }
        }

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("_CommandPage"); }
            set { SetValue(value, "_CommandPage"); }
        }

        public List<Object> RecList
        {
            get => (List<Object>)GetValue("_RecList");
            set => SetValue(value, "_RecList");
        }

        public dynamic SelectedRec
        {
            get { return GetValue("_SelectedRec"); }
            set { SetValue(value, "_SelectedRec"); }
        }

        public ICommand SettingsCommand {
            get { return (ICommand)GetValue("_SettingsCommand"); }
            set { SetValue(value, "_SettingsCommand"); }
        }

        /// <summary>
        /// Any non-int parameter, including null, loads the first page.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int value)
            {
                this.Load(value);
            }
            else
            {
                this.Load(0);
            }
        }

#if false // the upload of another version (YiBaoUtil BS3030, FacadeApi, ParaConfig, HisConvertUtil, ModelBase, InsureAgentUtil); the command runs the tab's own RegisterPatientInfo
        async private void OnUploadCommand(Object obj)
        {
            // 组合数据
            if (this.SelectedRec is Dictionary<string, object> oItem)
            {
                try
                {
                    // A non-int obj skips the upload but still reaches the reload below.
                    if (obj is int uploadType)
                    {
                        var func = "BS3030";

                        var argument = YiBaoUtil.GetCommonArgument(oItem, func, 0, ModuleId,ModuleGroupID);
                        var coursrinfo = new List<Dictionary<string, object>>();
                        var otherInformations = new Dictionary<string, object>();
                        // When no BsPubClac row is found, the whole fee block is skipped.
                        // coursrinfo then stays empty and otherInformations stays empty, so
                        // hyspmrInfo and givCerInfo are left out of data.
                        if ((await ModelBase.GetList("model:BsPubClac", new
                        {
                            PATIENT_ID = oItem["PATIENT_ID"],
                            INHOSPITAL_TIMES = oItem["INHOSPITAL_TIMES"],
                            first = 1
                        })).FirstOrDefault() is Dictionary<string, object> cost)
                        {
                            // A missing ALL_CLAC_LOCAL_AMT counts as zero. A non-numeric value
                            // throws and ends in the general catch. For example, 1234.5 becomes
                            // "1234.50" in both fields below.
                            decimal allClacLocalAmt = Convert.ToDecimal(cost.GetValueOrDefault("ALL_CLAC_LOCAL_AMT","0"));
                            otherInformations["aac040"] = allClacLocalAmt.ToString("0.00");
                            otherInformations["aae019"] = allClacLocalAmt.ToString("0.00");
                            var fees = ((await YiBaoUtil.YiBaoServ.Query("model:BSPATIENTFEEDETAIL", new
                            {
                                PATIENT_ID = oItem["PATIENT_ID"],
                                INHOSPITAL_TIMES = oItem["INHOSPITAL_TIMES"]
                            })) as JContainer);
                            // If the query result is not a JContainer, fees is null and this loop
                            // throws. The general catch below then reports it in the result
                            // dialog.
                            foreach (var it in fees) {
                                var item = it.ToJsonContainer();
                                var v = new Dictionary<string, object>();
                                // v starts empty, so each GetValueOrDefault here yields its
                                // fallback, the value read from the fee row.
                                v["bbb005"] = v.GetValueOrDefault("bbb005", Convert.ToString(item["ITEM_CODE"]));
                                v["bbb006"] = v.GetValueOrDefault("bbb006", Convert.ToString(item["ITEM_NAME"]));

                                v["bbb007_1"] = v.GetValueOrDefault("bbb007_1", "0.00");    // 医保支付金额
                                v["ybselfpay"] = "";    // 超报销金额自费金额
                                v["bbb014"] = v.GetValueOrDefault("bbb014", Convert.ToString(item["ITEM_COUNT"]));
                                v["bbb015"] = v.GetValueOrDefault("bbb015", "0.00");// 自付金额

                                v["bbb007_2"] = v.GetValueOrDefault("bbb072", "0.00")
                                                                           ;
                                v["trtchrgItemLv"] = v.GetValueOrDefault("item_class_code", Convert.ToString(item["ITEM_CLASS"]));
                                v["chrgitmLv"] = v.GetValueOrDefault("element_code", Convert.ToString(item["ELEMENT_"]));
                                v["medcTypePerc"] = v.GetValueOrDefault("trtmTypeRate", "0.0");//可报比例
                                v["dose_form_code"] = v.GetValueOrDefault("dose_form_code", Convert.ToString(item["DOSEFORM_CODE"]));
                                // 添加时间
                                v["data_add_tm"] = FacadeApi.ServerDateTime;
                                coursrinfo.Add(v);
                            }
                        }
                        var diseinfo = new List<Dictionary<string, object>>();
                        var rescinfo = new List<Dictionary<string, object>>();
                        var oprninfo = new List<Dictionary<string, object>>();
                        var dieinfo = new List<Dictionary<string, object>>();
                        var dscginfo = new List<Dictionary<string, object>>();
                        var adminfo = new Dictionary<string, object>();
                        // This writes into the selected record itself. bkc091 below reads this key
                        // back, so this line must run first.
                        oItem["aae011"] = HisParamUtil.CurrentUserID;
                        var data = new Dictionary<string, object>();
                        BuildData(new HashSet<string>() {
                            "PATIENT_ID",
                            "INHOSPITAL_TIMES",
                            "ROWID",
                            "IN_DATE",
                            "OUTHOSPITAL_DATE",
                            "IN_DEPT_CODE",
                            "IN_WARD_CODE",
                            "OUT_DEPT_CODE",
                            "OUT_WARD_CODE",
                            "MAIN_DIAGNOSIS_NAME",
                            "MAIN_DIAGNOSIS_CODE",
                            "IN_STATE_NO",
                        }, oItem, adminfo);
                        adminfo["inpatient_num"] = oItem.GetValueOrDefault("SameDayInHospitalTimes", "0");
                        adminfo["in_times"] = oItem.GetValueOrDefault("SameDayInHospitalTimes", "0");
                        // 入院范围
                        adminfo["in_state_type_code"] = "12001";
                        // 离院方式
                        adminfo["Iipt_mins_self"] = "60007";
                        adminfo["in_dept_type"] = "02";
                        adminfo["out_dept_type"] = "02";
                        adminfo["cure_state_code"] = "30101";
                        adminfo["diag_kind"] = "0102010001";
                        adminfo["appy_medc_org"] = "0102010001";
                        oItem["mainDiagnosisList"] = new List<object>() {
                        };
                        var v1 = new Dictionary<string, object>();
                        v1["diag_code"] = oItem["MAIN_DIAGNOSIS_CODE"];
                        v1["diag_dept"] = oItem["OUT_DEPT_CODE"];
                        v1["diag_name"] = oItem["MAIN_DIAGNOSIS_NAME"];
                        diseinfo.Add(v1);
                        // 住院医师 住院科室
                        adminfo["chfpdrName"] = oItem.GetValueOrDefault("CHFPDR_NAME");
                        BuildData(new HashSet<string>() { "BYSYTIMES", "IN_DEPT_NAME", "OUT_HOS_DT", "IN_HOS_DT" }, oItem, adminfo);
                        BuildData(new HashSet<string>() { "IN_TIMES", "MOR_DT", "IN_HOSP_FLAG", "INJURY_DESIGNATE_CODE", "INCHA_CONFIRM_FLAG", "INJURY_NAME",
                            "INCHA_DIAG_TYPE", "INJURY_CODE", "SEND_TIME" }, oItem, data);
                        // Both blocks depend on the fee total found above. They are present
                        // together or absent together.
                        if (otherInformations.Count > 0)
                        {
                            var hyspmrInfo = new Dictionary<string, object>();
                            data["hyspmrInfo"] = hyspmrInfo;
                            hyspmrInfo["aac040"] = otherInformations["aac040"];
                        }
                        if (otherInformations.Count > 0)
                        {
                            var givCerInfo = new Dictionary<string, object>();
                            data["givCerInfo"] = givCerInfo;
                            givCerInfo["aaz627"] = adminfo.GetValueOrDefault("aaz627");
                            givCerInfo["aac040"] = otherInformations["aac040"];
                            givCerInfo["aae019"] = otherInformations["aae019"];
                            givCerInfo["aae030"] = DateTime.Now.ToString("yyyy-MM-dd");
                            givCerInfo["aae031"] = adminfo.GetValueOrDefault("aae031");
                            givCerInfo["aae013"] = null;
                            // Replace removes every "H", not only a leading one. For example,
                            // "H2101" gives "2101".
                            givCerInfo["aaa027"] = Convert.ToString(argument["HcOrg"]).Replace("H", "");
                            givCerInfo["bkc090"] = "收费";
                            givCerInfo["bkc091"] = oItem.GetValueOrDefault("aae011");

                        }
                        var a1 = new Dictionary<string, object>();
                        // The same setting is read again below for more pubHospFee fields. Both
                        // reads add to a1 after it is already placed in data.
                        if (ParaConfig.GetConfig("0100000003", false))
                        {
                            a1["quasEvtSn"] = oItem["PATIENT_ID"];// 0100000003 准入年份
                            a1["infeflag"] = "0";// 0100000003 感染标志
                        }
                        // An empty or missing VSWT_FLAG is sent as "2".
                        a1["vswtFlag"] = string.IsNullOrEmpty(
                            Convert.ToString(adminfo.GetValueOrDefault("VSWT_FLAG"))
                        ) ? "2" : Convert.ToString(adminfo.GetValueOrDefault("VSWT_FLAG"));// 0100000003 准入年份
                        a1["iprd"] = "0"; // 0100000003 早产标志
                        a1["iceuFlag"] = "0";// 0100000003 重症监护标志
                        a1["citeMedcFlag"] = "0";// 0100000003 异地就医标志
                        a1["trtmScpcPros"] = "0";// 0100000003 医疗待遇机制改革
                        a1["bychb"] = "0";// 0100000003 计划生育手术或生育_boolean
                        a1["itemMedaList"] = new List<Object>();
                        a1["iptPataAmt"] = "0";//  0100000003 住院患者个人负担_decimal
                        a1["opspPataAmt"] = "0";//  0100000003 门诊患者个人负担_decimal
                        a1["trtAddiPay"] = "0";// 0100000003  诊疗附加费用_decimal
                        a1["wipv"] = "0"; // 0100000003  精神科首次住院标志
                        data["pubHospFee"] = a1;
                        if (ParaConfig.GetConfig("0100000003", false))
                        {
                            // 门诊诊疗方式 住院类别
                            a1["trtType"] = oItem.GetValueOrDefault("IN_WAY") is string IN_WAY ? HisConvertUtil.ConvertIn2Yb(IN_WAY) : "";
                            // 住院是否取药，是否带药
                            a1["isIptMtiz"] = (oItem.GetValueOrDefault("IN_WAY") as string) == "2" ? "1" : (oItem.GetValueOrDefault("IN_WAY") as string) == "3" ? "2" : "3";
                            // 电子病历编号
                            a1["emrno"] = adminfo["PATIENT_ID"];
                        }
                        {
                            // 申报渠道
                            var dclar = new Dictionary<string, object>();
                            data["dclarBasicInfo"] = dclar;
                            dclar["sourceRegDataGather"] = DataGatherType.Hosp;
                        }
                        data["coursrinfo"] = coursrinfo;
                        data["adminfo"] = adminfo;
                        data["oprninfo"] = oprninfo;
                        data["rescinfo"] = rescinfo;
                        data["dieinfo"] = dieinfo;
                        data["dscginfo"] = dscginfo;
                        data["diseinfo"] = diseinfo;
                        // 是否签字
                        data["fileSignl"] = HisConvertUtil.ConvertIn2YbColumn("IN_WAY", (oItem.GetValueOrDefault("IN_WAY")));
                        var hsm = (await new ModelBase().Source("model:BsPubClac", new
                        {
                            PATIENT_ID = oItem["PATIENT_ID"],
                            INHOSPITAL_TIMES = oItem["INHOSPITAL_TIMES"]
                        }).GetPageData()).F();
                        // The notice does not stop the upload; the code continues to the upload
                        // call below.
                        if (hsm.GetValueOrDefault("SETTLM_FLAG", "") != "1" && uploadType == 1)
                        {
                            // 没有统计数据，提示先统计，如果上传医保时未提供统计数据，系统按零费用上传医保
                            FacadeApi.SendDialogNoticeEvent("", "没有统计数据，提示先统计，如果上传医保时未提供统计数据，系统按零费用上传医保");
                        }
                        // When the settlement query returns any entry, the upload goes out as type
                        // 3 whatever type the command passed. This override comes after the type 1
                        // check above, so that notice still uses the original type.
                        if (hsm.Any()){ 
                            uploadType = 3;
                        }

                        YiBaoUtil.ShowMessageResultWithDialog(await HisUtil.UploadRevSetl(
                            InsureAgentUtil.GetFormatInput(
                                argument,
                                data,
                                func + "(" + oItem.GetValueOrDefault("prgCode")),
                            func,
                            uploadType
                            ), "住院上传结果");
                    }
                } catch (RenneZa.Api.V2.ApiServliceResourceException ex) {
                    // Only this path returns early. It shows a blocking message box and then the
                    // result dialog, and skips the list reload at the end of the method.
                    var yrEx = ex.Details.FirstOrDefault() as YibaoModelBase;
                    if (!string.IsNullOrEmpty(yrEx?.ErrorCode))
                    {
                        MessageBox.Show($"警告：调用医保接口查询时报错{yrEx.ErrorCode},{ex.Message}");
                        var msg = new EmptyHisResult();
                        await msg.ParseData<object>(null, null, ex, 0);
                        YiBaoUtil.ShowMessageResultWithDialog(msg, "住院上传结果");
                        return;
                    }
                    YiBaoUtil.ShowMessageResultWithDialog(await new EmptyHisResult().ParseData<object>(null, null, ex), "住院上传结果");
                } catch (Exception ex)
                {
                    YiBaoUtil.ShowMessageResultWithDialog(await new EmptyHisResult().ParseData<object>(null, null, ex), "住院上传结果");
                }
                // Every other outcome, including an obj that is not an int, reloads page 0. The
                // user loses the current page and the selection.
                this.LoadData(0);
            }  
            else
            {
                // This is reached when nothing is selected or the selection is not a string-keyed
                // dictionary.
                FacadeApi.SendDialogNoticeEvent("", "请先选择记录！");
            }
        }

#endif
        /// <summary>
        /// Copies each listed key under the spelling given in fields. It falls back to the
        /// upper-case key in sourceData. A key found in neither form is left out of data, unless
        /// autoValue is non-null.
        /// </summary>
        private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData, Dictionary<string, object> data, string autoValue = null)
        {
            foreach (var key in fields)
            {
                if (sourceData.ContainsKey(key))
                {
                    data[key] = sourceData[key];
                }
                else if (sourceData.ContainsKey(key.ToUpper()))
                {
                    data[key] = sourceData[key.ToUpper()];
                }
                else if (autoValue != null)
                {
                    data[key] = "user_id";
                }
            }
        }

        private void OnSearchCommand(Object obj)
        {
            this.Load(0);
        }

#if false // the upload-settings dialog of another version: a work driver with node callbacks of four arguments and RuntimeWork, HisModule.SaveParam1 (the program's WorkDriver takes one node); nothing else opens it
        private void OnSettingsCommand(Object obj)
        {
            var driver = new WorkDriverManager();
            driver.LoadWork("Subuser", typeof(EditUploadSettingsFgm), "YiBao.Plug.LiaoNing/Xml/EditUploadSettings.xml", Encoding.UTF8);
            var configJson = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100257, "", false);
            var fgm = new EditUploadSettingsFgm();
            // NaN lets the fragment size itself to the dialog content.
            fgm.Width = double.NaN;
            fgm.Height = double.NaN;
            var work = driver.GetWork("Fragment_Page");
            work.BindingView("ExModel", fgm.mainPanel).InitDataDriver((nodeName, container, data, index) =>
            {
                // Only ContentControl containers get the stored setting; every other container
                // keeps its data.
                if (container is ContentControl contentControl)
                {
                    contentControl.DataContext = new
                    {
                        FeeOutputType = configJson,
                    };
                    return new { FeeOutputType = configJson };
                }
                return data;
            }, null);
            work.OnSubmitEvent = (v) =>
            {
                // When ExModel is not a dictionary, nothing is saved. The submit still returns
                // true.
                if (v is RuntimeWork runtime && runtime.DataContext.GetPropertyValue<Object>("ExModel", null) is IDictionary<string, object> dataModel) {
                    RenneZa.His.Common.HisModule.SaveParam1(ModuleId, HisSysParam.SYS_PA_100257, Convert.ToString(dataModel.GetValueOrDefault("FeeOutputType")));
                }
                return true;
            };
            var dialog = new FragmentDialogWindow(fgm);
            // This must be set before ShowDialog, which blocks until the dialog closes.
            fgm.ActionSubmited = (v) => dialog.Close();
            dialog.ShowDialog();
        }

        /// <summary>
        /// index is zero-based with 10 rows per page. For example, index 2 reads rows 20 to 29.
        /// </summary>
#endif
#if false // the list loader of another version (a table ORM ModelBase, InsureAgentUtil); the tab's own Load (InsuranceUploadViewModel.Load.cs) is built
        async private void LoadData(int index)
        {
            var page = 10;
            // The same list instance is cleared and refilled. A List raises no change events, so
            // the OnPropertyChanged call at the end is what refreshes the view.
            if (RecList == null) { RecList = new List<object>(); }
            else { RecList.Clear(); }
            var pager = (await new ModelBase().Table("mybs_in_patient").Where(this.GetQueryObject()).Limit((index * page), page).GetPager()).F();
            foreach (IDictionary<string, object> rec in pager.List)
            {
                var oItem = new Dictionary<string, object>
                    {
                        { "IsChecked", false },
                        { "Index", Count },
                        { "PATIENT_ID", rec.GetValueOrDefault("PATIENT_ID") },
                        { "INHOSPITAL_TIMES", rec.GetValueOrDefault("INHOSPITAL_TIMES") },
                        { "_IN_DATE", rec.GetValueOrDefault("IN_DATE") },
                        { "_OUTHOSPITAL_DATE", rec.GetValueOrDefault("OUTHOSPITAL_DATE") },
                        { "IN_STATE_NO", rec.GetValueOrDefault("IN_NO") },
                        { "CARD_NO", rec.GetValueOrDefault("SOCIAL_CARD_NO") },
                        { "masterPatientName", rec.GetValueOrDefault("PATIENT_NAME") },
                        { "masterTel", rec.GetValueOrDefault("MOBILE_PHONE_NO") },
                        { "IN_WAY", rec.GetValueOrDefault("IN_WAY") },
                        { "_SEX", rec.GetValueOrDefault("PATIENT_SEX") },
                        { "_BIRTHDAY", rec.GetValueOrDefault("BIRTHDAY") },
                        { "_MOB_PHONE", rec.GetValueOrDefault("MOBILE_PHONE_NO") },
                        { "MAIN_DIAGNOSIS_NAME",rec.GetValueOrDefault("MAIN_DIAGNOSIS_NAME") },
                        { "MAIN_DIAGNOSIS_CODE",rec.GetValueOrDefault("MAIN_DIAGNOSIS_CODE") },
                        { "SUBMITTED_STATUS",rec.GetValueOrDefault("SUBMITTED_STATUS") },
                        { "IN_DEPT_CODE",rec.GetValueOrDefault("IN_DEPT_CODE") },
                        { "IN_WARD_CODE",rec.GetValueOrDefault("IN_WARD_CODE") },
                        { "INSUR_MODE_TYPE",rec.GetValueOrDefault("INSUR_MODE_TYPE") },
                        { "CHFPDR_NAME",rec.GetValueOrDefault("CHFPDR_NAME") },
                        { "OUT_DEPT_CODE",rec.GetValueOrDefault("OUT_DEPT_CODE") },
                        { "OUT_WARD_CODE",rec.GetValueOrDefault("OUT_WARD_CODE") },
                        { "ROWID",rec.GetValueOrDefault("ROWID") },
                        { "REVC_SETL_ID",rec.GetValueOrDefault("REVC_SETL_ID") },
                    };

                // A row without DRG_FLAG is treated as "0".
                oItem["SUBMITTED_STATUS_TEXT"] = InsureAgentUtil.GetUploadStatus(Convert.ToString(rec.GetValueOrDefault("DRG_FLAG", "0")));
                // Each row waits for its own lookup. A null result leaves SSJGLB null.
                oItem["SSJGLB"]=(await InsureAgentUtil.GetSsjglb(oItem["INSUR_MODE_TYPE"]))?.Get("code");
                RecList.Add(oItem);
            }
            // This rounds up. For example, a Total of 25 gives 3 pages, and a Total of 0 gives 0.
            TotalPages = (pager.Total + page - 1) / page;
            // 更新VM
            OnPropertyChanged("RecList");
        }
#endif
    }
}
