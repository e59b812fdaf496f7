/*
 * Provides blocking create, update, delete, list and get calls for mobile insurance payment
 * records, plus an async lookup that wraps a blocking one. The lookup goes from
 * FindYbMobilePayment to FindYbMobilePaymentSync to ListSync and keeps only the first matching
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    public class YbMobilePaymentApi : Auto.YbMobilePaymentAutoApi
    {
        #region 同步
        public static void InsertSync(YbMobilePayment data)
        {
            ServiceRequestV2.Post("api/yb-mobile-payment/").Json().AddDataValues(data).Request();
        }

        public static void UpdateSync(YbMobilePayment data)
        {
            ServiceRequestV2.Put("api/yb-mobile-payment/").Json().AddDataValues(data).Request();
        }

        public static void DeleteSync(object id)
        {
            // The id is joined to the path by string concatenation, so its ToString form becomes
            // the last path segment.
            ServiceRequestV2.Delete("api/yb-mobile-payment/" + id).Request();
        }

        public static List<YbMobilePayment> ListSync(string hospCode, string patientId, string mdtrtId)
        {
            return ServiceRequestV2.Get("/api/yb-mobile-payment/list")
                .Arg("hospCode", hospCode)
                .Arg("patientId", patientId)
                .Arg("mdtrtId", mdtrtId)
                .Request().ResponseEntity.List<YbMobilePayment>();
        }

        public static async Task<YbMobilePayment> FindYbMobilePayment(string hospCode, string patientId, string mdtrtId)
        {
            // Task.Run moves the blocking lookup onto a thread-pool thread, so the awaiting
            // caller's thread is not held during the request.
            return await Task.Run(() => { return FindYbMobilePaymentSync(hospCode, patientId, mdtrtId); });
        }

        public static YbMobilePayment FindYbMobilePaymentSync(string hospCode, string patientId, string mdtrtId)
        {
            var list = ListSync(hospCode, patientId, mdtrtId);
            // A null list and an empty list both yield null. When there are several matches, the
            // first in the order the server sent is returned.
            return list == null ? null : list.FirstOrDefault();
        }

        public static YbMobilePayment GetSync(object id)
        {
            return ServiceRequestV2.Get("api/yb-mobile-payment/" + id).Request().ResponseEntity.One<YbMobilePayment>();
        }

        #endregion
    }
}
