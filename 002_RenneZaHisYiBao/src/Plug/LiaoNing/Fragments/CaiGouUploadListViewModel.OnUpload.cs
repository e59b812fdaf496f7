/*
 * Uploads the purchase lines of the selected order to the HuaXin medical-insurance plugin, one
 * line at a time, then refreshes the order's purchase status. OnUpload checks the order and its
 * lines, then picks a payload per line from the order's CgYbCode and the line's ItemType. Each
 * payload goes either to the purchase-info upload or to the stock-change upload. The returned
 * record ID is saved through HuaXinYbApi and copied onto the bound line object. Order and RecList
 * must be filled beforehand, and the loading panel is hidden on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using His = RenneZa.His.Common.His;
    public partial class CaiGouUploadListViewModel : ListViewModel<object>
    {

        /// <summary>
        /// Every failure ends up in the outer catch as an error message, so callers never see an
        /// exception; lines already uploaded before a failure keep their saved status.
        /// </summary>
        public async Task OnUpload()
        {
            try
            {

                // This throw is caught by the outer catch, so the user sees the prompt appended to
                // the generic upload-error text.
                if(Order == null)
                {
                    throw new Exception("请选择单据");
                }


                // Both a null and an empty list take this path; the finally block still runs Hide
                // even though Show was never called.
                if (RecList?.Any() != true)
                {

                    ShowErrorMsg("没有订单信息！", IconType.Error);
                    return;
                }
                // Quantities are compared as Int64, so a line with remainNum 3 and pinCount 5 is
                // blocked while 5 against 5 passes; any single short line stops the whole upload
                // before anything is sent.
                var ss = RecList.FindAll(e => Convert.ToInt64(((dynamic)e).remainNum) < Convert.ToInt64(((dynamic)e).pinCount));
                if (ss.Any())
                {
                    // Appending an empty string turns a null DrugName into an empty string, so the
                    // joined list still builds.
                    var msg = string.Join(",", ss.Select(e => (string)(((dynamic)e).DrugName + "")));
                    msg = "以下药品数量不足不允许上传：" + msg;
                    WdWinUtils.Alert(msg, "提示");
                    return;
                }

                MgrPanelVm.Loading?.Show("正在上传......");
                // The plugin calls below are synchronous, so this short await yields control and
                // lets the loading indicator appear before the loop takes over the thread.
                await Task.Delay(50);
                // The order's CgYbCode chooses the payload rule: exactly "1.0" compares ItemType
                // with "1.0", and any other value uses the containment test further down.
                string lnHisVer = Order.CgYbCode;

                foreach (dynamic rec in RecList)
                {
                    try
                    {

                        // Lines already marked 1 are skipped, so running the upload again after a
                        // partial failure only sends what is left.
                        if (rec.CgUploadStatus != 1)
                        {

                            // A plugin instance is fetched for each line; the cast fails, and the
                            // line's error is rethrown, if the service interface is not a
                            // HuaXinYbPlug.
                            var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                            var recordID = "";
                            if ("1.0".Equals(lnHisVer))
                            {
                                // A purchase line sends the full batch, price, acceptance and date
                                // fields to UploadCaiGouInfo; any other item type sends a
                                // stock-change payload instead.
                                if ("1.0".Equals(rec.ItemType))
                                {
                                    var yk = new Dictionary<string, object>();
                                    //String STOCK_UPLOAD_RECORD_ID;//入库录入单ID
                                    yk["STOCK_UPLOAD_RECORD_ID"] = rec.PuId;
                                    //String DJH;//入库单据号
                                    yk["DJH"] = rec.OrderCode;
                                    //String SBATCH_NUM;//上级企业批次号
                                    yk["SBATCH_NUM"] = rec.SBatchNo;
                                    //String PRODUCE_BATCH_NO;//生产批号
                                    yk["PRODUCE_BATCH_NO"] = rec.ProduceBatchNo;
                                    // Each payload gets a freshly generated Snowflake ID, so two
                                    // lines of the same order never share one.
                                    yk["ID"] = SnowflakeTool.NextId().ToString();
                                    //String DRUG_CODE;//药品编码
                                    yk["DRUG_CODE"] = rec.ItemCode;
                                    //int? QUANTITY;//数量
                                    yk["QUANTITY"] = rec.PinCount;
                                    //decimal? PRODUCT_PRICE;//生产单价/挂网价
                                    yk["PRODUCT_PRICE"] = rec.ProductPrice;
                                    //int? PACK_UNIT_BCD_NUM;//采购包装与最小制剂单位转换系数
                                    yk["PACK_UNIT_BCD_NUM"] = rec.BcdNum;
                                    //String FACTORY_CODE;//药品生产厂家【定点医药机构编码】
                                    yk["FACTORY_CODE"] = string.IsNullOrEmpty(rec.FactoryCode) ? "" : rec.FactoryCode;
                                    //String BUYER_CODE;//购货单位【参保地医药机构编码】
                                    yk["BUYER_CODE"] = rec.BuyerCode;
                                    //String ACCEPT_DATE;//验收日期【yyyy-MM-dd】
                                    yk["ACCEPT_DATE"] =rec.AcceptDateStr;
                                    //String ACCEPTOR;//验收人姓名
                                    yk["ACCEPTOR"] =rec.Acceptor;
                                    yk["CHGUIDANCECODE"] = rec.ChguidanceCode;
                                    yk["YKC103"] = rec.GovMinpreparationOrgCode;
                                    yk["AKC002"] = rec.InHisGoodsCode;
                                    yk["CHNAME"] = rec.ChName;
                                    yk["AKC004"] = rec.GovProductAppearDescOrgCode;
                                    yk["AKC008"] = rec.ExpDate;
                                    yk["AKC007"] = rec.ProduceDate;
                                    yk["YKC106"] = rec.MaterialBatchNo;
                                    // The string the plugin returns becomes the record ID stored
                                    // for both the purchase and the stock-change status below.
                                    recordID = plug.UploadCaiGouInfo(yk);
                                }
                                else
                                {
                                    var details = new List<Dictionary<string, object>>();
                                    var ykkc = new Dictionary<string, Object>();
                                    ykkc["STOCK_UPLOAD_RECORD_ID"] = rec.PuId;
                                    ykkc["ITEM_TYPE"] = rec.ItemType;
                                    ykkc["DJH"] = rec.OrderCode;
                                    ykkc["SBATCH_NUM"] = rec.SBatchNo;
                                    ykkc["ID"] = SnowflakeTool.NextId().ToString();
                                    ykkc["AKC009"] = rec.SecondUnit;
                                    ykkc["AAZ127"] = rec.StockNum;
                                    ykkc["CHNAME"] = rec.ChName;
                                    ykkc["AKB020"] = rec.UnitPrice;
                                    ykkc["BKE019"] = rec.SecondBcdNum;
                                    ykkc["YKC106"] = rec.MaterialBatchNo;
                                    ykkc["AKA130"] = rec.FeeType;
                                    // The stock-change payload always carries an empty DETAILS
                                    // list.
                                    ykkc["DETAILS"] = details;
                                    recordID = plug.UploadKuCunChangeInfo(ykkc);
                                }
                            }
                            else
                            {
                                // Because this tests whether "1" contains ItemType, it is true for
                                // "1" and also for an empty string; the two dictionaries that
                                // follow match the ones in the "1.0" branch field for field.
                                if ("1".Contains(rec.ItemType))
                                {
                                    var yk = new Dictionary<string, object>();
                                    yk["STOCK_UPLOAD_RECORD_ID"] = rec.PuId;
                                    yk["DJH"] = rec.OrderCode;
                                    yk["SBATCH_NUM"] = rec.SBatchNo;
                                    yk["PRODUCE_BATCH_NO"] = rec.ProduceBatchNo;
                                    yk["ID"] = SnowflakeTool.NextId().ToString();
                                    yk["DRUG_CODE"] = rec.ItemCode;
                                    yk["QUANTITY"] = rec.PinCount;
                                    yk["PRODUCT_PRICE"] = rec.ProductPrice;
                                    yk["PACK_UNIT_BCD_NUM"] = rec.BcdNum;
                                    yk["FACTORY_CODE"] = string.IsNullOrEmpty(rec.FactoryCode) ? "" : rec.FactoryCode;
                                    yk["BUYER_CODE"] = rec.BuyerCode;
                                    yk["ACCEPT_DATE"] = rec.AcceptDateStr;
                                    yk["ACCEPTOR"] = rec.Acceptor;
                                    yk["CHGUIDANCECODE"] = rec.ChguidanceCode;
                                    yk["YKC103"] = rec.GovMinpreparationOrgCode;
                                    yk["AKC002"] = rec.InHisGoodsCode;
                                    yk["CHNAME"] = rec.ChName;
                                    yk["AKC004"] = rec.GovProductAppearDescOrgCode;
                                    yk["AKC008"] = rec.ExpDate;
                                    yk["AKC007"] = rec.ProduceDate;
                                    yk["YKC106"] = rec.MaterialBatchNo;
                                    recordID = plug.UploadCaiGouInfo(yk);
                                }
                                else
                                {
                                    var details = new List<Dictionary<string, object>>();
                                    var ykkc = new Dictionary<string, Object>();
                                    ykkc["STOCK_UPLOAD_RECORD_ID"] = rec.PuId;
                                    ykkc["ITEM_TYPE"] = rec.ItemType;
                                    ykkc["DJH"] = rec.OrderCode;
                                    ykkc["SBATCH_NUM"] = rec.SBatchNo;
                                    ykkc["ID"] = SnowflakeTool.NextId().ToString();
                                    ykkc["AKC009"] = rec.SecondUnit;
                                    ykkc["AAZ127"] = rec.StockNum;
                                    ykkc["CHNAME"] = rec.ChName;
                                    ykkc["AKB020"] = rec.UnitPrice;
                                    ykkc["BKE019"] = rec.SecondBcdNum;
                                    ykkc["YKC106"] = rec.MaterialBatchNo;
                                    ykkc["AKA130"] = rec.FeeType;
                                    ykkc["DETAILS"] = details;
                                    recordID = plug.UploadKuCunChangeInfo(ykkc);
                                }
                            }
                            // One timestamp is shared by the purchase and stock-change fields, so
                            // the saved record and the bound line show the same upload time.
                            DateTime opTime = DateTime.Now;
                            //造入库数据,直接上传
                            var hiss = new YbYkCaiGouItemUpload()
                            {
                                HospitalCode = His.his.HospitalCode,
                                OrderId = rec.OrderId,
                                ItemCode = rec.itemCode,
                                ProduceBatchNo = rec.produceBatchNo,
                                RowNo = rec.rowNo,
                                CgUploadStatus = 1,
                                CgUploadUserId = His.his.UserId,
                                CgUploadUserName = His.his.UserName,
                                CgUploadTime = opTime,
                                CgUploadId = recordID,
                                InvChgUploadStatus=1,
                                InvChgUploadUserId=His.his.UserId,
                                InvChgUploadUserName= His.his.UserName,
                                InvChgUploadTime=opTime,
                                InvChgUploadId=recordID,

                            };

                            // Both status flags are sent as 1 with the same record ID, whichever
                            // upload was used; the value the API returns, not the 1 sent, is what
                            // the line receives next.
                            var ss0 = await HuaXinYbApi.UpdateCaiGouDetailStatus(hiss);
                            // Writing back to the dynamic line keeps the on-screen list in step
                            // with the saved row without reloading it.
                            rec.CgUploadStatus = ss0;
                            rec.CgUploadTime = opTime;
                            rec.CgUploadUserId = His.his.UserId;
                            rec.CgUploadUserName = His.his.UserName;
                            rec.CgUploadId = recordID;
                            rec.InvChgUploadStatus = ss0;
                            rec.InvChgUploadTime = opTime;
                            rec.InvChgUploadUserId = His.his.UserId;
                            rec.InvChgUploadUserName = His.his.UserName;
                            rec.InvChgUploadId = recordID;

                            recordID = null;
                        }


                    }
                    catch (Exception ex)
                    {
                        // A duplicate-upload rejection is swallowed and the loop moves on, leaving
                        // that line's local status unchanged. Any other error aborts the remaining
                        // lines and skips the order-status update.
                        if (!ex.Message.Contains("上传失败！不能重复上传"))
                        {
                            throw;
                        }

                    }
                }

                // This runs after every line has been handled, including when all were skipped as
                // already uploaded, and the order's CgStatus takes whatever value the API returns.
                Order.CgStatus = await RaldaVioYbApi.UpdateCaiGouStatus(new Dictionary<string, Object>(){
                    { "hospitalCode",His.his.HospitalCode},
                    { "orderId",Order.OrderId},
                    { "cgYbCode",Order.CgYbCode},
                    { "ybCode",HisUtils.GetYbCode()},

                });

                ShowInfoMsg("上传完成！");
            }
            catch (Exception ex)
            {
                // The exception text is appended, so the validation message about selecting an
                // order and plugin or API errors reach the user here.
                ShowErrorMsg("上传发生异常！" + ex.Message, IconType.Error);
            }
            finally
            {

                // This runs after the early returns as well as after errors, so the loading panel
                // never stays open.
                MgrPanelVm.Loading?.Hide();
            }
        }
    }
}
