/*
 * Wraps remote calls to the ext-machine endpoints of the service client for outpatient and
 * inpatient work: machine settings, patient lookup, fee and settlement lists, outpatient charging
 * and registration, and inpatient deposits and fee lists. Each static method builds a
 * ServiceRequestV2 for one route, attaches its parameters with Arg, Add or AddDataValues, awaits
 * one request and returns a single object, a typed list, the raw response or a paged result. The
 * methods share no state and need no call order; identifiers such as registerId or patientCode are
 * supplied by the caller on each call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 机器的配置
    /// </summary>
    public class ExtMachineApi
    {
        /// <summary>
        /// 配置机器
        /// </summary>
        /// <param name="hospitalCode">医院编码</param>
        /// <param name="machineKey">机器固定编码</param>
        /// <param name="machineType">机器类型</param>
        /// <param name="ip">机器IP</param>
        /// <param name="mac">物理地址</param>
        /// <returns></returns>
        public static async Task<dynamic> MachineSettingInfo(string hospitalCode, string machineKey, string machineType, string ip,string mac)
        {
            // The machine is identified by all five values together; they go out as query
            // arguments, and the IP and MAC keys are upper-case, unlike the camel-case keys used
            // elsewhere in this class.
            var dynData = await ServiceRequestV2.Get("ext-machine/machineSettingInfo")
                                    .Arg("machineKey", machineKey)
                                    .Arg("machineType", machineType)
                                    .Arg("hospitalCode", hospitalCode)
                                    .Arg("IP", ip)
                                    .Arg("MAC", mac)
                                    .RequestOne();
            // This lookup is the only one here that turns an empty result into an exception, so
            // callers get either a settings object or a thrown error, never null.
            if (dynData == null)
                throw new Exception("没有找到此机器的配置信息1");

            // The result stays dynamic, so its shape is whatever the server sends and is not
            // checked here.
            return dynData;
        }

        /// <summary>
        /// 门诊患者信息查询
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="idCode">身份证号</param>
        /// <param name="mzCode">门诊编码</param>
        /// <returns></returns>
        public static async Task<MzRegisterInfo> MzPatientInfoQuery(string hospitalCode,string idCode,string mzCode)
        {
            // Either idCode or mzCode may identify the patient; both are sent as given, and no
            // null check follows, so a missing patient reaches the caller as whatever RequestOne
            // returns.
            var registerInfo = await ServiceRequestV2.Get("ext-machine/mzPatientInfoQuery")
                                    .Arg("hospitalCode", hospitalCode)
                                    .Arg("idCode", idCode)
                                    .Arg("mzCode", mzCode)
                                    .RequestOne<MzRegisterInfo>();

            // The returned MzRegisterInfo carries the register data that later outpatient calls in
            // this class take as registerId.
            return registerInfo;
        }

        /// <summary>
        /// 门诊已缴费用列表查询
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<MzPrescriptionDetail>> MzPatientChargeFares(string hospitalCode,string registerId)
        {
            // The list holds already paid fee rows for one outpatient registration, typed as
            // MzPrescriptionDetail.
            var list = await ServiceRequestV2.Get("ext-machine/mzPatientChargeFares")
                .Arg("hospitalCode", hospitalCode)
                .Arg("registerId", registerId)
                .RequestList<MzPrescriptionDetail>();
            // The list is passed back unchanged, with no filtering or null check.
            return list;
        }

        /// <summary>
        /// 门诊病人缴费结算查询详情
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<MzSettlementDetail>> MzPatientSettlementDetails(string hospitalCode, string registerId)
        {
            // Same route pattern and arguments as the paid-fee query, but the server answers with
            // settlement rows typed as MzSettlementDetail.
            var list = await ServiceRequestV2.Get("ext-machine/mzPatientSettlementDetails")
                .Arg("hospitalCode", hospitalCode)
                .Arg("registerId", registerId)
                .RequestList<MzSettlementDetail>();

            // Returned as received; an empty list means the server found no settlement rows.
            return list;
        }

        /// <summary>
        /// 门诊病人缴费操作
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="doctorId"></param>
        /// <param name="registerId"></param>
        /// <param name="money"></param>
        /// <param name="payOrderNo"></param>
        /// <param name="codes">处方详情中的编码列表（多条）</param>
        /// <param name="jsxx01">医保结算信息--主表</param>
        /// <param name="jsxx02List">医保结算信息--明细表</param>
        /// <returns></returns>
        public static async Task<bool> MzPatientCharge(string hospitalCode,long doctorId, string registerId, decimal money,string payOrderNo,List<string> codes, YbMzJsxx01 jsxx01 = null, List<YbMzJsxx02> jsxx02List = null)
        {
            // Any exception, including a transport failure, is passed on to the caller, so false
            // only ever means the server declined the charge.
            try
            {
                // Unlike the other posts here, this one sends a JSON body; codes carries several
                // prescription item codes in one list, and the two insurance settlement parts are
                // optional and default to null, added with an extra true flag that the other
                // fields do not use.
                var result = await ServiceRequestV2.Post("ext-machine/mzPatientCharge").Json()
                                    .Add("hospitalCode", hospitalCode)
                                    .Add("doctorId", doctorId)
                                    .Add("registerId", registerId)
                                    .Add("money", money)
                                    .Add("payOrderNo", payOrderNo)
                                    .Add("codes", codes)
                                    .Add("jsxx01", jsxx01, true)
                                    .Add("jsxx02List", jsxx02List, true)
                                    .RequestOne<bool>();

                // The server's boolean answer is returned as is.
                return result;
            }
            catch (Exception e)
            {
                // Rethrowing keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// 门诊挂号
        /// </summary>
        /// <param name="mzRegister"></param>
        /// <returns></returns>
        public static async Task<dynamic> MzGuaHao(dynamic mzRegister)
        {
            // Here failures are not passed on: the catch below turns any exception into null, so
            // callers must treat null as a failed registration.
            try
            {
                // The dynamic registration object is expanded into request values by AddDataValues
                // instead of listing fields one by one, so whatever members it carries are sent.
                var rst = await ServiceRequestV2.Post("ext-machine/mzGuaHao")
                    .AddDataValues(mzRegister, true, false)
                    .RequestOne<dynamic>("");
                // The response is left dynamic, so the registration result's fields are not
                // checked here.
                return rst;
            }
            catch (Exception e)
            {
                // Returning null hides the exception and its message; nothing is logged at this
                // point.
                return null;
            }
        }

        /// <summary>
        /// 门诊患者已经保存的处方列表
        /// </summary>
        /// <param name="registerId">门诊挂号id</param>
        /// <param name="medTypeCode">1西药处方2中药处方</param>
        /// <param name="hospitalCode">医院编码</param>
        /// <returns></returns>
        public static async Task<ResponseEntityV2> MzPrescriptionInfoList(string registerId, int medTypeCode , string hospitalCode)
        {
            // medTypeCode is sent as an integer to choose the prescription kind; the raw
            // ResponseEntityV2 is returned so the caller reads the payload itself.
            var rst = await ServiceRequestV2.Get("ext-machine/mzPrescriptionInfo/list")
                .Arg("registerId", registerId)
                .Arg("medTypeCode", medTypeCode)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();

            // No key is pulled out of the response here, unlike the paged queries below.
            return rst;
        }
        
        /// <summary>
        /// 住院患者登记信息查询
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="idCode">身份证号</param>
        /// <param name="zyCode">住院编码</param>
        /// <returns></returns>
        public static async Task<ZyRegisterInfo> ZyPatientInfoQuery(string hospitalCode, string idCode, string zyCode)
        {
            // Mirrors the outpatient lookup but with zyCode and the inpatient route, typed as
            // ZyRegisterInfo.
            var registerInfo = await ServiceRequestV2.Get("ext-machine/zyPatientInfoQuery")
                                    .Arg("hospitalCode", hospitalCode)
                                    .Arg("idCode", idCode)
                                    .Arg("zyCode", zyCode)
                                    .RequestOne<ZyRegisterInfo>();

            // The register info is returned without a null check.
            return registerInfo;
        }

        /// <summary>
        /// 住院患者添加预交金
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="doctorId"></param>
        /// <param name="patientCode"></param>
        /// <param name="patientName"></param>
        /// <param name="money"></param>
        /// <param name="payOrderNo"></param>
        /// <returns></returns>
        public static async Task<bool> ZyAdvancePayment(string hospitalCode, long doctorId, string patientCode,string patientName,decimal money, string payOrderNo)
        {
            // As with the outpatient charge, every exception is passed on, so false only means a
            // rejected deposit.
            try
            {
                // The deposit goes out through Arg rather than a JSON body, and the patient's name
                // is sent alongside the code.
                var result = await ServiceRequestV2.Post("ext-machine/zyAdvancePayment")
                                    .Arg("hospitalCode", hospitalCode)
                                    .Arg("doctorId", doctorId)
                                    .Arg("patientCode", patientCode)
                                    .Arg("patientName", patientName)
                                    .Arg("money", money)
                                    .Arg("payOrderNo", payOrderNo)
                                    .RequestOne<bool>();

                // The server's boolean answer is returned as is.
                return result;
            }
            catch (Exception e)
            {
                // Rethrowing keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// 住院缴费预交金列表
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<List<ZyAdvancePaymentRec>> ZyAdvancePaymentList(string hospitalCode, string patientCode)
        {
            // Although it only reads data, this list query is sent as a POST like the other
            // inpatient fee queries.
            var list = await ServiceRequestV2.Post("ext-machine/zyAdvancePaymentList")
                .Arg("hospitalCode", hospitalCode)
                .Arg("patientCode", patientCode)
                .RequestList<ZyAdvancePaymentRec>();

            // Returned unchanged; an empty list means no deposit records came back.
            return list;
        }

        /// <summary>
        /// 住院患者已缴费用列表按天汇总查询
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="patientCode"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ZyPatientDaysFare(string hospitalCode, string patientCode, int pageSize, int pageIndex)
        {
            // The page size and page index are passed straight to the server, which does the
            // paging.
            var rst = await ServiceRequestV2.Post("ext-machine/zyPatientDaysFare")
                .Arg("hospitalCode", hospitalCode)
                .Arg("patientCode", patientCode)
                .Arg("pageSize", pageSize)
                .Arg("pageIndex", pageIndex)
                .RequestAsync();
            // The count is read from the response's "total" key and may differ from the number of
            // rows on this page.
            int total = rst.TotalRecord("total");
            // The rows for the requested page are read from the "data" key and left dynamic.
            List<dynamic> list = rst.PageList<dynamic>("data");
            // Paged pairs the count with the rows so callers can work out how many pages exist.
            return new Paged<dynamic>(total, list);
        }

        /// <summary>
        /// 住院患者已缴费用列表查询
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="patientCode"></param>
        /// <param name="day"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ZyPatientFareList(string hospitalCode, string patientCode, long day, int pageSize, int pageIndex)
        {
            // Adds a day argument to the daily-summary query so the server returns the individual
            // fee rows for one day.
            var rst = await ServiceRequestV2.Post("ext-machine/zyPatientFareList")
                .Arg("hospitalCode", hospitalCode)
                .Arg("patientCode", patientCode)
                .Arg("day", day)
                .Arg("pageSize", pageSize)
                .Arg("pageIndex", pageIndex)
                .RequestAsync();
            // Read from the "total" key, as in the daily summary.
            int total = rst.TotalRecord("total");
            // The page's rows come from the "data" key, untyped.
            List<dynamic> list = rst.PageList<dynamic>("data");
            // Count and rows are wrapped the same way as in ZyPatientDaysFare.
            return new Paged<dynamic>(total, list);


        }

    }
}
