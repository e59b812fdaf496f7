/*
 * Backs an insurance upload screen. It holds a date range, a search key, upload-status and
 * charge-or-refund filters with their option maps, and the record and order lists. Most of these
 * live in the base class's keyed GetValue/SetValue store. The constructor seeds the defaults: the
 * month before today up to the end of today, a blank upload status, the first charge type and 50
 * rows per page. The search and page commands both end in GetPagedData, and search always uses
 * index 0. Setting SelectedRec or Order goes through runtime-bound dynamic calls whose call sites
 * are built once and cached in static fields.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
namespace RenneZa.His.YiBao.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// These cached runtime-binder call sites are shared by all instances. Each one is created
        /// on first use in its setter and reused after that. propertySetSite and setNamedStringSite
        /// come from the same factory and bind the same member; they are only stored apart.
        /// </summary>
        private static CallSite<Action<CallSite, InsuranceUploadViewModel, object, string>> propertySetSite;
        private static CallSite<Action<CallSite, InsuranceUploadViewModel, object, string>> setNamedStringSite;
        private static CallSite<Action<CallSite, InsuranceUploadViewModel, object>> setNamedObjectSite;

        /// <summary>
        /// This is a plain backing field, unlike the other properties, so MgrPanelVm bypasses the
        /// base class's keyed store.
        /// </summary>
        private RaldaVioMgrPanelVM mgrPanel;
        public RaldaVioMgrPanelVM MgrPanelVm
        {
            get => this.mgrPanel;
            set => this.mgrPanel = value;
        }
        public DateTime? Begin
        {
           // The stored value is cast to DateTime?, so anything of another type kept under this
           // key makes the getter throw InvalidCastException.
           get=> (DateTime?)this.GetValue(StringTable.StringLookup.Lookup(226652));
           set=>this.SetValue((object)value, StringTable.StringLookup.Lookup(226652));
        }
        public DateTime? End
        {
           get=> (DateTime?)this.GetValue(StringTable.StringLookup.Lookup(226666));
           set=>this.SetValue((object)value, StringTable.StringLookup.Lookup(226666));
        }
        public string Key
        {
           // The getter reads back through GetString while the setter stores through SetValue
           // under the same key.
           get=> base.GetString(StringTable.StringLookup.Lookup(210236));
           set=>this.SetValue((object)value, StringTable.StringLookup.Lookup(210236));
        }
        public Dictionary<object, object> UploadStatusMap
        {
            get => (Dictionary<object, object>)this.GetValue(StringTable.StringLookup.Lookup(231716));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(231716));
        }
        public Dictionary<object, object> UploadStatusMap1
        {
            get => (Dictionary<object, object>)this.GetValue(StringTable.StringLookup.Lookup(232984));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(232984));
        }
        public Dictionary<object, object> CgOrThMap
        {
            get => (Dictionary<object, object>)this.GetValue(StringTable.StringLookup.Lookup(233020));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(233020));
        }
        public string UploadStatus
        {
            get => base.GetString(StringTable.StringLookup.Lookup(231750));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(231750));
        }
        public string ChargeOrRefundType
        {
            get => base.GetString(StringTable.StringLookup.Lookup(233042));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(233042));
        }
        public InsuranceUploadViewModel()
        {
            // The range starts at midnight one month before today. AddMonths clamps the day, so
            // day 31 becomes day 30 when the previous month has 30 days.
            this.Begin = new DateTime?(DateTime.Now.Date.AddMonths(-1));
            // The range ends at midnight tomorrow minus one second, which is 23:59:59 today, so
            // the whole current day is included.
            this.End = new DateTime?(DateTime.Now.Date.AddDays(1.0).AddSeconds(-1.0));
            // The blank key leads this map and matches the blank UploadStatus default set below,
            // so the filter starts on that first option.
            this.UploadStatusMap = new Dictionary<object, object>()
      {
        {
          (object) "",
          (object) StringTable.StringLookup.Lookup(207066)
        },
        {
          (object) StringTable.StringLookup.Lookup(798),
          (object) StringTable.StringLookup.Lookup(232946)
        },
        {
          (object) StringTable.StringLookup.Lookup(804),
          (object) StringTable.StringLookup.Lookup(176710)
        }
      };
            this.UploadStatus = "";
            // This map has the same two non-blank keys as UploadStatusMap, but no blank entry and
            // different display values.
            this.UploadStatusMap1 = new Dictionary<object, object>()
      {
        {
          (object) StringTable.StringLookup.Lookup(798),
          (object) StringTable.StringLookup.Lookup(231706)
        },
        {
          (object) StringTable.StringLookup.Lookup(804),
          (object) StringTable.StringLookup.Lookup(199332)
        }
      };
            this.CgOrThMap = new Dictionary<object, object>()
      {
        {
          (object) StringTable.StringLookup.Lookup(209632),
          (object) StringTable.StringLookup.Lookup(383078)
        },
        {
          (object) StringTable.StringLookup.Lookup(209688),
          (object) StringTable.StringLookup.Lookup(383086)
        }
      };
            // The default is the first key of CgOrThMap.
            this.ChargeOrRefundType = StringTable.StringLookup.Lookup(209632);
            this.PageSize = 50;
        }
        public List<object> RecList
        {
            get => (List<object>)this.GetValue(StringTable.StringLookup.Lookup(226782));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(226782));
        }

        public object SelectedRec
        {
           get=> this.GetValue(StringTable.StringLookup.Lookup(226800));
           set
           {
               // The call site is built on the first set and then reused. The bound member
               // receives this, the new value and the property's key string.
               if (propertySetSite == null)
                   propertySetSite = CreateNamedSetSite();
               propertySetSite.Target(propertySetSite, this, value, StringTable.StringLookup.Lookup(226800));
           }
        }

        public List<object> OrderList
        {
            get => (List<object>)this.GetValue(StringTable.StringLookup.Lookup(233092));
            set => this.SetValue((object)value, StringTable.StringLookup.Lookup(233092));
        }

        public dynamic Order
        {
           get=> this.GetValue(StringTable.StringLookup.Lookup(233114));
           set
           {
               // Two dynamic calls run in order. The first is the same named member SelectedRec
               // uses, called with the value and the Order key. The second is a different member
               // that takes only the value. Binding uses the runtime type of value, so overload
               // choice follows whatever is actually assigned.
               if (setNamedStringSite == null)
                   setNamedStringSite = CreateNamedSetSite();
               setNamedStringSite.Target(setNamedStringSite, this, value, StringTable.StringLookup.Lookup(233114));
               if (setNamedObjectSite == null)
                   setNamedObjectSite = CallSite<Action<CallSite, InsuranceUploadViewModel, object>>.Create(
                       Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                           CSharpBinderFlags.ResultDiscarded,
                           StringTable.StringLookup.Lookup(233128),
                           null,
                           typeof(InsuranceUploadViewModel),
                           new[]
                           {
                               CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                               CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                           }));
               setNamedObjectSite.Target(setNamedObjectSite, this, value);
           }
        }

        /// <summary>
        /// Binds a call by name to a member resolved against this class, so members private to it
        /// can bind. The receiver uses its compile-time type and the value binds by its runtime
        /// type. The key string is flagged as a constant argument.
        /// </summary>
        private static CallSite<Action<CallSite, InsuranceUploadViewModel, object, string>> CreateNamedSetSite()
        {
            return CallSite<Action<CallSite, InsuranceUploadViewModel, object, string>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                    CSharpBinderFlags.InvokeSimpleName | CSharpBinderFlags.ResultDiscarded,
                    StringTable.StringLookup.Lookup(219408),
                    null,
                    typeof(InsuranceUploadViewModel),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }));
        }

        public ICommand SearchCommand
        {
            get
            {
        // A new ActionCommand is built on every get, so a binding that reads the property more
        // than once gets different instances.
        Action<object> action = 
          OnSearch;
                return (ICommand)new ActionCommand(action, 500L);
            }
        }
        /// <summary>
        /// This is async void so it can serve as the command's Action. Awaiting GetPagedData inside
        /// try lets its failures reach the catch. The finally hides the loading indicator whether
        /// or not the search succeeded. When Loading is null, no indicator is shown or hidden.
        /// </summary>
        private async void OnSearch(object param)
        {
            try
            {
        this.Loading?.Show(StringTable.StringLookup.Lookup(407318));
        await GetPagedData(0);
            }
            catch (Exception ex)
            {
                // The error text is a looked-up prefix followed by the exception's own message.
                this.ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message);
            }
            finally
            {
        this.Loading?.Hide();
            }
        }
        public ICommand UploadCommand
        {
            get
            {
                // Like SearchCommand, this builds a fresh command wrapping OnUpload on each
                // access.
                Action<object> action = OnUpload;
                return (ICommand)new ActionCommand(action, 500L);
            }
        }
        public System.Windows.Input.ICommand OnCommandPage
        {
            get
            {
                // This is an alias for CommandPage, so both names yield a new pager command on
                // every read.
                return CommandPage;
            }
        }
        public System.Windows.Input.ICommand CommandPage
        {
            get
            {
                Action<object> action1 = OnPageCommand;

                return (System.Windows.Input.ICommand)new RenneZa.Common.Command.ActionCommand(action1, 500L);
            }
        }

        private async void OnPageCommand(object param)
        {
            // An int parameter is the page index passed to GetPagedData. Any other value,
            // including null or a boxed long, falls back to index 0, the same index that search
            // uses.
            if (param is int)
                await this.GetPagedData((int)param);
            else
                await this.GetPagedData(0);
        }
    }
}
