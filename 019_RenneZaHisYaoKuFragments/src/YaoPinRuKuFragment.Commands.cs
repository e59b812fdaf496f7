using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Windows.Controls.Primitives;

using Newtonsoft.Json;
using Top.Api.Request;
using Top.Api.Response;
using RenneZa.ThirdParty.Interface.Soldevex;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinRuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList
    {
#if false // another version of audit (DoCommit); CommandAudit points at SubmitData
        //审核
        private async void OnCommandAudit(object obj)
        {
            // Audit takes the same path as Save, so rows keep STATUS 0.
            DoCommit(true);
        }
#endif

        /// <summary>
        /// 根据药品制造商查询生产厂商参数
        /// </summary>
        private void UploadBillCompanyInfo(string manufacturer, ref string fromEntId,ref string fromRefEntId, ref string fromAddress, ref string toAddress)
        {
            // If either lookup returns null, reading its properties throws NullReferenceException.
            AlibabaAlihealthDrugYljgGetentinfolistResponse.TopEntInfoRespDtoDomain companyInfo = ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.FindCompanyEntInfo(manufacturer);
            fromEntId = companyInfo.EntId; //药品制造商企业标识
            fromRefEntId = companyInfo.RefEntId; // 药品制造商关联企业id
            fromAddress = companyInfo.RegRegionDetail; //药品制造商的详细地址
            //获取收货企业的地址
            AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidResponse.PUserEntInfoDtoDomain gysCompanyInfo = ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.FindCompanyById(ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.RefEntId);
            // toAddress always belongs to the enterprise identified by AliSoldevexApiUtil.RefEntId,
            // whatever the manufacturer.
            toAddress = gysCompanyInfo.RegRegionDetail; //收货企业的详细地址
        }
        /// <summary>
        /// 上传单据
        /// </summary>
        private async Task<bool> UploadBill(string billId,DateTime createDate,string sendBillId,string sendUserNeme ,string fromEntId, string traceCodes ,string fromAddress, string toAddress,string fromRefEntId,bool isRedo = false)
        {
            // Runs on a pool thread so the blocking API and database calls stay off the UI thread.
            // Model counters are therefore changed only inside Dispatcher.Invoke.
            return await Task.Run(() =>
            {
                try
                {
                    if(!isRedo)
                    {
                        //1、先上传入库单信息
                        string dataJson = string.Empty;
                        string U8Url = string.Empty;
                        string U8ErrorMsg = string.Empty;
                        DataView dataView = null;
                        List<string> returnBillCode = ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadRuKuBill(billId, createDate,
                                sendBillId, sendUserNeme, fromEntId, traceCodes, ref dataJson, ref U8Url, ref U8ErrorMsg, ref dataView, fromAddress, toAddress,fromRefEntId);
                        // A null or empty result means the call itself failed, and the reason is
                        // read from AliSoldevexApiUtil.LastErrorMsg.
                        if (returnBillCode == null || returnBillCode.Count == 0)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                LogUtil.GetErrorLogger(typeof(YaoPinRuKuFragment)).Error("药品入库单上传阿里大药房云平台失败!" + "溯源码:" + traceCodes + "上传失败原因:" + RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.LastErrorMsg);
                                // Each failure path applies the same three changes: processed +1,
                                // failures +1, successes -1.
                                Model.SoldevexAllCount++; //失败+1
                                Model.SoldevexFailCount++; //上传失败总数+1
                                Model.SoldevexSuccessCount--; //成功-1
                            });
                            return false;
                        }
                        else if (returnBillCode[(int)CodeQueryReturn.RESULT_CODE] == "1")
                        {
                            // A result code of "1" is a rejection from the platform. It is shown
                            // as a warning, logged, and the bill id with both messages is kept in
                            // SoldevexFailNoteCache.
                            var resultMsg = returnBillCode[(int)CodeQueryReturn.RESULT_MSG];
                            var resultMsgGYF = returnBillCode[(int)CodeQueryReturn.INFO_CONTENT];
                            var tishi = "入库单:"+returnBillCode[(int)CodeQueryReturn.BILL_ID] + resultMsg;
                            Dispatcher.Invoke(()=> RenneZa.Common.Fragments.WdMessageBox.Alert(Messager, tishi, RenneZa.Common.Constant.IconType.Warning, "大药房提示"));
                            LogUtil.GetErrorLogger(typeof(YaoPinRuKuFragment)).Error($"药品入库单上传阿里大药房云平台失败，失败原因:{traceCodes},入库单:{returnBillCode[(int)CodeQueryReturn.BILL_ID] },{resultMsg},{resultMsgGYF}");
                            Dispatcher.Invoke(() =>
                            {
                                Model.SoldevexAllCount++; //失败+1
                                Model.SoldevexFailCount++; //上传失败总数+1
                                Model.SoldevexSuccessCount--; //成功-1
                                Model.SoldevexFailNoteCache.Add($"入库单:{returnBillCode[(int)CodeQueryReturn.BILL_ID]},{resultMsg},{resultMsgGYF}");
                            });
                            return false;
                        }
                        else if (!string.IsNullOrEmpty(returnBillCode[(int)CodeQueryReturn.TOP_REQUEST_ID]))
                        {
                            //用相同的溯源码再自动重传一次
                            LogUtil.GetErrorLogger(typeof(YaoPinRuKuFragment)).Error("药品入库单上传阿里大药房云平台失败!" + "溯源码:" + traceCodes + "上传失败原因:" + "药品溯源数有重复记录,系统自动重新上传,如果还失败,请咨询管理员工作人员!");
                            // A non-empty request id is read as a duplicate trace-code record,
                            // which triggers the automatic retry below.
                            Dispatcher.Invoke(() =>
                            {
                                // A duplicate is not counted as a finished item. The processed
                                // total goes back down while the failure and repeat counts go up.
                                // A later check that reports the bill as processing or aborted
                                // lowers both failures and repeats again.
                                Model.SoldevexAllCount--; //已处理数量-1
                                Model.SoldevexFailCount++; //上传失败个数+1
                                Model.SoldevexRepeatCount++; //重复单据+1
                                string upLoadBillId = RenneZa.His.Common.His.his.UserId + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                // The retry runs with isRedo set, so it makes no cloud call and
                                // only resets local tbl_stock_out rows. Its Task is not awaited,
                                // and this attempt returns false whatever the retry does. The
                                // retry reuses this bill's id so the reset matches its rows.
                                UploadBill(billId, createDate, sendBillId, sendUserNeme, fromEntId, traceCodes, fromAddress, toAddress, fromRefEntId, true);
                            });
                            Thread.Sleep(300);
                            return false;
                        }
                        else
                        {
                            // Any other result is counted and logged as a failed local database
                            // update. This includes a code other than "1" with an empty request
                            // id.
                            Dispatcher.Invoke(() =>
                            {
                                Model.SoldevexAllCount++; //失败+1
                                Model.SoldevexFailCount++; //上传失败总数+1
                                Model.SoldevexSuccessCount--; //成功-1
                            });
                            LogUtil.GetErrorLogger(typeof(YaoPinRuKuFragment)).Error("药品入库单上传阿里大药房云平台失败!" + "溯源码:" + traceCodes + "上传失败原因:" + " 更新本地数据库失败!");
                            return false;
                        }
                    }
                    else
                    {
                        //重传订单信息
                        string syncWmsMedLot = "update tbl_stock_out set tbl_stock_out.U8_BILL_TYPE = '入库单',tbl_stock_out.SOLDEVEX_STATUS = 0,tbl_stock_out.SOLDEVEX_ERROR_MSG = null,tbl_stock_out.SOLDEVEX_REQUEST_ID=null where TO_DAYS(tbl_stock_out.HIS_OUT_DATE)>=TO_DAYS('" + HisUtils.GetDate().AddDays(-7).ToString("yyyy-MM-dd") + "' ) AND tbl_stock_out.BILL_ID = ?";
                        // Redo does not contact the platform. It clears status, error and request
                        // id on tbl_stock_out rows of this bill id dated within the last seven
                        // days. The dates are compared by calendar day (TO_DAYS), so a bill from
                        // eight days ago is left untouched.
                        this.hiskjDb.Execute(syncWmsMedLot, billId);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are counted exactly like a failed upload and logged with the full
                    // exception text.
                    Dispatcher.Invoke(() =>
                    {
                        Model.SoldevexAllCount++; //失败+1
                        Model.SoldevexFailCount++; //上传失败总数+1
                        Model.SoldevexSuccessCount--; //成功-1
                    });
                    LogUtil.GetErrorLogger(typeof(YaoPinRuKuFragment)).Error("药品入库单上传阿里大药房云平台失败!" + "溯源码:" + traceCodes + "上传失败原因:" + ex.ToString());
                    return false;
                }

                // Reached only from the redo branch; every first-upload path above returns false.
                return true;
            });
        }

