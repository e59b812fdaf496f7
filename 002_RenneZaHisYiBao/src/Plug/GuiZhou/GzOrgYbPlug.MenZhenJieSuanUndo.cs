/*
 * Reverses outpatient settlements, uploads and deletes catalogue mappings, and decides which
 * commands are enabled for a patient. Each service call wraps an inner dictionary under one outer
 * key and sends it through CallService, which returns a YBException instead of throwing. Undo
 * reads up to three identifiers from the shared context, sends one call for each identifier
 * present, and removes that key once the call succeeds. Upload first runs the delete path with
 * isUploadDel set, then posts one batch per area code. In the public methods, a YBException is
 * rethrown as is; any other exception is stored on context.Exception and wrapped in a new
 * YBException.
 */
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using StringTable;
using YBDbEntity = RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// The body is empty, so confirming an outpatient settlement sends no request through this
        /// plug.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
        }
        /// <summary>
        /// Runs up to three reversal steps in a fixed order, each gated by its own context key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            try
            {
                YBException ex = null;
                string outInfo = null;
                string command = "";
                // If the key is missing, M_JIESUAN_ID is an empty string; if its value is null, it
                // is null. Either way the step is skipped.
                string M_JIESUAN_ID = context.ContainsKey(StringLookup.Lookup(242588)) ? context[StringLookup.Lookup(242588)]?.ToString() : "";
                if (!string.IsNullOrEmpty(M_JIESUAN_ID))
                {
                    Dictionary<string, object> inoput1 = new Dictionary<string, object>();
                    inoput1[StringLookup.Lookup(193098)] = patient.GeRenCode;
                    inoput1[StringLookup.Lookup(202588)] = M_JIESUAN_ID;
                    // The third field always carries the same looked-up constant, not a value
                    // taken from the patient.
                    inoput1[StringLookup.Lookup(202604)] = StringLookup.Lookup(202620);

                    Dictionary<string, object> input = new Dictionary<string, object>();
                    input[StringLookup.Lookup(191184)] = inoput1;

                    ex = null;
                    outInfo = null;
                    command = StringLookup.Lookup(202632);
                    // Here the second argument is a separate lookup, while the later steps pass
                    // command twice; in every step the patient's indexed value is the string
                    // argument.
                    ex = CallService(context, command, StringLookup.Lookup(202644), input, ref outInfo, patient[StringLookup.Lookup(191254)].ToString(), false, "", false);
                    if (ex != null)
                    {
                        throw ex;
                    }
                    // The key is removed only after the call succeeds. If step one succeeds and
                    // step two throws, a retry skips step one and repeats steps two and three.
                    context.Remove(StringLookup.Lookup(242588));
                }
                M_JIESUAN_ID = context.ContainsKey(StringLookup.Lookup(202668)) ? context[StringLookup.Lookup(202668)]?.ToString() : "";
                if (!string.IsNullOrEmpty(M_JIESUAN_ID))
                {
                    Dictionary<string, object> inoput2 = new Dictionary<string, object>();
                    // This step copies two of the patient's indexed values and adds GeRenCode;
                    // unlike step one, it does not send the stored identifier.
                    inoput2[StringLookup.Lookup(193748)] = patient[StringLookup.Lookup(193748)];
                    inoput2[StringLookup.Lookup(200750)] = patient[StringLookup.Lookup(200750)];
                    inoput2[StringLookup.Lookup(193098)] = patient.GeRenCode;
                    Dictionary<string, object> input = new Dictionary<string, object>();
                    input[StringLookup.Lookup(191184)] = inoput2;

                    ex = null;
                    outInfo = null;
                    command = StringLookup.Lookup(202694);
                    ex = CallService(context, command, command, input, ref outInfo, patient[StringLookup.Lookup(191254)].ToString(), false, "", false);
                    if (ex != null)
                    {
                        throw ex;
                    }
                    context.Remove(StringLookup.Lookup(202668));
                }

                M_JIESUAN_ID = context.ContainsKey(StringLookup.Lookup(202756)) ? context[StringLookup.Lookup(202756)]?.ToString() : "";
                if (!string.IsNullOrEmpty(M_JIESUAN_ID))
                {
                    Dictionary<string, object> inoput3 = new Dictionary<string, object>();
                    inoput3[StringLookup.Lookup(193098)] = patient.GeRenCode;
                    inoput3[StringLookup.Lookup(193748)] = patient[StringLookup.Lookup(193748)];
                    // The last step identifies the visit by MenZhenNo, alongside GeRenCode and one
                    // indexed patient value.
                    inoput3[StringLookup.Lookup(193938)] = patient.MenZhenNo;
                    Dictionary<string, object> input = new Dictionary<string, object>();
                    input[StringLookup.Lookup(191184)] = inoput3;

                    ex = null;
                    outInfo = null;
                    command = StringLookup.Lookup(163042);
                    ex = CallService(context, command, command, input, ref outInfo, patient[StringLookup.Lookup(191254)].ToString(), false, "", false);
                    if (ex != null)
                    {
                        throw ex;
                    }
                    context.Remove(StringLookup.Lookup(202756));
                }
            }
            catch (YBException)
            {
                // Rethrowing keeps the context that CallService attached, rather than wrapping the
                // exception again.
                throw;
            }
            catch (System.Exception ex)
            {
                // The original exception is recorded on the shared context before only its message
                // is carried into the new YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Sends one refund request built from the patient's settlement id, registration id and
        /// GeRenCode, addressed with YBCenterCode; on success it returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBDbEntity.YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            try
            {
                Dictionary<string, object> context1 = new Dictionary<string, object>();
                Dictionary<string, object> input = new Dictionary<string, object>();
                YBException ex = null;
                string outInfo = null;
                string command = "";

                input = new Dictionary<string, object>();
                context1 = new Dictionary<string, object>();

                input = new Dictionary<string, object>();
                input[StringLookup.Lookup(197798)] = patient.YBJieSuanId;
                input[StringLookup.Lookup(193748)] = patient.YiBaoDjId;
                input[StringLookup.Lookup(193098)] = patient.GeRenCode;
                context1[StringLookup.Lookup(191184)] = input;

                command = StringLookup.Lookup(202798);
                // context1 here is the request payload, while the shared context object is still
                // what CallService receives first.
                ex = CallService(context, command, StringLookup.Lookup(202810), context1, ref outInfo, patient.YBCenterCode, false, "", false);
                if (ex != null)
                {
                    throw ex;
                }

                return null;
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string DownloadMuLu(string type)
        {
            try
            {
                // The export runs on the thread pool and the method returns "" right away. The
                // task is not awaited, so an exception inside the export never reaches these catch
                // blocks.
                Task.Run(new Action(ExportChargeDetailFiles));
                return "";
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                context.Exception = ex;
                throw new YBException(StringLookup.Lookup(202936) + ex.Message, context);
            }
        }
        /// <summary>
        /// One input value maps to a first result and two other values map to a second; any other
        /// input, null included, returns the default lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetYpClassType(string val)
        {
            if (string.Equals(val, StringLookup.Lookup(128102)))
            {
                return StringLookup.Lookup(125668);
            }
            else if (string.Equals(val, StringLookup.Lookup(128148)) || string.Equals(val, StringLookup.Lookup(126848)))
            {
                return StringLookup.Lookup(804);
            }
            return StringLookup.Lookup(125596);
        }

        /// <summary>
        /// Three exact matches each give their own result; anything else, null included, falls back
        /// to the final lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetChargeType(string val)
        {
            if (string.Equals(val, StringLookup.Lookup(127706)))
            {
                return StringLookup.Lookup(129320);
            }
            else if (string.Equals(val, StringLookup.Lookup(127760)))
            {
                return StringLookup.Lookup(129336);
            }
            else if (string.Equals(val, StringLookup.Lookup(127808)))
            {
                return StringLookup.Lookup(165334);
            }
            return StringLookup.Lookup(282874);
        }

        /// <summary>
        /// Uploads the list to every configured area and returns the same list object it was given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                MappingUploadContext context1 = new MappingUploadContext();
                // While isUploadDel is true, the delete path does not show its alert, so clearing
                // old mappings before an upload stays silent.
                this.isUploadDel = true;
                // DeleteAuditMuLuMapping throws for a null or empty list, so an empty upload fails
                // here before anything is sent.
                DeleteAuditMuLuMapping(list);
                this.isUploadDel = false;

                // Each upload call gets a fresh GUID as its batch id.
                context1.uploadBatchId = Guid.NewGuid().ToString();
                var inMap = new Dictionary<string, object>();
                context1.data = new List<Dictionary<string, object>>();

                // Each mapping is passed to context1.AddUploadRow; context1.data is the list that
                // becomes the payload.
                list.ForEach(context1.AddUploadRow);
                context1.areaMap = new HashSet<string>();
                // The first area is the first four characters of AREA_CODE plus a fixed suffix. An
                // AREA_CODE shorter than four characters throws here and is wrapped as a
                // YBException. The HashSet drops repeats added from AREA_CODE_Map.
                context1.areaMap.Add(AREA_CODE.Substring(0, 4) + StringLookup.Lookup(202838));

                if (AREA_CODE_Map != null)
                {
                    AREA_CODE_Map.ForEach(context1.AddAreaCode);
                }
                // All areas receive the same payload object; only the area argument changes
                // between calls.
                inMap[StringLookup.Lookup(191184)] = context1.data;
                YBException ex = null;
                string outInfo = null;
                string command = StringLookup.Lookup(225152);
                // The first area that fails stops the loop, and areas already sent keep their
                // upload. The error message names the failing area code.
                foreach (var index in context1.areaMap)
                {
                    ex = CallService(context, command, StringLookup.Lookup(202860), inMap, ref outInfo, "", false, index, false);
                    if (ex != null)
                    {
                        throw new YBException(StringLookup.Lookup(202876) + index + StringLookup.Lookup(202886) + ex.Message, ex.Context);
                    }
                }

                if (ex != null)
                {
                    throw ex;
                }
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            // This check sits outside the try, so the YBException is thrown directly and is not
            // routed through the catch blocks.
            if (list == null || list.Count == 0)
            {
                throw new YBException(StringLookup.Lookup(202908), context);
            }
            try
            {
                // The result is the builder's own list, filled by AddAuditRecord, not the list
                // that was passed in.
                MappingAuditBuilder context1 = new MappingAuditBuilder { mappings = new List<YBXiangMuMapping>() };

                list.ForEach(context1.AddAuditRecord);

                return context1.mappings;
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                context.Exception = ex;
                throw new YBException(StringLookup.Lookup(202936) + ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            // Owner gives the context's callbacks access to this plug instance.
            AreaMapContext deleteContext = new AreaMapContext();
            deleteContext.Owner = this;
            if (list == null || list.Count == 0)
            {
                throw new YBException(StringLookup.Lookup(202950), context);
            }
            try
            {
                deleteContext.areaMap = new HashSet<string>();
                // The area set is built the same way as in UploadMuLuMapping, so a delete targets
                // the same areas an upload would.
                deleteContext.areaMap.Add(AREA_CODE.Substring(0, 4) + StringLookup.Lookup(202838));
                if (AREA_CODE_Map != null)
                {
                    AREA_CODE_Map.ForEach(deleteContext.AddAreaCode);
                }
                deleteContext.deleted = new List<YBXiangMuMapping>();
                // err starts empty; if it is non-empty after the pass, an alert is shown.
                deleteContext.err = "";
                list.ForEach(deleteContext.DeleteMappingInAreas);
                // The alert is suppressed when this runs as the pre-step of an upload.
                if (!string.IsNullOrEmpty(deleteContext.err) && !isUploadDel)
                {
                    WdWinUtils.Alert(StringLookup.Lookup(202974) + deleteContext.err, StringLookup.Lookup(121846));
                }
                // The deleted mappings are published on the context output and also returned.
                context.SetOutput(OutputProperty.DeleteApplyList, deleteContext.deleted);
                return deleteContext.deleted;
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            // An apply-delete is treated the same as an audit delete.
            return DeleteAuditMuLuMapping(list);
        }

        /// <summary>
        /// Inpatient and outpatient rules are checked first; any case they do not settle falls
        /// through to the base check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            if (data is YBZhuYuanPatient)
            {
                // These four inpatient commands are enabled whatever the settlement state.
                if (command == YBCommand.已上传费用查看
                    || command == YBCommand.就诊信息查询
                    || command == YBCommand.就医特殊属性查询
                    || command == YBCommand.护理操作生命体征测量记录)
                {
                    return true;
                }
                var InPatient = data as YBZhuYuanPatient;
                // For a settled inpatient, only these three commands are enabled and every other
                // command returns false without consulting the base.
                if (InPatient.IsJieSuaned)
                {
                    if (command == YBCommand.打印结算单 || command == YBCommand.结算信息查询
                        || command == YBCommand.医保强制转自费)
                    {
                        return true;
                    }
                    return false;
                }
                else
                if (command == YBCommand.撤销出院)
                {
                    return true;
                }
                if (command == YBCommand.就医特殊属性上传)
                {
                    return true;
                }
            }
            else if (data is YBMenZhenPatient)
            {
                var outPatient = data as YBMenZhenPatient;
                if (command == YBCommand.就诊信息查询)
                {
                    return true;
                }
                // An outpatient with a settlement id gets only 结算信息查询. Without one, for example
                // with an empty YBJieSuanId and command 结算信息查询, the decision falls to the base.
                if (!string.IsNullOrEmpty(outPatient.YBJieSuanId))
                {
                    if (command == YBCommand.结算信息查询)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return base.StaticCheckCommandEnable(command, data);
        }
    }
}
