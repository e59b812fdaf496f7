/*
 * Checks the hospital record and sends its organisation details to a remote MCCS service,
 * reporting each outcome through Messager. UploadWomanChild first checks Uuid and CreditCode. It
 * then resolves the address code up four levels of the local address cache and builds a JSON
 * payload from the hospital fields and the resolved names. Finally it runs the request with client
 * settings read from the shared His context. Any failed check stops with a warning before the
 * network call.
 */
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common.Enums;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using NPOI.SS.Formula.Functions;
using System.Windows;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using Newtonsoft.Json.Linq;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 医院管理
    /// </summary>
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Command handler; the obj argument is not read.
        /// </summary>
        private void UploadWomanChild(object obj)
        {
            var data = this.HospitalInfo;

            if (string.IsNullOrWhiteSpace(data.Uuid))
            {
                this.Messager?.Warning($"域名编码不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(data.CreditCode))
            {
                this.Messager?.Warning($"统一社会信用代码不能为空");
                return;
            }

            // Each lookup takes the previous node's Parent, giving address, area, city, province
            // in turn; a null at any level stops the upload.
            dynamic address = HisLocalCacheUtil.FindAddress(data.AddrCode);

            if (address == null)
            {
                this.Messager?.Warning($"区域代码对应的区域不存在");
                return;
            }

            dynamic area = HisLocalCacheUtil.FindAddress(address.Parent.ToString());

            if (area == null)
            {
                this.Messager?.Warning($"区域代码没有添加到可供广州妇幼上报的区域中");
                return;
            }

            // The city and province levels are looked up with FindParentAddress rather than
            // FindAddress.
            dynamic city = HisLocalCacheUtil.FindParentAddress(area.Parent.ToString());

            if (city == null)
            {
                this.Messager?.Warning($"区域代码没有添加到可供广州妇幼上报的区域中");
                return;
            }

            dynamic province = HisLocalCacheUtil.FindParentAddress(city.Parent.ToString());

            if (province == null)
            {
                this.Messager?.Warning($"上级区域不存在");
                return;
            }

            // URL and system token configure the client; the hospital token travels on the request
            // itself.
            var app = new DefaultWdMCCSClient(HisContext.his.GzWomanChildUrl, HisContext.his.GzWomanChildSysToken);

            var req = new BelviVexMCCSOrgInfoRequest(HisContext.his.GzWomanChildHospitalToken);
            // asidgeName sends at most 25 characters of PyCode: a 30-character code sends its
            // first 25, a 10-character code goes whole.
            req.Data = new JObject()
            {
                { "orgCode", JToken.FromObject(data.Uuid) },
                { "creditCode", JToken.FromObject(data.CreditCode) },
                { "orgName", JToken.FromObject(data.HospitalName) },
                { "asidgeName", JToken.FromObject(data.PyCode.Substring(0, data.PyCode.Length > 25 ? 25 : data.PyCode.Length))},
                { "establishDate", JToken.FromObject(DateTimeUtil.DateFormatString(data.RegistDate, DateTimeUtil.DateFormatLong)) },
                { "provinceName", JToken.FromObject(province.AddrName) },
                { "cityName", JToken.FromObject(city.AddrName) },
                { "areaName", JToken.FromObject(area.AddrName) },
                { "useState", JToken.FromObject(data.IsUse) }
            };

            var res = app.Execute(req);

            // On error the service's message is shown and no success is reported.
            if (res.IsError)
            {
                this.Messager?.Error(res.ErrorMsg);
                return;
            }

            this.Messager?.Success($"保存成功");
        }
    }
}
