/*
 * Loads the insurance list by awaiting Query with an integer while a loading indicator shows,
 * appending any exception's message to a looked-up error text and hiding the indicator afterwards.
 */
using System;
using System.Linq;
using RenneZa.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Api;
using System.Data.Common;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using RenneZa.His.Common.Api;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceListViewModel : ListViewModel<object>
    {
        public async void OnLoadFragment(object param = null)
        {
            try
            {
                Loading?.Show(StringTable.StringLookup.Lookup(407318));

                // A boxed int param goes to Query; any other value, including null, falls back to
                // 0.
                if (param is int)
                {
                    await Query((int)param);
                }
                else
                {
                    await Query(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message);
            }
            finally
            {
                // Runs after success or failure, so an exception never leaves the indicator
                // visible.
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Reloads like OnLoadFragment with no int argument, always querying with 0.
        /// </summary>
        public async void Refresh()
        {
            try
            {
                Loading?.Show(StringTable.StringLookup.Lookup(407318));

                await Query(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
