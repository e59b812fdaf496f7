/*
 * Part of the inpatient plug: it sends some reversals down a separate request path and has small
 * helpers for XML and department codes. Nested helper classes hold filter predicates and build
 * request text for diagnoses and surgeries. That text goes into a shared StringBuilder, one
 * opening line, a set of wrapped fields and one closing line per record. Diagnosis fields are read
 * from untyped objects through call sites that are created on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Emr.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        /// <summary>
        /// Reads the business code, or "" when the key is absent. A code in the configured list is
        /// handled here and the method returns; any other code goes to the base reversal.
        /// </summary>
        public override void Reversal(IDictionary<string, object> dictParam)
        {
            var businessCode = dictParam.ContainsKey(StringTable.StringLookup.Lookup(202604))
                ? dictParam[StringTable.StringLookup.Lookup(202604)].ToString()
                : "";
            // Split(',') needs an exact match to an entry, so an empty business code matches only
            // if the list holds an empty entry.
            if (StringTable.StringLookup.Lookup(277352).Split(',').Contains(businessCode))
            {
                // These keys are read without a ContainsKey check. The second read uses ?. so a
                // null value gives a null argument rather than an exception.
                var firstArg = dictParam[StringTable.StringLookup.Lookup(193098)].ToString();
                var secondArg = dictParam[StringTable.StringLookup.Lookup(191254)]?.ToString();
                // Both context entries are written before Request1301 is called, so they are
                // already set when it runs.
                context[StringTable.StringLookup.Lookup(264914)] = businessCode;
                context[StringTable.StringLookup.Lookup(264938)] = dictParam[StringTable.StringLookup.Lookup(202588)];
                Request1301(firstArg, secondArg, "");
                return;
            }
            base.Reversal(dictParam);
        }

        /// <summary>
        /// Puts inputXml between two fixed fragments with plain concatenation, so the input is
        /// inserted as is, without escaping.
        /// </summary>
        public static string BuildDataInputsInputXml(string inputXml)
        {
            return StringTable.StringLookup.Lookup(277404) + inputXml + StringTable.StringLookup.Lookup(277450);
        }

        /// <summary>
        /// Returns the first child of the named element under the root, or null if the root has no
        /// such element. Malformed XML makes Parse throw, and a named element with no children
        /// makes First() throw.
        /// </summary>
        public static XElement GetOutputXmlOne(string outputXml)
        {
            var elements = XElement.Parse(outputXml).Element(StringTable.StringLookup.Lookup(258798))?.Elements();
            if (elements == null)
                return null;
            return elements.First();
        }

        /// <summary>
        /// Finds the department's YB code, then returns its mapped value if YdDeptCodeMap has that
        /// code; otherwise the code comes back unchanged.
        /// </summary>
        private string FindYdDeptYBCodeById(string id)
        {
            var code = FindDeptYBCodeById(id);
            if (YdDeptCodeMap.ContainsKey(code))
                return YdDeptCodeMap[code];
            return code;
        }

        /// <summary>
        /// Holds instance methods meant to be used as delegates, with a single shared instance. The
        /// static delegate fields are not assigned in this part.
        /// </summary>
        [Serializable]
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Predicate<PatientDiagnosisRec> DiagnosisTypePredicate;
            public static Predicate<YBZhuYuanCostDetailItem> UnbilledCostPredicate;
            public static Func<string, string> TextCleaner;

            internal bool IsTargetDiagnosisType(PatientDiagnosisRec zd)
            {
                // Equals is called on the looked-up string, so a null Type gives false rather than
                // an exception.
                return StringTable.StringLookup.Lookup(804).Equals(zd.Type) || StringTable.StringLookup.Lookup(125178).Equals(zd.Type);
            }

            internal bool HasNoYbItemCode(YBZhuYuanCostDetailItem cost)
            {
                // True for both null and "", so items with an empty YB code count the same as
                // items without one.
                return string.IsNullOrEmpty(cost.YBItemCode);
            }

            internal string CleanText(string str)
            {
                // Null input returns null. The two replacements run in order, so the second one
                // also sees any text the first replacement put in.
                return str?.Replace(StringTable.StringLookup.Lookup(264858), StringTable.StringLookup.Lookup(264864))
                    .Replace(StringTable.StringLookup.Lookup(425228), StringTable.StringLookup.Lookup(425234));
            }
        }

        /// <summary>
        /// The patient field must be set before the predicate is used, or reading
        /// ChuYuanZhenDuanCode throws.
        /// </summary>
        private sealed class DischargeDiagnosisFilter
        {
            public YBZhuYuanPatient patient;

            internal bool IsNotDischargeDiagnosis(YBDiagnosis zd)
            {
                // Uses static object.Equals, so two null codes count as equal and that diagnosis
                // is not kept.
                return !Equals(zd.ICDCode, patient.ChuYuanZhenDuanCode);
            }
        }

        private sealed partial class CostDetailRequestBuilder
        {
            /// <summary>
            /// The caller must set this buffer first. Each Append method adds one framed block to
            /// its end.
            /// </summary>
            public StringBuilder requestBuilder;

            /// <summary>
            /// Writes a framed block of four fields. Each field is read from diag by member name at
            /// run time, and each member has its own pair of cached call sites.
            /// </summary>
            internal void AppendDiagnosis(object diag)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(265340)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(275858))
                    .Append(ReadMember(ref CallSiteCache.RuntimeBindingSite06, ref CallSiteCache.RuntimeBindingSite07, 406816, diag))
                    .Append(StringTable.StringLookup.Lookup(275884)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(271272))
                    .Append(ReadMember(ref CallSiteCache.RuntimeBindingSite08, ref CallSiteCache.RuntimeBindingSite09, 406806, diag))
                    .Append(StringTable.StringLookup.Lookup(271296)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425244))
                    .Append(ReadMember(ref CallSiteCache.RuntimeBindingSite10, ref CallSiteCache.RuntimeBindingSite11, 402944, diag))
                    .Append(StringTable.StringLookup.Lookup(425280)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425318))
                    .Append(ReadMember(ref CallSiteCache.RuntimeBindingSite12, ref CallSiteCache.RuntimeBindingSite13, 402976, diag))
                    .Append(StringTable.StringLookup.Lookup(425354)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(265622)).AppendLine();
            }

            /// <summary>
            /// Each call site is built only while its ref field is still null. Later calls reuse
            /// the stored site, which keeps its binding cache for the types it has already seen.
            /// </summary>
            private static string ReadMember(
                ref CallSite<Func<CallSite, object, object>> getSite,
                ref CallSite<Func<CallSite, object, string>> convertSite,
                int memberNameKey,
                object target)
            {
                if (convertSite == null)
                {
                    convertSite = CallSite<Func<CallSite, object, string>>.Create(
                        Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(GuiZhouInpatientPlug)));
                }
                if (getSite == null)
                {
                    getSite = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberNameKey), typeof(GuiZhouInpatientPlug),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // Gets the member first, then applies the explicit string conversion. The binder
                // throws at run time if the member is missing or the value cannot be converted to
                // string.
                return convertSite.Target(convertSite, getSite.Target(getSite, target));
            }

            /// <summary>
            /// Writes the same kind of framed block from typed surgery fields, with the date
            /// formatted by a looked-up pattern.
            /// </summary>
            internal void AppendSurgery(YBSurgery s)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(265340)).AppendLine();
                // The type field is normalized. When Type equals the first value it is written as
                // is, and any other Type, null included, is written as the second value.
                requestBuilder.Append(StringTable.StringLookup.Lookup(425392))
                    .Append(StringTable.StringLookup.Lookup(804).Equals(s.Type) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798))
                    .Append(StringTable.StringLookup.Lookup(425428)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425244)).Append(s.Name).Append(StringTable.StringLookup.Lookup(425280)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425318)).Append(s.Code).Append(StringTable.StringLookup.Lookup(425354)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425466)).Append(s.Date.ToString(StringTable.StringLookup.Lookup(216580))).Append(StringTable.StringLookup.Lookup(425502)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425540)).Append(s.AnesthesiaType).Append(StringTable.StringLookup.Lookup(425564)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425590)).Append(s.DoctorName).Append(StringTable.StringLookup.Lookup(425622)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425656)).Append(s.DoctorId).Append(StringTable.StringLookup.Lookup(425688)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425722)).Append(s.AnesthesiaDoctorName).Append(StringTable.StringLookup.Lookup(425754)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425788)).Append(s.AnesthesiaDoctorId).Append(StringTable.StringLookup.Lookup(425820)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(265622)).AppendLine();
            }
        }
    }
}
