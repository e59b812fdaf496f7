using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The 3503 tab's detail load, written from its state machine (InsuranceUploadViewModel.Load.cs): the machine's
    /// state fields, its call-site holder and the method that starts it; and the upload command's handler.
    /// </summary>
    public partial class InsuranceUploadViewModel
    {
        /// <summary>
        /// Loads the items of the given purchase order into RecList (an empty list when no order is given).
        /// </summary>
        private Task LoadDetail(object order)
        {
            LoadDetailStateMachine machine = default(LoadDetailStateMachine);
            machine.Builder = AsyncTaskMethodBuilder.Create();
            machine.Owner = this;
            machine.order = order;
            machine.state = -1;
            machine.Builder.Start(ref machine);
            return machine.Builder.Task;
        }

        /// <summary>
        /// The upload command: confirms (uploads) the records of the selected order.
        /// </summary>
        private async void OnUpload(object param)
        {
            await Confirm();
        }

        private partial struct LoadDetailStateMachine
        {
            public int state;
            public AsyncTaskMethodBuilder Builder;
            public InsuranceUploadViewModel Owner;
            public object order;
            private TaskAwaiter<Paged<object>> aacr;
        }

        /// <summary>
        /// Holder of the dynamic call sites LoadDetailStateMachine creates on first use.
        /// </summary>
        private static class BinderCallSites
        {
            public static CallSite<System.Func<CallSite, object, bool>> aabr;
            public static CallSite<System.Func<CallSite, object, object, object>> ConcatDictionaryValues;
            public static CallSite<System.Action<CallSite, Dictionary<string, object>, string, object>> SetDictionaryNamedEntry;
            public static CallSite<System.Action<CallSite, Dictionary<string, object>, string, object>> SetDictionaryNamedText;
            public static CallSite<System.Func<CallSite, object, object>> aabs;
            public static CallSite<System.Func<CallSite, object, object>> GetDictionaryNamed;
            public static CallSite<System.Func<CallSite, object, object>> GetDictionaryNamedValue;
            public static CallSite<System.Func<CallSite, object, object>> aaby;
            public static CallSite<System.Func<CallSite, object, object>> aaca;
            public static CallSite<System.Func<CallSite, object, object>> aace;
            public static CallSite<System.Func<CallSite, object, object>> GetDictionaryAmount;
            public static CallSite<System.Func<CallSite, object, object>> GetDictionaryStatus;
            public static CallSite<System.Func<CallSite, object, object>> GetDictionaryTotal;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryValues;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryKeys;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryRemainder;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryAmount;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryCount;
            public static CallSite<System.Func<CallSite, object, object, object>> CombineDictionaryStatus;
            public static CallSite<System.Func<CallSite, object, object, object>> aach;
        }
    }
}
