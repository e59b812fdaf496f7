using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>, RenneZa.His.YiBao.Model.IYbProcessMessage
    {
        private static readonly int[] ZeroedCostKeys =
        {
            440598, 440650, 440684, 440738, 440780, 440822, 440868,
            440914, 440968, 441026, 441070, 441104, 441136, 441166,
            441202, 441232, 441272, 441310, 441348, 441380, 441408,
            441446, 441490, 441530, 441590, 441646, 441700, 441738
        };

        public async Task GetDetailAsync(string patientCode, IDictionary<string, object> detail)
        {
            dynamic costMap = await ZyPrescriptionDetailApi.FindPatientN41CostMap(RenneZa.His.Common.His.his.HospitalCode, patientCode);

            // Every listed category is zeroed before the map is applied, so a category the service
            // does not return reads zero rather than keeping an old value.
            foreach (var key in ZeroedCostKeys)
            {
                detail[StringTable.StringLookup.Lookup(key)] = decimal.Zero;
            }

            foreach (var item in costMap)
            {
                // Indexer assignment lets a returned key overwrite its zero, and a later duplicate
                // key overwrites an earlier one. If the conversion throws, the exception leaves
                // detail partly filled.
                detail[GetDynamicMember(item, StringTable.StringLookup.Lookup(210236))] =
                    InvokeStaticMember(typeof(decimal), StringTable.StringLookup.Lookup(199298),
                        GetDynamicMember(item, StringTable.StringLookup.Lookup(210222)) + "");
            }
        }

#if false // repeat: GetDynamicMember0 is built from UploadCostDetailToFenlaZoMgrFgmVM.CostUploadData.cs
        private static object GetDynamicMember(object target, string memberName)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }
#endif

        /// <summary>
        /// The first argument is bound as a static type, so the member is called on the type itself
        /// rather than on an instance.
        /// </summary>
        private static object InvokeStaticMember(Type type, string memberName, object argument)
        {
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, memberName, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, type, argument);
        }
    }
}
