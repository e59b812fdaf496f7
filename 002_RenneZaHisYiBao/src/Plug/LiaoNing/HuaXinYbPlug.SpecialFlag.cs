using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Windows.Controls;
using File = System.IO.File;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using System.IO.Compression;
using System.Runtime.Remoting.Contexts;
using System.Runtime.CompilerServices;
using System.Windows;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
	public partial class HuaXinYbPlug:YBBase
	{
		/// <summary>
		/// ■嵌套辅助弹窗：编辑民政/医保转诊报案
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEditZhuanYuanBeiAn(YBCommandParameter parameter)
		{
			// Any data that is not an ExpandoObject leaves dataContext null. The check inside the
			// try then turns this into a failed callback instead of an unhandled exception.
			dynamic dataContext = null;
			if (parameter.Data is ExpandoObject data) { dataContext = data; }
			YBCallbackObject callbackObject = new YBCallbackObject() { IsOk = true };
			try
			{
				
				if (dataContext == null) { throw new Exception("程序错误."); }
				var fgm = new EditHuaXinZhuanYuanBeiAnFgm();
				fgm.Model.OnQueryHospitalEvent += (m) =>
				 {
				 };
				fgm.Model.OnUploadEvent += (m) =>
				 {
				 };
				fgm.Model.Init(null, dataContext);
				var window = new FragmentDialogWindow(fgm);
				window.ShowDialog();
			}
			catch (YBException ex)
			{
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = ex;
				callbackObject.IsOk = false;
			}
			catch (Exception ex)
			{
				context.Exception = ex;
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = new YBException(ex.Message, context);
				callbackObject.IsOk = false;
				callbackObject.Source = this;
			}
			finally
			{
				// Runs on success and on both failure paths, so every command ends with exactly
				// one callback.
				parameter.Callback?.Invoke(callbackObject);
			}
		}

		/// <summary>
		/// 专项标识
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnQuerySpecialFlag(YBCommandParameter parameter)
		{
			YBZhuYuanPatient patient = null;
			if (parameter.Data is YBZhuYuanPatient data) { patient = data; }
			YBCallbackObject callbackObject = new YBCallbackObject() { IsOk = true };
			try
			{
				if (patient == null) { throw new Exception("程序错误."); }
				Dictionary<string, object> param = new Dictionary<string, object>();
				Dictionary<string, object> data1 = new Dictionary<string, object>();
				data1["dept_code"] = 0;
				data1["limit"] = 999;
				data1["from"] = "";
				data1["psn_no"] = patient.YiBaoId;
				data1["mdtrt_id"] = "";
				data1["psn_cert_type"] = "";
				data1["certno"] = "";
				data1["begntime"] = "";
				data1["endtime"] = "";
				data1["fixmedins_code"] = "";
				data1["sp_uploadtype"] = "";
				data1["insutype"] = "";
				data1["setl_id"] = "";
				data1["AREA_CODE"] = "";
				param["data"] = data1;
				YBException ybException = null;
				string returnData = null;
				string serviceCode = "1101";
				ybException = CallService(context, serviceCode, "药品信息", param, ref returnData);
				if (ybException != null) { throw ybException; }
				// The response is expected to hold a "setlinfo" array of flat objects. Every value
				// is read as a string.
				JArray jArray = JsonConvert.DeserializeObject<JObject>(returnData).Value<JArray>("setlinfo");
				List<List<YBProperty>> propertiesList = new List<List<YBProperty>>();
				foreach (JObject jo in jArray)
				{
					var group = new YBPropertyGroup<YBProperty>(); 
					group.Id = "setlinfo";
					group.Name = "专项信息";
					foreach (var property in jo)
					{
						AddGroupProperty(group, property.Key, property.Value.Value<string>());
					}
					// Each settlement record becomes its own property list, so the dialog shows
					// one group per record.
					propertiesList.Add(group.Properties);
				}

				var fgm = new YBInfoShowFgm2();
				fgm.Model.Title = "药品信息";
				var groupShowInfo = fgm.Model.BuildPropertiesGroupShowInfo("专项信息", propertiesList);
				fgm.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { groupShowInfo };
				var window = new FragmentDialogWindow(fgm);
				window.ShowDialog();
			}
			catch (YBException ex)
			{
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = ex;
				callbackObject.IsOk = false;
			}
			catch (Exception ex)
			{
				context.Exception = ex;
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = new YBException(ex.Message, context);
				callbackObject.IsOk = false;
				callbackObject.Source = this;
			}
			finally
			{
				parameter.Callback?.Invoke(callbackObject);
			}
		}
#if false // another version of the special-flag upload (an extension-command framework: YBCommandParameter.Name/ConfigOptions, ExtCommandAsync); the command runs UploadTejianInBatchAsync (HuaXinYbPlug.UploadTejianInBatchAsync.cs)
		/// <summary>
		/// 专项上传
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void OnUploadSpecialFlag(YBCommandParameter parameter)
		{
			YBCallbackObject callbackObject = new YBCallbackObject() { IsOk = true };
			object[] dataObject = null;
			try
			{
				// The data must be a non-empty object array. The same array goes to the extension
				// command and is then searched for the patient.
				if (!(parameter.Data is object[] list) || list.Length == 0) { throw new Exception("未提供必须的参数."); }
				dataObject = list;
				YBCommandParameter p = new YBCommandParameter()
				{
					Name = "专项目录信息上传",
					Data = dataObject,
					Callback = Callback,
					ConfigOptions = new Dictionary<string, object>() {
							{ "symbol", "" },
						}
				};
				// When the extension command reports false, the method returns without uploading,
				// but the finally block still sends a callback with IsOk left true.
				if (!await ExtCommandAsync(p)) { return; }
				YBZhuYuanPatient patient = null;
				// The first YBZhuYuanPatient in the array is used. Any other element types are
				// ignored.
				if (dataObject.OfType<YBZhuYuanPatient>().FirstOrDefault() is YBZhuYuanPatient data) { patient = data; }
				if (patient == null) { throw new Exception("未选择患者信息."); }
				// Call5101 and Call5102 fill their args in place. A failure in either one
				// propagates as a YBException and skips the upload.
				RenneZa.His.YiBao.Plug.LiaoNing.Fragments.Call5101Args param1 = new RenneZa.His.YiBao.Plug.LiaoNing.Fragments.Call5101Args();
				Call5101(param1);
				RenneZa.His.YiBao.Plug.LiaoNing.Fragments.Call5102Args param2 = new RenneZa.His.YiBao.Plug.LiaoNing.Fragments.Call5102Args();
				Call5102(param2);

				YBException ybException = null;

				Dictionary<string, object> param4 = new Dictionary<string, object>();
				Dictionary<string, object> groupData1 = new Dictionary<string, object>();
				Dictionary<string, object> inputData = new Dictionary<string, object>();
				inputData["feedetail"] = param1.feedetail;
				// The druginfo node takes the feedetail array from Call5102, after its prac_psn_type and
				// item_type values have been replaced by the lookups.
				inputData["druginfo"] = param2.feedetail;
				groupData1["input"] = inputData;
				param4["data"] = groupData1;
				string serviceCode = "5102";
				string returnData1 = null;
				ybException = CallService(context, serviceCode, "2", param4, ref returnData1);
				if (ybException != null) { throw ybException; }
			}
			catch (YBException ex)
			{
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = ex;
				callbackObject.IsOk = false;
			}
			catch (Exception ex)
			{
				context.Exception = ex;
				callbackObject.Event = YBCallbackEvent.EndCommand;
				callbackObject.Exception = new YBException(ex.Message, context);
				callbackObject.IsOk = false;
				callbackObject.Source = this;
			}
			finally
			{
				parameter.Callback?.Invoke(callbackObject);
			}
		}


#endif
		/// <summary>
		/// 2-1 获取医院目录信息
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Call1901(Call1901Args args)
		{
			try
			{
				Dictionary<string, object> data = new Dictionary<string, object>()
				{
					{ "type", args.ItemType },
					{ "parentValue", args.parentValue },
					{"AREA_CODE", AREA_CODE },
					{ "upd_time", args.Date?.ToString(DateFormat)},
					{ "validFlag", args.valiFlag?"1":"0" }
				};
				Dictionary<string, object> data2 = new Dictionary<string, object>()
				{
					{ "data", data }
				};
				Exception exception = null;
				string serviceResult = null;
				string code = "1901";
				exception = CallService(context, code, code, data2, ref serviceResult);
				if (exception != null) { throw exception; }
				JArray jArray = JsonConvert.DeserializeObject<JObject>(serviceResult).Value<JArray>("infoList");
				foreach (var item in jArray)
				{
					// The raw validFlag code is kept, and its looked-up value is added alongside
					// it as validState.
					item["validState"] = JToken.FromObject(GetFieldValueByKey("validFlag", item.Value<string>("validFlag")));
				}
				// Items holds the modified JArray.
				args.Items = jArray;

			}
			catch (YBException)
			{
				// Rethrown as is, so the original context and stack stay intact.
				throw;
			}
			catch (Exception ex)
			{
				context.Exception = ex;
				throw new YBException(ex.Message, context);
			}
		}

		/// <summary>
		/// 5-1 本次结算涉及的费用明细
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Call5101(Call5101Args args)
		{
			try
			{
				Exception exception = null;
				string serviceResult = null;
				string serviceCode = "5101";
				Dictionary<string, object> param = new Dictionary<string, object>()
				{
					{ "data", new Dictionary<string, object>()
					}
				};
				exception = CallService(context, serviceCode, "5101自费明细查询", param, ref serviceResult);
				if (exception != null) { throw exception; }
				JArray jArray = JsonConvert.DeserializeObject<JObject>(serviceResult).Value<JArray>("feedetail");
				foreach (var item in jArray)
				{
					// The raw feetype code is overwritten in place by its looked-up value.
					item["feetype"] = JToken.FromObject(GetFieldValueByKey("feetype", item.Value<string>("feetype")));
				}
				args.feedetail = jArray;
			}
			catch (YBException)
			{
				throw;
			}
			catch (Exception ex)
			{
				context.Exception = ex;
				throw new YBException(ex.Message, context);
			}
		}

		/// <summary>
		/// 5-2 医保医生处方信息获取
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Call5102(Call5102Args args)
		{
			try
			{
				Dictionary<string, object> data3 = new Dictionary<string, object>()
				{
					{ "prac_psn_type", args.prac_psn_type},
					{ "psn_cert_type", args.psn_cert_type},
					{ "certno", args.certno},
					{"prac_psn_name", args.prac_psn_name },
					{ "prac_psn_code", args.prac_psn_code}
				};
				Dictionary<string, object> data2 = new Dictionary<string, object>()
				{
					{ "data", data3 }
				};
				Exception exception = null;
				string serviceResult = null;
				string code = "5102";
				exception = CallService(context, code, "5102医保医生处方信息获取", data2, ref serviceResult);
				if (exception != null) { throw exception; }
				JArray jArray = JsonConvert.DeserializeObject<JObject>(serviceResult).Value<JArray>("feedetail");
				foreach (var item in jArray)
				{
					// The raw prac_psn_type code is overwritten in place by its looked-up value.
					item["prac_psn_type"] = JToken.FromObject(GetFieldValueByKey("prac_psn_type", item.Value<string>("prac_psn_type")));
					item["item_type"] = JToken.FromObject(GetFieldValueByKey("item_type", item.Value<string>("item_type")));
				}
				args.feedetail = jArray;
			}
			catch (YBException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// Non-YB failures, including JSON parsing errors, are stored on context and
				// rethrown as YBException, so callers only need to catch one type.
				context.Exception = ex;
				throw new YBException(ex.Message, context);
			}
		}
	}
}
