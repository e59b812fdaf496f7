/*
 * Search handlers for the drug list view model. DoListToSearch and DoParamToSearch both show a
 * loading indicator, await LoadData with a start index, and report any exception as an error
 * message with a looked-up prefix. Both hide the indicator in finally. GetDynamicMember reads a
 * property by name at run time, which lets DoListToSearch pull fields from a selected record of
 * any type.
 */
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 该方法是从列表中选择数据后，执行自动查询的处理；
        /// </summary>
        private async void DoListToSearch()
        {
            try
            {
                // Throwing here sends the missing-selection case through the same catch and
                // finally as load failures, so the user sees one consistent error message.
                if (this.SelectedRec == null)
                {
                    throw new Exception(StringTable.StringLookup.Lookup(408168));
                }

                Loading?.Show(StringTable.StringLookup.Lookup(407318));
                // The 500 ms wait happens after Show, so the indicator stays visible at least that
                // long before loading starts.
                await Task.Delay(500);

                // 因为可能是“已开结算揄单”，也可能是“直接出院”的数据，所以提前设置
                var fields = new Dictionary<string, object>();
                fields["中心结算号"] = (dynamic)GetDynamicMember(SelectedRec, StringTable.StringLookup.Lookup(233696))
                    + StringTable.StringLookup.Lookup(209928)
                    + (dynamic)GetDynamicMember(SelectedRec, StringTable.StringLookup.Lookup(234380));
                fields[StringTable.StringLookup.Lookup(408310)] = StringTable.StringLookup.Lookup(125668);

                await LoadData(0);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on success and failure alike, and also when the exception came before Show;
                // the null-conditional call skips hiding when no indicator is set.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 该方法是按输入的查询条件执行查询的处理；
        /// </summary>
        private async void DoParamToSearch(object param)
        {
            try
            {
                Loading?.Show(StringTable.StringLookup.Lookup(407318));
                // An int argument such as 3 goes straight to LoadData(3); any other value,
                // including null, falls back to LoadData(0).
                if (param is int)
                {
                    await LoadData((int)param);
                }
                else
                {
                    await LoadData(0);
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Builds a fresh call site on each call, binding a member get for the given name with this
        /// class as access context, the same lookup that dynamic member access performs; an absent
        /// member raises a RuntimeBinderException.
        /// </summary>
        private static object GetDynamicMember(object target, string name)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(DrugListViewModel),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }
    }
}
