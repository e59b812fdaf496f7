/*
 * Loads this list's data, either with an id of 0 or with an integer id passed in, while a loading
 * indicator is shown. Both entry points run the same steps: show the indicator, await Load, show
 * any exception's message as a warning, and hide the indicator in finally so that it also closes
 * after a failure.
 */
using System;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class LoadDataViewModel : ListViewModel<object>
    {
        public async void Init()
        {
            try
            {
                Loading?.Show(StringTable.StringLookup.Lookup(407318));
                await Load(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public async void Init(object param)
        {
            try
            {
                Loading?.Show(StringTable.StringLookup.Lookup(407318));
                // Any non-int param, including null, falls back to Load(0), the same as the
                // parameterless Init.
                if (param is int)
                {
                    var patID = (int)param;
                    await Load(patID);
                }
                else
                {
                    await Load(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(405660) + ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
