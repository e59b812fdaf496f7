/*
 * Uploads the selected order's detail rows to the medical-insurance plugin in two stages, then
 * refreshes the order's overall status. For each row, the purchase or return stage runs only while
 * CgUploadStatus is not 1. The inventory-change stage with trace codes runs only once that
 * purchase status is 1. After each plugin call, the row's new status is saved through
 * RaldaVioYbApi, and the returned value is written back onto the dynamic row. That returned value
 * decides what the next stage and any later Upload call will skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

public partial class OrgListViewModel : ListViewModel<object> {
	public async void Upload() {
		try {
			// A missing order throws into the catch below, so the user sees it with the generic
			// failure prefix; the empty-list case below instead shows its own message and returns.
			if(Order == null) {
				throw new Exception("请选择上传数据。");
			}

			if(RecList?.Any() != true) {
				ShowErrorMsg("录入数据状态下不能上传。", IconType.Error);
				return;
			}

			// Once shown, the loading indicator is always hidden by the finally block, including
			// after exceptions.
			MgrPanelVm.Loading?.Show("正在上传...");

			// Awaits 50 ms before the plugin calls, which run synchronously inside the loop.
			await Task.Delay(50);

			var order = Order;
			string orderType = order.OrderType;
			var his = (RenneZa.His.Common.His)RenneZa.His.Common.His.his;

			// Rows are dynamic, so a misspelled or absent property fails only at run time and
			// lands in the catch, stopping the remaining rows.
			foreach(dynamic item in RecList) {
				if(item.CgUploadStatus != 1) {
					var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID,true).Interface;
					string uploadId = "";
					// Only order type "03" with XzlxCode "1" sends purchase data, and other order
					// types only with XzlxCode "2" send return data. Every other combination skips
					// the plugin and stores a locally generated Snowflake id as the upload id.
					if("03".Equals(orderType)) {
						if("1".Equals(item.XzlxCode)) {
							var invData = new Dictionary<string,object>();
							invData["drug_code"] = item.DrugCode;
							invData["drug_id"] = item.HospitalDrugId;
							invData["drug_name"] = item.DrugName;
							invData["supplier_name"] = item.SupplierName;
							invData["spec"] = item.DrugSpec;
							invData["unit"] = item.DrugUnit;
							invData["dose"] = item.DrugDose;
							invData["supplier_id"] = item.SupplierId;
							invData["drug_from"] = item.DrugFrom;
							invData["approval_no"] = item.ApprovalNo;
							invData["manufacturer"] = item.Manufacturer;
							invData["produce_date"] = item.ProduceDate;
							invData["validity_term"] = item.ValidityTerm;
							invData["price"] = item.HospitalDrugPrice;
							invData["total"] = item.HospitalDrugPriceTotal;
							invData["ls_price"] = item.HospitalDrugLsPrice;
							invData["count"] = item.Count;
							invData["oper_time"] = item.OperTime;
							invData["oper_name"] = item.OperUserName;
							invData["invoice_no"] = item.InvoiceNo;
							invData["memo"] = item.Memo;

							// The id returned by the plugin is persisted as CgUploadId below.
							uploadId = plug.UploadCaiGouInfo(invData);
						}
						else {
							uploadId = SnowflakeTool.NextId().ToString();
						}
					}
					else {
						if("2".Equals(item.XzlxCode)) {
							var invData = new Dictionary<string,object>();
							invData["drug_code"] = item.DrugCode;
							invData["drug_id"] = item.HospitalDrugId;
							invData["drug_name"] = item.DrugName;
							invData["spec"] = item.DrugSpec;
							invData["unit"] = item.DrugUnit;
							invData["dose"] = item.DrugDose;
							invData["manufacturer"] = item.Manufacturer;
							invData["produce_date"] = item.ProduceDate;
							invData["validity_term"] = item.ValidityTerm;
							invData["price"] = item.HospitalDrugPrice;
							invData["total"] = item.HospitalDrugPriceTotal;
							invData["ls_price"] = item.HospitalDrugLsPrice;
							invData["count"] = item.Count;
							invData["oper_time"] = item.OperTime;
							invData["oper_name"] = item.OperUserName;
							invData["memo"] = item.Memo;
							invData["return_reason"] = item.ReturnReason;

							uploadId = plug.UploadCaiGouTuiHuoInfo(invData);
						}
						else {
							uploadId = SnowflakeTool.NextId().ToString();
						}
					}

					var now = DateTime.Now;

					var modelUpdate = new YbYkCaiGouItemUpload();
					modelUpdate.HospitalCode = his.HospitalCode;
					modelUpdate.OrderId = item.OrderId;
					modelUpdate.ItemCode = item.ItemCode;
					modelUpdate.ProduceBatchNo = item.ProduceBatchNo;
					modelUpdate.RowNo = item.RowNo;
					modelUpdate.CgUploadStatus = 1;
					modelUpdate.CgUploadUserId = his.UserId;
					modelUpdate.CgUploadUserName = his.UserName;
					modelUpdate.CgUploadTime = now;
					modelUpdate.CgUploadId = uploadId;

					var ret = await RaldaVioYbApi.UpdateCaiGouDetailStatus(modelUpdate);

					// The row takes the status returned by the server rather than the 1 that was
					// requested, so a rejected save leaves the row eligible for another attempt.
					item.CgUploadStatus = ret;
					item.CgUploadTime = now;
					item.CgUploadUserId = his.UserId;
					item.CgUploadUserName = his.UserName;
					item.CgUploadId = uploadId;
				}

				// Rows whose purchase stage is not confirmed, whether in this run or an earlier
				// one, never reach the inventory-change stage.
				if(item.CgUploadStatus != 1) {
					continue;
				}

				if(item.InvChgUploadStatus != 1) {
					// Trace codes are loaded lazily, only when the row has none cached yet.
					if(item.TraceCodes == null) {
						await LoadTracingCode(order, item);
					}

					var list = (List<object>?)item.TraceCodes;
					// If loading still yields null, the inventory change is sent with an empty
					// trace-code list.
					list ??= new List<object>();
					var invDataList = new List<Dictionary<string,object>>();

					foreach(dynamic itemInv in list) {
						invDataList.Add(new Dictionary<string,object> {
							{ "trace_code", itemInv.TraceCode }
						});
					}

					var invDataGroup = new Dictionary<string,object>();
					invDataGroup["drug_code"] = item.DrugCode;
					invDataGroup["xzlx_code"] = item.XzlxCode;
					invDataGroup["drug_id"] = item.HospitalDrugId;
					invDataGroup["drug_name"] = item.DrugName;
					invDataGroup["spec"] = item.DrugSpec;
					invDataGroup["pack_price"] = item.DrugPackPrice;
					invDataGroup["cnt"] = item.DrugCnt;
					invDataGroup["count"] = item.Count;
					invDataGroup["measure_unit"] = item.DrugMeasureUnit;
					invDataGroup["his_order"] = item.HisOrder;
					invDataGroup["memo"] = item.Memo;
					invDataGroup["order_name"] = item.OrderName;
					// The nested list carries one dictionary per trace code, each with the single
					// key trace_code.
					invDataGroup["p_xz_item_yuan"] = invDataList;

					var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID,true).Interface;
					var uploadId = plug.UploadKuCunChangeInfoA(invDataGroup);

					var now = DateTime.Now;
					var modelUpdate = new YbYkCaiGouItemUpload();
					modelUpdate.HospitalCode = his.HospitalCode;
					modelUpdate.OrderId = item.OrderId;
					modelUpdate.ItemCode = item.ItemCode;
					modelUpdate.ProduceBatchNo = item.ProduceBatchNo;
					modelUpdate.RowNo = item.RowNo;
					modelUpdate.InvChgUploadStatus = 1;
					modelUpdate.InvChgUploadUserId = his.UserId;
					modelUpdate.InvChgUploadUserName = his.UserName;
					modelUpdate.InvChgUploadTime = now;
					modelUpdate.InvChgUploadId = uploadId;

					// As in the purchase stage, the server's return value becomes the row's
					// InvChgUploadStatus.
					var ret = await RaldaVioYbApi.UpdateCaiGouDetailChangeStatus(modelUpdate);

					item.InvChgUploadStatus = ret;
					item.InvChgUploadTime = now;
					item.InvChgUploadUserId = his.UserId;
					item.InvChgUploadUserName = his.UserName;
					item.InvChgUploadId = uploadId;
				}
			}

			// The order-level status is refreshed even when some rows failed a stage, and it is
			// not refreshed at all when an exception stops the loop.
			Order.UpdateStatus = await RaldaVioYbApi.UpdateCaiGouStatus(new Dictionary<string,object> {
				{ "hospital_code", his.HospitalCode },
				{ "id", Order.Id },
				{ "order_type", Order.OrderType },
				{ "yb_code", HisUtils.GetYbCode() }
			});

			ShowInfoMsg("上传完成");
		} catch (Exception ex) {
			// The exception message is appended to a fixed prefix; rows already saved before the
			// failure keep their updated status.
			ShowErrorMsg("上传过程出现异常，" + ex.Message, IconType.Error);
		}
		finally {
			MgrPanelVm.Loading?.Hide();
		}
	}
}
