using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using System.Data;
using System.Collections.ObjectModel;
using RenneZa.His.YiBao;
using Res = RenneZa.His.YaoFang.Properties.Resources;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 住院发药 Model
    /// </summary>
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 追溯码绑定事件 UI 绑定
        /// </summary>
        public ICommand CommandTracingRebinding { get { return (ICommand)GetValue(nameof(CommandTracingRebinding)); } set { SetValue(value, nameof(CommandTracingRebinding)); } }
        /// <summary>
        /// 综合确认事件 UI 绑定
        /// </summary>
        public ICommand CommandTotalSubmit { get { return (ICommand)GetValue(nameof(CommandTotalSubmit)); } set { SetValue(value, nameof(CommandTotalSubmit)); } }
        /// <summary>
        /// 粤省事健康码验证事件 UI 绑定
        /// </summary>
        public ICommand CommandGzHealthCodeVerify { get { return (ICommand)GetValue(nameof(CommandGzHealthCodeVerify)); } set { SetValue(value, nameof(CommandGzHealthCodeVerify)); } }
        /// <summary>
        /// 医保电子凭证二维码查询方药数据 UI 绑定
        /// </summary>
        public ICommand CommandYbQrCode { get { return (ICommand)GetValue(nameof(CommandYbQrCode)); } set { SetValue(value, nameof(CommandYbQrCode)); } }
        /// <summary>
        /// 绑定代煎人 UI 绑定
        /// </summary>
        public ICommand CommandBindAgent { get { return (ICommand)GetValue(nameof(CommandBindAgent)); } set { SetValue(value, nameof(CommandBindAgent)); } }
        /// <summary>
        /// 方药改变事件 UI 绑定
        /// </summary>
        public ICommand CommandCfRowChanged { get { return (ICommand)GetValue(nameof(CommandCfRowChanged)); } set { SetValue(value, nameof(CommandCfRowChanged)); } }
        /// <summary>
        /// 方药详情改变事件 UI 绑定
        /// </summary>
        public ICommand CommandDetailRowChanged { get { return (ICommand)GetValue(nameof(CommandDetailRowChanged)); } set { SetValue(value, nameof(CommandDetailRowChanged)); } }
#if false // another version's start-up (Main.VerifyGzSyshCode/DeviceUpdate, CommonApi): the page calls the program's YaoFangInit (.6)
        /// <summary>
        /// 页面初始化
        /// </summary>
        public async void InitData()
        {

            await Main.VerifyGzSyshCode();
            //说明日志有更新 如果日志更新后 从服务器拿下来的验证信息发生变化
            bool isLogUpdate = Main.DeviceUpdate();
            // Trace-code details load when the qtfyqyzxzs parameter is false (the default when
            // unset) or when the device update reports a change.
            if (Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("qtfyqyzxzs", "false")) == false || isLogUpdate)
            {
                LoadTracingCodeDetaill();
            }
        }

#endif
        /// <summary>
        /// 加载药品数据
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="patientId"></param>
        public async void LoadYaoPinDatas(string patientCode = "", string patientId = "")
        {
            //发药药品验证追溯码，只查询药品ID(CHPRD_ID),生产批次号(BATCH_NO)字段，减少触发联动加载频率
            // Loads the prescription list through the program's API (.7), in place of the other version's stored procedure.
            OnGetStoreList(patientCode, patientId);
        }
