/*
 * Builds the surgery rows sent with admission data, merges surgery properties into one output
 * group, and trims inpatient cost uploads to items not yet recorded as uploaded. Before calling
 * the base upload, the cost path asks a HIS API for stored upload records keyed by version and the
 * current admission number. The first returned record set decides which costs are skipped. The
 * remaining sets are saved back through a second API call on a background task that the upload
 * never waits for.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州-住院医保
    /// </summary>
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        #region 手术信息上传(在挂号时上传)

        /// <inheritdoc />
        protected override void AppendInOutHosInfoSurgeryRequestData(StringBuilder requestBuilder, InOutHosInfo inOutHosInfo)
        {
            // Each surgery becomes one Row element with Status 1, so an empty Surgeries list
            // appends nothing.
            foreach (var s in inOutHosInfo.Surgeries)
            {
                requestBuilder.Append("<Row Status=\"1\">").AppendLine();
                requestBuilder.Append("<Type xmlns=\"\" TYPE=\"VARCHAR2\">").Append(s.Type).Append("</Type>").AppendLine();
                // Only Name and Code pass through XmlDecode; the other values are appended as they
                // are.
                requestBuilder.Append("<Name xmlns=\"\" TYPE=\"VARCHAR2\">").Append(XmlDecode(s.Name)).Append("</Name>").AppendLine();
                requestBuilder.Append("<Code xmlns=\"\" TYPE=\"VARCHAR2\">").Append(XmlDecode(s.Code)).Append("</Code>").AppendLine();
                requestBuilder.Append("<AnesthesiaType xmlns=\"\" TYPE=\"VARCHAR2\">").Append(s.AnesthesiaType).Append("</AnesthesiaType>").AppendLine();
                requestBuilder.Append("<DoctorId xmlns=\"\" TYPE=\"VARCHAR2\">").Append(s.DoctorId).Append("</DoctorId>").AppendLine();
                requestBuilder.Append("<AnesthesiaDoctorId xmlns=\"\" TYPE=\"VARCHAR2\">").Append(s.AnesthesiaDoctorId).Append("</AnesthesiaDoctorId>").AppendLine();
                // A null date yields a null string through ?., which StringBuilder appends as
                // nothing, leaving an empty element.
                requestBuilder.Append("<Begin xmlns=\"\" TYPE=\"DATETIME\">").Append(s.Begin?.ToString(DateTimeFormat2)).Append("</Begin>").AppendLine();
                requestBuilder.Append("<End xmlns=\"\" TYPE=\"DATETIME\">").Append(s.End?.ToString(DateTimeFormat2)).Append("</End>").AppendLine();
                requestBuilder.Append("<AnesthesiaBegin xmlns=\"\" TYPE=\"DATETIME\">").Append(s.AnesthesiaBegin?.ToString(DateTimeFormat2)).Append("</AnesthesiaBegin>").AppendLine();
                requestBuilder.Append("<AnesthesiaEnd xmlns=\"\" TYPE=\"DATETIME\">").Append(s.AnesthesiaEnd?.ToString(DateTimeFormat2)).Append("</AnesthesiaEnd>").AppendLine();
                requestBuilder.Append("</Row>").AppendLine();
            }
        }
        #endregion
        #region 手术或操作

        /// <inheritdoc />
        public override YBOutputPropertyGroup ExecuteSurgeryOperate(YbEnv env, YBSurgeryGroup group)
        {
            // Properties from every surgery land in this single group in list order; how a
            // repeated code is handled is left to AddGroupProperty.
            var baseGroup = new YBOutputPropertyGroup { Name = "SurgeryGroup" };

            group.Surgeries.ForEach(g =>
            {
                g.Properties.ForEach(p => AddGroupProperty<YBOutputProperty>(baseGroup, p.Code, p.ValueCode));
            });

            return baseGroup;
        }
        #endregion
        #region 费用上传

        /// <inheritdoc />
        public override YBOutputPropertyGroup ExecuteUploadCostInfoYb(YbEnv env, List<YBZhuYuanCostDetailItem> costs)
        {
            // Filtering runs first, so the base upload receives only items absent from the first
            // stored record set.
            var ybCosts = ConvertYbModel(costs);

            var sbErr = new StringBuilder();
            costs.ForEach(item =>
            {
                // Every input cost is listed here, including those filtered out.
                sbErr.AppendLine("his_item_name=" + item.HisItemName + "\thisItemCode=" + item.HisItemCode);
            });
            ToLogWarning("早了" + ybCosts.Count + "条数据" + Environment.NewLine + sbErr);
            return base.ExecuteUploadCostInfoYb(env, ybCosts);
        }
        /// <summary>
        /// 转换费用数据， 只需要上传当前月费用，上个月已经上传的不需要再上传了
        /// </summary>
        /// <param name="costs"></param>
        /// <returns></returns>
        private List<YBZhuYuanCostDetailItem> ConvertYbModel(List<YBZhuYuanCostDetailItem> costs)
        {
            // 查看数据库中有没有已上传的数据
            var ver = VersionHelper.Instance.Ver;
            // This admission number and the version together key both the query and the later
            // save.
            var inOutHosNo = Project.CURR_INHOSNO;

            var client = WdHisApiHelper.Instance.GetClient();
            var api = "/api/HisApi/QueryYbZyCost";
            var p = new
            {
                Ver = ver,
                InOutHosNo = inOutHosNo,
            };
            
            // Results is cast to a list of XML strings, and Count decides whether any stored
            // records exist.
            var data = client.Execute<dynamic>(api, p);
            var results = (List<object>)data.Results;
            var count = Convert.ToInt32(data.Count);
            // With a count of zero or less, nothing is treated as uploaded and the whole input
            // list is returned unchanged.
            if (count <= 0)
            {
                ToLogWarning("首次上传 costs.Count=" + costs.Count);
                return costs;
            }

            // 先获取当月数据
            var ybCosts = JArray.Parse(XmlUtils.Deserialize((string)results[0]))
                .Children()
                .Where(t => costs.Any(i => i.ItemSerialNumber.Equals(t.Value<string>("ITEM_SER_NUM"))))
                .Select(t => t.Value<string>("ITEM_SER_NUM"))
                .ToList();
            // 还需要上传的数据
            var ybUploadCosts = costs.Where(c => !ybCosts.Contains(c.ItemSerialNumber)).ToList();

            // 计算上个阶段的数据； 开启一个线程执行同步的数据
            new Task(() =>
            {
                // This runs on a started but unawaited task, so the method returns before the save
                // finishes and failures are only logged.
                try
                {
                    var preCosts = new List<YBUploadedCostDetailItem>();
                    // Sets from index 1 onward are collected, because set 0 already decided the
                    // upload filter.
                    for (var i = 1; i < results.Count; i++)   // 0 已经用过了
                    {
                        var xml = (string)results[i];
                        var json = XmlUtils.Deserialize(xml);
                        var jArray = JArray.Parse(json).Children();
                        preCosts.AddRange(jArray
                            .Where(t => costs.Any(cost => cost.ItemSerialNumber.Equals(t.Value<string>("ITEM_SER_NUM"))))
                            .Select(t => new YBUploadedCostDetailItem
                            {
                                YBCostId = t.Value<string>("ITEM_SER_NUM"),
                                YbCostMxId = t.Value<string>("ITEMDETAIL_SER_NUM"),
                            }));
                    }

                    // Only records whose ITEM_SER_NUM matches an input cost's ItemSerialNumber are
                    // sent to the save call.
                    preCosts = preCosts.Where(ybItem => costs.Any(i => i.ItemSerialNumber.Equals(ybItem.YBCostId))).ToList();

                    var api2 = "/api/HisApi/SaveYbZyCostUploaded";
                    var p2 = new
                    {
                        preCosts = preCosts,
                        Ver = ver,
                        InOutHosNo = inOutHosNo,
                    };
                    // The save request carries the matched serial and detail numbers together with
                    // the version and admission number.
                    var result2 = client.Execute<dynamic>(api2, p2);
                    ToLogWarning("执行结果为： " + result2);
                }
                catch (Exception e)
                {
                    ToLogError("执行http请求出错: " + e);
                }

            }).Start();

            ToLogWarning("非首次上传 costs.Count=" + costs.Count);
            // For example, with inputs whose serials are A, B and C and a first set holding B,
            // only A and C are returned.
            return ybUploadCosts;
        }
        #endregion
    }
}
