/*
 * Validates the drug stock-in form, flattens its detail rows into a JSON list and sends them with
 * the header fields to YkInStockRecApi.Save, either as a draft save or as a posted entry. For a
 * posted entry, when two system parameters allow it, it builds trace-code bindings from the
 * service result and the rows and opens a modal dialog to bind them. In Add mode the form is then
 * reset for the next document; in other modes it shows the document number and closes. Any
 * exception becomes a warning message, and the wait message is cleared in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;

using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Model;
using RenneZa.Common.Converter;
using Microsoft.Win32;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments {
    /// <summary>
    /// 药品入库 。
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList {
        /// <summary>
        /// isSave selects draft save ("保存") or posting ("入账"); the same label is reused in the
        /// wait, success and error texts.
        /// </summary>
        private async void OnCommandSave(object obj, bool isSave = false) {
            string model = isSave ? "保存" : "入账";

            try {
                if (!Model.Validate()) {
                    #region 数据格式错误

                    // Each error gets a 1-based row prefix, and the reverse, union, reverse
                    // sequence puts the header first: errors "A","B" become "验证错误：", "第1行，A",
                    // "第2行，B".
                    IEnumerable<string> errors = Model.Errors.Select((e, index) => "第" + (index + 1) + "行，" + e).Reverse().Union(new string[] { "验证错误：" }).Reverse();
                    throw new Exception(String.Join("\r\n", errors.ToArray()));

                    #endregion 数据格式错误
                }

                var detailModel = new {
                    detailList = new List<object>()
                };

                #region 储备科不需验证以下数据
                // When the module has parameter 6020, manufacturer, invoice number and delivery
                // note number are required; each check alerts and returns before the wait message
                // is set.
                if (HisModule.HaveSplerParam(MODULE_ID, "6020", "")) {
                    if (String.IsNullOrWhiteSpace(Model.Manufacturer)) {
                        WdWinUtils.Alert(Messager, "生产厂家不能为空", IconType.Warning);
                        return;
                    }
                    if (String.IsNullOrWhiteSpace(Model.InvoiceNumber)) {
                        WdWinUtils.Alert(Messager, "发票号不能为空", IconType.Warning);
                        return;
                    }
                    if (String.IsNullOrWhiteSpace(Model.GoodsNumber)) {
                        WdWinUtils.Alert(Messager, "送货单号不能为空", IconType.Warning);
                        return;
                    }
                }
                #endregion
                #region 追溯入库需验证药品明细是否全部获取
                // For traced stock-in, the number of fetched detail rows must equal the expected
                // count, e.g. 5 expected with 4 rows loaded aborts.
                if (Model.SoldevexRuKu == 1 && Model.SoldevexDrugCount != Model.Items.Count) {
                    WdWinUtils.Alert(Messager, "药品明细未全部获取，请重新入库", IconType.Warning);
                    return;
                }
                #endregion
                #region 进行数量处理
                // Runs the quantity processing step before any Model values are read into the
                // request.
                OnCommandStatistics(null);
                #endregion

                Model.WaitMessage = "正在" + model + "，请稍候..";

                #region 准备参数
                // Rows that already carry a document number block the save; one line per such row
                // is collected and thrown, so the catch shows them all together.
                List<object> drugItems = Model.Items.ToList().FindAll(item => !string.IsNullOrEmpty(item.DocumentNumber));
                string DocumentNumber = "";
                if (drugItems != null && drugItems.Count > 0) {
                    foreach (var item in drugItems) {
                        DocumentNumber += String.Format("该药品已生成单据 ({0}) \r\n", (item as dynamic).DocumentNumber);
                    }
                  
                }
                if (!string.IsNullOrWhiteSpace(DocumentNumber))
                {
                    throw new Exception(DocumentNumber.ToString());

                }
                // Rows are converted with '_' as the separator and then serialized with camel-case
                // settings, so detailList travels as a JSON string inside param rather than as a
                // nested object.
                List<Dictionary<string, object>> drugs = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(Model.Items.Select(item => item as IDictionary<string, object>).ToList(), '_');

                drugs.ForEach(drug => {
                    detailModel.detailList.Add(drug);
                });

                var serialized_detail = JsonConvert.SerializeObject(detailModel.detailList, ServiceRequestV2.CamelCaseSettings);
                #endregion 准备参数

                #region 调用入库服务
                // isSave is sent as "是"/"否", and czyId is the hospital code concatenated directly
                // with the author value.
                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    { "remark", Model.Remark },
                    { "ysId", Model.WayValue },
                    { "manufacturer", Model.Manufacturer },
                    { "departmentId", Model.PlaceValue },
                    { "totalRetail", Model.TotalRetail },
                    { "totalCost", Model.TotalCost },
                    { "invoiceNumber", Model.InvoiceNumber },
                    { "goodsNumber", Model.GoodsNumber },
                    { "documentDate", Model.CreateDate },
                    { "soldevexRuKu", Model.SoldevexRuKu },
                    { "soldevexTraceCount", Model.SoldevexTraceCount },
                    { "isSave", isSave ? "是" : "否" },
                    { "czyId", His.Common.His.his.HospitalCode+Model.Author},
                    { "hospitalCode", His.Common.His.his.HospitalCode},
                    { "detailList", serialized_detail},
                    { "numberprice", numberprice }
                };
                // documentNumber is sent only when the form already holds one; otherwise the key
                // is absent.
                if (Model.DocumentNumber != null)
                {
                    param["documentNumber"] = Model.DocumentNumber;
                }
                // The returned result is shown to the user as the document number and is also
                // passed to the trace-code binding below.
                var result = await YkInStockRecApi.Save(param);
                #endregion 调用入库服务

                // 是否具备扫码出入添加追溯码
                if (!isSave && HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100322, "6020", "1108", false) && HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100339, "1108", "1108", false)) {
                    // 绑定追溯码
                    try {
                        // 追溯码
                        StringBuilder traceCodes = new StringBuilder();

                        if (Model.IsUseSoldevex) {
                            foreach (dynamic p in Model.Items) {
                                // 追溯码
                                var traceCode = DynamicUtil.TryGetDynamicData(p, "traceCode", "");
                                if (!string.IsNullOrEmpty(traceCode)) {
                                    traceCodes.Append(traceCode);
                                }
                            }
                        }

                        // 生成追溯码集合
                        ObservableCollection<YkTracingCode> source = YkBindTracingModal.InitTracingBinding(result, Model.Items);

                        // The binding dialog opens only when at least one trace code was
                        // generated; ShowDialog blocks until the user closes it.
                        if (source.Count > 0) {
                            var fragment = new YkBindTracingFragment(source);
                            fragment.OnFragmentLoadedAction = () => {
                            };
                            FragmentDialogWindow window = new FragmentDialogWindow(fragment);
                            window.ShowDialog();
                        }

                    }
                    catch (Exception ex) {
                        // Binding failures are only written to the console, so the stock-in still
                        // counts as successful and the code continues below.
                        Console.WriteLine(ex.Message);
                    }

                }

                switch (Model.Mode) {
                    case RenneZa.His.YaoKu.Constant.ViewMode.Add:
                        #region 是新增，则清空数据
                        Model.Remark = null;
                        Model.TotalCost = 0;
                        Model.TotalRetail = 0;
                        Model.GoodsNumber = null;
                        Model.InvoiceNumber = null;
                        Model.DocumentNumber = null;
                        Model.Manufacturer = null;
                        // Way and place keep a selection only when exactly one option exists;
                        // otherwise the index -1 leaves them unselected.
                        Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;
                        Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;
                        Model.Items.Clear();
                        Model.ClearError();
                        #endregion 是新增，则清空数据
                        break;

                    // Outside Add mode the success alert replaces the status message, and the
                    // return skips the message update below.
                    default:
                        WdWinUtils.Alert(model + "成功，单号：" + result, model + "药品入库");
                        Close();
                        return;
                }

                // In Add mode the cleared form stays open, and the number of the document just
                // created is shown as an info message.
                Model.Message = (isSave ? "保存" : "入账") + "成功，单号：" + result;
                Model.MessageLevel = IconType.Info;
            }
            catch (Exception e) {
                // Validation failures, blocked rows and service errors all arrive here with the
                // action label as prefix.
                Model.ShowMessage(e, model + "出现异常：", IconType.Warning);
            }
            finally {
                // Runs on every exit path, including the early returns after the alerts.
                Model.WaitMessage = null;
            }
        }
    }
}