#if false // another version's stored-procedure loads and submit (DBManager, WdLocalStorageClient, Listener, Main.His_Device, GzCloudLog, Util): the page uses .7's loads and .5's Accord
        /// <summary>
        /// 加载发药患者数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadFaYaoDatas()
        {

            //直接发药明细查询    
            var ret = await DBManager.ExcuteDataSetAsync("sp_dc_zy_cf_y_q", DateTime.Now,
                WdLocalStorageClient.GetLocalStorage().GetField("dept_code"));
            if (ret.ResultCode == 1)
            {
                PrescriptionDatas = new ObservableCollection<YaoFangPrescription>();
                DataSet ds = Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(ret.ResultDataValue);
                if (ds?.Tables[0]?.Rows?.Count > 0)
                {
                    var dt = ds.Tables[0];
                    foreach (DataRow row in dt.Rows)
                    {
                        YaoFangPrescription cf = base.ClassConvert<YaoFangPrescription>(row.Table.Columns, row);
                        // Detail lines are matched to each prescription by PRESCRIPT_NO in the
                        // second table.
                        var _details = ds.Tables[1].Select($"PRESCRIPT_NO='{row["PRESCRIPT_NO"].ToString()}'");
                        if (_details?.Length > 0)
                        {
                            cf.DetailsCount = _details.Length;
                            // PrescriptionDetailDatas is overwritten on every pass. After the loop
                            // it holds the details of the last prescription that had any, which is
                            // why submit checks that the details match the selected row.
                            cf.Details = PrescriptionDetailDatas = _details.CopyToList<ZyYaoFangPrescriptionDetail>();
                            //获取本次发药是否已经进行了追溯库校验数量
                            cf.VerifyYzy = YfSendDrugBindTracingModal.GetTracingCode(row["PATIENT_CODE"].ToString(), row["PATIENT_NAME"].ToString(), cf.PrescriptNo).Count;
                            //是否开启强制校验追溯码且处方未进行
                            if ((int)Listener.Setting.isOpenCheckTracingCode == 1 && (cf.VerifyYzy == 0 || cf.VerifyYzy < cf.DetailsCount))
                            {
                                cf.FyStatus = 2;
                            }
                        }
                        PrescriptionDatas.Add(cf);
                    }
                    // After a successful load, the first prescription becomes the selected row.
                    PrescriptionRow = PrescriptionDatas[0];
                    return;
                }
            }
            // A failed query or an empty first table clears both the selection and the detail
            // list.
            PrescriptionRow = null;
            PrescriptionDetailDatas = null;
        }
        /// <summary>
        /// 发药处方列表 => 单行 加载药方详情
        /// </summary>
        public async Task LoadTracingCodeDetaill()
        {
            var ret = await DBManager.ExcuteDataSetAsync("sp_yf_ypyh_yptm_cf_q", DateTime.Now,
                WdLocalStorageClient.GetLocalStorage().GetField("dept_code"));
            if (ret.ResultCode == 1)
            {
                // The SM4 flag is switched on only around the GetDataSet call below and switched
                // off straight after, so only this result set is read with it on. Moving other
                // reads between these two lines would put them under the flag too.
                Listener.Setting.TurnOnSM4 = true;
                //获取Ds带值 加密
                DataSet ds = DBManager.GetDataSet(ret);
                Listener.Setting.TurnOnSM4 = false;
                //添加一个追溯码的临时表
                if (ds?.Tables[0]?.Rows?.Count > 0)
                {
                    if (ds.Tables.Count == 2)
                    {
                        DataTable addTable = ds.Tables[1].Clone();
                        // Only drug rows whose owing-expired quantity is exactly 0 get an extra
                        // trace-code row. Both 数量 and 尚欠失效数量 are copied from that column, so each
                        // added row carries 0.
                        DataRow[] drArry = ds.Tables[0].Select($"尚欠失效数量=0");
                        for (int i = 0; i < drArry.Length; i++)
                        {
                            // The row is created from Tables[1] but never added there. ImportRow
                            // copies it into addTable, which has the same schema because it is a
                            // clone of Tables[1].
                            DataRow dr = ds.Tables[1].NewRow();
                            dr["药品代码"] = drArry[i]["药品代码"];
                            dr["药品名称"] = drArry[i]["药品名称"];
                            dr["数量"] = drArry[i]["尚欠失效数量"];
                            dr["尚欠失效数量"] = drArry[i]["尚欠失效数量"];
                            dr["药品追溯码"] = "";
                            // 取消改处处方号码
                            dr["处方号码"] = drArry[i]["追溯码处方号码"];
                            dr["HIS处方号码"] = drArry[i]["处方号码"];
                            dr["患者姓名"] = drArry[i]["患者姓名"];
                            dr["患者代码"] = drArry[i]["患者编号"];
                            dr["患者住院流水号"] = drArry[i]["患者住院流水号"];
                            dr["住院医师姓名"] = drArry[i]["住院医师姓名"];
                            dr["医生工号"] = drArry[i]["医生工号"];
                            dr["改变子项数"] = 0;

                            dr["药品唯一标识"] = drArry[i]["药品唯一标识"];
                            dr["药品规格"] = drArry[i]["药品规格"];
                            dr["药品批准文号"] = drArry[i]["药品批准文号"];
                            dr["药品生产厂家"] = drArry[i]["药品生产厂家"];
                            dr["药品剂量"] = drArry[i]["药品剂量"];
                            dr["追溯码处方号码"] = drArry[i]["追溯码处方号码"];
                            dr["医生姓名"] = drArry[i]["医生工号"];
                            dr["生产批次号"] = drArry[i]["生产批次号"];
                            dr["住院号"] = drArry[i]["住院号"];
                            dr["床号"] = drArry[i]["床号"];
                            dr["科室代码"] = drArry[i]["科室代码"];
                            addTable.ImportRow(dr);
                        }
                        JsonResultData jsonResultData = new JsonResultData();
                        if (addTable.Rows.Count > 0)
                        {
                            DataSet addSet = new DataSet();
                            addSet.Tables.Add(addTable);
                            string tableJson = Newtonsoft.Json.JsonConvert.SerializeObject(addSet);
                            jsonResultData.ResultDataValue = tableJson;
                            DataSet ds1 = Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(jsonResultData.ResultDataValue);
                            Main.His_Device.ytqzs_add_yptmlist(ds1);
                        }
                    }
                    // The full result set is always sent once rows exist. The extra rows above are
                    // sent beforehand as a separate call, and only when the set has exactly two
                    // tables and at least one row matched.
                    Main.His_Device.ytqzs_add_yptmlist(ds);
                    return;
                }
            }
        }
        /// <summary>
        /// 执行发药提交
        /// </summary>
        public async void FaYaoSubmit()
        {
            await Messager.HandlerAsync(async () =>
            {

                LogUtil.Log.LogUS((int)LogUtil.OperationType.发药, "执行住院发药......");

                var update = WdLocalStorageClient.GetLocalStorage().GetField("device_type");

                DataSet ds2 = Util.GetDataSet();

                if (update == "WD"|| update== "GZWD")
                {

                    int i = await Main.BackStageUpdate(LogUtil.OperationType.发药);

                    // The cloud log is written only for WD/GZWD devices whose background update
                    // returns 1. Other device types skip the update entirely.
                    if (i == 1)
                    {
                        LogUtil.Log.LogUS((int)LogUtil.OperationType.发药, "更新成功进行发药......");

                        GzCloudLog.UploadLog(new JsonPrescription
                        {
                            PatientName = PrescriptionRow.Name,
                            DoctorName = PrescriptionRow.DoctorCode,
                            PrescriptionNo = PrescriptionRow.PrescriptNo,
                            PrescriptionsDate = PrescriptionRow.BillingTime
                        }, ResultJson(ds2), Actions.发药unsuccessfulType);
                    }
                }

                var HintInfo = "发药成功";

                #region 进入发药完成弹框
                //获取权限，是否自动生成诊断
                if (Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("zdsx_fyywzdqlx1", "False")))
                {
                    await Main.ZiDongShengChengZhenDuan(CommonModels.check_zdsx_fy0, PrescriptionRow.PatientId);
                }
                //发药完成，在发药完成弹窗显示处方金额汇总。
                if (Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("zdsx_fyywc", "False")))
                {
                    HintInfo += $",处方金额总价:{PrescriptionRow.LedgerMoney}";
                }
                if (Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("zdsx_fayaochenggong", "False")))
                {
                    WdWinUtils.Alert(Messager, HintInfo, IconType.Smile, "提示", 1000);
                }
                #endregion

                #region 回写医保平台
                // The same zdsx_fyywc parameter that adds the amount to the hint also triggers the
                // insurance settlement upload, so both switch on and off together.
                if (Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("zdsx_fyywc", "False")))
                {
                    YbHospApi.YBSettleInfoUpload("2");
                }
                #endregion

                // The result is discarded, so the remaining steps do not wait for this check.
                _ = Util.CheckWd(PrescriptionRow.PrescriptNo, Request);
                // Pharmaco event data is uploaded only when ds2 has rows and fz_91hjyyup is
                // enabled.
                if (ds2.Tables[0].Rows.Count > 0 && Convert.ToBoolean(CommonApi.Instance.Paras.GetValue("fz_91hjyyup", "False")))
                    Util.UpPharmacoEventData(ds2);
                _ = Util.PrescriptionsUpload(ds2);


                GzCloudNewLog.LogHttp(2, "10000006", DateTime.Now, "", "执行发药<<<<<<<<<<<<<", "");
                #region  发药成功批量上传处方数据   
                string uploadResult = Util.PrescriptionsUpload(Main.ds);
                // The batch upload counts as successful only when the returned text is exactly
                // "complete". Any other text is appended to the error alert.
                if (uploadResult.Equals("complete"))
                {
                    WdWinUtils.Alert(Messager, "佛山物联网处方批量上传发药信息成功", IconType.Smile);
                    GzCloudNewLog.LogHttp(2, "10000006", DateTime.Now, "", "发药成功", "");
                }
                else
                {
                    WdWinUtils.Alert(Messager, "佛山物联网处方批量上传发药信息失败" + uploadResult, IconType.Error);
                    GzCloudNewLog.LogHttp(2, "10000006", DateTime.Now, "", "发药失败", "");
                }
                #endregion

                // This runs whatever the batch upload returned and removes the dispensed row from
                // the list.
                RefreshListAfterSend(PrescriptionRow);
            });
        }

