/*
 * Saves or updates a 药房神灵单 from the bound Model. SaveOrUpdate validates the Model and the supplier
 * rule, copies each line item into a plain dictionary with DateTime values turned into long
 * timestamps, sends the items as camel-case JSON through YkTransferRecApi.Save, and then either
 * closes the window or resets the form for the next document. Model.WaitMessage is shown while the
 * work runs, and any exception is reported through Model.ShowMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.His.Models;
using RenneZa.Common.Model.View;
using Renneza.Service.Client.Data;
using System.Data;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments
{
	public partial class YaoFangShenLingFragment
	{
	    // <summary>
	    // 保存
	    // </summary>
	    public async void SaveOrUpdate(bool isSave)
	    {
	        string title = isSave ? "保存" : "更新";
	        try
	        {
	            if (!Model.Validate())
	            {
	                // Numbers each error, then moves the header line to the front. For example,
	                // errors A and B give "1.A", "2.B"; reversed and unioned with the header this
	                // is "2.B", "1.A", header, and the second reverse puts the header first. Union
	                // also drops any duplicate lines.
	                List<string> errorList = Model.Errors.Select((error, i) => (i + 1) + "." + error).Reverse().Union(new string[] { "单据验证未通过，请检查单据数据" }).Reverse().ToList();
	                throw new Exception(string.Join("\r\n", errorList.ToArray()));
	            }
	            OnCommandStatistics(null);
	            // A supplier is required only when the module has the "gys" parameter and the
	            // Model does not allow an empty supplier. This return happens before WaitMessage
	            // is set, but the finally block still clears it.
	            if (HisModule.HaveSplerParam(MODULE_ID, "gys", "") && !Model.IsAllowEmptyGys && String.IsNullOrWhiteSpace(Model.ManufacturerId))
	            {
	                WdWinUtils.Alert(Messager, "请选择药品供应商！", RenneZa.Common.Constant.IconType.Warning, "警告");
	                return;
	            }
	            Model.WaitMessage = "正在" + title + "药房神灵单...";
	            string remark = Model.Remark;
	            if (Model.BranchValue != null)
	            {
	                remark += "【施工号：" + Model.BranchValue;
	            }

	            // The item dictionaries pass through DbDataConvert.ParseCameCaseList with '_' as
	            // the separator before they are copied.
	            var details = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(Model.Items.Select(item => (IDictionary<string, object>)item).ToList(), '_');
	            var detailList = new List<object>();
	            details.ForEach(item =>
	            {
	                Dictionary<string, object> saveItem = new Dictionary<string, object>();
	                foreach (var cell in item)
	                {
	                    // DateTime cells are sent as long timestamps, and all other values are
	                    // copied unchanged.
	                    if (cell.Value is DateTime)
	                    {
	                        saveItem[cell.Key] = DateTimeUtil.DateTimeToLongTimeStamp((DateTime?)cell.Value);
	                    }
	                    else
	                    {
	                        saveItem[cell.Key] = cell.Value;
	                    }
	                }
	                detailList.Add(saveItem);
	            });
	            // The items go inside the request as a single JSON string, not as a nested object.
	            var items = JsonConvert.SerializeObject(detailList, ServiceRequestV2.CamelCaseSettings);
                var result = await YkTransferRecApi.Save(new Dictionary<string, object>()
	            {
	                {"createDate",Model.CreateDate},
	                {"outPlaceValue",Model.OutPlaceValue},
	                {"inPlaceValue",Model.InPlaceValue},
	                {"totalRetail",Model.TotalRetail},
	                {"totalCost",Model.TotalCost},
	                {"remark",remark},
	                {"operationType",isSave?"INSERT":"UPDATE"},
	                {"author",His.Common.His.his.HospitalCode + Model.Author},
	                {"dataSource",His.Common.His.his.HospitalCode},
	                {"manufacturerId",Model.ManufacturerId},
	                {"moduleId","gys"},
	                {"items",items},
	                {"documentNumber",Model.DocumentNumber}
	            });
                // Outside Add mode the window closes after confirming. Add mode stays open and
                // resets for another entry.
                if(Model.Mode!=Constant.ViewMode.Add)                {
	                MessageBox.Show(ParentWindow, "单据已" + title + "，单据号为：" + result, title + "成功", MessageBoxButton.OK, MessageBoxImage.Asterisk);
	                Close();
	                return;
	            }
	            Model.Remark = null;
	            Model.TotalCost = 0.0m;
	            Model.TotalRetail = 0.0m;
                Model.DocumentNumber = null;
	            Model.ManufacturerId = null;
	            Model.ManufacturerName = null;
	            Model.IsEnableOutPlace = true;
	            Model.BranchIndex= -1;
	            // The in-place is preselected only when exactly one choice exists; otherwise -1
	            // leaves it unselected.
	            Model.InPlaceIndex = Model.InPlaces.Count == 1 ? 0 : -1;
	            Model.OutPlaceIndex = -1;
	            Model.Items.Clear();
	            Model.ClearError();
	            Model.MessageLevel = RenneZa.Common.Constant.IconType.Success;
	            Model.Message = "单据已" + title + "，单据号为：" + result;
	        }
	        catch (Exception err)
	        {
	            // The message includes the numbered validation list thrown above.
	            Model.ShowMessage(err, title + "药房神灵单失败。", RenneZa.Common.Constant.IconType.Warning);
	        }
	        finally
	        {
	            // This runs on every path, including the early supplier return.
	            Model.WaitMessage = null;
	        }
	    }
	}
}
