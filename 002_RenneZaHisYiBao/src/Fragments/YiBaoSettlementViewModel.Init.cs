/*
 * Loads the insurance settlement options when this modal starts. The hospital's use map is copied
 * into object-keyed dictionaries for binding, and its first entry becomes the default type. Fixed
 * outpatient/inpatient and area dictionaries are filled, then two code dictionaries are fetched
 * from the service for that type. A context panel is built only when a system parameter is "Y".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Web.Hosting;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments {
	public partial class YiBaoSettlementViewModel : ModalViewModel {
		/// <summary>
		/// Being async void, nothing awaits this method, so every exception must be caught inside
		/// it.
		/// </summary>
		public async void Init() {
			try {
				Dictionary<string, string> useMap = await YbDictSubApi.GetUseMap(Common.His.his.HospitalCode);
				if (useMap == null || useMap.Count == 0) {
					WdWinUtils.Alert("没有找到医保配置信息，请检查系统参数配置！", "有错误");
				} else {
					Dictionary<object, object> ybTypeMap = new Dictionary<object, object>();
					foreach (KeyValuePair<string, string> keyValuePair in useMap) {
						ybTypeMap[keyValuePair.Key] = keyValuePair.Value;
					}
					this.YBTypeMap = ybTypeMap;
					// The first key becomes the default, and it must parse as an int; a
					// non-numeric key throws at the int.Parse calls below, and the catch reports
					// that error.
					this.YBType = ybTypeMap.First().Key.ToString();
					this.MzOrZyDict = new Dictionary<object, object> {
						{
							"1",
							"门诊"
						},
						{
							"2",
							"住院"
						}
					};
					this.AreaClassifyType = new Dictionary<object, object> {
						{
							0,
							"本地"
						},
						{
							1,
							"异地"
						},
						{
							2,
							"跨境(港澳台)"
						}
					};
					Dictionary<object, object> insureTypeMap = new Dictionary<object, object>();
					foreach (KeyValuePair<string, string> keyValuePair in YBService.NewStatic(int.Parse(this.YBType)).GetDictByCode("DCJGB")) {
						insureTypeMap[keyValuePair.Key] = keyValuePair.Value;
					}
					this.InsureTypeDvg = insureTypeMap;
					Dictionary<object, object> qingSuanTypeMap = new Dictionary<object, object>();
					foreach (KeyValuePair<string, string> keyValuePair in YBService.NewStatic(int.Parse(this.YBType)).GetDictByCode("QSTypeB")) {
						qingSuanTypeMap[keyValuePair.Key] = keyValuePair.Value;
					}
					this.QingSuanTypeMapDvg = qingSuanTypeMap;
					if (string.Equals(HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100166, "", false), "Y")) {
						List<int> ids = new List<int> {
							int.Parse(this.YBType)
						};
						// Runs on the WPF dispatcher because it creates a control and changes the
						// panel's children.
						Application.Current.Dispatcher.Invoke(() => {
							YBContextPanel ybContextPanel = YBService.CreateYbContextPanel(ids, null);
							YBPanelVM = ybContextPanel.Model;
							// Clearing first keeps a single panel if Init runs again.
							this.Fragment.ybPanel.Children.Clear();
							this.Fragment.ybPanel.Children.Add(ybContextPanel);
						});
					}
				}
			} catch (Exception ex) {
				base.ShowErrorMsg("页面初始化失败：" + ex.Message, IconType.Error);
			} finally {
				// Cleared in finally, so the wait message goes away on the alert, error and
				// success paths alike.
				base.WaitMessage = null;
			}
		}
	}
}