#endif
        /// <summary>
        /// 发药成功后刷新列表
        /// </summary>
        private void RefreshListAfterSend(YaoFangPrescription rowData)
        {
            PrescriptionDatas.Remove(rowData);
            // When the last row is removed, the selection is cleared.
            if (PrescriptionDatas?.Count > 0)
            {
                PrescriptionRow = PrescriptionDatas[0];
            }
            else
            {
                PrescriptionRow = null;
            }
        }
        /// <summary>
        /// 发药 => 近端终端提交领药
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandSubmit(object obj)
        {
            var row = PrescriptionRow;
            if (row == null)
            {
                WdWinUtils.Alert(Messager, "未选择处方!", IconType.Warning, Res.TipTitle);
                return;
            }
            if (PrescriptionDetailDatas == null || PrescriptionDetailDatas.Count == 0)
            {
                WdWinUtils.Alert(Messager, "未选择处方详情!", IconType.Warning, Res.TipTitle);
                return;
            }
            // The details must belong to the selected prescription. They are compared through the
            // first detail line's prescription number.
            if (!row.PrescriptNo.Equals(PrescriptionDetailDatas[0].PrescriptNo))
            {
                WdWinUtils.Alert(Messager, "处方与处方详情选择不匹配!", IconType.Warning, Res.TipTitle);
                return;
            }
            if (!WdWinUtils.WinConfirm($"处方单张信息:得到[{row.Name}]的[{row.PrescriptNo}],金额：{row.Money}元,是否确定发药?", Res.TipTitle))
                return;
            Accord();

        }

