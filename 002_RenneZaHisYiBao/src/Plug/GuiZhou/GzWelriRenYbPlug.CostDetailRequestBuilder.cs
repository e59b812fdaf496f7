/*
 * Small helper classes for the Guizhou insurance plugin that build request text, match cost-detail
 * items and update mapping records. Each class holds the fields that its method reads, so a caller
 * sets those fields and then passes the method as a delegate. BuildRequest does this with
 * PrescriptionMatcher in List.FindAll. Several helpers append to a StringBuilder that the caller
 * owns, so the order of calls sets the order of blocks in the finished request. DownloadContext
 * instead loops over remote download calls and advances the owner's serialNumber and fileIndex
 * counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.CSharp.RuntimeBinder;

using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海医保
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Writes one request block for each cost-detail item of a prescription group into
        /// requestBuilder, and collects the item codes of those items into ItemCodeBuilder.
        /// </summary>
        private sealed class CostDetailRequestBuilder
        {
            /// <summary>
            /// The full set of cost-detail items; BuildRequest filters it by the group's
            /// prescription number.
            /// </summary>
            public List<YBZhuYuanCostDetailItem> detailList;
            /// <summary>
            /// Gives access to the plugin's context, which supplies the operator name and operation
            /// date written into each block.
            /// </summary>
            public GzWelriRenYbPlug Plugin;
            /// <summary>
            /// Owned by the caller and never reset here, so blocks from successive BuildRequest
            /// calls pile up in call order.
            /// </summary>
            public StringBuilder requestBuilder;
            /// <summary>
            /// Also shared across calls; codes from every group processed so far end up in this one
            /// separated list.
            /// </summary>
            public StringBuilder ItemCodeBuilder;

            /// <summary>
            /// If no item matches the group's prescription number, nothing is appended to either
            /// builder.
            /// </summary>
            internal void BuildRequest(GroupKey<object> group)
            {
                PrescriptionMatcher matcher = new PrescriptionMatcher();
                matcher.prescriptionNo = group.prescriptionNo.ToString();
                // The matching items keep their order in detailList, which sets the order of the
                // blocks.
                List<YBZhuYuanCostDetailItem> items = detailList.FindAll(matcher.MatchesPrescription);
                foreach (YBZhuYuanCostDetailItem item in items)
                {
                    // Each item is wrapped in the same opening and closing markers that
                    // DiagnosisSurgeryWriter uses; every field sits on its own line between a
                    // table prefix and suffix.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292560)).Append(item[StringTable.StringLookup.Lookup(246710)]).Append(StringTable.StringLookup.Lookup(292580)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292602)).Append(item[StringTable.StringLookup.Lookup(401216)]).Append(StringTable.StringLookup.Lookup(292622)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292644)).Append(item[StringTable.StringLookup.Lookup(401228)]).Append(StringTable.StringLookup.Lookup(292664)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292686)).Append(item[StringTable.StringLookup.Lookup(390782)]).Append(StringTable.StringLookup.Lookup(292706)).AppendLine();
                    // Only this field goes through SecurityElement.Escape, which turns characters
                    // such as & and < into XML entities; a null value becomes an empty string.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292728)).Append(SecurityElement.Escape(item[StringTable.StringLookup.Lookup(401240)]?.ToString() ?? "")).Append(StringTable.StringLookup.Lookup(292748)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292770)).Append(item[StringTable.StringLookup.Lookup(198122)]).Append(StringTable.StringLookup.Lookup(292790)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292812)).Append(item[StringTable.StringLookup.Lookup(198130)]).Append(StringTable.StringLookup.Lookup(292832)).AppendLine();
                    // The value is derived from the same two fields written on the two lines
                    // above, rounded to 2 decimals by NumberUtil.GetTotalAmount.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292854)).Append(NumberUtil.GetTotalAmount(item[StringTable.StringLookup.Lookup(198130)], item[StringTable.StringLookup.Lookup(198122)], 2)).Append(StringTable.StringLookup.Lookup(292874)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292896)).Append(item[StringTable.StringLookup.Lookup(195818)]).Append(StringTable.StringLookup.Lookup(292916)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292938)).Append(item[StringTable.StringLookup.Lookup(195866)]).Append(StringTable.StringLookup.Lookup(292958)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(292980)).Append(item[StringTable.StringLookup.Lookup(270680)]).Append(StringTable.StringLookup.Lookup(293000)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293022)).Append(item[StringTable.StringLookup.Lookup(195906)]).Append(StringTable.StringLookup.Lookup(293042)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293064)).Append(item[StringTable.StringLookup.Lookup(195962)]).Append(StringTable.StringLookup.Lookup(293084)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293106)).Append(item[StringTable.StringLookup.Lookup(196008)]).Append(StringTable.StringLookup.Lookup(293126)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293148)).Append(item[StringTable.StringLookup.Lookup(196058)]).Append(StringTable.StringLookup.Lookup(293168)).AppendLine();
                    // Fields written with an empty string still emit their prefix and suffix, so
                    // the element is present with no content.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293190)).Append("").Append(StringTable.StringLookup.Lookup(293210)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293232)).Append(item[StringTable.StringLookup.Lookup(196150)]).Append(StringTable.StringLookup.Lookup(293252)).AppendLine();
                    // This date comes from items[0], the first item in the group, so every block
                    // in one group carries the same date.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293274)).Append(GetStrDateTime(items[0][StringTable.StringLookup.Lookup(401272)])).Append(StringTable.StringLookup.Lookup(293294)).AppendLine();
                    // The operator name and operation date are read from the plugin context for
                    // each item, not from the item itself.
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293316)).Append(Plugin.context.GetInput(InputProperty.UserName)).Append(StringTable.StringLookup.Lookup(293336)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293358)).Append(GetStrDate(Plugin.context.GetInput(InputProperty.OptDate))).Append(StringTable.StringLookup.Lookup(293378)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293400)).Append("").Append(StringTable.StringLookup.Lookup(293420)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293484)).Append("").Append(StringTable.StringLookup.Lookup(293504)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293526)).Append("").Append(StringTable.StringLookup.Lookup(293546)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293568)).Append("").Append(StringTable.StringLookup.Lookup(293588)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293610)).Append("").Append(StringTable.StringLookup.Lookup(293630)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293652)).Append("").Append(StringTable.StringLookup.Lookup(293672)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293694)).Append("").Append(StringTable.StringLookup.Lookup(293714)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293736)).Append("").Append(StringTable.StringLookup.Lookup(293756)).AppendLine();
                    // When this field is null, empty or whitespace, a fixed table value is written
                    // in its place; otherwise the stored object is written as is.
                    object flag = item[StringTable.StringLookup.Lookup(196162)];
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293778)).Append(string.IsNullOrWhiteSpace(flag?.ToString() ?? "") ? StringTable.StringLookup.Lookup(804) : flag).Append(StringTable.StringLookup.Lookup(293798)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293820)).Append(item[StringTable.StringLookup.Lookup(429982)]).Append(StringTable.StringLookup.Lookup(293840)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(293862)).Append("").Append(StringTable.StringLookup.Lookup(293882)).AppendLine();
                    requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
                    // A separator goes in only once the builder already holds text, so it appears
                    // between codes and never before the first; codes A then B give "A", then "A",
                    // separator, "B".
                    if (ItemCodeBuilder.Length > 0)
                    {
                        ItemCodeBuilder.Append(StringTable.StringLookup.Lookup(194886));
                    }
                    ItemCodeBuilder.Append(item[StringTable.StringLookup.Lookup(246710)]);
                }
            }
        }

        /// <summary>
        /// Accumulates one formatted line of three item fields into msg for each item passed to
        /// AppendDetail.
        /// </summary>
        private sealed class DetailSummaryFormatter
        {
            public string msg;

            internal void AppendDetail(YBZhuYuanCostDetailItem item)
            {
                // msg starts as null, and string concatenation treats null as empty, so the first
                // call simply yields the formatted text.
                msg += string.Format(StringTable.StringLookup.Lookup(423548), item[StringTable.StringLookup.Lookup(246710)], item[StringTable.StringLookup.Lookup(401216)], item[StringTable.StringLookup.Lookup(401228)]);
            }
        }

        /// <summary>
        /// Same accumulation as DetailSummaryFormatter, using the same format and fields, under a
        /// different method name.
        /// </summary>
        private sealed class DetailSummaryAppender
        {
            public string msg;

            internal void AppendDetailSummary(YBZhuYuanCostDetailItem item)
            {
                msg += string.Format(StringTable.StringLookup.Lookup(423548), item[StringTable.StringLookup.Lookup(246710)], item[StringTable.StringLookup.Lookup(401216)], item[StringTable.StringLookup.Lookup(401228)]);
            }
        }

        /// <summary>
        /// Predicate holder used by BuildRequest to keep only the items whose prescription number
        /// equals prescriptionNo.
        /// </summary>
        private sealed class PrescriptionMatcher
        {
            public string prescriptionNo;

            internal bool MatchesPrescription(YBZhuYuanCostDetailItem item)
            {
                // Calls Equals on the stored object, so a null stored value throws, and a value of
                // another type that is not equal to the string gives false.
                return item[StringTable.StringLookup.Lookup(195616)].Equals(prescriptionNo);
            }
        }

        /// <summary>
        /// Matches a cost-detail item to a response XML row by serial number.
        /// </summary>
        private sealed class ResponseRowHolder
        {
            public XElement xeleRow;

            internal bool MatchesSerial(YBZhuYuanCostDetailItem item)
            {
                // If the row has no such child element, the null-conditional gives null and the
                // comparison returns false, not an exception.
                return string.Equals(item.ItemSerialNumber.ToString(), xeleRow.Element(StringTable.StringLookup.Lookup(302702))?.Value);
            }
        }

        /// <summary>
        /// Appends diagnosis and surgery blocks inside the same opening and closing markers used
        /// for cost items.
        /// </summary>
        private sealed class DiagnosisSurgeryWriter
        {
            public StringBuilder requestBuilder;

            /// <summary>
            /// One block per diagnosis, containing only its ICD code.
            /// </summary>
            internal void AppendDiagnosis(YBDiagnosis diagnosis)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(303284)).Append(diagnosis.ICDCode).Append(StringTable.StringLookup.Lookup(303304)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
            }

            /// <summary>
            /// One block per surgery, with the code line written before the name line.
            /// </summary>
            internal void AppendSurgery(YBSurgery surgery)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(303350)).Append(surgery.Code).Append(StringTable.StringLookup.Lookup(303386)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(303424)).Append(surgery.Name).Append(StringTable.StringLookup.Lookup(303460)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
            }
        }

        /// <summary>
        /// Predicate that compares a member of the dynamically typed cost object with a
        /// prescription detail's Id, through runtime binding.
        /// </summary>
        private sealed class CostIdMatcher
        {
            public object cost;

            internal bool MatchesCostId(ZyPrescriptionDetail detail)
            {
                // The three call sites are created on first use and kept in static cache fields,
                // so later calls reuse the binding and skip rebinding.
                if (CallSiteCache3.BoolSiteLookup24 == null)
                {
                    CallSiteCache3.BoolSiteLookup24 = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzWelriRenYbPlug)));
                }
                if (CallSiteCache3.TypedSiteLookup23 == null)
                {
                    CallSiteCache3.TypedSiteLookup23 = CallSite<Func<CallSite, Type, object, string, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzWelriRenYbPlug), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                        }));
                }
                if (CallSiteCache3.ObjectSiteLookup22 == null)
                {
                    CallSiteCache3.ObjectSiteLookup22 = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(214894), typeof(GzWelriRenYbPlug), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // Reads the named member from cost, calls the named static method of string with
                // that value and the Id as a string, and then converts the result to bool.
                object costValue = CallSiteCache3.ObjectSiteLookup22.Target(CallSiteCache3.ObjectSiteLookup22, cost);
                object compared = CallSiteCache3.TypedSiteLookup23.Target(CallSiteCache3.TypedSiteLookup23, typeof(string), costValue, detail.Id.ToString());
                return CallSiteCache3.BoolSiteLookup24.Target(CallSiteCache3.BoolSiteLookup24, compared);
            }
        }

        /// <summary>
        /// Fetches files in a loop through the remote service, moving the owner's serialNumber and
        /// fileIndex forward after each pass.
        /// </summary>
        private sealed class DownloadContext
        {
            public GzWelriRenYbPlug Owner;
            /// <summary>
            /// Rebuilt at the start of each pass from the base directory, so file names do not nest
            /// across passes.
            /// </summary>
            public string downloadPath;
            public StringBuilder requestBuilder;

            /// <summary>
            /// Runs at least one pass. It ends after a pass whose service call returned non-null,
            /// or whose fileIndex was above 1000 before being incremented.
            /// </summary>
            internal void DownloadLoop()
            {
                bool isWhile = true;
                do
                {
                    downloadPath = AppDomain.CurrentDomain.BaseDirectory + "temp/";
                    if (!Directory.Exists(this.downloadPath))                        Directory.CreateDirectory(this.downloadPath);
                    // The file name is the current fileIndex; with fileIndex 3 the path is the
                    // base directory followed by temp/3.xlsx.
                    downloadPath = string.Format("{0}{1}.xlsx", this.downloadPath, Owner.fileIndex);
                    //构建入参
                    this.requestBuilder = new StringBuilder(500);
                    // The request carries the owner's current serialNumber, so each pass asks for
                    // data after the highest serial number seen so far.
                    requestBuilder.Append("<OPERATOR_CODE>").Append(Owner.serialNumber).Append("</OPERATOR_CODE></INPUT>");
                    requestBuilder.Append("<DOWNLOAD_PATH>").Append(this.downloadPath).Append("</DOWNLOAD_PATH>");
                    astr_jysr_xml = string.Format(inputFormat, this.requestBuilder);
                    string msg = "";
                    // msg is passed by reference to receive the service's message; a non-null
                    // output marks this pass as the last one.
                    var output = GzWelriRenYbPlug.CallSvr(Owner.context, "1009", "17090", astr_jysr_xml, ref msg, false);
                    if (output != null) isWhile = false;
                    // Waits 10 seconds after each call, before the downloaded file is read.
                    Thread.Sleep(10000);
                    if (Owner.fileIndex > 1000) isWhile = false;
                    // The file is read in every pass, including the last. Column 42 of the last
                    // tab-separated line is parsed as the newest serial number.
                    var lines = File.ReadAllLines(downloadPath, Encoding.Default);
                    string str = lines[lines.Length - 1].Split('\t')[42];
                    // serialNumber only ever increases; a smaller or equal value leaves it as it
                    // is.
                    if (long.Parse(str) > Owner.serialNumber)
                    {
                        Owner.serialNumber = long.Parse(str);
                    }
                    // Advances the file index so the next pass writes to a new file.
                    Owner.fileIndex++;
                } while (isWhile == true);
            }
        }

        /// <summary>
        /// Stamps mappings with the batch's upload id and a fixed status, changing each passed
        /// mapping in place.
        /// </summary>
        private sealed class UploadBatch
        {
            public string uploadBatchId;

            internal void ApplyUploadInfo(YBXiangMuMapping mapping)
            {
                mapping.Status = StringTable.StringLookup.Lookup(804);
                mapping.UploadId = uploadBatchId;
            }
        }

        /// <summary>
        /// Builds new audit records from existing mappings and adds them to mappings, leaving the
        /// source mappings unchanged.
        /// </summary>
        private sealed class MappingCollector
        {
            public List<YBXiangMuMapping> mappings;

            internal void AddMapping(YBXiangMuMapping mapping)
            {
                // Copies only Code and UploadId. The audit date is the current local time in
                // DateTimeFormat, the other text fields are blank, and the status is a fixed table
                // value.
                mappings.Add(new YBXiangMuMapping
                {
                    Code = mapping.Code,
                    AuditDate = DateTime.Now.ToString(DateTimeFormat),
                    AuditResult = "",
                    ApplyDate = "",
                    UploadId = mapping.UploadId,
                    AuditRemark = "",
                    Status = StringTable.StringLookup.Lookup(125596)
                });
            }
        }

        /// <summary>
        /// Appends each diagnosis ICD code between a table prefix and suffix into the shared
        /// requestBuilder.
        /// </summary>
        private sealed class DiagnosisUploadState
        {
            public StringBuilder requestBuilder;

            internal void AppendDiagnosisCode(YBDiagnosis diagnosis)
            {
                // No line break is added, unlike DiagnosisSurgeryWriter, so successive codes run
                // together on one line.
                requestBuilder.Append(StringTable.StringLookup.Lookup(431900) + diagnosis.ICDCode + StringTable.StringLookup.Lookup(431938));
            }
        }

        private sealed partial class PatientListFilter
        {
            /// <summary>
            /// Patient list held so a member of this partial class can read it.
            /// </summary>
            public List<YBZhuYuanPatientQueryPatient> patients;
        }
    }
}
