/*
 * Reverses an inpatient medical-insurance settlement. It builds a query from the patient's
 * identifiers, calls the remote service under code "ZYQXJS-001" and reads the "data" object from
 * the JSON reply. If a local settlement record exists for the patient's settlement id, it copies
 * the returned amounts onto it and places it in the shared context. It then calls ChuYuanUndo and
 * DeleteZhuYuanCostDetail. Errors reach the caller as YBException, with other exceptions wrapped
 * and recorded on the context.
 */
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
        /// <summary>
        /// Shared context passed to CallService; it also carries the updated settlement record
        /// under "Jsrxjzf" and any non-YBException caught below.
        /// </summary>
        private YBContext context;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> request = new Dictionary<string, object>();
                Dictionary<string, object> condition = new Dictionary<string, object>();
                condition["Sfzh"] = patient.YiBaoId;
                // The record is looked up before the remote call. If it is null, no amounts are
                // copied and the context entry is not set, but the local undo steps still run.
                YbZyJsxx01 entity = RenneZa.His.YiBao.Api.HisYiBaoApi.ZyYbJsxx01(patient.YBJieSuanId);
                condition["Jsjlh"] = patient.YBJieSuanId;
                condition["Ybkh"] = patient.YiBaoPatientId;
                condition["tjcbcx"] = "";
                request["Cxtj"] = condition;
                RenneZa.His.YiBao.Exceptions.YBException exception = null;
                string responeInfo = null;
                string user = "ZYYB-QXJS";
                // CallService reports failure by returning an exception rather than throwing. If
                // patient["JsjlhQx"] yields null, ToString throws here, and the outer catch wraps
                // that error in a YBException.
                exception = CallService(this.context, user, "ZYQXJS-001", request, ref responeInfo, patient["JsjlhQx"].ToString(), false, "");
                if (exception != null)
                {
                    // When this is thrown, the YBException catch rethrows it unchanged, so
                    // ChuYuanUndo and DeleteZhuYuanCostDetail never run after a failed remote
                    // reversal.
                    throw exception;
                }
                // If the reply has no "data" object, data is null, and the reads below throw only
                // when a local record exists.
                JObject data = JsonConvert.DeserializeObject<JObject>(responeInfo).Value<JObject>("data");
                if (entity != null)
                {
                    // Each amount is converted by NumberUtil.ToDecimal with zero as the fallback
                    // argument.
                    entity.Zje = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("ylzfZfy"), decimal.Zero));
                    entity.Grzhzf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("grzhzf"), decimal.Zero));
                    entity.Tczf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("tcjjzf"), decimal.Zero));
                    entity.Grxjzf = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("grxjzf"), decimal.Zero));
                    entity.BigPay = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("lsjjzf"), decimal.Zero));
                    entity.Zhye = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("zhzjzf"), decimal.Zero));
                    // These four fields are read from the JSON as decimal? instead of string
                    // before conversion.
                    entity.Rn1 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<decimal?>("zlel"), decimal.Zero));
                    entity.Rn2 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<decimal?>("fczjjl"), decimal.Zero));
                    entity.Rn3 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<decimal?>("cyszbz"), decimal.Zero));
                    entity.Rn4 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<decimal?>("zlssdj"), decimal.Zero));
                    entity.Rn5 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("dzbl"), decimal.Zero));
                    entity.Rn6 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("xfdzbl"), decimal.Zero));
                    entity.Rn7 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("cfpzf"), decimal.Zero));
                    entity.Rn9 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("ybjklx"), decimal.Zero));
                    entity.Rn10 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("jqfz"), decimal.Zero));
                    entity.Rn11 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("jcfy"), decimal.Zero));
                    entity.Rn12 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("zpfy"), decimal.Zero));
                    entity.Rn13 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("ssfy"), decimal.Zero));
                    entity.Rn15 = new decimal?(RenneZa.Common.Util.NumberUtil.ToDecimal(data.Value<string>("ybzlf"), decimal.Zero));
                    entity.Rc19 = data.Value<string>("ylzfbz");
                    entity.Rc20 = data.Value<string>("Jsjlh");
                    this.context["Jsrxjzf"] = entity;
                }
                // The local undo runs only after the remote reversal returns without error. Cost
                // details are deleted after the undo.
                this.ChuYuanUndo(patient);
                this.DeleteZhuYuanCostDetail(patient);
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context, and its message is carried into
                // the YBException thrown to the caller.
                this.context.Exception = ex;
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, this.context);
            }
        }
    }
}
