/*
 * Forwards inpatient prescription-detail queries to a remote service and hands back the service's
 * answer. Each method builds a ServiceRequestV2 for one endpoint path, attaches the hospital code,
 * registration id and any extra filters, and sends it. The response is then converted into a list
 * of untyped objects, one object, a list of strings or ZyPrescriptionDetail entities. The methods
 * share no state and need no call order. All but ListPatientCostDetail are awaited; GET endpoints
 * pass their arguments through Arg, while the two statistics methods POST a JSON body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Inherits the generated endpoints of ZyPrescriptionDetailAutoApi and adds hand-written ones
    /// as static methods, so callers need no instance.
    /// </summary>
    public class ZyPrescriptionDetailApi : ZyPrescriptionDetailAutoApi
    {
        /// <summary>
        /// 获取病人总费用,并非每一项费用都进行加价
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<object>> FindPatientCostMap(string hospCode, string registerId)
        {
            // hospCode and registerId together select one patient's admission; both go out as
            // query arguments of a GET.
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/find-patient-cost-map")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            // Dynamics() returns the rows without a fixed type, so callers must know the field
            // layout the endpoint sends back.
            return response.Dynamics();
        }

        /// <summary>
        /// 获取病人总费用N3,并非每一项费用都进行加价
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<object> FindPatientN41CostMap(string hospCode, string registerId)
        {
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/find-patient-n41-cost-map")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            // One() is used because this endpoint yields a single aggregate rather than rows; the
            // N41, N42 and N43 variants differ only in the endpoint path they call.
            return response.One();
        }
        
        /// <summary>
        /// 获取病人总费用N4, 排除围手术期使用抗菌药
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<object> FindPatientN42CostMap(string hospCode, string registerId)
        {
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/find-patient-n42-cost-map")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            return response.One();
        }
        
        /// <summary>
        /// 获取病人总费用N4, 按照医保规定统计
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<object> FindPatientN43CostMap(string hospCode, string registerId)
        {
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/find-patient-n43-cost-map")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            return response.One();
        }
        
        /// <summary>
        /// 获取病人费用明细
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static List<ZyPrescriptionDetail> ListPatientCostDetail(string hospCode, string registerId)
        {
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/list-patient-cost-detail")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            // The only method here that uses the non-awaited Request call. GET_PRESCRIPTION_DETAIL
            // is handed to List to map each row into a ZyPrescriptionDetail, the same mapping
            // ListForAudit uses.
            return request
                .Request()
                .ResponseEntity.List<ZyPrescriptionDetail>(ZyPrescriptionDetail.GET_PRESCRIPTION_DETAIL);
        }

        /// <summary>
        /// 获取病人医保费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<object>> ListPatientYbCost(string hospCode, string registerId, string ybId)
        {
            // ybId is a third query argument beyond those in the summary and is forwarded
            // unchanged.
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/list-patient-yb-cost")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId)
            .Arg("ybId", ybId);
            var response = await request.RequestAsync();
            return response.Dynamics();
        }
        
        /// <summary>
        /// 获取病人医保费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<object>> ListPatientDrYbCost(string hospCode, string registerId)
        {
            // Same shape as ListPatientYbCost but without ybId, against a separate endpoint path.
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/list-patient-dr-yb-cost")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            return response.Dynamics();
        }

        
        /// <summary>
        /// 获取病人的费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static async Task<object> GetPatientTotalCost(string hospCode, string registerId,int digits = 2)
        {
            // digits is sent as its decimal text, so the default of 2 goes out as "2"; rounding to
            // that many places is left to the endpoint.
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/get-patient-total-cost")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId)
            .Arg("digits",digits.ToString());
            var response = await request.RequestAsync();
            return response.One();
        }
        


        
        /// <summary>
        /// 获取病人不是法药处方的相关明细
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<string>> ListNotFaYaoChuFang(string hospCode, string registerId)
        {
            ServiceRequestV2 request = ServiceRequestV2.Get("/zy-prescription-detail/list-not-fayao-chufang")
            .Arg("hospCode", hospCode)
            .Arg("registerId", registerId);
            var response = await request.RequestAsync();
            // Returns a plain list of strings instead of entities or dynamic rows.
            return response.List<string>();
        }

        #region 统计时调用的方法

        public static async Task<List<ZyPrescriptionDetail>> ListForAudit(string hospCode, string registerId,
            string no)
        {
            // The request is built and awaited in one chain; no is an extra filter forwarded as a
            // query argument next to the patient keys.
            var response =
                await ServiceRequestV2.Get("/zy-prescription-detail/list-for-manager-audit")
                    .Arg("hospCode", hospCode)
                    .Arg("registerId", registerId)
                    .Arg("no", no)
                    .RequestAsync();
            // Uses the same GET_PRESCRIPTION_DETAIL mapping as ListPatientCostDetail, so both
            // produce entities of the same shape.
            return response.List<ZyPrescriptionDetail>(ZyPrescriptionDetail.GET_PRESCRIPTION_DETAIL);
        }

        
        /// <summary>
        /// Unlike the GET methods, this one POSTs a JSON body, so begin and end go out as DateTime
        /// values rather than being turned into text here. digits is nullable, so a caller can send
        /// null instead of the default 2.
        /// </summary>
        public static async Task<List<object>> ListCost(string type, string hospCode, string registerId, DateTime begin,DateTime end, int? digits = 2)
        {
            var response =
                await ServiceRequestV2.Post("/zy-prescription-detail/list-cost")
                    .Json().AddDataValues(new Dictionary<string, object>
                    {
                        {"type", type},
                        {"hospCode", hospCode},
                        {"registerId", registerId},
                        {"begin", begin},
                        {"end", end},
                        {"digits", digits}
                    })
                    .RequestAsync();
            return response.Dynamics();
        }
        
        /// <summary>
        /// The caller's dictionary becomes the whole JSON body as given; its keys must match what
        /// the endpoint expects, since nothing here checks or adds to them.
        /// </summary>
        public static async Task<List<object>> ListCostDetail(Dictionary<string,Object> queryData)
        {
            var response =
                await ServiceRequestV2.Post("/zy-prescription-detail/list-cost-detail")
                    .Json().AddDataValues(queryData)
                    .RequestAsync();
            // Rows come back untyped, as in ListCost.
            return response.Dynamics();
        }
        #endregion
    }
}
