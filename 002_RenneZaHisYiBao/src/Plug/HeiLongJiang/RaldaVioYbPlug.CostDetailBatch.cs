/*
 * Turns dynamic cost rows into medical-insurance upload records and reports their upload status
 * back to the HIS. MapCostItem copies each row's fields into a YBUploadedCostDetailItem, looks up
 * its insurance code and name in dList by serial number, and appends it to the shared result list.
 * UploadCosts runs only for the UploadCostToHis command on a non-empty list, then sends the
 * collected status data to PatientCostApi and alerts the user.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class OutputGroupHolder
        {
            internal void AddOutputProperty(YBProperty p)
            {
                // Registers the property's Code and ValueCode as a YBOutputProperty in baseGroup.
                RaldaVioYbPlug.AddGroupProperty<YBOutputProperty>(baseGroup, p.Code, p.ValueCode);
            }
        }

        private sealed class CostDetailResult
        {
            public List<YBUploadedCostDetailItem> response;
        }

        private sealed class ErrorCollector
        {
            public StringBuilder sbErr;

            internal void AppendErrorLine(YBZhuYuanCostDetailItem item)
            {
                // Adds one line per item, naming it by HIS name and code.
                sbErr.AppendLine("项目：" + item.HisItemName + " 编码：" + item.HisItemCode);
            }
        }

        private sealed class CostDetailBatch
        {
            public List<YBZhuYuanCostDetailItem> dList;
            public CostDetailResult UploadHolder;

            /// <summary>
            /// The row must be dynamic and also castable to IDictionary&lt;string, object&gt;,
            /// since both views are used. UploadHolder.response must already exist.
            /// </summary>
            internal void MapCostItem(object c)
            {
                var holder = new CostItemHolder();
                dynamic cost = c;
                IDictionary<string, object> costobj = cost;
                holder.item = new YBUploadedCostDetailItem();
                var item = holder.item;
                item.YBCostId = cost.Id;
                // An empty or null SelfPayProp becomes -1; any other text must parse as a decimal
                // or Parse throws.
                item.SelfPayProp = !string.IsNullOrEmpty(cost.SelfPayProp) ? decimal.Parse(cost.SelfPayProp) : -1;
                item.ChrgitmLevel = cost.ItemStockGrade;
                foreach (var d in costobj)
                {
                    item[d.Key] = d.Value;
                }

                // Set after the copy loop, so the row Id overrides any HisItemSerialNumber key the
                // row carried.
                item["HisItemSerialNumber"] = cost.Id;
                if (!costobj.ContainsKey("YBPrice"))
                {
                    item["YBPrice"] = "";
                }
                // Find returns the first match or null, and a null match leaves both insurance
                // fields as empty strings.
                var sichuanItems = dList.Find(holder.MatchesSerialNumber);

                item["YBItemCode"] = sichuanItems?.YBItemCode ?? "";
                item["YBItemName"] = sichuanItems?.YBItemName ?? "";
                UploadHolder.response.Add(item);
            }
        }

        private sealed class CostItemHolder
        {
            public YBUploadedCostDetailItem item;

            internal bool MatchesSerialNumber(YBZhuYuanCostDetailItem cList)
            {
                // object.Equals also compares runtime types, so a boxed int 5 does not equal a
                // boxed long 5. Two nulls count as equal.
                return object.Equals(cList.ItemSerialNumber, item.YBCostId);
            }
        }

        private sealed class CostDetailState
        {
            public RaldaVioYbPlug Owner;
            public YBZhuYuanPatient patient;
            public List<object> list;

            internal void UploadCosts(YiBaoCostDetailListFgmVMArgs args)
            {
                var state = new CostUploadState();
                state.Context = this;
                // The state object is created before these checks, but it is only used once both
                // checks pass.
                if (args.Command != YiBaoCostDetailListFgmVMCommand.UploadCostToHis) return;
                if (list.Count == 0) return;

                state.items = new Dictionary<string, string>();
                // If any entry is a ZyPrescriptionDetail, the entries are not processed. The
                // status update and the alert still run with empty collections.
                var canUploadCount = list.FindAll(p => p is ZyPrescriptionDetail).Count;
                state.ybCostList = new List<Dictionary<string, object>>();
                state.uploadFields = "Id,HisId,HisItemName,HisBrand,HisItemCode,HisItemType,HisItemSerialNumber,HisSpecification,YBItemCode,YBItemName,HItemCode,HItemName,UploadQuantity,UpadtePrice,HisUnitPrice,YbUnitPrice,UploadStatus,UploadFailedReason,IsDone,HisPresGroup,YBCostId,YBPrice,CceTime,ChrgBcl,ChrgitmLevel,FixmedinsCode,FixmedinsName,MajInstyResotTag,Memo,OverlmtAmt,OverlmtSelfPay,OwnPayProp,PhyindFlag,PreselfpayAmt,RinInOrgCode,RinInOrgName,SelfPayProp,SelfpayAmt,TotalAmt,TradeNo,TransType,IfEqu,YbHosAutoDatSetzt,YbInsuAdmdvs,YbSampleId,YbSpecitemCnt,Reason,Sequence,StepNumber".Split(',');
                // The pattern yields a 17-digit number, which fits in a long.
                var timeStamp = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                if (canUploadCount == 0)
                {
                    list.ForEach(state.UploadCostList);
                }

                PatientCostApi.UpdateUploadStatus(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo, timeStamp, state.items, state.ybCostList);
                WdWinUtils.Alert("部分项目上传成功，请刷新。", "确认");
            }
        }

        private sealed class CostRowState
        {
            public dynamic Cost;

            internal bool IsMatchingDetail(ZyPrescriptionDetail c)
            {
                // Matches when HisId equals the detail's Id as text, e.g. Id 42 matches HisId
                // "42".
                return string.Equals(Cost.HisId, c.Id.ToString());
            }
        }

        private sealed partial class CostUploadState
        {
            public Dictionary<string, string> items;
            public string[] uploadFields;
            public List<Dictionary<string, object>> ybCostList;
            /// <summary>
            /// Back-reference to the CostDetailState, giving access to its patient and list.
            /// </summary>
            public CostDetailState Context;
        }
    }
}