#if false // another version of return (local MySQL list and POS framework); CommandBack points at ButCancel_Click
        //返回
        private async void OnCommandBack(object obj)
        {
            //检查一次本地待上传数据，以防意外出错
            Model.OileCodeList = this.hiskjDb.Query<YLStockInList>("select tbl_stock_list.BILL_ID,tbl_stock_list.OIL_CODE,tbl_stock_list.GENERATE_DATE,tbl_stock_list.PRODUCT_CODE,tbl_stock_list.MEDICINE_PRICE,tbl_stock_list.NUMBER,tbl_stock_list.MANUFACTURE from tbl_stock_list where (tbl_stock_list.OIL_CODE is not null AND tbl_stock_list.OIL_CODE!='' AND tbl_stock_list.ALI_UPLOADED is null) order by ROWINDEX ASC");

            // Only rows with a non-empty trace code and a null ALI_UPLOADED count as pending.
            if (Model.OileCodeList.Length > 0)
            {
                // 1先根据药品制造商查询生产厂商参数
                string fromEntId="";
                string fromRefEntId = "";//药品生产关联企业id
                string fromAddress = "";
                string toAddress = ""; //收货企业的地址

                // The unconditional break below means only the first pending row is looked up,
                // prompted for and uploaded, with just its OIL_CODE, even when several are
                // pending.
                foreach (var row in Model.OileCodeList)
                {
                    UploadBillCompanyInfo(row.MANUFACTURE, ref fromEntId, ref fromRefEntId, ref fromAddress, ref toAddress);
                    var resule =  await WdMessageBox.AcceptOrCancel(Messager, "检测到你有未上传大药房的药品数据，是否继续为你上传大药房！");
                    if(resule)
                    {
                        Model.SoldevexAllCount = 0;
                        Model.SoldevexSuccessCount = 0;
                        Model.SoldevexFailCount = 0;
                        Model.SoldevexRepeatCount = 0;
                        Model.SoldevexFailNoteCache.Clear();

                        // Counters are preset as if every pending row failed, so later successes
                        // move items from failure to success. With 3 pending rows: all=3, fail=3,
                        // success=0 before the upload.
                        Model.SoldevexAllCount = Model.OileCodeList.Length;
                        Model.SoldevexFailCount = Model.OileCodeList.Length;
                        Model.SoldevexSuccessCount = 0;

                        string upLoadBillId = RenneZa.Common.Security.PermissionService.UserId + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                        await UploadBill(upLoadBillId, RenneZa.Common.Utils.DateUtil.GetNetDate(), "", Model.OileCodeList[0].USERID.ToString(),
                         fromEntId, Model.OileCodeList[0].OIL_CODE, fromAddress, toAddress, fromRefEntId);
                    }
                    break;
                }
            }
            // Copies STATUS and STOCK_ID from tbl_stock_temp onto this user's unsubmitted rows
            // (STATUS<1), matched by MED_ID and BATCH_NO. It must run before the TRUNCATE below,
            // which empties the source. That TRUNCATE has no filter and clears the table for every
            // user.
            this.hiskjDb.ExecuteNonQuery("update hisxy.tbl_stock_list,hisxy.tbl_stock_temp set tbl_stock_list.STATUS = tbl_stock_temp.STATUS,tbl_stock_list.STOCK_ID = tbl_stock_temp.STOCK_ID where tbl_stock_list.USERID = ? AND tbl_stock_list.STATUS<1 AND (tbl_stock_list.MED_ID=tbl_stock_temp.MED_ID AND tbl_stock_list.BATCH_NO=tbl_stock_temp.BATCH_NO)", RenneZa.Common.Security.PermissionService.UserId);

            //清空缓存
            this.hiskjDb.ExecuteNonQuery("Truncate table tbl_stock_temp");
            this.OnCommandCleanup(Model.Items);
            // Passing false rather than null keeps OnCommandAdd's null-parameter warning from
            // firing, so the grid ends with one blank row.
            this.OnCommandAdd(false);
        }
