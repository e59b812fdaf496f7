/*
 * Handles the query side of a list view model: UI entry points reload the list, and two actions
 * build an input map from the selected record and hand it to a plugin instance from YBService.
 * Every handler is async void and catches its own exceptions, showing them as an error message
 * instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class OrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// An int argument is passed on to LoadData(int); any other value, null included, loads
        /// with 0.
        /// </summary>
        public async void LoadData(object param) {
            try {
                if (param is int) {
                    await LoadData((int)param);
                } else {
                    await LoadData(0);
                }
            } catch (Exception e) {
                ShowErrorMsg("操作失败：" + e.Message);
            }
        }

        /// <summary>
        /// The indicator is hidden in finally, so it also goes away when loading throws.
        /// </summary>
        public async void ReloadData()
        {
            try {
                Loading?.Show("数据加载中...");
                await LoadData(0);
            } catch (Exception e) {
                ShowErrorMsg("操作失败：" + e.Message);
            } finally {
                Loading?.Hide();
            }
        }

        public async void BtnQueryClick()
        {
            try {
                // A selected record is required because its fields fill most of the request map.
                if (SelectedRec == null) {
                    throw new Exception("修改数据未保存,不能执行该操作");
                }
                var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                Dictionary<string, object> inputMap = new Dictionary<string, object>();
                inputMap[StringTable.StringLookup.Lookup(191950)] = RenneZa.His.Common.His.his.PointOrgCode;
                inputMap["psn_no"] = SelectedRec.psn_no;
                // String concatenation stores mdtrt_id as a string, and a null value becomes an
                // empty string.
                inputMap["mdtrt_id"] = SelectedRec.mdtrt_id + "";
                // Begin and End are written as year-month-day text, or null when unset.
                inputMap["begntime"] = Begin?.ToString("yyyy-MM-dd");
                inputMap["endtime"] = End?.ToString("yyyy-MM-dd");
                inputMap["med_type"] = SelectedRec.med_type;
                inputMap["opt_sn"] = "";
                plug.Query3512(inputMap);
            } catch (Exception e) {
                ShowErrorMsg("查询结算信息发生未知错误：" + e.Message);
            } finally {
                Loading?.Hide();
            }
        }

        public async void BtnQueryCancel()
        {
            try {
                if (SelectedRec == null) {
                    throw new Exception("请先请查询结算信息");
                }
                Loading?.Show("数据加载中...");
                await Task.Delay(500);
                var inputMap = new Dictionary<string, object>();
                // Unlike the query, mdtrt_id goes in here as its own value, not as a string.
                inputMap["mdtrt_id"] = SelectedRec.mdtrt_id;
                inputMap["data_source"] = "0";
                var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                plug.UploadShangPinCancel(inputMap);
                // After the cancel call, the list reloads with 0 so the view shows the current
                // data.
                await LoadData(0);
            } catch (Exception e) {
                ShowErrorMsg("操作失败：" + e.Message);
            } finally {
                Loading?.Hide();
            }
        }
    }
}
