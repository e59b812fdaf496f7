namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    using Models;
    using Models.Db;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using RenneZa.His.YiBao.Api;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;

    public partial class HuaXinYbPlug : YBBase
    {
        private YBContext context;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
                dictionary2["Sfzh"] = patient.YiBaoId;
                // The stored settlement record is read before the call. When none exists, the
                // amounts are not copied, but the discharge undo and cost-detail removal still
                // run.
                YbZyJsxx01 entity = RenneZa.His.YiBao.Api.HisYiBaoApi.ZyYbJsxx01(patient.YBJieSuanId);
                dictionary2["Jsjlh"] = patient.YBJieSuanId;
                dictionary2["Ybkh"] = patient.YiBaoPatientId;
                dictionary2["tjcbcx"] = "";
                dictionary["Cxtj"] = dictionary2;
                RenneZa.His.YiBao.Exceptions.YBException exception = null;
                string responeInfo = null;
                string user = "ZYYB-QXJS";
                // CallService returns the failure instead of throwing it. A non-null result is
                // thrown at once, so nothing is changed locally when the insurer rejects the
                // cancellation. A missing "JsjlhQx" entry on the patient fails here before
                // anything is sent.
                exception = CallService(this.context, user, "ZYQXJS-001", dictionary, ref responeInfo, patient["JsjlhQx"].ToString(), false, "");
                if (exception != null)
                {
                    throw exception;
                }
                // All amounts come from the "data" object of the reply. If it is absent, the first
                // read below fails and is wrapped as a YBException.
                JObject obj2 = JsonConvert.DeserializeObject<JObject>(responeInfo).Value<JObject>("data");
                if (entity != null)
                {
                    // Every amount falls back to zero rather than null. A missing or unparseable
                    // field stores 0.
                    string str2 = obj2.Value<string>("ylzfZfy");
                    entity.Zje = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str2, decimal.Zero));
                    string str3 = obj2.Value<string>("grzhzf");
                    entity.Grzhzf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str3, decimal.Zero));
                    string str4 = obj2.Value<string>("tcjjzf");
                    entity.Tczf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str4, decimal.Zero));
                    string str5 = obj2.Value<string>("grxjzf");
                    entity.Grxjzf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str5, decimal.Zero));
                    string str6 = obj2.Value<string>("lsjjzf");
                    entity.BigPay = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str6, decimal.Zero));
                    string str7 = obj2.Value<string>("zhzjzf");
                    entity.Zhye = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str7, decimal.Zero));
                    // These four fields are read as nullable decimals rather than strings, then
                    // default to zero the same way.
                    decimal? str8 = obj2.Value<decimal?>("zlel");
                    entity.Rn1 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str8, decimal.Zero));
                    decimal? str9 = obj2.Value<decimal?>("fczjjl");
                    entity.Rn2 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str9, decimal.Zero));
                    decimal? str10 = obj2.Value<decimal?>("cyszbz");
                    entity.Rn3 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str10, decimal.Zero));
                    decimal? str11 = obj2.Value<decimal?>("zlssdj");
                    entity.Rn4 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str11, decimal.Zero));
                    string str12 = obj2.Value<string>("dzbl");
                    entity.Rn5 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str12, decimal.Zero));
                    string str13 = obj2.Value<string>("xfdzbl");
                    entity.Rn6 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str13, decimal.Zero));
                    string str14 = obj2.Value<string>("cfpzf");
                    entity.Rn7 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str14, decimal.Zero));
                    string str15 = obj2.Value<string>("ybjklx");
                    entity.Rn9 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str15, decimal.Zero));
                    string str16 = obj2.Value<string>("jqfz");
                    entity.Rn10 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str16, decimal.Zero));
                    string str17 = obj2.Value<string>("jcfy");
                    entity.Rn11 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str17, decimal.Zero));
                    string str18 = obj2.Value<string>("zpfy");
                    entity.Rn12 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str18, decimal.Zero));
                    string str19 = obj2.Value<string>("ssfy");
                    entity.Rn13 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str19, decimal.Zero));
                    string str20 = obj2.Value<string>("ybzlf");
                    entity.Rn15 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(str20, decimal.Zero));
                    entity.Rc19 = obj2.Value<string>("ylzfbz");
                    entity.Rc20 = obj2.Value<string>("Jsjlh");
                    // The record is handed on through the context under this key only when it was
                    // found.
                    this.context["Jsrxjzf"] = entity;
                }
                // These two steps run only after the insurer has accepted the cancellation. If
                // ChuYuanUndo throws, the cost details stay in place.
                this.ChuYuanUndo(patient);
                this.DeleteZhuYuanCostDetail(patient);
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception exception2)
            {
                // Any other error is recorded on the context and rethrown as a YBException with
                // the same message.
                this.context.Exception = exception2;
                throw new RenneZa.His.YiBao.Exceptions.YBException(exception2.Message, this.context);
            }
        }
    }
}
