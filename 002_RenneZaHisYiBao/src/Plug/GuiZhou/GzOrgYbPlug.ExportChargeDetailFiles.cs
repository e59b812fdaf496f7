/*
 * Partial-class members of the insurance plug that fill a read-card view model and export a
 * downloaded drug catalogue. BindInpatientPatient builds a minimal inpatient record from the
 * selected registration and hands it to ZhuYuanDengJiUndo. LoadMedicalRecords and LoadDiseaseTypes
 * query remote services and store the results on the view model. ExportChargeDetailFiles pages
 * through the catalogue service, using the shared fields lastSerialNo and fileIndex to resume the
 * download and to name output files. In all three loaders a YBException passes through unchanged,
 * while any other exception is recorded in context.Exception and rethrown wrapped in a
 * YBException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {

        private void BindInpatientPatient(GzOrgReadCardFgmVM vm) {
            YBZhuYuanPatient patient = new YBZhuYuanPatient();
            // Selected5303 is read through dynamic, so if it lacks AAZ500 or AAZ267 the failure is
            // a runtime binder exception rather than a compile error.
            patient.YiBaoId = ((dynamic)vm.Selected5303).AAZ500;
            patient.YiBaoPatientId = ((dynamic)vm.Selected5303).AAZ267;
            patient["CenterCode"] = vm.SelectedPatient.CenterCode;

            // The selected patient is placed in the shared context before ZhuYuanDengJiUndo runs,
            // so the context already holds it during that call.
            this.context.SetData(YBDataProperty.Patient, vm.SelectedPatient);

            this.ZhuYuanDengJiUndo(patient);
        }

        private void LoadMedicalRecords(GzOrgReadCardFgmVM vm) {
            try {
                // The request nests these string fields under an "input" key, and CallService
                // routes it to the patient's CenterCode.
                var dict2 = new Dictionary<string, string>();
                dict2["AAZ267"] =
                    vm.BASEINFO.Value<string>("AAZ267");
                // A null BEGNTIME_5304 or ENDTIME_5304 still adds the key, with a null value,
                // because of the null-conditional call.
                dict2["BEGNTIME"] = vm.BEGNTIME_5304
                    ?.ToString(DateTimeFormat);
                dict2["ENDTIME"] = vm.ENDTIME_5304
                    ?.ToString(DateTimeFormat);

                var dict = new Dictionary<string, object>();
                dict["input"] = dict2;

                YBException exception = null;
                string outputStr = null;
                exception = CallService(context
                    , "JZZXClient"
                    , "clinicService.REFMEDIN"
                    , dict, ref outputStr
                    , vm.SelectedPatient.CenterCode);

                if (exception != null) {
                    throw exception;
                }

                JObject result = (JObject)
                    JsonConvert.DeserializeObject(outputStr);
                var list = DynamicUtil.ParseJsonArray(result
                    .Value<JArray>("返回参数"));
                // If parsing yields null, ForEach is skipped and REFMEDIN gets an empty list, so
                // the view model never holds null.
                list?.ForEach(DelegateCache.Instance.MapFieldValues);

                vm.REFMEDIN = list ?? new List<object>();
            }
            catch (YBException) {
                throw;
            }
            catch (Exception e) {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        private void LoadDiseaseTypes(GzOrgReadCardFgmVM vm) {
            try {
                // AAE001 carries only the year and month of BEGNTIME in yyyyMM form; a null
                // BEGNTIME sends null.
                var param = new Dictionary<string, object> {
                    {
                        "AAE001",
                        vm.BEGNTIME?.ToString("yyyyMM")
                    }
                };
                var list = DiseaseTypeDownload(param);
                vm.BingZhongList = list ??
                    new List<YbDiseaseType>();
            }
            catch (YBException) {
                throw;
            }
            catch (Exception e) {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// Each loop pass requests the page that follows lastSerialNo and appends it to its own
        /// numbered text file under YbData in the application base directory.
        /// </summary>
        private void ExportChargeDetailFiles() {
            var isCotinue = true;
            string outputStr = null;
            var todirectory = "";
            do {
                var dir = AppDomain.CurrentDomain.BaseDirectory + "YbData";
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }
                // With fileIndex at 3 this gives YbData\YiYaoMuLu-3.txt.
                var file = string.Format("{0}\\YiYaoMuLu-{1}"
                    + ".txt", dir, fileIndex);

                var param = new Dictionary<string, object>();
                var temp = new Dictionary<string, object>();
                temp = new Dictionary<string, object>();
                // lastSerialNo is the resume cursor: it starts from the field's current value and
                // is advanced by every row received.
                temp["XZLSH"] = lastSerialNo;
                param["input"] = temp;

                todirectory = "01";
                var ex = CallService(context
                    , todirectory
                    , "DrugCatalogService.DRUGMULU"
                    , param, ref outputStr, "");
                if (ex == null) {
                    var jsonObject = (JObject)
                        JsonConvert.DeserializeObject(outputStr);

                    var zt = jsonObject.Value<string>("状态");
                    var xx = jsonObject.Value<string>("消息");
                    var xzlsh = jsonObject.Value<string>("XZLSH");
                    var arr = jsonObject.Value<JObject>("input");

                    var rows = arr.Value<int>("INFO_ROWS");
                    var page = arr.Value<int>("INFO_PAGE");
                    var count = arr.Value<int>("INFO_COUNT");
                    var size = arr.Value<int>("INFO_SIZE");
                    var remaining = arr.Value<int>("INFO_REMAIN_COUNT");
                    var endFlag = arr.Value<bool>("INFO_END_FLAG");
                    var datas = arr.Value<JArray>("input");

                    // Either condition on its own ends the loop: a page with fewer than 1000 rows
                    // or a set end flag.
                    if (rows < 1000) {
                        isCotinue = false;
                    }
                    if (endFlag) {
                        isCotinue = false;
                    }

                    // The writer opens in append mode, so a file that already exists for this
                    // fileIndex is extended rather than replaced.
                    using (StreamWriter sw = new StreamWriter(file, true)) {

                        sw.WriteLine("诊断方案开始");
                        sw.WriteLine("加入判断：1、如果处方明细在药品目录表中有（或在发票表HIS_BILL的上一条有），次数小于3次继续往上查找，查找到医保审核通过的消费记录");
                        sw.WriteLine(@"XH,XZLSH,YLJGBM,ZCYBM,YLJGLSH,YPCD,YPCDQC,YPJX,YPDJ,YPGG,YPMC,YPSL,YPXL,ZFBL,ZFPL,ZFXZ");
                        foreach (var item in datas) {
                            // The cursor is moved for every returned item, including those skipped
                            // for a missing CREATE_DATE, so the next request starts after the last
                            // row received.
                            lastSerialNo = item.Value<string>("XZLSH");
                            var date = item.Value<DateTime?>("CREATE_DATE");
                            // Rows with no CREATE_DATE are left out of the file, though they still
                            // advance the cursor.
                            if (date != null) {
                                var row = @"{0},{1},{2},{3},{4},{5},{6},{7},{8}"
                                + @",{9},{10},{11},{12},{13},{14},{15}";
                                row = string.Format(row
                                , item.Value<string>("SERIAL_NUMBER")
                                , item.Value<string>("DOWNLOAD_SERIAL_NUMBER")
                                , item.Value<string>("HOSPITAL_ID")
                                , item.Value<string>("CHARGE_ITEM_ID")
                                , GetChargeType(item.Value<string>("HOSPITAL_SERIAL_NUMBER"))
                                , item.Value<string>("PRODUCING_AREA_CODE")
                                , item.Value<string>("PRODUCING_AREA_NAME")
                                , GetYpClassType(item.Value<string>("DRUG_DOSAGEFORM"))
                                , item.Value<string>("SELF_PRICE")
                                , item.Value<string>("DRUG_SPECIFICATION")
                                , item.Value<string>("DRUG_DOSAGEFORM")
                                , item.Value<string>("HOSPITAL_SERIAL_NUMBER")
                                , item.Value<string>("DRUG_DOSE")
                                , item.Value<string>("XZLSH")
                                , item.Value<string>("POOL_FLAG")
                                , item.Value<string>("HOSPITAL_SERIAL_NUMBER")
                                , item.Value<string>("CHARGE_ITEM_ID")
                                , item.Value<string>("REMARK")
                                , item.Value<string>("VALID_FLAG"));
                                sw.WriteLine(row);
                            }
                        }
                        sw.WriteLine("诊断方案结束");
                    }
                    // Incremented only after a page has been written, so the next page goes to a
                    // new file.
                    fileIndex++;
                }
                else {
                    // A service error ends the download and is thrown to the caller, and files
                    // already written for earlier pages are kept.
                    isCotinue = false;
                    throw ex;
                }
            } while (isCotinue);
        }

    }
}
