/*
 * Calls a static FenlaZoApi method through the C# runtime binder, passing the hospital code and
 * two members read from the patient object, then awaits the result. The method and member names
 * come from the string table at run time, so a missing member or method only fails when its call
 * site binds. Each helper builds a fresh call site on every call.
 */
namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Reads two patient members by name at run time, calls a named static method on FenlaZoApi
        /// and awaits its result, which must finish as a Dictionary&lt;string, object&gt;.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, object>> CallPrepayApi(object patient)
        {
            // The result is held as dynamic so that the await below binds at run time to whatever
            // awaitable the API method returns.
            dynamic pending = InvokeFenlaZoApi(
                StringTable.StringLookup.Lookup(442166),
                ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode,
                GetPatientMember(patient, StringTable.StringLookup.Lookup(439758)),
                GetPatientMember(patient, StringTable.StringLookup.Lookup(248230)));
            // Converting the awaited dynamic value to the declared Dictionary return type happens
            // at run time, and any other type throws RuntimeBinderException.
            return await pending;
        }

        private static object GetPatientMember(object target, string name)
        {
            // The binder looks up the named member on the target's run-time type, checking access
            // as if from this class.
            var site = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                    Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None,
                    name,
                    typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
            // Throws RuntimeBinderException if the target has no such member.
            return site.Target(site, target);
        }

        private static object InvokeFenlaZoApi(string name, string hospitalCode, object first, object second)
        {
            // IsStaticType makes the first argument a type, so the call binds to a static method.
            // UseCompileTimeType keeps the hospital code typed as string for overload resolution,
            // while the two patient values bind by their run-time types.
            var site = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, string, object, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                    Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None,
                    name,
                    null,
                    typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[]
                    {
                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null),
                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null),
                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, typeof(RenneZa.Api.V2.His.Api.FenlaZoApi), hospitalCode, first, second);
        }
    }
}