#endif

        //录入一行新数据
        protected override void OnCommandAdd(object parameter)
        {
            dynamic item = new ExpandoObject();
            item.CAN_EDIT = false;
            item.STOCK_ID = 0;
            item.SEND_DATE = HisUtils.GetDate();
            // The default production date is one year after the send date.
            item.PROD_DATE = item.SEND_DATE.AddYears(1);
            item.STOCK_PICE = false;
            item.STOCK_DETAIL_COUNT = 0;
            item.STOCK_DETAIL_NUM = 0;
            item.STOCK_TAX_PRICE = 1.00;
            item.STOCK_TYPE_DESC = "";
            item.ALI_UPLOADED = false;
            item.ASSOCIATION_UNIT = "盒";
            // The drug's id: set by the pick (FillModelWithDrug) or typed in the line's 药品编号 column.
            item.yaopc_id = null;
            // The save refuses lines that already carry a bill number; a new line has none yet.
            item.DocumentNumber = "";
            // Validate groups the lines by yaopc_id, pihao and yaopc_shcj_id before its checks and names a repeated
            // drug by its yaopm; the statistics (run by the save) price the typed 入库数量 (rukuzl) at the typed 进价 and 零售价.
            item.yaopm = null;
            item.pihao = null;
            item.yaopc_shcj_id = null;
            item.rukuzl = "0";
            item.InPrice = "0";
            item.RetailPrice = "0";
            object STOCK_TYPE = this.hiskjDb.ExecuteScalar("select getGlobalParameter('DrugAdditionStockType','77')");
            stockType = STOCK_TYPE.ToString();

            // Trace codes are off for the row when the parameter matches string 15290 or when
            // SoldevexRuKu is 1.
            if (StringTable.Get(15290).Equals(parameter != null ? parameter.ToString() : null) || this.Model.SoldevexRuKu == 1)
                item.IS_DRUG_TRACE = false;
            else
                item.IS_DRUG_TRACE = true;

            // With drug addition enabled, the parameter is always replaced by a non-null string,
            // so the check below never blocks.
            if (this.Model.IsEnableDrugAddition)
                parameter = string.Format(StringTable.Get(6354), item.STOCK_ID);

            // A null parameter, as passed by OnFocusMoveOutside, in SoldevexRuKu mode shows a warning
            // and adds no row.
            if (parameter == null && this.Model.SoldevexRuKu == 1)
            {
                RenneZa.Common.Fragments.WdMessageBox.Alert(Messager, StringTable.Get(15348), RenneZa.Common.Constant.IconType.Warning, StringTable.Get(3802));
                return;
            }

            Model.Items.Add(item);
            this.Model.SelectedItem = item;
        }


