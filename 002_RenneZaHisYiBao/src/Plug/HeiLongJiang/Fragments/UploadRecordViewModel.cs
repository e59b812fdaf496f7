/*
 * Drives a screen that lists uploaded sales records for a date range, keyword and upload status,
 * and lets the user resend or void the selected row through the plug-in. Search and paging both go
 * through LoadData, which queries the API and replaces the page index, total and list. The upload
 * and cancel commands read fields off the dynamic SelectedRec, so a row must be chosen first.
 * Cancel then reloads the first page, while upload leaves the list as it was.
 */
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client.Data;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 3506药品销售显示取消
    /// </summary>
    public class UploadRecordViewModel : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }


        public UploadRecordViewModel()
        {
            var n = DateTime.Now;
            // Defaults the filter to the last month: Begin is midnight of today's date one month
            // back, and End is the current moment. AddMonths clamps the day, so on a 31st that
            // follows a 30-day month, Begin lands on the 30th.
            Begin = n.Date.AddMonths(-1);
            End = DateTime.Now;


            // Pairs each status value with the text shown for it; only the third pair shows text
            // that differs from its value.
            UploadStatusMap = new Dictionary<string, string>() {
                    { "", "全部" },
                    {"已上传","已上传" },
                    {"作废", "废弃" },
                };
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? Begin { get => GetValue<DateTime?>(); set => SetValue(value); }

        /// <summary>
        /// 截至日期
        /// </summary>
        public DateTime? End { get => GetValue<DateTime?>(); set => SetValue(value); }

        /// <summary>
        /// 关键字
        /// </summary>
        public string Key { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 医保上传状态
        /// </summary>
        public Dictionary<string, string> UploadStatusMap { get => GetValue<Dictionary<string, string>>(); set => SetValue(value); }

        /// <summary>
        /// 医保上传状态
        /// </summary>
        public string UploadStatus { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 列表
        /// </summary>
        public List<Object> RecList { get => GetValue<List<Object>>(); set => SetValue(value); }

        /// <summary>
        /// 选中的数据
        /// </summary>
        public dynamic SelectedRec { get => GetValue(); set => SetValue(value, nameof(SelectedRec)); }

        /// <summary>
        /// Every read of this property builds a new command. A search always restarts at page 0, so
        /// a changed filter is never applied to a later page.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async param =>
        {
            try
            {
                Loading?.Show("加载中...");
                await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
            finally { Loading?.Hide(); }
        }, 500L);

        public ICommand UploadCommand => new ActionCommand(async param =>
        {
            try
            {
                // Throwing here sends a missing selection straight to the catch, so the user sees
                // the message and no service call is made.
                if
                (SelectedRec == null)
                    throw new Exception("未选择数据");
                Loading?.Show("加载中...");

                await Task.Delay(500);

                // Each value is read off the dynamic record at run time. A member the record lacks
                // throws at that point and ends in the error message before anything is sent.
                Dictionary<string, object> param_upload = new Dictionary<string, object>();

                param_upload["jxwt1"] = SelectedRec.jxwt1;

                param_upload["jxwt2"] = SelectedRec.jxwt2;

                param_upload["jxwt3"] = SelectedRec.jxwt3;

                param_upload["jxwt4"] = SelectedRec.jxwt4;

                param_upload["jxwt5"] = SelectedRec.jxwt5;

                param_upload["slfwryjdm"] = SelectedRec.slfwryjdm;

                param_upload["slfwryjzh"] = SelectedRec.slfwryjzh;

                param_upload["slfwryjxm"] = SelectedRec.slfwryjxm;

                param_upload["extend"] = SelectedRec.extend;

                param_upload["ybsydm"] = SelectedRec.ybsydm;

                // Dates are normalised through DateTimeUtil: beginDate and endDate use the short
                // format, and Xsrq the long one.
                param_upload["beginDate"] = DateTimeUtil.GetDateTime(SelectedRec.beginDate).ToString(DateTimeUtil.DateFormatShort);

                param_upload["endDate"] = DateTimeUtil.GetDateTime(SelectedRec.endDate).ToString(DateTimeUtil.DateFormatShort);

                param_upload["ybrydm"] = SelectedRec.ybrydm;

                param_upload["ywh"] = SelectedRec.ywh;

                param_upload["rylb"] = SelectedRec.rylb;

                param_upload["jbblxbm"] = SelectedRec.jbblxbm;

                param_upload["Xsrq"] = DateTimeUtil.GetDateTime(SelectedRec.Xsrq).ToString(DateTimeUtil.DateFormatLong);

                // Adding "" turns a null qtxxlx into an empty string before HisUtils.Fmt receives
                // it.
                param_upload["qtxxlx"] = HisUtils.Fmt(SelectedRec.qtxxlx + "");

                param_upload["ylgfdm"] = SelectedRec.ylgfdm;

                param_upload["grbh"] = SelectedRec.grbh;

                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).UploadShangPinCancel(param_upload);

                // Upload does not reload, so the list keeps showing the state from the last
                // search.
                ShowInfoMsg("上传完成");
            }

            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
            finally { Loading?.Hide(); }
        }, 500L);

        public ICommand OnCommandPage => new ActionCommand(async param =>
        {
            try
            {

                Loading?.Show("加载中...");
                // The page number arrives as the command parameter; anything that is not an int
                // falls back to page 0.
                if (param is int index)
                    await LoadData(index);
                else
                    await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
            finally { Loading?.Hide(); }
        }, 500L);

        public ICommand CancelCommand => new ActionCommand(async param =>
        {
            try
            {
                if
                (SelectedRec == null)
                    throw new Exception("未选择数据");
                Loading?.Show("加载中...");
                await Task.Delay(500);

                // Only jxwt4 and a fixed hbz of "0" are sent here, unlike the full field set built
                // by the upload command.
                Dictionary<string, object> rec_cancel = new Dictionary<string, object>();

                rec_cancel["jxwt4"] = this.SelectedRec.jxwt4;

                rec_cancel["hbz"] = "0";

                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).UploadShangPinCancel(rec_cancel);

                // Reloads from page 0 so the list reflects the cancel. If the service call throws,
                // this reload is skipped.
                await LoadData(0);

            }
            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
            finally { Loading?.Hide(); }

        }, 500L);


        /// <summary>
        /// Sends the hospital code and the current filters, with Begin and End passed as nullable
        /// values, and fetches one page of PageSize rows at the given index.
        /// </summary>
        private async Task LoadData(int index)
        {
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                //医院编码
                {"jgbm"  , RenneZa.His.Common.His.his.HospitalCode },
                //开始
                {"kssj"  , Begin},
                //结束
                {"jssj"  , End},
                //关键字
                {"key" , Key },
                //医保上传状态
                {"flag" , UploadStatus },
            };
            Paged<object> pageData = await RaldaVioYbApi.ListYbUploadXiaoShouInfo(param, PageSize, index);


            // PageIndex, PageTotal and RecList change only after the request returns, so a failed
            // request leaves the previous page on screen.
            PageIndex = index;
            PageTotal = pageData.Total;
            RecList = pageData.DataList;
        }
        
    }
}
