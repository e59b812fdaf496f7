/*
 * Lists sales and return records for the GzOrgYbPlug insurance plug one page at a time, and
 * uploads or cancels the record the user selects. Every load goes through LoadData, which sends
 * the current Begin, End, Key and UploadStatus filters and replaces PageIndex, PageTotal and
 * RecList. Upload and cancel both read the shared SelectedRec, copy some of its fields into a
 * string-keyed dictionary and pass it to the plug interface. Each command shows the inherited
 * Loading indicator and always hides it in a finally block, and any exception is turned into an
 * error message.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Util;
using System.Windows.Input;
using RenneZa.Common.Command;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Paging values (PageSize, PageIndex, PageTotal), Loading and the message helpers come from
    /// the ListViewModel base class.
    /// </summary>
    public class GzOrgUploadViewModel : ListViewModel<object>
    {


        #region 字段
        public GzOrgMgrPanelVM MgrPanelVm { get; set; }

        #endregion
        #region 属性

        /// <summary>
        /// Sent unchanged as the "Begin" filter, and may be null. The constructor starts it at
        /// midnight one month before today.
        /// </summary>
        public DateTime? Begin {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }

        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }

        public string Key { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Each key is the value sent as "status", and each value is the text shown for it. The
        /// empty key is shown as "所有".
        /// </summary>
        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Holds one key from UploadStatusMap and is passed straight to the query as "status".
        /// </summary>
        public string UploadStatus { get => GetString(); set => SetValue(value); }

        public List<object> RecList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }


        /// <summary>
        /// Declared dynamic, so the fields read from it in the upload and cancel commands are
        /// resolved by name at runtime.
        /// </summary>
        public dynamic SelectedRec
        {
            get => GetValue();
            set => SetValue(value, nameof(SelectedRec));
        }


        #endregion
        #region 命令
        /// <summary>
        /// Searching always restarts at page index 0. Because this is an expression-bodied
        /// property, each read creates a new ActionCommand.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async (param) =>
        {
            try
            {
                Loading?.Show("正在加载中..");
                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500);

        public ICommand UploadCommand => new ActionCommand(async (param) =>
        {
            try
            {
                // The check runs before Loading is shown. The thrown message still reaches the
                // catch block, and the finally block's Hide is harmless because of the
                // null-conditional call.
                if (SelectedRec == null)
                {
                    throw new Exception("请先选择就诊记录!");
                }
                Loading?.Show("正在加载中..");
                await Task.Delay(500);
                var payload = new Dictionary<string, object>();
                payload["xjydh"] = SelectedRec.xjydh;
                payload["ghxh"] = SelectedRec.ghxh;
                payload["bmbh"] = SelectedRec.bmbh;
                payload["xsddh"] = SelectedRec.xsddh;
                payload["mb_score"] = SelectedRec.mb_score;
                payload["pj_score"] = SelectedRec.pj_score;
                payload["js_score"] = SelectedRec.js_score;
                payload["nl_score"] = SelectedRec.nl_score;
                payload["cw_score"] = SelectedRec.cw_score;
                payload["mz_score"] = SelectedRec.mz_score;
                // Date fields are parsed with DateTimeUtil and reformatted. czrq and xsrq use the
                // short format, while yxqz is sent as rukurq in the long format.
                payload["czrq"] = DateTimeUtil.GetDateTime(SelectedRec.czrq).ToString(DateTimeUtil.DateFormatShort);
                payload["XIAOSHOURIQI"] = DateTimeUtil.GetDateTime(SelectedRec.xsrq).ToString(DateTimeUtil.DateFormatShort);
                payload["CANGKU_ID"] = SelectedRec.cangku_id;
                // detail_id is always sent as an empty string.
                payload["detail_id"] = "";
                payload["SFCGJNRC"] = SelectedRec.sfcgjnrc;
                payload["SPMC"] = SelectedRec.spmc;
                payload["rukurq"] = DateTimeUtil.GetDateTime(SelectedRec.yxqz).ToString(DateTimeUtil.DateFormatLong);
                // Adding "" turns jingj into a string, even when it is null, before
                // NumberUtil.ToDecimal converts it.
                payload["CANGKU_JINGJIA"] = NumberUtil.ToDecimal(SelectedRec.jingj + "");
                payload["CANGKU_SHOUJIA"] = SelectedRec.jine;
                payload["YUNYINGJIAMUL"] = SelectedRec.yingysj;
                ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).UploadXiaoShouTuiHuoInfo(payload);
                // Reached only if the upload call returns without throwing. Unlike cancel, this
                // command does not reload the list.
                ShowInfoMsg("上传完成");

            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        },500);

       
        public ICommand OnCommandPage => new ActionCommand(async (param) =>
        {
            Loading?.Show("正在加载中..");
            try
            {
                // A page index arrives as a boxed int. Any other parameter, including null, loads
                // index 0.
                if (param is int index)
                {
                    await LoadData(index);
                }
                else
                {
                    await LoadData(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        },500);

        public ICommand CancelCommand => new ActionCommand(async (param) =>
        {
            try
            {
                if (SelectedRec == null)
                {
                    throw new Exception("请先选择要撤销的记录!");
                }
                Loading?.Show("正在加载中..");
                await Task.Delay(500);
                var payload = new Dictionary<string, object>();
                payload["xsddh"] = SelectedRec.xsddh;
                // Cancelling sends only the order number xsddh, with cancel_flag "1". The list is
                // then reloaded from page 0 so it shows the result.
                payload["cancel_flag"] = "1";
                ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface).UploadShangPinCancel(payload);
                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500);
        #endregion        

        #region 构造
        /// <summary>
        /// Sets the default query window, from midnight one month back to the current moment, and
        /// fills the status choices.
        /// </summary>
        public GzOrgUploadViewModel()
        {

            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;

            //上传状态
            UploadStatusMap = new Dictionary<string, string>
            {
                {"","所有" },
                {"确定","全部" },
                {"已上传","已上传" }
            };
            // Starts on "确定" (全部), the status every query sent before the choice was passed on.
            UploadStatus = "确定";
        }
        #endregion
        #region 方法
        /// <summary>
        /// The filters are read when the request is built. PageIndex, PageTotal and RecList change
        /// only after the call returns, so a failed call leaves the previous page in place. For
        /// example, index 2 sets PageIndex to 2 and shows that page's DataList.
        /// </summary>
        private async Task LoadData(int index)
        {
          var page = await RaldaVioYbApi.ListYbUploadXiaoShouInfo(new Dictionary<string, object>()
           {
               ["jglxdm"]=RenneZa.His.Common.His.his.HospitalCode,
               ["Begin"]=Begin,
               ["End"]=End,
               ["yybs"]=Key,
               ["status"]=UploadStatus
        }, PageSize, index);

            PageIndex = index;
            PageTotal = page.Total;
            RecList = page.DataList;
        }
        #endregion
    }
}