#if false // another version of save/submit (DoCommit: POS device, local MySQL list); CommandSave/CommandSubmit point at OnCommandSave (.3.cs)
        //保存
        private void OnCommandSave(object parameter)
        {
            DoCommit(true);
        }

        //提交
        private void OnCommandSubmit(object parameter)
        {
            DoCommit(false);
        }

        //结算凭证药品耗材上传阿里系统
        private async void DoCommit(bool isSave)
        {
            //检查数据
            dynamic[] rows = this.CheckSubmitValid();
            // A null result stops the commit before any device stock-in or status update.
            if (rows == null)
                return;

            // Bill_id stays null unless drug addition is enabled and rows is non-empty. That null
            // is later stored in LastLoginMessage.STOCK_BILL_ID.
            string Bill_id = null;
            if (this.Model.IsEnableDrugAddition)
            {

                var drugArray = DBHelper.Select("select * from som_mm where MM_KIND like ?", this.DataContext.STOCK_TYPE + "%");
                if (drugArray == null)
                {
                    WestMedicalException.Record("入库类别数据不完备，入库类别不存在！");
                    RenneZa.Common.Fragments.WdMessageBox.Alert(Messager, "入库类别数据不完备，入库类别不存在！", RenneZa.Common.Constant.IconType.Warning, StringTable.Get(3802));
                    return;
                }
                if (rows.Length > 0)
                {
                    DateTime now = HisUtils.GetDate();

                    Bill_id = RenneZa.Common.Security.PermissionService.UserId + now.ToString("yyyyMMddHHmmssfff");
                    // A false STOCK_PICE uses the drug stock-in call and a true one uses the
                    // materiel call. Both receive the same generated bill id.
                    if (!this.DataContext.STOCK_PICE)
                    {
                        await new RenneZa.His.YaoKu.Mpos.PosControlHr180(this).PosDrugStockIn((byte)this.Model.IsExploitative, RenneZa.Common.Security.PermissionService.UserId, NetUtil.GetHostAddress(), this.DataContext.STOCK_TYPE, this.DataContext.STOCK_TAX_PRICE, Bill_id);
                    }
                    else
                    {
                        await new RenneZa.His.YaoKu.Mpos.PosControlHr180(this).PosMaterielStockIn((byte)this.Model.IsExploitative, RenneZa.Common.Security.PermissionService.UserId, NetUtil.GetHostAddress(), this.DataContext.STOCK_TYPE, this.DataContext.STOCK_TAX_PRICE, Bill_id);
                    }
                }
            }

            await RenneZa.Common.Utils.MessageUtil.Async(async () =>
            {
                // Save writes STATUS 0 and submit writes 1. Only this user's rows still below 1
                // change, so a later save never resets a submitted row.
                int saveStockList = Convert.ToInt32(hiskjDb.Execute("update tbl_stock_list set STATUS=? where  STATUS<1 AND USERID=?", isSave ? 0 : 1, RenneZa.Common.Security.PermissionService.UserId));
                        
                // rows[0] is read unconditionally, so rows must hold at least one element here.
                SomOrder order = new SomOrder
                {
                    BILL_ID = rows[0].BILL_ID,
                    SEND_DATE = rows[0].SEND_DATE,
                    SEND_USER = RenneZa.Common.Security.PermissionService.UserId,  
                    TOTAL_COUNT = rows.Length,
                    TOTAL_NUMBER = rows.Length,
                    TOTAL_MONEY = 0
                };

                // 如果不是单品入库，说明走的流程可能是大药房、虚拟急救药准出管理
                if (!this.DataContext.STOCK_PICE)
                {
                    // For non-single-item stock-in, all totals are zeroed and the bill id and
                    // stock type are copied into LastLoginMessage.
                    order.BILL_ID = rows[0].BILL_ID;
                    order.SEND_DATE = rows[0].SEND_DATE;
                    order.SEND_USER = RenneZa.Common.Security.PermissionService.UserId; 
                    order.TOTAL_COUNT = 0;
                    order.TOTAL_NUMBER = 0;
                    order.TOTAL_MONEY = 0;
                    order.TOTAL_MONEY_YES = 0;
                    order.TOTAL_MONEY_INFO = 0;
                    order.TOTAL_MONEY_NO = 0;
                    RenneZa.Common.Utils.LastLoginMessage.STOCK_BILL_ID = Bill_id;
                    RenneZa.Common.Utils.LastLoginMessage.STOCK_TYPE = DataContext.STOCK_TYPE;
                }
                // 上传药品单据到阿里大药房系统中
                await SaveMedicalInfor(rows, order, isSave);
            });
        }
