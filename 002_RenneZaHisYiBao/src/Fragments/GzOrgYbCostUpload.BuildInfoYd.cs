/*
 * Assembles a YBUploadCostDetail for one patient. It fetches case info, form data, settlement
 * records and two cost lists from several APIs, then fills in and checks case info members. It
 * attaches diagnoses, surgeries and fund records and throws with a message on the first failed
 * check. Member and method names are fetched from StringTable by integer key and bound at runtime
 * by the C# runtime binder through the helpers at the end. One UploadContext2 instance holds the
 * shared state: the doctor list, the cost-property dictionary and FUND_SBIT, which the collectors
 * reach through Owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        private static async Task<YBUploadCostDetail> BuildInfoYd(dynamic patient)
        {
            // Shared state for this run: the collectors built later get this same instance as
            // Owner, so anything set on it before them is visible to them.
            var context = new UploadContext2();

            var caseInfo = await CallStaticByKey(typeof(ZyRegisterInfoApi), 434976, new object[]
            {
                ((HisContext)HisContext.his).HospitalCode,
                GetByKey(patient, 210812)
            });

            Dictionary<string, string> formData = await CallStaticByKey(typeof(YbTyScxxApi), 434460, new object[]
            {
                ((HisContext)HisContext.his).HospitalCode,
                GetByKey(patient, 210812),
                (int)GetByKey(patient, 384460),
                GetByKey(patient, 204590)
            });

            // This call is not awaited, so at runtime the bound method's return value must convert
            // directly to List<YbZyJsxx02>; otherwise the runtime binder throws.
            List<YbZyJsxx02> records = CallStaticByKey(typeof(YbZyJsxx02Api), 434528, new object[]
            {
                ((HisContext)HisContext.his).HospitalCode,
                GetByKey(patient, 210812),
                (int)GetByKey(patient, 384460),
                GetByKey(patient, 204590)
            });

            context.hospDoctorList = HisLocalCacheUtil.LoadDoctorList(((HisContext)HisContext.his).HospitalCode);//医院医生列表
            context.ybCostProperties = new Dictionary<string, string>();
            // The doctor list and the property dictionary are set before AddCostProperty runs.
            // Null records leave ybCostProperties empty but not null.
            records?.ForEach(context.AddCostProperty);

            // YbCostList comes from this call, while CostList is filled later from
            // ZyPrescriptionDetailApi; the two are separate lists.
            var costList = await CallStaticByKey(typeof(ZyRegisterInfoApi), 434570, new object[]
            {
                ((HisContext)HisContext.his).HospitalCode,
                GetByKey(patient, 210812)
            });

            var result = new YBUploadCostDetail
            {
                CaseInfo = caseInfo,
                YBProperties = formData,
                YBCostProperties = context.ybCostProperties,
                ZyYBJieSuanProperties = records,
                YbCostList = costList
            };

            // Each of these two members is replaced by the result of a keyed method called on it,
            // and a null member stays null instead of throwing.
            object firstValue = GetByKey(caseInfo, 274140);
            SetByKey(caseInfo, 274140, firstValue == null ? null : CallByKey(firstValue, 204412, new object[] { Text(382614), "" }));
            object secondValue = GetByKey(caseInfo, 274272);
            SetByKey(caseInfo, 274272, secondValue == null ? null : CallByKey(secondValue, 204412, new object[] { Text(382614), "" }));
            // The formData indexer throws KeyNotFoundException if the looked-up key is absent.
            SetByKey(caseInfo, 223032, formData[Text(191254)]);
            SetByKey(caseInfo, 275614, ((HisContext)HisContext.his).DepartmentName);
            SetByKey(caseInfo, 275650, ((HisContext)HisContext.his).UserName);

            // The checks run in order and stop at the first failure; here any one of four members
            // testing true aborts with a single message.
            if (CallStaticByKey(typeof(string), 199342, new object[] { GetByKey(caseInfo, 274226) })
                || CallStaticByKey(typeof(string), 199342, new object[] { GetByKey(caseInfo, 274250) })
                || CallStaticByKey(typeof(string), 199342, new object[] { GetByKey(caseInfo, 274272) })
                || CallStaticByKey(typeof(string), 199342, new object[] { GetByKey(caseInfo, 274296) }))
            {
                throw new Exception(Text(435026));
            }
            if (CallStaticByKey(typeof(string), 200546, new object[] { GetByKey(caseInfo, 203076) }))
            {
                throw new Exception(Text(434598));
            }
            if (CallStaticByKey(typeof(string), 200546, new object[] { GetByKey(caseInfo, 274592) }))
            {
                throw new Exception(Text(435140));
            }

            // Appending "" makes the argument a string even when the member is null, so the keyed
            // call never receives null.
            if (CallByKey(Text(798), 212564, new object[] { GetByKey(caseInfo, 274064) + "" }))
            {
                DateTime visitDate = GetByKey(caseInfo, 435212);
                DateTime birthDate = GetByKey(caseInfo, 435236);
                // This runs only when the visit is strictly later than the birth and IsOneYearOld
                // returns false. When the outer test passes but this one fails, member 274074 is
                // left unchanged.
                if (visitDate > birthDate && !IsOneYearOld(birthDate.Date, visitDate.Date))
                {
                    SetByKey(caseInfo, 274064, Text(798));
                    if (visitDate.Date == birthDate.Date)
                    {
                        SetByKey(caseInfo, 274074, Text(804));
                    }
                    else
                    {
                        // Only the dates are compared, so time of day is ignored. Born at 23:00
                        // and seen at 01:00 two calendar days later gives "2", although fewer than
                        // 27 hours passed.
                        SetByKey(caseInfo, 274074, (visitDate.Date - birthDate.Date).Days.ToString());
                    }
                }
            }
            else
            {
                SetByKey(caseInfo, 274074, Text(798));
            }

            // The counts are fetched only when all four members are null. If any of the four keys
            // is missing from the returned dictionary, the indexer throws.
            if (GetByKey(caseInfo, 275172) == null && GetByKey(caseInfo, 275212) == null
                && GetByKey(caseInfo, 275250) == null && GetByKey(caseInfo, 275288) == null)
            {
                Dictionary<string, int> counts = await CallStaticByKey(typeof(PatientCaseInfoApi), 434066, new object[]
                {
                    GetByKey(patient, 361888)
                });
                SetByKey(caseInfo, 275172, counts[Text(798)]);
                SetByKey(caseInfo, 275212, counts[Text(804)]);
                SetByKey(caseInfo, 275250, counts[Text(125596)]);
                SetByKey(caseInfo, 275288, counts[Text(125652)]);
            }

            result.OpspDiseInfo = new List<object>();

            #region 诊断信息
            // Insurance diagnosis records are used first; EMR diagnosis records are the fallback
            // only when this list is null or empty.
            var diagnosisList = await YbPatientDiagApi.List(((HisContext)HisContext.his).HospitalCode, (long)GetByKey(patient, 361888), null);
            if (diagnosisList != null && diagnosisList.Any())
            {
                var collector = new DiagnosisCollector2();
                collector.diagnoses = new List<YBDiagnosis>();
                diagnosisList.ForEach(collector.AddDiagnosis);
                result.Diagnoses = collector.diagnoses;
            }
            else
            {
                var builder = new DiagnosisBuilder();
                List<object> emrDiagnoses = await CallStaticByKey(typeof(PatientDiagnosisRecApi), 434796, new object[]
                {
                    GetByKey(patient, 361888),
                    false
                });
                builder.diagnoses = new List<YBDiagnosis>();
                builder.zdError = "";
                emrDiagnoses?.ForEach(builder.AddDiagnosis);
                // Collection problems gathered in zdError go to the user. Any answer other than
                // Yes aborts with the problems appended, while Yes keeps the diagnoses that were
                // collected.
                if (!string.IsNullOrEmpty(builder.zdError)
                    && WdWinUtils.AskYesNo(Text(434834) + builder.zdError + Text(434856), Text(122024)) != MessageBoxResult.Yes)
                {
                    throw new Exception(Text(434888) + builder.zdError);
                }
                result.Diagnoses = builder.diagnoses;
            }
            // The stored count is taken from whichever branch filled result.Diagnoses.
            SetByKey(caseInfo, 274790, result.Diagnoses.Count());
            #endregion

            #region 手术信息
            // A null list becomes empty, so the fallback branch also covers an API that returns
            // null.
            var surgeryList = await YbPatientSurgeryApi.List(((HisContext)HisContext.his).HospitalCode, (long)GetByKey(patient, 361888), null) ?? new List<YbPatientSurgery>();
            if (surgeryList.Any())
            {
                var collector = new SurgeryListCollector();
                // Owner links the collector to the shared context that holds the doctor list
                // loaded earlier, so that load must stay before this block.
                collector.Owner = context;
                collector.surgeries = new List<YBSurgery>();
                surgeryList.ForEach(collector.AddFromPatientSurgery);
                result.Surgeries = collector.surgeries;
            }
            else
            {
                var mainCollector = new MainSurgeryCollector();
                mainCollector.Owner = context;
                List<PatientSurgeryRecModel> surgeryRecords = await CallStaticByKey(typeof(PatientSurgeryRecApi), 434908, new object[]
                {
                    GetByKey(patient, 361888)
                });
                mainCollector.surgeries = new List<YBSurgery>();
                // Only the EMR fallback sets isMainSurgery; the insurance-record collector above
                // does not get it.
                mainCollector.isMainSurgery = true;
                surgeryRecords?.ForEach(mainCollector.AddFromEmrRecord);
                result.Surgeries = mainCollector.surgeries;
            }
            SetByKey(caseInfo, 274820, result.Surgeries.Count());
            #endregion

            result.CostList = await CallStaticByKey(typeof(ZyPrescriptionDetailApi), 434934, new object[]
            {
                ((HisContext)HisContext.his).HospitalCode,
                GetByKey(patient, 210812)
            });

            // At most one of the four branches adds its group, and then four more records are
            // always appended. A first-branch match gives 3 + 4 = 7 records, and no match gives 4.
            context.FUND_SBIT = new List<object>();
            if (CallStaticByKey(typeof(string), 212564, new object[] { GetByKey(caseInfo, 205300), Text(131122) }))
            {
                context.AddFundRecord(Text(197152), Text(132254));
                context.AddFundRecord(Text(197328), Text(132326));
                context.AddFundRecord(Text(197242), Text(35898));
            }
            else if (CallStaticByKey(typeof(string), 212564, new object[] { GetByKey(caseInfo, 205300), Text(131300) }))
            {
                context.AddFundRecord(Text(197152), Text(39356));
            }
            else if (CallStaticByKey(typeof(string), 212564, new object[] { GetByKey(caseInfo, 205300), Text(131152) }))
            {
                context.AddFundRecord(Text(197152), Text(132378));
                context.AddFundRecord(Text(197220), Text(435940));
            }
            else if (CallStaticByKey(typeof(string), 212564, new object[] { GetByKey(caseInfo, 205300), Text(172642) }))
            {
                context.AddFundRecord(Text(197152), Text(435256));
            }
            context.AddFundRecord(Text(197172), Text(31394));
            context.AddFundRecord(Text(197198), Text(50590));
            context.AddFundRecord(Text(197264), Text(105448));
            context.AddFundRecord(Text(197282), Text(189024));
            SetByKey(caseInfo, 259140, context.FUND_SBIT);

            #region 重症监护
            result.ZhongZhengJianHu = new List<object>();
            #endregion

            var requiredFields = new Dictionary<string, string>
            {
                { Text(275172), Text(444246) },
                { Text(275212), Text(444274) },
                { Text(275250), Text(444302) },
                { Text(275288), Text(444330) }
            };
            // The assignment needs caseInfo to convert to IDictionary<string, object> at runtime.
            IDictionary<string, object> fields = caseInfo;
            var missing = "";
            foreach (var field in requiredFields)
            {
                // A field counts as missing when the key is absent, the value is null, or its
                // string form is empty.
                if (fields.ContainsKey(field.Key) && !string.IsNullOrEmpty(fields[field.Key]?.ToString()))
                {
                    continue;
                }
                // Every missing label is collected with its separator, so one exception reports
                // all gaps together instead of only the first.
                missing = missing + field.Value + Text(289668);
            }
            if (!string.IsNullOrEmpty(missing))
            {
                throw new Exception(Text(444358) + missing);
            }

            return result;
        }

        private static string Text(int key)
        {
            return StringTable.StringLookup.Lookup(key);
        }

        /// <summary>
        /// Binds a property or field read by name. Passing this class as the context type makes the
        /// binder apply member accessibility as seen from this class.
        /// </summary>
        private static dynamic GetByKey(object target, int nameKey)
        {
            var binder = Binder.GetMember(CSharpBinderFlags.None, Text(nameKey), typeof(GzOrgYbCostUpload), ArgumentInfos(1, false));
            return RunBinder(binder, new[] { target }, false);
        }

        /// <summary>
        /// The set needs two argument infos, one for the target and one for the value; whatever
        /// RunBinder returns is discarded.
        /// </summary>
        private static void SetByKey(object target, int nameKey, object value)
        {
            var binder = Binder.SetMember(CSharpBinderFlags.None, Text(nameKey), typeof(GzOrgYbCostUpload), ArgumentInfos(2, false));
            RunBinder(binder, new[] { target, value }, false);
        }

        private static dynamic CallByKey(object target, int nameKey, object[] args)
        {
            // The null type-argument list means no generic method arguments are given, and the
            // count adds one for the receiver.
            var binder = Binder.InvokeMember(CSharpBinderFlags.None, Text(nameKey), null, typeof(GzOrgYbCostUpload), ArgumentInfos(args.Length + 1, false));
            return RunBinder(binder, new[] { target }.Concat(args).ToArray(), false);
        }

        private static dynamic CallStaticByKey(Type type, int nameKey, object[] args)
        {
            // The receiver is the Type itself and is marked static in ArgumentInfos, so the binder
            // looks for a static method on that type rather than an instance method of
            // System.Type.
            var binder = Binder.InvokeMember(CSharpBinderFlags.None, Text(nameKey), null, typeof(GzOrgYbCostUpload), ArgumentInfos(args.Length + 1, true));
            return RunBinder(binder, new object[] { type }.Concat(args).ToArray(), true);
        }

        private static CSharpArgumentInfo[] ArgumentInfos(int count, bool staticReceiver)
        {
            var infos = new CSharpArgumentInfo[count];
            for (var index = 0; index < count; index++)
            {
                // Only the first slot of a static call gets the static flags. Every other argument
                // has None, so the binder resolves overloads by each value's runtime type.
                var flags = index == 0 && staticReceiver
                    ? CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType
                    : CSharpArgumentInfoFlags.None;
                infos[index] = CSharpArgumentInfo.Create(flags, null);
            }
            return infos;
        }

        private static object RunBinder(CallSiteBinder binder, object[] args, bool staticReceiver)
        {
            // Every value is wrapped as a constant typed object, except a static receiver, which
            // is typed Type to match its static flag.
            var arguments = args.Select((arg, index) => (System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.Constant(arg, index == 0 && staticReceiver ? typeof(Type) : typeof(object)));
            var call = System.Linq.Expressions.Expression.Dynamic(binder, typeof(object), arguments);
            // A new expression tree is built, compiled and invoked on every call, and nothing is
            // cached between calls.
            return System.Linq.Expressions.Expression.Lambda<Func<object>>(call).Compile()();
        }
    }
}
