/*
 * Loads lab-test records for a date range, keyword and upload status, and sends the chosen records
 * to the medical-insurance plugin. SearchCommand and CommandPage both go through LoadData, which
 * fetches one page, then stores the page index, the total and the rows, and clears every row's
 * IsSelect flag. UploadCommand picks the ticked rows, or the highlighted row if none are ticked,
 * and calls Upload for each. Upload fetches item and sample lines, builds a nested parameter
 * dictionary, sends it through the plugin, then writes status "0" to the server and onto the row.
 * After the batch the current page is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using HIS = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 检验信息上传页面VM
    /// </summary>
    public class UploadCheckViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// Supplies the LoadingEx progress display used during batch upload; when it is null, no
        /// progress is shown and uploads still run.
        /// </summary>
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }

        public UploadCheckViewModel()
        {
            // The default range runs from midnight one month ago until now. For example, opening
            // the page at 15:00 on the 20th sets Begin to 00:00 on the 20th of the previous month.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            // Keys are the values sent as upload_status in LoadData. "0" is labelled uploaded, the
            // same value Upload writes back after a successful send.
            UploadStatusMap = new Dictionary<dynamic, dynamic>
            {
                {"", "全部"},
                {"2", "未上传"},
                {"0", "已上传"}
            };
        }

        public DateTime? Begin
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }

        public DateTime? End
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }

        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<dynamic, dynamic> UploadStatusMap
        {
            get => GetValue<Dictionary<dynamic, dynamic>>();
            set => SetValue(value);
        }

        public string UploadStatus
        {
            get => GetString();
            set => SetValue(value);
        }

        public List<dynamic> RecList
        {
            get => GetValue<List<dynamic>>();
            set => SetValue(value);
        }

        public dynamic SelectedRec
        {
            get => GetValue<dynamic>();
            set => SetValue(value, nameof(SelectedRec));
        }

        /// <summary>
        /// Searching always restarts at page 0 with the current filters.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async param =>
        {
            try
            {
                Loading?.Show("加载患者列表数据中...");
                await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"加载数据出错：{e.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand UploadCommand => new ActionCommand(async param =>
        {
            try
            {
                // Ticked rows take priority over the highlighted row. With three ticked rows and a
                // different highlighted row, only the three ticked rows are uploaded.
                List<dynamic> recList = RecList?.FindAll(p => p.IsSelect);
                if (SelectedRec != null && (recList == null || recList.Count == 0))
                {
                    recList = new List<dynamic>();
                    recList.Add(SelectedRec);
                }

                if (recList == null || recList.Count == 0)
                {
                    ShowErrorMsg("请选择要上传的报告后再进行操作");
                    return;
                }

                // succ counts records sent, and skip counts null or already-uploaded rows. err
                // collects one line per failure, keyed by bar code. A failing record does not stop
                // the loop.
                int succ = 0;
                int skip = 0;
                string err = "";
                for (int i = 0; i < recList.Count; i++)
                {
                    var rec = recList[i];
                    // Records already marked "0" are skipped with no platform call and no entry in
                    // the failure text, and are counted as skipped, not as failures.
                    if (rec == null || rec.UploadStatus == "0")
                    {
                        skip++;
                        continue;
                    }
                    
                    //更新页面进度
                    MgrPanelVm?.LoadingEx?.Show($"正在上传第{i + 1}个，共{recList.Count}个，成功上传{succ}个");
                    try
                    {
                        await Upload(rec);
                        succ++;
                    }
                    catch (Exception e)
                    {
                        err += string.Format("【{0}】{1}\n", rec.BarCode, e.Message);
                    }
                }


                //更新页面进度为完成
                MgrPanelVm?.LoadingEx?.Hide();

                //上传完成提示
                if (succ + skip != recList.Count)
                {
                    // Example: 5 rows, 1 skipped and 3 sent gives 4 needing upload and 1 failed,
                    // followed by the err lines. If nothing failed, the success text is shown with
                    // the Info icon.
                    WdWinUtils.Alert($"共{recList.Count - skip}个需要上传，失败 {recList.Count - skip - succ} 个," +
                                     $" 上传失败样本明细：\n{err}", "提示");
                }
                else
                {
                    ShowErrorMsg($"共{recList.Count}个全部上传成功！", IconType.Info);
                }
                
                //批量上传完成提示
                ShowInfoMsg("批量上传完成");
                
                //刷新数据
                await LoadData(PageIndex);
            }
            catch (Exception e)
            {
                // Per-record failures are caught inside the loop. This catch receives errors
                // raised outside it, such as from the final reload.
                ShowErrorMsg($"上传报告出错：{e.Message}");
            }
            finally
            {
                //更新页面进度为完成
                MgrPanelVm?.LoadingEx?.Hide();
            }
        });

        /// <summary>
        /// Any exception from the API calls or the plugin propagates to the caller, which counts
        /// the record as failed. The status write-back comes after the plugin call, so a failed
        /// send leaves the row's status unchanged.
        /// </summary>
        private async Task Upload(dynamic rec)
        {
            //获取检验项目及检验样本
            List<dynamic> itemList = await HuaXinYbApi.ListYbUploadJianYanItemInfo(HIS.his.HospitalCode, rec.ApplyNo + "", rec.TestCode + "");
            List<dynamic> sampleList = await HuaXinYbApi.ListYbUploadJianYanSampleInfo(HIS.his.HospitalCode, rec.ApplyNo + "", rec.TestCode + "");

            //组装请求参数
            Dictionary<string, object> para = new Dictionary<string, object>();
            Dictionary<string, object> testInfo = new Dictionary<string, object>();
            testInfo["sample_code"] = rec.BarCode;
            testInfo["pid"] = rec.GuestId;
            testInfo["patname"] = rec.PatName;
            testInfo["report_no"] = rec.ReportNo;
            testInfo["apply_org_code"] = HIS.his.PointOrgCode;
            testInfo["apply_org_name"] = HIS.his.PointOrgName;
            testInfo["apply_dept_code"] = rec.ApplyDeptCode;
            testInfo["apply_dept_name"] = rec.ApplyDeptName;
            testInfo["exe_org_code"] = HIS.his.PointOrgCode;
            testInfo["exe_org_name"] = HIS.his.PointOrgName;
            testInfo["apply_doctor"] = HisUtils.Fmt(rec.ApplyDoctor + "");
            testInfo["check_doctor"] = HisUtils.Fmt(rec.CheckDoctor + "");
            testInfo["test_code"] = rec.TestCode;
            testInfo["visit_no"] = rec.VisitNo;
            testInfo["test_name"] = rec.TestName;
            testInfo["sample_type"] = rec.SampleType;
            testInfo["test_method"] = rec.TestMethod;
            // A null ReportTime is sent as an empty string; otherwise it is parsed and formatted
            // with DateFormatLong.
            testInfo["report_time"] = rec.ReportTime == null
                ? ""
                : DateTimeUtil.GetDateTime(rec.ReportTime).ToString(DateTimeUtil.DateFormatLong);
            testInfo["report_doctor"] = rec.ReportDoctor;
            testInfo["audit_doctor"] = rec.AuditDoctor;
            testInfo["remark"] = rec.Remark;
            para["testinfo"] = testInfo;

            //组装医保上传检验信息
            var iteminfoDict = new List<IDictionary<string, object>>();
            // When itemList is null, iteminfoDict is still added as an empty list, so the key is
            // always present in para.
            itemList?.ForEach(item =>
            {
                Dictionary<string, object> dictItem = new Dictionary<string, object>();
                dictItem["visit_no"] = item.VisitNo;
                dictItem["report_no"] = item.ReportNo;
                dictItem["test_code"] = item.TestCode;
                dictItem["item_code"] = item.ItemCode;
                dictItem["item_name"] = item.ItemName;
                dictItem["result_value"] = item.ResultValue;
                dictItem["result_unit"] = item.ResultUnit;
                dictItem["reference_value"] = item.ReferenceValue;
                dictItem["abnormal_flag"] = item.AbnormalFlag;
                dictItem["remark"] = item.Remark;
                iteminfoDict.Add(dictItem);
            });
            para["iteminfoDict"] = iteminfoDict; //检验项目

            //组装医保上传检验样本信息
            var sampleinfoDict = new List<IDictionary<string, object>>();
            // Sample lines follow the same pattern: a null sampleList yields an empty
            // sampleinfoDict.
            sampleList?.ForEach(sample =>
            {
                Dictionary<string, object> dtSample = new Dictionary<string, object>();
                dtSample["visit_no"] = sample.VisitNo;
                dtSample["report_no"] = sample.ReportNo;
                dtSample["sample_no"] = sample.SampleNo;
                dtSample["sample_name"] = sample.SampleName;
                dtSample["sample_time"] = sample.SampleTime;
                sampleinfoDict.Add(dtSample);
            });
            para["sampleinfoDict"] = sampleinfoDict; //检验标本
            
            //上传医保
            var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
            plug.UploadJianYanInfo(para);
            
            //修改本地上传状态
            var nowTime = DateTime.Now;
            
            //创建DTO数据对象
            Dictionary<string, object> dto = new Dictionary<string, object>();
            
            // ID falls back to an empty string when the row has no Id.
            dto.Add("ID", rec.Id ?? "");
            dto.Add("HospitalCode", HIS.his.HospitalCode);
            dto.Add("VisitNo", rec.VisitNo);
            dto.Add("ApplyNo", rec.ApplyNo);
            dto.Add("upload_status", "0");
            
            dto.Add("UpdID", HIS.his.UserId.ToString() ?? "");
            dto.Add("UpdName", HIS.his.UserName);
            dto.Add("UploadTime", nowTime.ToString(DateTimeUtil.DateFormatLong));

            await HuaXinYbApi.UpdateJianYanUploadStatus(dto);
            
            // Updating the row in memory makes a repeated upload before the reload skip it,
            // because the loop checks UploadStatus == "0".
            rec.UploadStatus = "0";
            rec.UpdID = HIS.his.UserId;
            rec.UpdName = HIS.his.UserName;
            rec.UpdTime = nowTime;
        }

        public ICommand CommandPage => new ActionCommand(async param =>
        {
            try
            {
                Loading?.Show("加载患者列表数据中...");
                // Any parameter that is not an int, including null, loads the first page.
                if (param is int index)
                    await LoadData(index);
                else
                    await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"加载数据出错：{e.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand SellectAllCommand => new ActionCommand(param =>
        {
            RecList?.ForEach(p =>
            {
                // Any parameter other than the string "false" ticks every row. Null or "true"
                // selects all rows, while "false" clears them.
                p.IsSelect = !"false".Equals(param);
            });
        });

        private async Task LoadData(int index)
        {
            // Begin and End are sent as nullable dates; Key and UploadStatus may be null. PageSize
            // comes from the base list view model.
            var api = await HuaXinYbApi.ListYbUploadJianYanInfo(new Dictionary<string, object>()
            {
                {"hospital_code", HIS.his.HospitalCode}, //医院代码
                {"lower_create_time", Begin}, //开始时间
                {"upper_create_time", End}, //结束时间
                {"key", Key}, //关键字（条码号、报告编号、申请单号、检验申请 项目名称）
                {"upload_status", UploadStatus}, //上传状态（0：已上传 2未上传）
            }, PageSize, index);

            // State changes only after the call returns. If the call throws, the previous page,
            // index and rows stay as they were.
            PageIndex = index;
            PageTotal = api.Total;
            RecList = api.DataList;
            // Clearing the ticks on every load means selections from an earlier page never carry
            // into an upload.
            RecList?.ForEach(p => p.IsSelect = false);
        }
    }
}