#endif




#if false // another version of delete, platform query and reupload (local MySQL tables, OnSaveInfo, ImportWdRtfFragment); CommandProcurePlane/CommandFindRuKuData/CommandSoldevexReupload point at the built copies
        //删除
        private async void OnCommandProcurePlane(object obj)
        {
            // The header checks apply only with drug addition enabled; otherwise any selected row
            // can be deleted.
            if (this.Model.IsEnableDrugAddition)
            {
                if (string.IsNullOrEmpty(this.DataContext.STOCK_TYPE) || string.IsNullOrEmpty(this.DataContext.STOCK_TYPE_DESC))
                {
                    #region Test
                    Growl.ShowGlobal("1104");
                    #endregion

                    WestMedicalException.Record("入库类型为空！");
                    return;
                }

                if (this.DataContext.STOCK_DETAIL_COUNT == null || this.DataContext.STOCK_DETAIL_NUM == null)
                {
                    #region Test
                    Growl.ShowGlobal("1105");
                    #endregion

                    WestMedicalException.Record("药品版中药品数量和金额为空！");
                    return;
                }
            }

            // The row is captured before removal so its STOCK_ID is still readable for the
            // database delete. SelectedIndex must point at an existing row; -1 throws.
            dynamic selectedRow = Model.Items[Model.SelectedIndex];

            if (await WdMessageBox.AcceptOrCancel(Messager, StringTable.Get(15432)))
            {
                Model.Items.RemoveAt(this.Model.SelectedIndex);
                // The key column name comes from string table entry 15520 and is spliced into the
                // SQL; only the value is a parameter.
                int i = hiskjDb.ExecuteNonQuery($@"delete from tbl_stock_list where {StringTable.Get(15520)}=?", selectedRow.STOCK_ID);
            }
        }

        private async void OnCommandFindRuKuData(object obj)
        {
            List<PackageUploadModel> packageModelList = new List<PackageUploadModel>();
            //发送前再次查询将未上传成功的记录
            string traceCodes = this.hiskjDb.ExecuteValueToString($@"SELECT 	GROUP_CONCAT(TRACE_CODE) from tbl_stock_list 
where  	( 
	tbl_stock_list.OIL_CODE IS NOT NULL 
	AND tbl_stock_list.OIL_CODE != '' 
	AND ALI_UPLOADED IS NULL
	AND UPDATE_TIME < DATE_ADD(NOW(),INTERVAL  -30 MINUTE)) ");
            int allCount = hiskjDb.ExecuteValueToInt($@"SELECT 	COUNT(*) from tbl_stock_list 
where  	( 
	tbl_stock_list.OIL_CODE IS NOT NULL 
	AND tbl_stock_list.OIL_CODE != '' 
	AND ALI_UPLOADED IS NULL
	AND UPDATE_TIME < DATE_ADD(NOW(),INTERVAL  -30 MINUTE)) ");

            if (allCount <= 0 || string.IsNullOrEmpty(traceCodes))
            {
                Growl.ShowGlobal("没有查询到上30分钟未成功上传的记录");
                return;
            }

            // The platform is queried by today's date only.
            var result = RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.FindRuKuData(HisUtils.GetDate().ToString("yyyy-MM-dd"), traceCodes, ref packageModelList);
            if(result)
            {
                foreach (var packageModel in packageModelList)
                {
                    try
                    {
                        switch (packageModel.Status)
                        {
                            // Any of the three success statuses marks the row uploaded and moves
                            // one item from failure to success.
                            case "flowSuccess":
                            case "SUCCESS":
                            case "flowSuccessDispatch":
                                {
                                    OnSaveInfo("USERID", RenneZa.Common.Security.PermissionService.UserId);
                                    OnSaveInfo("ALI_RESULT", packageModel.Status);
                                    OnSaveInfo("BILL_ID", packageModel.BillId);
                                    OnSaveInfo("ALI_REQUEST_ID", packageModel.SoldevexRequestId);
                                    OnSaveInfo("ALI_UPLOADED", 1);
                                    OnSaveInfo("FROM_ENT_ID", packageModel.EntId);
                                    OnSaveInfo("SEND_BILL_ID", packageModel.SendBillId);
                                    OnSaveInfo("BILL_TYPE", packageModel.BillType);
                                    OnSaveInfo("DISPATCH_STATUS", packageModel.DispatchStatus);
                                    OnSaveInfo("LOGISTICS_ORDER_ID", packageModel.LogisticsOrderId);
                                    OnSaveInfo("RETURN_LOGISTICS_ORDER_ID", packageModel.ReturnLogisticsOrderId);
                                    OnSaveInfo("DRUG_TRACE_USER", packageModel.DrugTraceUser);
                                    OnSaveInfo("LATEST_OPERATION_ID", packageModel.LatestOperationId);
                                    OnSaveInfo("RETURN_LOGISTICS_TYPE", packageModel.ReturnLogisticsType);
                                    OnSaveInfo("LATEST_OPERATION_ID_TIME", packageModel.LatestOperationIdTime);
                                    Model.SoldevexSuccessCount++;
                                    Model.SoldevexFailCount--;
                                    break;
                                }
                            // For processing or aborted bills, failures and repeats both drop,
                            // matching the +1 each gets when a bill is terminated by hand.
                            // ALI_UPLOADED is not written, so the row stays pending for the next
                            // check.
                            case "INTELLECT_PROCESSING":
                            case "flowAbort":
                                {
                                    Model.SoldevexFailCount--;
                                            Model.SoldevexRepeatCount--;
                                            Model.SoldevexFailNoteCache.Add(packageModel.SendBillId);
                                            OnSaveInfo("USERID", RenneZa.Common.Security.PermissionService.UserId);
                                            OnSaveInfo("ALI_RESULT", packageModel.Status);
                                            OnSaveInfo("BILL_ID", packageModel.BillId);
                                            OnSaveInfo("ALI_REQUEST_ID", packageModel.SoldevexRequestId);
                                            OnSaveInfo("ALI_ERROR_MSG", "系统已被终止上传操作!");
                                            OnSaveInfo("FROM_ENT_ID", packageModel.EntId);
                                            OnSaveInfo("SEND_BILL_ID", packageModel.SendBillId);
                                            OnSaveInfo("BILL_TYPE", packageModel.BillType);
                                            OnSaveInfo("DISPATCH_STATUS", packageModel.DispatchStatus);
                                            OnSaveInfo("LOGISTICS_ORDER_ID", packageModel.LogisticsOrderId);
                                            OnSaveInfo("RETURN_LOGISTICS_ORDER_ID", packageModel.ReturnLogisticsOrderId);
                                            OnSaveInfo("DRUG_TRACE_USER", packageModel.DrugTraceUser);
                                            OnSaveInfo("LATEST_OPERATION_ID", packageModel.LatestOperationId);
                                            OnSaveInfo("RETURN_LOGISTICS_TYPE", packageModel.ReturnLogisticsType);
                                            OnSaveInfo("LATEST_OPERATION_ID_TIME", packageModel.LatestOperationIdTime);
                                            break;
                                }
                            // An empty or null status is treated as success and stored as
                            // "SUCCESS".
                            case "":
                            case null:
                                {
                                    Model.SoldevexFailCount--;
                                    Model.SoldevexSuccessCount++;
                                    OnSaveInfo("USERID", RenneZa.Common.Security.PermissionService.UserId);
                                    OnSaveInfo("ALI_RESULT", "SUCCESS");
                                    OnSaveInfo("BILL_ID", packageModel.BillId);
                                    OnSaveInfo("ALI_REQUEST_ID", packageModel.SoldevexRequestId);
                                    OnSaveInfo("ALI_UPLOADED", 1);
                                    OnSaveInfo("FROM_ENT_ID", packageModel.EntId);
                                    OnSaveInfo("SEND_BILL_ID", packageModel.SendBillId);
                                    OnSaveInfo("BILL_TYPE", packageModel.BillType);
                                    OnSaveInfo("DISPATCH_STATUS", packageModel.DispatchStatus);
                                    OnSaveInfo("LOGISTICS_ORDER_ID", packageModel.LogisticsOrderId);
                                    OnSaveInfo("RETURN_LOGISTICS_ORDER_ID", packageModel.ReturnLogisticsOrderId);
                                    OnSaveInfo("DRUG_TRACE_USER", packageModel.DrugTraceUser);
                                    OnSaveInfo("LATEST_OPERATION_ID", packageModel.LatestOperationId);
                                    OnSaveInfo("RETURN_LOGISTICS_TYPE", packageModel.ReturnLogisticsType);
                                    OnSaveInfo("LATEST_OPERATION_ID_TIME", packageModel.LatestOperationIdTime);
                                    break;
                                }
                            // Other statuses lower failures and store the platform message, and
                            // the row stays pending.
                            default:
                                {
                                    Model.SoldevexFailCount--;
                                            Model.SoldevexFailNoteCache.Add(packageModel.SendBillId);
                                            OnSaveInfo("USERID", RenneZa.Common.Security.PermissionService.UserId);
                                            OnSaveInfo("ALI_RESULT", packageModel.Status);
                                            OnSaveInfo("BILL_ID", packageModel.BillId);
                                            OnSaveInfo("ALI_REQUEST_ID", packageModel.SoldevexRequestId);
                                            OnSaveInfo("ALI_ERROR_MSG", packageModel.ResultMessage);
                                            OnSaveInfo("FROM_ENT_ID", packageModel.EntId);
                                            OnSaveInfo("SEND_BILL_ID", packageModel.SendBillId);
                                            OnSaveInfo("BILL_TYPE", packageModel.BillType);
                                            OnSaveInfo("DISPATCH_STATUS", packageModel.DispatchStatus);
                                            OnSaveInfo("LOGISTICS_ORDER_ID", packageModel.LogisticsOrderId);
                                            OnSaveInfo("RETURN_LOGISTICS_ORDER_ID", packageModel.ReturnLogisticsOrderId);
                                            OnSaveInfo("DRUG_TRACE_USER", packageModel.DrugTraceUser);
                                            OnSaveInfo("LATEST_OPERATION_ID", packageModel.LatestOperationId);
                                            OnSaveInfo("RETURN_LOGISTICS_TYPE", packageModel.ReturnLogisticsType);
                                            OnSaveInfo("LATEST_OPERATION_ID_TIME", packageModel.LatestOperationIdTime);
                                            break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception while saving is recorded like an aborted bill, with the
                        // exception text as the error message.
                        Model.SoldevexFailCount--;
                        Model.SoldevexRepeatCount--;
                        Model.SoldevexFailNoteCache.Add(packageModel.SendBillId);
                        OnSaveInfo("USERID", RenneZa.Common.Security.PermissionService.UserId);
                        OnSaveInfo("ALI_RESULT", packageModel.Status);
                        OnSaveInfo("BILL_ID", packageModel.BillId);
                        OnSaveInfo("ALI_REQUEST_ID", packageModel.SoldevexRequestId);
                        OnSaveInfo("ALI_ERROR_MSG", ex.ToString());
                        OnSaveInfo("FROM_ENT_ID", packageModel.EntId);
                        OnSaveInfo("SEND_BILL_ID", packageModel.SendBillId);
                        OnSaveInfo("BILL_TYPE", packageModel.BillType);
                        OnSaveInfo("DISPATCH_STATUS", packageModel.DispatchStatus);
                        OnSaveInfo("LOGISTICS_ORDER_ID", packageModel.LogisticsOrderId);
                        OnSaveInfo("RETURN_LOGISTICS_ORDER_ID", packageModel.ReturnLogisticsOrderId);
                        OnSaveInfo("DRUG_TRACE_USER", packageModel.DrugTraceUser);
                        OnSaveInfo("LATEST_OPERATION_ID", packageModel.LatestOperationId);
                        OnSaveInfo("RETURN_LOGISTICS_TYPE", packageModel.ReturnLogisticsType);
                        OnSaveInfo("LATEST_OPERATION_ID_TIME", packageModel.LatestOperationIdTime);
                    }                                        
                }
            }
            else
            {
                Growl.ShowGlobal("重传出错"+result);
                return;
            }
            Growl.ShowGlobal("20个溯源码接口查询成功");
        }
        private async void OnCommandSoldevexReupload(object obj)
        {
            var packageParameterModel = new PackageParameterModel
            {
                UserCode = UserCode
            };
            ImportWdRtfFragment view = new ImportWdRtfFragment { Owner = Window.GetWindow(this)};
            if ((bool)view.ShowDialog())
            {
                if (view.dataGrid.SelectedItem is PackageUploadModel packageInfo)
                {
                    switch (packageInfo.ALI_UPLOADED)
                    {
                        // Not yet terminated: rows in the table that matches the bill type are
                        // flagged INTELLECT_PROCESSING with ALI_UPLOADED 2. Other bill types get
                        // only the counter changes and the log entry.
                        case null:
                        case "0":
                            // 如果是null或者0，证明未终止完成。
                            {
                                Model.SoldevexFailCount++;
                                Model.SoldevexRepeatCount++;
                                switch (packageInfo.BillType)
                                {
                                    case "XSDO":
                                    case "DHDO":
                                    case "YJD":
                                    case "SQ":
                                    case "SRD":
                                    case "TOUTFO":
                                        {
                                            this.hiskjDb.ExecuteNonQuery("UPDATE tbl_stock_out SET ALI_RESULT = 'INTELLECT_PROCESSING',ALI_UPLOADED=2 WHERE ALI_REQUEST_ID = ?", packageInfo.SoldevexRequestId);
                                            break;
                                        }
                                    case "1":
                                    case "INPUT":
                                        {
                                            this.hiskjDb.ExecuteNonQuery("UPDATE tbl_warehouse_info SET ALI_RESULT = 'INTELLECT_PROCESSING',ALI_UPLOADED=2 WHERE ALI_REQUEST_ID = ?", packageInfo.SoldevexRequestId);
                                            break;
                                        }
                                }
                                    WestMedicalException.Record(RenneZa.Common.Security.PermissionService.LoginAccount + ";" + RenneZa.Common.Security.PermissionService.CurrentDepartment.LABEL + ";" + "用户手动终止后，上传失败！" + packageInfo.BillId);
                            }
                            break;
                        // Already terminated: the bill is uploaded again.
                        case "2":
                            {
                                // 如果是2证明已经终止成功。
                                switch (packageInfo.BillType)
                                {
                                    case "XSDO":
                                    case "DHDO":
                                    case "YJD":
                                    case "SQ":
                                    case "SRD":
                                    case "TOUTFO":
                                        {
                                            // The reset runs before the operation-record check, so
                                            // when no record is found the method returns with rows
                                            // already set to START_UPLOAD_FIRST. resultCheck is
                                            // the affected row count, which is passed on to the
                                            // label and out-stock uploads.
                                            var resultCheck =
                                                hiskjDb.Execute(@"UPDATE tbl_stock_out SET ALI_UPLOADED = null,ALI_RESULT='START_UPLOAD_FIRST' WHERE ALI_REQUEST_ID = ?", packageInfo.SoldevexRequestId);
                                            if (JsonUtil.GetRowsFromString(RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.FindBillOperationRecord(packageParameterModel, packageInfo.BillId, packageInfo.SoldevexRequestId)).Count <= 0)
                                            {
                                                await WdMessageBox.AcceptOrCancel(Messager, StringTable.Get(15590));
                                                return;
                                            }
                                                
                                            switch (packageInfo.BillType)
                                            {
                                                case "XSDO":
                                                    {
                                                        await RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadOutStockBooking(packageInfo.BillId);
                                                        // The upload's result is not inspected; rows are
                                                        // marked SUCCESS once the await returns without
                                                        // throwing.
                                                        var resultTemp =
                                                            hiskjDb.Execute(
                                                                @"UPDATE tbl_stock_out SET ALI_UPLOADED = 1,ALI_RESULT='SUCCESS' WHERE BILL_ID = ?", packageInfo.BillId);
                                                        break;
                                                    }
                                                case "SQ":
                                                    {
                                                        await RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadOutStockLabel(packageInfo.BillId, resultCheck);
                                                        var resultTemp =
                                                            hiskjDb.Execute(
                                                                @"UPDATE tbl_stock_out SET ALI_UPLOADED = 1,ALI_RESULT='SUCCESS' WHERE BILL_ID = ?", packageInfo.BillId);
                                                        break;
                                                    }
                                                case "DHDO":
                                                case "YJD":
                                                case "SRD":
                                                case "TOUTFO":
                                                    {
                                                        await RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadOutStock(packageInfo.BillId, resultCheck);
                                                        var resultTemp =
                                                            hiskjDb.Execute(
                                                                @"UPDATE tbl_stock_out SET ALI_UPLOADED = 1,ALI_RESULT='SUCCESS' WHERE BILL_ID = ?", packageInfo.BillId);
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                    case "1":
                                    case "INPUT":
                                        {
                                            var result =
                                                this.hiskjDb.Execute(
                                                    @"UPDATE tbl_warehouse_info SET ALI_UPLOADED = null WHERE ALI_REQUEST_ID = ?", packageInfo.SoldevexRequestId);
                                            var upLoadBillId = RenneZa.Common.Security.PermissionService.UserId +
                                                               DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                            var upLoadBillTime = RenneZa.Common.Utils.DateUtil.GetNetDate();
                                            var sendBillId = packageInfo.SendBillId;
                                            var sendUser = packageInfo.SendUser;
                                            var fromEntId = packageInfo.FromEntId;
                                            var oilCode = packageInfo.BillCode;
                                            //获取发货人地址
                                            var fromAddress = "";
                                            //获取收货人地址
                                            var toAddress = "";
                                            //获取关联企业id
                                            string fromRefEntId = "";
                                            // The lookup overwrites fromEntId, taken from
                                            // packageInfo, with the result for an empty
                                            // manufacturer name.
                                            UploadBillCompanyInfo("", ref fromEntId, ref fromRefEntId, ref fromAddress,
                                                ref toAddress);
                                            // With isRedo true, UploadBill runs only its local
                                            // reset branch and makes no cloud call.
                                            await UploadBill(upLoadBillId, upLoadBillTime, sendBillId, sendUser, fromEntId,
                                                oilCode, fromAddress, toAddress,fromRefEntId, true);
                                            break;
                                        }
                                }
                                WestMedicalException.Record(UserCode + ";" + departmentName + ";" + "用户手动终止后，再次手动上传成功！" + packageInfo.BillId);
                            }
                            break;
                        // Any other ALI_UPLOADED value, such as "1", is only logged.
                        default:
                            WestMedicalException.Record(UserCode + ";" + departmentName + ";" + "用户手动终止上传成功！" + packageInfo.BillId);
                            break;
                    }
                }
            }
        }
#endif

        protected override bool OnFocusMoveOutside()
        {
            // Adds a blank row each time focus leaves. With SoldevexRuKu 1 and drug addition off, this
            // shows the warning instead.
            OnCommandAdd(null);
            return true;
        }




    }
}
