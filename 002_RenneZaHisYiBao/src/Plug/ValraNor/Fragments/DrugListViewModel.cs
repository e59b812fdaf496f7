/*
 * Backs a paged list screen of drug records. The constructor seeds default date ranges, lookup
 * maps and filters, and most properties read and write a keyed value store on the base class under
 * names fetched from StringTable by number. Assigning DataList also assigns RecList, whose setter
 * keeps only the items that pass IsEligible. Every filter flag and DrugKey setter re-runs that
 * step from DataList, so the filters have nothing to act on until DataList is set. The dynamic
 * properties route their setters through InvokeWithName and InvokeWithValue, which call members by
 * name at run time through cached call sites.
 */
namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Microsoft.CSharp.RuntimeBinder;
    using Newtonsoft.Json.Linq;
    using RenneZa.Common.Fragments;

    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Call sites for the three-argument dynamic calls, keyed by method name so each name is
        /// bound once and then reused. The dictionary is static, so all instances share it, and
        /// InvokeWithName guards it with a lock.
        /// </summary>
        private static readonly Dictionary<string, CallSite<Action<CallSite, DrugListViewModel, object, string>>> namedSetSites = new Dictionary<string, CallSite<Action<CallSite, DrugListViewModel, object, string>>>();
        /// <summary>
        /// Call sites for the two-argument dynamic calls used by InvokeWithValue, cached per method
        /// name in the same way and shared by all instances.
        /// </summary>
        private static readonly Dictionary<string, CallSite<Action<CallSite, DrugListViewModel, object>>> valueSites = new Dictionary<string, CallSite<Action<CallSite, DrugListViewModel, object>>>();

        /// <summary>
        /// Backing field for MgrPanelVm. Unlike the other properties, this value is kept outside
        /// the keyed store.
        /// </summary>
        private RaldaVioMgrPanelVM panelVm;

        public DrugListViewModel()
        {
            // Midnight of today's date one month back. AddMonths clamps the day to the end of a
            // shorter month, so the 31st maps to the 30th or to the last day of February.
            this.Begin = new DateTime?(DateTime.Now.Date.AddMonths(-1));
            // Midnight tomorrow minus one second gives today at 23:59:59, so the default range
            // covers all of today.
            this.End = new DateTime?(DateTime.Now.Date.AddDays(1.0).AddSeconds(-1.0));
            // The keys and display texts all come from StringTable by number. Only the first entry
            // is keyed by the empty string.
            this.UploadStatusMap = new Dictionary<object, object> { 
                { "", StringTable.StringLookup.Lookup(207066) }, { StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(232946) }, { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(176710) }
             };
            // Holds the same two non-empty keys as UploadStatusMap but has no empty-string entry.
            this.UploadStatusMap1 = new Dictionary<object, object> { 
                { StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(231706) }, { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(199332) }
             };
            this.MzOrZyMap = new Dictionary<object, object> { { "", StringTable.StringLookup.Lookup(207066) }, { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(129544) }, { StringTable.StringLookup.Lookup(125596), StringTable.StringLookup.Lookup(129564) } };
            this.SETL_STATUSMap = new Dictionary<object, object> { 
                { StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(233160) }, { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(233170) }
             };
            this.PatientCostTypeMap = new Dictionary<object, object> { 
                { "", StringTable.StringLookup.Lookup(207066) }, { StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(129328) }, { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(233180) }
             };
            // These three filter strings start empty, the same key used by the first entries of
            // UploadStatusMap, MzOrZyMap and PatientCostTypeMap.
            this.PatientCostType = "";
            this.UploadStatus = "";
            this.VisitType = "";
            // A second date range with the same defaults as Begin and End. It is stored under its
            // own keys, so changing one range leaves the other alone.
            this.Begin3511 = new DateTime?(DateTime.Now.Date.AddMonths(-1));
            this.End3511 = new DateTime?(DateTime.Now.Date.AddDays(1.0).AddSeconds(-1.0));
            // Only these two category flags are set here. IsHerbalMedicine, IsCaiLiao and
            // IsAllRefund keep whatever the store returns for an unset key.
            this.IsWesternMedicine = true;
            this.IsZhongChengYao = true;
            // Explicitly null, the third state of this nullable flag next to true and false.
            this.vali_flag = null;
            // Page size of the base list model.
            base.PageSize = 50;
        }

        public JArray Query3511Result
        {
            // A hard cast, so anything other than a JArray stored under this key throws
            // InvalidCastException.
            get => 
                ((JArray) this.GetValue(StringTable.StringLookup.Lookup(248296)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(248296));
            }
        }

        public Dictionary<object, object> MzOrZyMap
        {
            get => 
                ((Dictionary<object, object>) this.GetValue(StringTable.StringLookup.Lookup(233334)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233334));
            }
        }

        public dynamic Patient
        {
            // Returns the stored value untyped, so member access on it is resolved at run time.
            get => 
                this.GetValue(StringTable.StringLookup.Lookup(219390));
            set
            {
                // Assignment goes through a member resolved at run time by a looked-up name,
                // passing the value and this property's key. The value's run-time type takes part
                // in choosing the overload.
                this.InvokeWithName(StringTable.StringLookup.Lookup(219408), value, StringTable.StringLookup.Lookup(219390));
                // A second dynamically named member then receives the new value, and it runs only
                // after the first call has returned.
                this.InvokeWithValue(StringTable.StringLookup.Lookup(233292), value);
            }
        }

        public List<object> PatientList
        {
            get => 
                ((List<object>) this.GetValue(StringTable.StringLookup.Lookup(233266)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233266));
            }
        }

        public dynamic SelectedTracingCode
        {
            get => 
                this.GetValue(StringTable.StringLookup.Lookup(233224));
            set
            {
                // Uses the same first member as Patient but has no follow-up call.
                this.InvokeWithName(StringTable.StringLookup.Lookup(219408), value, StringTable.StringLookup.Lookup(233224));
            }
        }

        public dynamic SelectedRec
        {
            get => 
                this.GetValue(StringTable.StringLookup.Lookup(226800));
            set
            {
                this.InvokeWithName(StringTable.StringLookup.Lookup(219408), value, StringTable.StringLookup.Lookup(226800));
                // Follow-up call with a different member name than the one Patient uses.
                this.InvokeWithValue(StringTable.StringLookup.Lookup(233058), value);
            }
        }

        public List<object> DataList
        {
            get => 
                ((List<object>) this.GetValue(StringTable.StringLookup.Lookup(233204)));
            set
            {
                // Stores the raw list, then feeds it to RecList, so RecList is always the filtered
                // form of the latest DataList.
                this.SetValue(value, StringTable.StringLookup.Lookup(233204));
                this.RecList = value;
            }
        }

        public List<object> RecList
        {
            get => 
                ((List<object>) this.GetValue(StringTable.StringLookup.Lookup(226782)));
            set
            {
                // A null list skips filtering and is stored as null.
                if (value != null)
                {
                    // FindAll builds a new list of the items for which IsEligible returns true,
                    // leaving the list held by DataList untouched.
                    value = value.FindAll(this.IsEligible);
                }
                this.SetValue(value, StringTable.StringLookup.Lookup(226782));
            }
        }

        public Dictionary<object, object> SETL_STATUSMap
        {
            get => 
                ((Dictionary<object, object>) this.GetValue(StringTable.StringLookup.Lookup(233356)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233356));
            }
        }

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            // Plain field access with no keyed store and no side effects.
            get => 
                this.panelVm;
            set
            {
                this.panelVm = value;
            }
        }

        public string medins_list_codg
        {
            // Read through the base GetString, while the setter writes through SetValue under the
            // same key.
            get => 
                base.GetString(StringTable.StringLookup.Lookup(195686));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(195686));
            }
        }

        public DateTime? Begin3511
        {
            get => 
                ((DateTime?) this.GetValue(StringTable.StringLookup.Lookup(248256)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(248256));
            }
        }

        public DateTime? Begin
        {
            get => 
                ((DateTime?) this.GetValue(StringTable.StringLookup.Lookup(226652)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(226652));
            }
        }

        public DateTime? End3511
        {
            get => 
                ((DateTime?) this.GetValue(StringTable.StringLookup.Lookup(248278)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(248278));
            }
        }

        public DateTime? End
        {
            get => 
                ((DateTime?) this.GetValue(StringTable.StringLookup.Lookup(226666)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(226666));
            }
        }

        /// <summary>
        /// Nullable, so a cast of an unset or null stored value yields null instead of throwing.
        /// </summary>
        public bool? vali_flag
        {
            get => 
                ((bool?) this.GetValue(StringTable.StringLookup.Lookup(131424)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(131424));
            }
        }

        public string Key
        {
            get => 
                base.GetString(StringTable.StringLookup.Lookup(210236));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(210236));
            }
        }

        public string VisitType
        {
            get => 
                base.GetString(StringTable.StringLookup.Lookup(233188));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233188));
            }
        }

        public Dictionary<object, object> UploadStatusMap
        {
            get => 
                ((Dictionary<object, object>) this.GetValue(StringTable.StringLookup.Lookup(231716)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(231716));
            }
        }

        public Dictionary<object, object> UploadStatusMap1
        {
            get => 
                ((Dictionary<object, object>) this.GetValue(StringTable.StringLookup.Lookup(232984)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(232984));
            }
        }

        public Dictionary<object, object> PatientCostTypeMap
        {
            get => 
                ((Dictionary<object, object>) this.GetValue(StringTable.StringLookup.Lookup(233432)));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233432));
            }
        }

        public string PatientCostType
        {
            get => 
                base.GetString(StringTable.StringLookup.Lookup(233472));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(233472));
            }
        }

        public string UploadStatus
        {
            get => 
                base.GetString(StringTable.StringLookup.Lookup(231750));
            set
            {
                this.SetValue(value, StringTable.StringLookup.Lookup(231750));
            }
        }

        public bool IsWesternMedicine
        {
            get => 
                base.GetBool(StringTable.StringLookup.Lookup(233506));
            set
            {
                // The new value is stored before the refilter, so IsEligible, called during the
                // RecList assignment, can see it.
                this.SetValue(value, StringTable.StringLookup.Lookup(233506));
                this.RecList = this.DataList;
            }
        }

        public bool IsZhongChengYao
        {
            get => 
                base.GetBool(StringTable.StringLookup.Lookup(233524));
            set
            {
                // Same store-then-refilter order as IsWesternMedicine.
                this.SetValue(value, StringTable.StringLookup.Lookup(233524));
                this.RecList = this.DataList;
            }
        }

        public bool IsHerbalMedicine
        {
            get => 
                base.GetBool(StringTable.StringLookup.Lookup(233558));
            set
            {
                // Same store-then-refilter order as the other category flags.
                this.SetValue(value, StringTable.StringLookup.Lookup(233558));
                this.RecList = this.DataList;
            }
        }

        public bool IsCaiLiao
        {
            get => 
                base.GetBool(StringTable.StringLookup.Lookup(233588));
            set
            {
                // Same store-then-refilter order as the other category flags.
                this.SetValue(value, StringTable.StringLookup.Lookup(233588));
                this.RecList = this.DataList;
            }
        }

        public bool IsAllRefund
        {
            get => 
                base.GetBool(StringTable.StringLookup.Lookup(233610));
            set
            {
                // Same store-then-refilter order. If DataList is null, RecList becomes null again.
                this.SetValue(value, StringTable.StringLookup.Lookup(233610));
                this.RecList = this.DataList;
            }
        }

        public string DrugKey
        {
            get => 
                base.GetString(StringTable.StringLookup.Lookup(233636));
            set
            {
                // Every change to DrugKey refilters the whole of DataList, so the cost grows with
                // the length of the list.
                this.SetValue(value, StringTable.StringLookup.Lookup(233636));
                this.RecList = this.DataList;
            }
        }

        /// <summary>
        /// Calls the instance member named methodName on this, with the value and a property name,
        /// using a call site created on first use and cached per name.
        /// </summary>
        private void InvokeWithName(string methodName, object value, string propertyName)
        {
            CallSite<Action<CallSite, DrugListViewModel, object, string>> site;
            // Dictionary is not thread-safe. The lock keeps the lookup and the add together, so
            // two threads cannot insert the same name at once.
            lock (namedSetSites)
            {
                if (!namedSetSites.TryGetValue(methodName, out site))
                {
                    // InvokeSimpleName binds as if methodName(value, propertyName) were written
                    // inside this class, so private members can match. The result is discarded.
                    // The receiver uses its compile-time type, the value its run-time type, and
                    // the name is treated as a compile-time constant string.
                    site = CallSite<Action<CallSite, DrugListViewModel, object, string>>.Create(Binder.InvokeMember(
                        CSharpBinderFlags.InvokeSimpleName | CSharpBinderFlags.ResultDiscarded,
                        methodName,
                        null,
                        typeof(DrugListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }));
                    namedSetSites[methodName] = site;
                }
            }
            // The call runs outside the lock, so only the cache access is serialized. If no member
            // matches, the runtime binder throws here.
            site.Target(site, this, value, propertyName);
        }

        /// <summary>
        /// Same scheme as InvokeWithName, but the bound member receives only the value.
        /// </summary>
        private void InvokeWithValue(string methodName, object value)
        {
            CallSite<Action<CallSite, DrugListViewModel, object>> site;
            lock (valueSites)
            {
                if (!valueSites.TryGetValue(methodName, out site))
                {
                    // Flags match InvokeWithName: the receiver uses its compile-time type and the
                    // value its run-time type for overload choice.
                    site = CallSite<Action<CallSite, DrugListViewModel, object>>.Create(Binder.InvokeMember(
                        CSharpBinderFlags.InvokeSimpleName | CSharpBinderFlags.ResultDiscarded,
                        methodName,
                        null,
                        typeof(DrugListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    valueSites[methodName] = site;
                }
            }
            // Invoked outside the lock, like InvokeWithName.
            site.Target(site, this, value);
        }
    }
}
