/*
 * Sends electronic invoice records to a remote service and reads them back, using requests built
 * with ServiceRequestV2. Each Save method copies an InvoiceTable into one of three models (Mz, Zy
 * or ZyYjj) and posts it as JSON. A false response status becomes an exception that carries the
 * service's message. Each Get method sends a settlement id together with the current
 * His.his.HospitalCode. It then either parses the response's data field into a typed model or
 * list, or returns the raw response entity. Every endpoint address is looked up in StringTable by
 * a numeric key.
 */
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

using Renneza.Service.Client;

using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// All members are static and the class keeps no state. Each call builds and sends its own
    /// request.
    /// </summary>
    public class ElectronicInvoiceDao
    {
        /// <summary>
        /// 保存病案住院 医疗机构电子发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static bool SaveZyYjjInvoiceToService(InvoiceTable invoice)
        {
            ZyYjjElectronicInvoice model = new ZyYjjElectronicInvoice();
            // Both Zy models store JsId as a long, so the string-typed settlement id is converted
            // here. The Mz save copies it unchanged.
            model.JsId = NumberUtil.ToLong(invoice.JsID);
            model.HospitalCode = invoice.HospitalCode;
            model.BatchCode = invoice.BatchCode;
            model.No = invoice.No;
            model.CheckCode = invoice.CheckCode;
            model.CreateTime = invoice.CreateTime;
            model.QrcodePath = invoice.QRCodePath;
            model.Qrcode = invoice.QRCode;
            model.PictureUrl = invoice.PictureUrl;
            model.PictureNetUrl = invoice.PictureNetUrl;
            model.CreateUser = invoice.CreateUser;
            model.Status = NumberUtil.ToInt(invoice.Status);

            try
            {
                // The address comes from StringTable key 10195. Only the ZyYjj save uses this key.
                var response = ServiceRequestV2.Post(StringTable.Get(10195)).Json().AddDataValues(model).Request();
                // A false status is turned into an exception. As a result, callers see failure
                // only as an exception and never as a false return value.
                if (!response.Status)
                {
                    throw new Exception(response.ResponseEntity.Message);
                }
            }
            catch (Exception e)
            {
                // The catch rethrows every exception, so both request errors and false statuses
                // reach the caller.
                throw e;
            }
            // This line is reached only when no exception occurred, so the method returns true or
            // throws.
            return true;
        }

        /// <summary>
        /// 保存病案住院 医院自制电子发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static bool SaveZyInvoiceToService(InvoiceTable invoice)
        {
            // The mapping matches the ZyYjj save, but the target is ZyElectronicInvoice and the
            // post goes to key 10194.
            ZyElectronicInvoice model = new ZyElectronicInvoice();
            model.JsId = NumberUtil.ToLong(invoice.JsID);
            model.HospitalCode = invoice.HospitalCode;
            model.BatchCode = invoice.BatchCode;
            model.No = invoice.No;
            model.CheckCode = invoice.CheckCode;
            model.CreateTime = invoice.CreateTime;
            model.QrcodePath = invoice.QRCodePath;
            model.Qrcode = invoice.QRCode;
            model.PictureUrl = invoice.PictureUrl;
            model.PictureNetUrl = invoice.PictureNetUrl;
            model.CreateUser = invoice.CreateUser;
            model.Status = NumberUtil.ToInt(invoice.Status);

            try
            {
                var response = ServiceRequestV2.Post(StringTable.Get(10194)).Json().AddDataValues(model).Request();
                if (!response.Status)
                {
                    throw new Exception(response.ResponseEntity.Message);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return true;
        }

        /// <summary>
        /// 保存病案门诊 医院自制电子发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static bool SaveMzInvoiceToService(InvoiceTable invoice)
        {
            MzElectronicInvoice model = new MzElectronicInvoice();
            // JsID is assigned without the long conversion the Zy saves apply. This model also
            // spells its QR fields QrCode and QrCodePath.
            model.JsId = invoice.JsID;
            model.HospitalCode = invoice.HospitalCode;
            model.BatchCode = invoice.BatchCode;
            model.No = invoice.No;
            model.CheckCode = invoice.CheckCode;
            model.CreateTime = invoice.CreateTime;
            model.QrCodePath = invoice.QRCodePath;
            model.QrCode = invoice.QRCode;
            model.PictureUrl = invoice.PictureUrl;
            model.PictureNetUrl = invoice.PictureNetUrl;
            model.CreateUser = invoice.CreateUser;
            model.Status = NumberUtil.ToInt(invoice.Status);

            try
            {
                // The outpatient save posts to the address under key 10193.
                var response = ServiceRequestV2.Post(StringTable.Get(10193)).Json().AddDataValues(model).Request();
                if (!response.Status)
                {
                    throw new Exception(response.ResponseEntity.Message);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches the match rows for one fee type, passed as the "type" argument. Unlike the Save
        /// methods, it makes no status check and returns whatever is parsed from the data field.
        /// </summary>
        public static List<ThirdFylxDz> GetFareTypeMatchCode(string type)
        {
            var response = ServiceRequestV2.Get(StringTable.Get(10192))
                .Arg("type", type)
                .Request()
                .ResponseEntity.List<ThirdFylxDz>("data", true);
            return response;
        }

        public static MzElectronicInvoice GetMzInvoiceFromService(string hisJsID)
        {
            // The lookup is scoped to the current hospital through His.his.HospitalCode, so the
            // same settlement id at another hospital is not matched.
            var response = ServiceRequestV2.Get(StringTable.Get(10191))
                .Arg("hisJsID", hisJsID)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity.One<MzElectronicInvoice>("data", true);
            return response;
        }

        public static ZyElectronicInvoice GetZyInvoiceFromService(string hisJsID)
        {
            // The inpatient lookup takes the same arguments as the outpatient one, goes to key
            // 10190 and is parsed as ZyElectronicInvoice.
            var response = ServiceRequestV2.Get(StringTable.Get(10190))
                .Arg("hisJsID", hisJsID)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity.One<ZyElectronicInvoice>("data", true);
            return response;
        }

        public static ZyYjjElectronicInvoice GetZyYjjInvoiceFromService(string hisJsID)
        {
            // The ZyYjj lookup goes to key 10189 and is parsed as ZyYjjElectronicInvoice.
            var response = ServiceRequestV2.Get(StringTable.Get(10189))
                .Arg("hisJsID", hisJsID)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity.One<ZyYjjElectronicInvoice>("data", true);
            return response;
        }

        /// <summary>
        /// 获取门诊电子发票数据
        /// </summary>
        /// <param name="settId">结算ID</param>
        /// <returns></returns>
        public static ResponseEntityV2 GetMzElectronicInvoiceData(string settId)
        {
            // The whole ResponseEntityV2 is returned instead of a parsed model, so the caller must
            // check the status and read the data itself.
            var result = ServiceRequestV2.Get(StringTable.Get(10188))
                .Arg("hisJsID", settId)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity;

            return result;
        }

        /// <summary>
        /// 获取住院自制电子发票数据
        /// </summary>
        /// <param name="settId">结算ID</param>
        /// <returns></returns>
        public static ResponseEntityV2 GetZyElectronicInvoiceData(string settId)
        {
            // The query matches the outpatient one, but key 10187 returns the data for the Zy
            // invoice.
            var result = ServiceRequestV2.Get(StringTable.Get(10187))
                .Arg("hisJsID", settId)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity;

            return result;
        }


        /// <summary>
        /// 获取住院医疗机构电子发票数据
        /// </summary>
        /// <param name="settId">结算ID</param>
        /// <returns></returns>
        public static ResponseEntityV2 GetZyYjjElectronicInvoiceData(string settId)
        {
            // Key 10186 returns the ZyYjj invoice data, again as the raw entity for the caller to
            // inspect.
            var result = ServiceRequestV2.Get(StringTable.Get(10186))
                .Arg("hisJsID", settId)
                .Arg("hospitalCode", His.his.HospitalCode)
                .Request()
                .ResponseEntity;

            return result;
        }

    }

}