#if false // another version's agent binding (Log.LogUS, CountQueryData, BindAgentViewModel, Messager.HandlerAsync); .4's DrugSendBindAgent is built
        /// <summary>
        /// 绑定药方代煎人
        /// </summary>
        /// <param name="obj"></param>
        internal async void BindAgent(object obj)
        {
            Log.LogUS((int)OperationType.住院发药, "执行发药绑定代煎代配...");
            var result = await DrugSendBindAgent();
            if (result)
            {
                // Trace counts are re-queried only after a successful binding.
                CountQueryData(PrescriptionRow.TraceNo);
            }
        }
        /// <summary>
        /// 发药绑定代煎人
        /// </summary>
        /// <returns></returns>
        private async Task<bool> DrugSendBindAgent()
        {
            return await Messager.HandlerAsync<bool>(async () =>
            {
                var datas = PrescriptionDetailDatas;
                if (datas == null || datas.Count == 0)
                {
                    //赋值失败,未操作成功
                    Messager.Warning("未选择药方!");
                    return false;
                }
                // The supplier prescription upload must succeed before the binding dialog opens.
                // On failure nothing is bound.
                if (!await UploadSupplyOffPrescript(datas))
                {
                    //赋值失败,未操作成功
                    Messager.Warning("供应商对方失败!");
                    return false;
                }
                var row = PrescriptionRow;
                BindAgentViewModel vmodel = new BindAgentViewModel(row.PrescriptNo)
                {
                    Title = "绑定代煎绑定"
                };
                FragmentDialogWindow dialog = new FragmentDialogWindow(new BindAgentFragment(vmodel), null);
                bool? result = dialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true counts as bound.
                // Closing the window any other way returns false.
                if (result == true)
                {
                    Messager.Show("绑定成功!(已更新到['药方处方']里['代煎厂家']和['代煎地址']字段)"); return true;
                }
                return false;

            });
        }

