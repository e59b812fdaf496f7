/*
 * Turns dynamic cost records into medical-insurance upload items and sends a patient's inpatient
 * costs back to the HIS. BuildUploadItem copies each cost's fields into a new upload item and
 * fills in default fields. It then looks up the insurer code and name in dList and appends the
 * item to the host's response list. UploadCosts sets up a CostUploadContext that points back to
 * its owner, lets BuildCostRecords fill its maps for each cost, and posts them with the patient's
 * ZhuYuanNo through PatientCostApi.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class CostDetailHolder
        {
            /// <summary>
            /// cost must implement IDictionary&lt;string, object&gt; and expose Id, CostType and
            /// TreatLevel. A null or empty CostType gives SelfPayProp -1, "0.1" gives 0.1, and
            /// non-numeric text makes decimal.Parse throw.
            /// </summary>
            internal void BuildUploadItem(object cost)
            {
                UploadItemHolder holder = new UploadItemHolder();
                IDictionary<string, object> dictionary = cost as IDictionary<string, object>;
                holder.item = new YBUploadedCostDetailItem
                {
                    YBCostId = (string)((dynamic)cost).Id,
                    SelfPayProp = (!string.IsNullOrEmpty(((dynamic)cost).CostType) ? decimal.Parse(((dynamic)cost).CostType) : -1),
                    ChrgitmLevel = ((dynamic)cost).TreatLevel
                };
                // Every source field is copied across by key, after the initializer has run.
                foreach (KeyValuePair<string, object> keyValuePair in dictionary)
                {
                    holder.item[keyValuePair.Key] = keyValuePair.Value;
                }
                holder.item["FileDate"] = ((dynamic)cost).Id;
                // Missing price, dose and remark keys get empty strings, so each upload item
                // carries these fields.
                if (!dictionary.ContainsKey("CostDrPrice"))
                {
                    holder.item["CostDrPrice"] = "";
                }
                if (!dictionary.ContainsKey("CostDrDose"))
                {
                    holder.item["CostDrDose"] = "";
                }
                if (!dictionary.ContainsKey("CostRemark"))
                {
                    holder.item["CostRemark"] = "";
                }
                // The first dList entry whose ItemSerialNumber equals this cost's Id supplies the
                // insurer code and name. With no match, both become empty strings.
                YBZhuYuanCostDetailItem ybzhuYuanCostDetailItem = this.dList.Find(holder.IsSameCost);
                holder.item["YBItemCode"] = ybzhuYuanCostDetailItem?.YBItemCode ?? "";
                holder.item["YBItemName"] = ybzhuYuanCostDetailItem?.YBItemName ?? "";
                this.Host.response.Add(holder.item);
            }
        }

        private sealed class UploadItemHolder
        {
            public YBUploadedCostDetailItem item;

            /// <summary>
            /// object.Equals treats two nulls as equal, so an entry with no serial number matches a
            /// cost with no Id.
            /// </summary>
            internal bool IsSameCost(YBZhuYuanCostDetailItem cList)
            {
                return object.Equals(cList.ItemSerialNumber, item.YBCostId);
            }
        }

        private sealed class CostDetailContext
        {
            public HuaXinYbPlug Plug;
            public YBZhuYuanPatient patient;
            public List<object> list;

            internal void UploadCosts(YiBaoCostDetailListFgmVMArgs args)
            {
                CostUploadContext context = new CostUploadContext();
                context.Owner = this;
                // Only the UploadCostToHis command with at least one cost goes on.
                if (args.Command != YiBaoCostDetailListFgmVMCommand.UploadCostToHis || this.list.Count == 0)
                {
                    return;
                }
                context.items = new Dictionary<string, string>();
                // Records are built only when no cost passes ParseFlagValue. Otherwise the maps
                // stay empty, yet the status update and alert below still run.
                int count = this.list.FindAll(DelegateCache.Instance.ParseFlagValue).Count;
                context.ybCostList = new List<Dictionary<string, object>>();
                context.uploadFields = this.Plug.ybCostListFieldNames.Split(new char[]
                {
                    ','
                });
                // The current local time formatted with timeBj must give only digits within long
                // range, or long.Parse throws.
                long unixTimeStamp = long.Parse(DateTime.Now.ToString(this.Plug.timeBj));
                if (count == 0)
                {
                    this.list.ForEach(context.BuildCostRecords);
                }
                PatientCostApi.UpdateUploadStatus(RenneZa.His.Common.His.his.HospitalCode, this.patient.ZhuYuanNo, unixTimeStamp, context.items, context.ybCostList);
                WdWinUtils.Alert("费用上传成功", "系统提示");
            }
        }

        private sealed class CostDetailRow
        {
            public object cost;

            /// <summary>
            /// Compares as strings, so the detail id is turned into text first.
            /// </summary>
            internal bool MatchesPrescription(RenneZa.His.Models.Db.ZyPrescriptionDetail c)
            {
                return string.Equals(((dynamic)cost).PrescriptionDetailId, c.Id.ToString());
            }
        }

        private sealed partial class CostUploadContext
        {
            public Dictionary<string, string> items;
            public string[] uploadFields;
            public List<Dictionary<string, object>> ybCostList;
            /// <summary>
            /// Back reference that gives BuildCostRecords access to the cost list, patient and
            /// plug.
            /// </summary>
            public CostDetailContext Owner;
        }
    }
}
