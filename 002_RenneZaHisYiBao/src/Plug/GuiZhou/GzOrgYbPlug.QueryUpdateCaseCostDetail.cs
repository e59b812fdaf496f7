/*
 * Implements three medical-insurance service calls for this adapter. Each one builds a request
 * dictionary, sends it through CallService using the shared context, and turns any failure into a
 * YBException. UploadZyCase forwards the caller's dictionary unchanged. UpdateCaseCostDetailStatus
 * and QueryUpdateCaseCostDetail build a small dictionary from the case's two identifiers, and the
 * query also parses the JSON output into a result object. A private helper tests a type code by
 * placing the same looked-up string on both sides of it and searching another looked-up string for
 * the result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static StringTable.StringLookup;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省医保组织医保适配器。
    /// 该类继承自 <see cref="YBBase"/>，实现了与贵州省医保组织相关的接口方法。
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 根据医疗类型判断是否为门诊类型
        /// </summary>
        /// <param name="ylType">医疗类型</param>
        /// <returns>true：门诊；false：住院、急诊等类型</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsMenZhen(string ylType) => Lookup(288106).Contains(Lookup(192474) + ylType + Lookup(192474));

        /// <summary>
        /// 上传病案首页信息。
        /// </summary>
        /// <param name="caseInfo">病案信息，包含需要上传的病案首页信息。</param>
        /// <returns>上传结果，返回上传是否成功。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object UploadZyCase(IDictionary<string, object> caseInfo)
        {
            // The caller's dictionary becomes the request body with no wrapping. The method never
            // returns false: every failure reaches the caller as an exception.
            try
            {
                RenneZa.His.YiBao.Exceptions.YBException rlt = null; // 存储异常
                string output = null; // 输出结果
                string serviceItemCode = Lookup(207098); // 医保服务项目编码
                // CallService reports a failed call by returning a YBException rather than
                // throwing one. Its output is filled through the ref argument but is not read
                // here.
                rlt = CallService(context, serviceItemCode, Lookup(207110),
                                 caseInfo, ref output, "", false, "", false); // 调用服务

                if (rlt != null) throw rlt; // 如果有异常则抛出

                return true; // 返回成功
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException) // 捕获YBException异常
            {
                throw; // 重新抛出异常
            }
            catch (Exception ex) // 捕获其他异常
            {
                // Exceptions other than YBException are stored on the shared context before
                // wrapping. The context then keeps the original exception object, while the new
                // YBException carries only its message.
                context.Exception = ex; // 设置上下文异常
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context); // 抛出YBException异常
            }
        }

        /// <summary>
        /// 更新案件费用明细状态。
        /// </summary>
        /// <param name="statusInfo">费用明细状态信息，包含案件信息和新状态。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo)
        {
            try
            {
                Dictionary<string, object> item = new Dictionary<string, object>(); // 存储项信息
                // This reads through statusInfo.CostDetail.CaseInfo. A null anywhere in that chain
                // raises NullReferenceException, which the general catch below converts into a
                // YBException.
                item[Lookup(193098)] = statusInfo.CostDetail.CaseInfo.caseId; // 案件编号
                item[Lookup(197798)] = statusInfo.CostDetail.CaseInfo.ybCaseNo;
                item[Lookup(189202)] = statusInfo.NewStatus; // 状态

                // The request nests an outer key, then an inner key, then a list that always holds
                // exactly one item. Each call therefore updates a single case.
                List<Dictionary<string, object>> msgData = new List<Dictionary<string, object>>(); // 节点值
                msgData.Add(item); // 添加项到节点值列表

                Dictionary<string, object> parameters = new Dictionary<string, object>(); // 存储参数
                parameters[Lookup(207130)] = msgData; // 添加节点信息到参数字典

                Dictionary<string, object> resource = new Dictionary<string, object>(); // 存储服务信息
                resource[Lookup(191184)] = parameters; // 添加参数到服务信息字典

                RenneZa.His.YiBao.Exceptions.YBException rlt = null; // 存储异常
                string output = null; // 输出结果
                string serviceItemCode = Lookup(207152); // 医保服务项目编码
                rlt = CallService(context, serviceItemCode, Lookup(207164),
                                 resource, ref output, "", false, "", false); // 调用服务

                if (rlt != null) throw rlt; // 如果有异常则抛出
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException) // 捕获YBException异常
            {
                throw; // 重新抛出异常
            }
            catch (Exception ex) // 捕获其他异常
            {
                context.Exception = ex; // 设置上下文异常
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context); // 抛出YBException异常
            }
        }

        /// <summary>
        /// 查询案件明细上传结果
        /// </summary>
        /// <param name="costDetail">医保上传的费用明细</param>
        /// <returns>案件明细上传结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBUploadCostDetailQueryResult QueryUpdateCaseCostDetail(YBUploadCostDetail costDetail)
        {
            try
            {
                // This uses the same two identifying keys as the status update. Here, however, the
                // item sits directly under the outer key, with no inner key and no list.
                Dictionary<string, object> item = new Dictionary<string, object>();
                item[Lookup(193098)] = costDetail.CaseInfo.caseId;
                item[Lookup(197798)] = costDetail.CaseInfo.ybCaseNo;

                Dictionary<string, object> resource = new Dictionary<string, object>();
                resource[Lookup(191184)] = item;

                RenneZa.His.YiBao.Exceptions.YBException rlt = null;
                string output = null;
                string serviceItemCode = Lookup(207200);
                rlt = CallService(context, serviceItemCode, Lookup(207212),
                                 resource, ref output, "", false, "", false);

                if (rlt != null) throw rlt;

                // The output must be JSON object text. If it fails to parse, the exception is
                // caught below and rethrown as a YBException.
                JObject rlto = JsonConvert.DeserializeObject<JObject>(output);

                // When the key selected by Lookup(197110) is absent, the method returns null
                // instead of a result, so callers must check for null.
                if (!rlto.ContainsKey(Lookup(197110)))
                {
                    return null;
                }
                else
                {
                    // Result keeps the whole parsed object. For any array key missing from the
                    // response, Value returns null, so those array properties can be null even
                    // when setlinfo is present.
                    var result = new YBUploadCostDetailQueryResult
                    {
                        CostDetail = costDetail,
                        Result = rlto,
                        setlinfo = rlto.Value<JObject>(Lookup(197110)),
                        payinfo = rlto.Value<JArray>(Lookup(204766)),
                        opspdiseinfo = rlto.Value<JArray>(Lookup(204700)),
                        diseinfo = rlto.Value<JArray>(Lookup(196676)),
                        iteminfo = rlto.Value<JArray>(Lookup(207244)),
                        icuinfo = rlto.Value<JArray>(Lookup(204748)),
                        bldinfo = rlto.Value<JArray>(Lookup(204784)),
                    };

                    return result;
                }
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                // Only the message of the original exception is carried in the new YBException.
                // The full exception remains available through context.Exception, which was set on
                // the previous line.
                throw new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
            }
        }
    }
}
