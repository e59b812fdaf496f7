/*
 * Sends outpatient settlement undo and refund requests, uploads and deletes catalog mappings, and
 * decides which commands are enabled, all through the inherited CallService and shared context.
 * Undo runs up to three remote calls in a fixed order, each gated by a context key, and removes
 * that key once its call succeeds. Catalog upload first deletes the same list through
 * DeleteAuditMuLuMapping, using isUploadDel to suppress that method's alert. It then posts one
 * batch to every collected area code. Every remote method turns any non-YBException into a
 * YBException carrying the context, so callers see one exception type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        #region 门诊结算
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {

        }

        /// <summary>
        /// Three optional steps run in order: forceConfigReq if tgid is set, ajkResponseData if
        /// ghtgid is set, and undoRegReq if qxghtgid is set. The first failure throws and stops the
        /// rest.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            try
            {
                YBException ybEx = null;
                string sid = null;
                string method = "";

                // A missing key gives "" and a null value gives null; IsNullOrEmpty skips the step
                // in both cases.
                var tgid = context.ContainsKey("tgid") ? context["tgid"]?.ToString() : "";
                if (!string.IsNullOrEmpty(tgid))
                {
                    var body_hb = new Dictionary<string, object>();
                    body_hb["aac001"] = patient.GeRenCode;
                    body_hb["tgId"] = tgid;
                    // A fixed literal is sent as the terminal id; it does not come from the
                    // patient or the context.
                    body_hb["termId"] = "единыйID";

                    var map_hb = new Dictionary<string, object>();
                    map_hb["forceConfigReq"] = body_hb;
                    ybEx = null;
                    sid = null;
                    method = "ybcore.areaInterface.consumer.forceConfigReq";
                    // CallService returns an error instead of throwing, so the result has to be
                    // checked and thrown by hand.
                    ybEx = CallService(context, method, "/api/areaInterface/consumer/forceConfigReq", map_hb, ref sid, patient["BASEINFO_YBCENTER"].ToString());
                    if (ybEx != null)
                    {
                        throw ybEx;
                    }
                    // The key is removed only after success. If a later step fails, a retry skips
                    // this finished step and repeats only the failed one.
                    context.Remove("tgid");
                }

                // The ghtgid value only decides whether this step runs; unlike tgid, it is not put
                // into the request body.
                tgid = context.ContainsKey("ghtgid") ? context["ghtgid"]?.ToString() : "";
                if (!string.IsNullOrEmpty(tgid))
                {
                    var body_hb = new Dictionary<string, object>();
                    body_hb["BASEINFO_GERENBH"] = patient["BASEINFO_GERENBH"];
                    body_hb["BASEINFO_YKA111"] = patient["BASEINFO_YKA111"];
                    body_hb["aac001"] = patient.GeRenCode;

                    var map_hb = new Dictionary<string, object>();
                    // This payload is also wrapped under the forceConfigReq key, even though the
                    // endpoint differs.
                    map_hb["forceConfigReq"] = body_hb;
                    ybEx = null;
                    sid = null;
                    method = "ybcore.areaInterface.consumer.ajkResponseData";
                    ybEx = CallService(context, method, "/api/areaInterface/consumer/ajkResponseData", map_hb, ref sid, patient["BASEINFO_YBCENTER"].ToString());
                    if (ybEx != null)
                    {
                        throw ybEx;
                    }
                    context.Remove("ghtgid");
                }

                // The registration-cancel step sends the outpatient number as ykc003.
                tgid = context.ContainsKey("qxghtgid") ? context["qxghtgid"]?.ToString() : "";
                if (!string.IsNullOrEmpty(tgid))
                {
                    var body_qxgh = new Dictionary<string, object>();
                    body_qxgh["aac001"] = patient.GeRenCode;
                    body_qxgh["BASEINFO_GERENBH"] = patient["BASEINFO_GERENBH"];
                    body_qxgh["ykc003"] = patient.MenZhenNo;

                    var map_qxgh = new Dictionary<string, object>();
                    map_qxgh["forceConfigReq"] = body_qxgh;
                    ybEx = null;
                    sid = null;
                    method = "ybcore.areaInterface.consumer.undoRegReq";
                    ybEx = CallService(context, method, "/api/areaInterface/consumer/undoRegReq", map_qxgh, ref sid, patient["BASEINFO_YBCENTER"].ToString());
                    if (ybEx != null)
                    {
                        throw ybEx;
                    }
                    context.Remove("qxghtgid");
                }
            }
            catch (YBException)
            {
                // A YBException is rethrown unchanged so its original context and message are
                // kept.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is stored on the context and wrapped, so callers only have
                // to catch YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// Sends one refundReq with the settlement id, the registration id and the person code. It
        /// returns null on success, so no settlement rows are produced here.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            try
            {
                var map = new Dictionary<string, object>();
                var body = new Dictionary<string, object>();
                body["refundReq"] = patient.YBJieSuanId;
                body["BASEINFO_GERENBH"] = patient.YiBaoDjId;
                body["aac001"] = patient.GeRenCode;
                map["forceConfigReq"] = body;

                patient["BASEINFO_YBCENTER"] = patient.YBCenterCode;
                YBException ybEx = null;
                string sid = null;
                var method = "ybcore.areaInterface.consumer.refundReq";
                ybEx = CallService(context, method, "/api/areaInterface/consumer/refundReq", map, ref sid, patient["BASEINFO_YBCENTER"].ToString());
                if (ybEx != null) { throw ybEx; }
                return null;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        #endregion
        #region 药品目录

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override string DownloadMuLu(string type)
        {
            throw new Exception("不支持此操作");
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                // Upload is delete-then-upload: existing mappings for the list are removed first,
                // then the whole list is posted once per area code.
                UploadBatch batch = new UploadBatch();
                // isUploadDel stays true only during the delete, which stops
                // DeleteAuditMuLuMapping from showing its partial-failure alert in the middle of
                // an upload.
                isUploadDel = true;
                DeleteAuditMuLuMapping(list);
                isUploadDel = false;
                // Each upload call gets a new GUID as its batch id.
                batch.uploadBatchId = System.Guid.NewGuid().ToString();
                var map = new Dictionary<string, object>();
                batch.data = new List<Dictionary<string, object>>();
                list.ForEach(batch.AddUploadRow);
                batch.areaMap = new HashSet<string>();
                // The base area is the first four characters of AREA_CODE padded with four zeros;
                // for example, a code starting "2301" gives "23010000".
                batch.areaMap.Add(AREA_CODE.Substring(0, 4) + "0000");
                // areaMap is a HashSet, so an extra code equal to the base area or repeated in
                // AREA_CODE_Map is uploaded only once.
                AREA_CODE_Map?.ForEach(batch.AddAreaCode);

                // The same row list is sent unchanged to every area.
                map["forceConfigReq"] = batch.data;
                YBException ex = null;
                string sessionId = null;
                var method = "ybcore.areaInterface.consumer.catalogDataUploadReq";
                foreach (var areaCode in batch.areaMap)
                {
                    // sessionId is passed by ref and shared across iterations. A failure stops the
                    // loop, but areas already posted keep their upload.
                    ex = CallService(context, method, "/api/areaInterface/consumer/catalogDataUploadReq", map, ref sessionId, "", false, areaCode);
                    if (ex != null)
                    {
                        // The area code is put in front of the message so the caller can see which
                        // area failed.
                        throw new YBException($"上传{areaCode}失败：" + ex.Message, ex.Context);
                    }
                }
                if (ex != null)
                {
                    throw ex;
                }
                // The input list is returned as is.
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            // This check sits outside the try, so the empty-list error reaches the caller without
            // being wrapped.
            if (list == null || list.Count == 0)
            {
                throw new YBException("传入的列表不可为空", context);
            }
            try
            {
                MappingCollector collector = new MappingCollector();
                collector.mappings = new List<YBXiangMuMapping>();
                // No remote call is made; each item goes through AddAuditCopy, and whatever it
                // collects is returned.
                list.ForEach(collector.AddAuditCopy);
                return collector.mappings;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                // The message gets a query-specific prefix, unlike the other wrappers in this
                // file.
                throw new YBException("查询上传异常，" + e.Message, context);
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            // Owner gives the per-item deletion access to this plug instance.
            DeleteAuditContext deleteContext = new DeleteAuditContext();
            deleteContext.Owner = this;
            if (list == null || list.Count == 0)
            {
                throw new YBException("传入的列表不可为空", context);
            }
            try
            {
                deleteContext.areaMap = new HashSet<string>();
                // Area codes are built the same way as in UploadMuLuMapping, so delete and upload
                // cover the same areas.
                deleteContext.areaMap.Add(AREA_CODE.Substring(0, 4) + "0000");
                AREA_CODE_Map?.ForEach(deleteContext.AddAreaCode);

                deleteContext.deleted = new List<YBXiangMuMapping>();
                deleteContext.err = "";
                // err starts empty, and DeleteMapping is run for every item before err is looked
                // at. A non-empty err afterwards means some deletions reported failure.
                list.ForEach(deleteContext.DeleteMapping);
                // The alert is shown only for a direct delete; during an upload, isUploadDel is
                // true and it is suppressed.
                if (!string.IsNullOrEmpty(deleteContext.err) && !isUploadDel)
                {
                    WdWinUtils.Alert("上一轮删除存在失败部分后续会继续执行待删目录，失败结果：" + deleteContext.err, "提示");
                }
                // The deleted items are both published on the context output and returned.
                context.SetOutput(OutputProperty.DeleteApplyList, deleteContext.deleted);
                return deleteContext.deleted;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            // Apply-delete and audit-delete share one path.
            return DeleteAuditMuLuMapping(list);
        }
        #endregion
        #region 判断控制等

        /// <summary>
        /// Settlement state can only enable or disable commands here. Anything not decided falls
        /// through to the base check.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//此属性禁止合并此方法
        public override bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            if (data is YBZhuYuanPatient)
            {
                var patient = data as YBZhuYuanPatient;
                switch (command)
                {
                    // For inpatients, these four stay enabled whether or not the stay is settled.
                    case YBCommand.已上传费用查看:
                    case YBCommand.就诊信息查询:
                    case YBCommand.就医特殊属性查询:
                    case YBCommand.护理操作生命体征测量记录:
                        return true;
                    default:
                        break;
                }
                // Once settled, only these three are enabled, and the base check is never
                // consulted.
                if (patient.IsJieSuaned)
                {
                    switch (command)
                    {
                        case YBCommand.打印结算单:
                        case YBCommand.结算信息查询:
                        case YBCommand.医保强制转自费:
                            return true;
                        default:
                            return false;
                    }
                }
                // For unsettled inpatients, these two are forced on; other commands fall through
                // to the base check.
                if (command == YBCommand.撤销出院 || command == YBCommand.就医特殊属性上传)
                {
                    return true;
                }
            }
            else if (data is YBMenZhenPatient)
            {
                var patient = data as YBMenZhenPatient;
                // Visit query is always enabled for outpatients.
                if (command == YBCommand.就诊信息查询)
                {
                    return true;
                }
                // A non-empty settlement id means settled; then only settlement query stays
                // enabled.
                if (!string.IsNullOrEmpty(patient.YBJieSuanId))
                {
                    if (command == YBCommand.结算信息查询)
                    {
                        return true;
                    }
                    return false;
                }
            }
            // Other data types, and commands not decided above, use the base rules.
            return base.StaticCheckCommandEnable(command, data);
        }
        #endregion
    }
}
