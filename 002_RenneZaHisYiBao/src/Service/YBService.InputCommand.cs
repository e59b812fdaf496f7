/*
 * Runs inpatient medical-insurance commands for a YBCommandParameter and reports the outcome
 * through the parameter's Callback. InputCommand sends a BeginCommand event, dispatches on Option
 * to a handler, and sends an EndCommand event in its finally block. Most handlers follow the same
 * path: cast Data to YBZhuYuanPatient, load the patient's insurance property list, build a
 * YBService with New, call InitBuss, then run the action. Errors are caught into a
 * YBCallbackObject, which the finally block always delivers to the callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Service
{
	public partial class YBService
	{
		#region static methods
		/// <summary>
		/// 医保转自费（门诊结算）
		/// </summary>
		/// <param name="parameter"></param>
		public static async Task YiBaoToZiFei(YBCommandParameter parameter)
		{
            // The callback object is created before the try so the finally block can always
            // deliver it, with the parameter as Source so the receiver can tell which command
            // finished.
            YBCallbackObject yobj = new YBCallbackObject();
            yobj.Source = parameter;
            // Stays null until New succeeds; the general catch checks it to choose between the
            // service's own context and a fresh YBContext.
            YBService ybService = null;
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient;
                if (patient != null)
                {
                    // Asking first means a "No" changes nothing; the cancel path returns with
                    // IsCancel set on the exception, and the finally block still sends the
                    // callback.
                    if (WdWinUtils.AskYesNo("请先删除费用明细，系统将不会删除费用明细，您确定要继续吗？", "医保确认") != MessageBoxResult.Yes) {
						yobj.Exception = new YBException("操作取消", new YBContext()) { IsCancel = true };
						return;
						
					}
					// PatientCostType goes through Int32.Parse, so a non-numeric value throws
					// FormatException here, which the general catch wraps with a new YBContext
					// because ybService is still null.
					var list = await YbTyScxxApi.ListPatientYbProperties(Common.His.his.HospitalCode, patient.ZhuYuanNo, Int32.Parse(patient.PatientCostType), patient.YiBaoId);
					// Copies OtherPayMoney into Uploader on every returned entry; the
					// null-conditional skips this when the call returns null.
					list?.ForEach(p => {
						p.Uploader = p.OtherPayMoney;
					});
                }
                else
                {
                    // A missing or wrongly typed Data ends up in the YBException catch and is
                    // reported to the callback, not rethrown.
                    throw new YBException("未获取到病人的信息", new YBContext());
                }
                // Uses the view model's new context when there is one; otherwise null is passed on
                // to New.
                ybService = YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(), true);

                ybService.Input(InputProperty.OptDate, HisUtils.GetDate().ToString("yyyy-MM-dd HH:mm:ss"));

				ybService.InitBuss(patient.AreaType, patient);
                // The flag is set after InitBuss and before ChuYuanUndo, so the undo runs with it
                // already on.
                ybService.IsChuYuan = true;
                ybService.ChuYuanUndo(patient);

            }
            catch(YBException e)
			{
				// A YBException is passed through unchanged, keeping the context it was raised
				// with.
				yobj.IsOk = false;
				yobj.Exception = e;
			}
			catch (Exception e)
			{
				yobj.IsOk = false;
                
                if (ybService != null)
                {
					// Storing the exception on the service context first means the wrapped
					// YBException carries the same context that records the original error.
					ybService.Context.Exception = e;
				}
				yobj.Exception = new YBException(e.Message, ybService?.Context ?? new YBContext { Exception = e });
			}
			finally
			{
				parameter.Callback?.Invoke(yobj);
				
			}
        }

        /// <summary>
        /// 打印出院结算
        /// </summary>
        /// <param name="parameter"></param>
        public static async Task PrintZhuYuanJieSuan(YBCommandParameter parameter)
		{
            YBCallbackObject yobj = new YBCallbackObject();
            yobj.Source = parameter;
            YBService ybService = null;
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient;
				// When Data is not a YBZhuYuanPatient, no work is done and the callback gets yobj
				// without an exception.
				if (patient != null) {
					var list = await YbTyScxxApi.ListPatientYbProperties(Common.His.his.HospitalCode, patient.ZhuYuanNo, Int32.Parse(patient.PatientCostType), patient.YiBaoId);
					
					// Only entries whose YbProperty equals 10 get the Uploader copy here, whereas
					// YiBaoToZiFei and DeleteCostDetail copy it for every entry.
					list?.FindAll(p => p.YbProperty == 10)?.ForEach(p => {
						p.Uploader = p.OtherPayMoney;
					});
                    // This handler always has a context: it falls back to a new YBContext and
                    // stores the command parameter in it as input before building the service.
                    var ybContext = parameter.YbContextVM?.NewContext() ?? new YBContext();
                    ybContext.SetInput(InputProperty.CommandParameter, parameter);
                    ybService = YBService.New(parameter.YBId, ybContext, true);
                    ybService.InitBuss(patient.AreaType, patient);
                    ybService.PrintZhuYuanJieSuan(patient);
                }

			}
			catch(YBException e)
			{
				yobj.IsOk = false;
				yobj.Exception = e;
			}
			catch (Exception e)
			{
				yobj.IsOk = false;
                if (ybService != null)
                {
					ybService.Context.Exception = e;
				}
				yobj.Exception = new YBException(e.Message, ybService?.Context ?? new YBContext { Exception = e });
			}
			finally
			{
				parameter.Callback?.Invoke(yobj);
				
			}
        }

		/// <summary>
		/// 查看费用明细
		/// </summary>
		/// <param name="parameter"></param>
		public static async Task PrintZhuYuanCostDetail(YBCommandParameter parameter)
		{
            YBCallbackObject yobj = new YBCallbackObject();
            yobj.Source = parameter;
            YBService ybService = null;
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient;
				if (patient != null) {
					var list = await YbTyScxxApi.ListPatientYbProperties(Common.His.his.HospitalCode, patient.ZhuYuanNo, Int32.Parse(patient.PatientCostType), patient.YiBaoId);
					
					list?.FindAll(p => p.YbProperty == 10)?.ForEach(p=> {
						p.Uploader = p.OtherPayMoney;
					});
					// The service is built only after the list is loaded, so a failure in the
					// lookup leaves ybService null for the catch blocks.
					ybService = YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(), true);
					ybService.InitBuss(patient.AreaType, patient);
					ybService.PrintZhuYuanCostDetail(patient);
				}
            }
            catch(YBException e)
			{
				yobj.IsOk = false;
				yobj.Exception = e;
			}
			catch (Exception e)
			{
				yobj.IsOk = false;
                if (ybService != null)
                {
					ybService.Context.Exception = e;
				}
				yobj.Exception = new YBException(e.Message, ybService?.Context ?? new YBContext { Exception = e });
			}
			finally
			{
				parameter.Callback?.Invoke(yobj);
				
			}
        }

		/// <summary>
		/// 删除已经上传费用明细
		/// </summary>
		/// <param name="parameter"></param>
		public static async Task DeleteCostDetail(YBCommandParameter parameter)
		{
            YBCallbackObject yobj = new YBCallbackObject();
            yobj.Source = parameter;
            YBService ybService = null;
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient;

                if (patient != null)
                {

                    var list = await YbTyScxxApi.ListPatientYbProperties(Common.His.his.HospitalCode, patient.ZhuYuanNo, Int32.Parse(patient.PatientCostType), patient.YiBaoId);

                    list?.ForEach(p => {
                        p.Uploader = p.OtherPayMoney;
                    });
                    // Unlike the other handlers, this path skips InitBuss and calls the interface
                    // directly after stamping OptDate.
                    ybService = YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(), true);
                    ybService.Input(InputProperty.OptDate, HisUtils.GetDate().ToString("yyyy-MM-dd HH:mm:ss"));
                    ybService.Interface.DeleteZhuYuanCostDetail(patient);
                }
                else
                {
                    throw new YBException("未获取病人数据", new YBContext());
                }
			}
			catch(YBException e)
			{
				yobj.IsOk = false;
				yobj.Exception = e;
			}
			catch(Exception e)
			{
				yobj.IsOk = false;
                if (ybService != null)
                {
					ybService.Context.Exception = e;
				}
				yobj.Exception = new YBException(e.Message, ybService?.Context ?? new YBContext { Exception = e});
			}
			finally
			{
				parameter.Callback?.Invoke(yobj);
				
			}

		}

		/// <summary>
		/// 输入命令
		/// </summary>
		/// <param name="obj"></param>
		public static async void InputCommand(object obj)
		{
			// Because the method is async void, callers cannot await it; they see progress only
			// through the BeginCommand and EndCommand callbacks.
			var parameter = obj as YBCommandParameter;
			if (parameter == null)
			{
				// Without a parameter there is no callback to report to, so the problem is shown
				// as an alert instead.
				WdWinUtils.Alert("住院病人信息为空，请先加载病人", "提示");
				return;
			}
			try
			{
				parameter.Callback?.Invoke(new YBCallbackObject { Event = YBCallbackEvent.BeginCommand, Source = parameter });
				// Awaiting a one-millisecond delay returns control to the caller right after the
				// BeginCommand callback, before any command work starts.
				await Task.Delay(1);
				switch(parameter.Option)
				{
					case YBCommand.自费转医保:
						// This call is not awaited, so the switch moves on as soon as the method
						// returns.
						YBService.ZiFeiToYiBao(parameter);
						break;
					case YBCommand.医保转自费:
						await YBService.YiBaoToZiFei(parameter);
						break;
					case YBCommand.费用重传:
						await YBService.UploadCostDetailAsync(parameter);
						break;
					case YBCommand.打印结算单:
						await YBService.PrintZhuYuanJieSuan(parameter);
						break;
					case YBCommand.已上传费用查看:
						await YBService.PrintZhuYuanCostDetail(parameter);
						break;
					case YBCommand.出院诊断上传:
						await YBService.UploadDiagnosisAsync(parameter);
						break;
					case YBCommand.医保强制转自费:
						YBService.YiBaoEnforceToZiFei(parameter);
						break;
					case YBCommand.删除已上传费用:
						await YBService.DeleteCostDetail(parameter);
						break;
					case YBCommand.撤销出院:
						await YBService.OnChuYuanUndoCommand(parameter);
						break;
					// This option matches but does no work, so the receiver gets only the Begin
					// and End events.
					case YBCommand.预结算:
						break;
					default:
						// Any other option goes to the interface's OnYiBaoCommand. This branch has
						// its own catches because the outer try has only a finally, so errors here
						// become callbacks instead of escaping.
						try
						{
							YBService.New(parameter.YBId, parameter.YbContextVM?.NewContext(), true)
								.Input(InputProperty.OptDate, HisUtils.GetDate().ToString("yyyy-MM-dd HH:mm:ss"))
								.Interface
								.OnYiBaoCommand(parameter);
						}
						catch (YBException e)
						{
							parameter.Callback?.Invoke(new YBCallbackObject { Source = parameter, IsOk = false, Exception = e });
						}
						catch (Exception e)
						{
							parameter.Callback?.Invoke(new YBCallbackObject { Source = parameter, IsOk = false, Exception = new YBException(e.Message, new YBContext { Exception = e }) });
						}
						break;

				}
			}
			finally
			{
				// For awaited handlers this fires after the handler's own result callback, so
				// receivers see Begin, then the result, then End.
				parameter.Callback?.Invoke(new YBCallbackObject { Event = YBCallbackEvent.EndCommand, Source = parameter });
			}
        }

        #endregion
    }
}
