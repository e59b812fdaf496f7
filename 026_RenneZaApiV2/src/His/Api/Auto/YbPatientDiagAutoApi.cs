/*
 * Static wrappers turn create, change, remove and fetch operations on YbPatientDiag records into
 * requests built with ServiceRequestV2 and awaited with RequestAsync. No state is held between
 * calls, so the methods can be called in any order. Insert and Update send the whole entity as
 * JSON, while Delete and Get name a record by id and hospital code.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Common;



 namespace RenneZa.Api.V2.His.Api.Auto
		{
		    /// <summary>
		    /// 患者病种
		    /// </summary>
		    public class YbPatientDiagAutoApi
		    {
		
		        /// <summary>
		        /// 新增实体数据
		        /// </summary>
		        /// <param name="data">新增的实体类</param>
		        /// <returns></returns>
		        public static async Task Insert(YbPatientDiag data)
		        {
		            // Posts the full entity as JSON. Nothing from the response is read, so the
		            // caller gets no value back.
		            await ServiceRequestV2.Post(HisAppServiceUrl.YbPatientDiag)
		                .Json()
		                .AddDataValues(data)
		                .RequestAsync();
		        }
		
		        /// <summary>
		        /// 修改实体数据
		        /// </summary>
		        /// <param name="data">修改的实体类</param>
		        /// <returns></returns>
		        public static async Task Update(YbPatientDiag data)
		        {
		            // This differs from Insert only in using Put, so callers choose between create
		            // and change by method rather than by address.
		            await ServiceRequestV2.Put(HisAppServiceUrl.YbPatientDiag)
		                  .Json()
		                  .AddDataValues(data)
		                  .RequestAsync();
		        }
		
		        /// <summary>
		        /// 删除实体
		        /// </summary>
		        /// <param name="id">实体主键</param>
		        /// <param name="hospCode">医院编码</param>
		        /// <returns></returns>
		        public static async Task Delete(long id, string hospCode)
		        {
		            // The id is turned into text and sent with the hospital code as named
		            // arguments, and no body is sent.
		            await ServiceRequestV2.Delete(HisAppServiceUrl.YbPatientDiag)
		                .Arg(HisAppServiceUrl.Id, id.ToString())
		                .Arg(HisAppServiceUrl.HospCode, hospCode)
		                .RequestAsync();
		        }
		
		       /// <summary>
		       /// 获取实体
		       /// </summary>
		       /// <param name="id">实体主键</param>
		       /// <param name="hospCode">医院编码</param>
		       /// <returns></returns>
		       public static async Task<YbPatientDiag> Get(long id, string hospCode)
		       {
		            // Reads use a separate address constant, YbPatientDiagGet, with the same two
		            // arguments as Delete.
		            var response = await ServiceRequestV2.Get(HisAppServiceUrl.YbPatientDiagGet)
		                                                 .Arg(HisAppServiceUrl.Id, id.ToString())
		                                                 .Arg(HisAppServiceUrl.HospCode, hospCode)
		                                                 .RequestAsync();
		            // One<YbPatientDiag>() maps the response to a single entity, and what comes
		            // back when nothing matches is decided by that call.
		            return response.One<YbPatientDiag>();
		       }
		    }
		}