#endif
        /// <summary>
        /// 方药是否含有毒药
        /// </summary>
        internal bool HaveDrugJs(List<ZyYaoFangPrescriptionDetail> datas)
        {
            foreach (var row in datas)
            {
                var itemCode = row.ItemCode;
                // Drug data is matched on 药品ID against the line's ItemCode.
                dynamic detail = YaoPinDatas.FirstOrDefault(p => ((IDictionary<string, object>)p)["药品ID"].Equals(itemCode));
                // A line counts as restricted when either its drug type or its control item is not
                // "0". Lines with no matching drug are skipped, and an empty list returns false.
                if (detail != null && !("0".Equals(detail.药品类型.ToString()) && "0".Equals(detail.管理控制项目.ToString())))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 粤省事健康码验证事件
        /// </summary>
        /// <param name="obj"></param>
        internal async void GzHealthCodeVerify(object obj)
        {
            LoadYaoPinInfo("请出示广州健康码");
        }
        /// <summary>
        /// 医保电子凭证二维码查询方药数据
        /// </summary>
        /// <param name="obj"></param>
        internal void YbQrCodeFaYao(object obj)
        {
            try
            {


                //获取医保电子凭证二维码
                var patient = YBCommUtil.EleCertificateFindPatient();
                // The patient's ID number is passed as patientId with an empty patient code. Any
                // exception from the QR lookup, including a null patient, is shown as a warning.
                LoadYaoPinDatas("", patient.IDNo);
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }

        }

#if false // another version's rebinding (Messager.HandlerAsync, Gz_AggregationCodeYcdsh, CountQueryData); .7's TracingRebinding is built
        /// <summary>
        /// 追溯码绑定事件UI调用
        /// </summary>
        /// <param name="obj"></param>
        internal async void TracingRebinding(object obj)
        {
            var row = PrescriptionRow;
            await Messager.HandlerAsync(async () =>
            {
                var close = await Gz_AggregationCodeYcdsh(PrescriptionRow.PrescriptNo, row.PatientId, row.Name);
                // Binding and re-counting run only when the aggregation check returns false.
                if (!close)
                {
                    TracingBindingOrRepeat(row.PatientCode, row.Name, PrescriptionDetailDatas);
                    //重新查询处方已进行的追溯数量
                    CountQueryData(row.TraceNo, PrescriptionRow);
                }
                //调用按钮后刷新药方数据和药方详情数据
                await LoadFaYaoDatas();
            });

        }
#endif
        /// <summary>
        /// 追溯码扫码绑定，重复扫码 UI界面调用
        /// </summary>
        /// <param name="patientCode">患者编码唯一标识</param>
        /// <param name="patientName">患者名称</param>
        /// <param name="datas">处方编码，药品唯一标识判断是否在yfTracings[可为null]有重复，有则强提示请以绑定处方号为准</param>
        /// <param name="yfTracings">YfTracingCode已进行扫码集合</param>
        /// <returns></returns>
        private List<YfTracingCode> TracingBindingOrRepeat(string patientCode, string patientName,
            List<ZyYaoFangPrescriptionDetail> datas, List<YfTracingCode> yfTracings = null)
        {
            List<YfTracingCode> result = null;
            //获取追溯码集合绑定记录
            var tracingDatas = YfSendDrugBindTracingModal.TracingBindingOrRepeat(patientCode, patientName, datas, yfTracings, false);
            // Returns null when there is nothing to bind, so callers must allow for null.
            if (tracingDatas.Count == 0)
                return result;
            var fragment = new YfSendDrugBindTracingFragment(tracingDatas, 2, true) { Model = { Title = "追溯码绑定代煎" } };
            var dialog = new FragmentDialogWindow(fragment, null);
            fragment.Model.OnDialogCloseAction = isTrue =>
            {
                // The result is set only when the dialog reports closing through this action.
                // Otherwise the method returns null.
                result = tracingDatas;
            };
            dialog.ShowDialog(); return result;
        }
    }
}
