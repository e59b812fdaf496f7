/*
 * Exposes static asynchronous wrappers that query a remote service for patient case, diagnosis,
 * order, lab, reminder and record data. Each method builds a GET request through ServiceRequestV2
 * whose operation name is the same string as the method's name, attaches its parameters as named
 * arguments, awaits RequestAsync, and converts the reply. Methods returning lists call Dynamics on
 * the reply, and those returning a single object call One. The class holds no fields, so these
 * calls share no state here and can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Adds hand-written calls beside the inherited base; every method here is static, so it is
    /// called on the class and uses no instance or base member.
    /// </summary>
    public class ThirdIdrsEmrActivityInfoApi : ThirdIdrsEmrActivityInfoAutoApi
    {
        /// <summary>
        /// 获取门诊或住院病历ID的文档
        /// </summary>
        public static async Task<List<object>> ListPatientCaseStruct(String mzPatientId, String patientId, String ids)
        {
            // Sends the three identifiers under their own parameter names, and Dynamics turns the
            // reply into the returned list.
            return (await ServiceRequestV2.Get("ListPatientCaseStruct")
                    .Arg("mzPatientId", mzPatientId).Arg("patientId", patientId).Arg("ids", ids)
                    .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// 获取归一化病历数据
        /// </summary>
        public static async Task<object> GetPatientStructuredCase(String hospCode, String mzPatientId, String patientId)
        {
            // Same pattern with a hospital code first; One converts the reply into the single
            // object returned.
            return (await ServiceRequestV2.Get("GetPatientStructuredCase")
                    .Arg("hospCode", hospCode).Arg("mzPatientId", mzPatientId).Arg("patientId", patientId)
                    .RequestAsync()).One();
        }

        /// <summary>
        /// 获取门诊或住院诊断结构化数据
        /// </summary>
        public static async Task<List<object>> ListPatientDiag(String mzPatientId, String patientId)
        {
            return (await ServiceRequestV2.Get("ListPatientDiag")
                    .Arg("mzPatientId", mzPatientId).Arg("patientId", patientId)
                    .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// 获取电子病历入院记录
        /// </summary>
        public static async Task<object> GetEmrAdmissionRecord(String hospCode, String zyRegisterId)
        {
            // The caller's zyRegisterId is sent under the key registerId, not under its own name.
            return (await ServiceRequestV2.Get("GetEmrAdmissionRecord")
                    .Arg("hospCode", hospCode).Arg("registerId", zyRegisterId)
                    .RequestAsync()).One();
        }

        /// <summary>
        /// 获取门诊或住院医嘱
        /// </summary>
        public static async Task<List<object>> ListPatientYz(String hospCode, String mzRegisterId, String zyRegisterId)
        {
            return (await ServiceRequestV2.Get("ListPatientYz")
                    .Arg("hospCode", hospCode).Arg("mzRegisterId", mzRegisterId).Arg("zyRegisterId", zyRegisterId)
                    .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// Takes the same three arguments as ListPatientYz and differs only in the operation name
        /// requested.
        /// </summary>
        public static async Task<List<object>> ListPatientYzItems(String hospCode, String mzRegisterId, String zyRegisterId)
        {
            return (await ServiceRequestV2.Get("ListPatientYzItems")
                    .Arg("hospCode", hospCode).Arg("mzRegisterId", mzRegisterId).Arg("zyRegisterId", zyRegisterId)
                    .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// 获取门诊或住院检验结果
        /// </summary>
        public static async Task<List<object>> ListPatientExLab(String hospCode, String mzRegisterId, String zyRegisterId)
        {
            return (await ServiceRequestV2.Get("ListPatientExLab")
                    .Arg("hospCode", hospCode).Arg("mzRegisterId", mzRegisterId).Arg("zyRegisterId", zyRegisterId)
                    .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// Mirrors ListPatientExLab, requesting the ListPatientExLabItems operation with identical
        /// arguments.
        /// </summary>
        public static async Task<List<object>> ListPatientExLabItems(String hospCode, String mzRegisterId, String zyRegisterId)
        {
            return (await ServiceRequestV2.Get("ListPatientExLabItems")
                    .Arg("hospCode", hospCode).Arg("mzRegisterId", mzRegisterId).Arg("zyRegisterId", zyRegisterId)
                    .RequestAsync()).Dynamics();
        }

        public static async Task<object> GetEmrOutpatientRecord(String hospCode, String mzRegisterId)
        {
            // The mzRegisterId is sent as registerId, the same key GetEmrAdmissionRecord uses for
            // its zyRegisterId.
            return (await ServiceRequestV2.Get("GetEmrOutpatientRecord")
                    .Arg("hospCode", hospCode).Arg("registerId", mzRegisterId)
                    .RequestAsync()).One();
        }

        public static async Task<object> GetEmrAdmissionInfo(String hospCode, String mzRegisterId)
        {
            // Also sends mzRegisterId under the key registerId; only the operation name separates
            // this request from GetEmrOutpatientRecord.
            return (await ServiceRequestV2.Get("GetEmrAdmissionInfo")
                    .Arg("hospCode", hospCode).Arg("registerId", mzRegisterId)
                    .RequestAsync()).One();
        }

        /// <summary>
        /// 获取患者的知识库提醒
        /// </summary>
        public static async Task<List<object>> GetRemind(String cardId, String patientId)
        {
            // No hospital code is sent here; the request carries only cardId and patientId.
            return (await ServiceRequestV2.Get("GetRemind")
                    .Arg("cardId", cardId).Arg("patientId", patientId)
                    .RequestAsync()).Dynamics();
        }

        public static async Task<object> GetEmrDischargeInfo(String hospCode, String registerId)
        {
            // The registerId is passed through under its own name, with no outpatient or inpatient
            // prefix on the parameter.
            return (await ServiceRequestV2.Get("GetEmrDischargeInfo")
                    .Arg("hospCode", hospCode).Arg("registerId", registerId)
                    .RequestAsync()).One();
        }
    }
}
