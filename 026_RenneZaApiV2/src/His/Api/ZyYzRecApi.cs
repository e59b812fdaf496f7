/*
 * Adds inpatient order queries to the CRUD calls this class inherits from ZyYzRecAutoApi. Each
 * query sends one GET to a his/zyYzRec path with its parameters as query arguments and awaits the
 * reply. It returns the rows as untyped dynamic objects. Nothing is cached or shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院医嘱
    /// </summary>
    public class ZyYzRecApi: ZyYzRecAutoApi
    {
	    //业务开始-------------------------------------------------------------
		
		/// <summary>
		/// 获取当前医嘱列表
		/// </summary>
		/// <param name="hospCode"></param>
		/// <param name="registerId"></param>
		/// <param name="deptId"></param>
		public static async System.Threading.Tasks.Task<List<dynamic>> ListYiZhuNotFinished(string hospCode, 
		string registerId, string deptId)
		{
			// All three arguments are sent unchecked, so any filtering or validation is left to
			// the service.
			var serviceResult = await ServiceRequestV2.Get($"his/zyYzRec/listYiZhuNotFinished")
			 .Arg("hospCode", hospCode)
			 .Arg("registerId", registerId)
			 .Arg("deptId", deptId)
			 .RequestAsync();
			
			// Dynamics returns untyped rows, so callers must already know the field names the
			// service sends.
			return serviceResult.Dynamics();
		}

		
		
		/// <summary>
		/// 获取病人医嘱
		/// </summary>
		/// <param name="hospCode"></param>
		/// <param name="registerId"></param>
		public static async System.Threading.Tasks.Task<List<dynamic>> ListPatientYz(string hospCode, 
		string registerId)
		{
			var serviceResult = await ServiceRequestV2.Get($"his/zyYzRec/listPatientYz")
			 .Arg("hospCode", hospCode)
			 .Arg("registerId", registerId)
			 .RequestAsync();
			
			return serviceResult.Dynamics();
		}

		
		
		/// <summary>
		/// 获取单个医嘱内容
		/// </summary>
		/// <param name="hospCode"></param>
		/// <param name="yzNo"></param>
		public static async System.Threading.Tasks.Task<List<dynamic>> ListZyYzDetail(string hospCode, 
		string yzNo)
		{
			// This query is keyed by yzNo rather than registerId, yet it still returns a list
			// rather than a single record.
			var serviceResult = await ServiceRequestV2.Get($"his/zyYzRec/listZyYzDetail")
			 .Arg("hospCode", hospCode)
			 .Arg("yzNo", yzNo)
			 .RequestAsync();
			
			return serviceResult.Dynamics();
		}
    }
} 
