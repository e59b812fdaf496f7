/*
 * Loads the lookup data for this view model. It fetches a per-hospital type map, stores it in
 * YBTypeMap and selects its first key as YBType. It then builds the two-entry MzOrZyDict, turns on
 * both filter flags, and fills InsureTypeMapDgv from a service created for that type. When a
 * module parameter matches, it opens a context panel for the chosen type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        /// <summary>
        /// Being async void, callers cannot await it, so every failure is caught here and reported
        /// instead of propagating.
        /// </summary>
        internal async void LoadDictionaries()
        {
            PanelLoader panelLoader = new PanelLoader
            {
                OwnerViewModel = this
            };
            try
            {
                Dictionary<string, string> useMap = await YbDictSubApi.GetUseMap(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
                // A null or empty map alerts the user and stops; the finally block still clears
                // WaitMessage.
                if (useMap == null || useMap.Count == 0)
                {
                    RenneZa.His.Common.WdWinUtils.Alert(StringTable.StringLookup.Lookup(433976), StringTable.StringLookup.Lookup(121846));
                    return;
                }
                // Entries are copied one by one into an object-keyed dictionary with the same keys
                // and values.
                Dictionary<object, object> dictionary = new Dictionary<object, object>();
                using (Dictionary<string, string>.Enumerator enumerator = useMap.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, string> current = enumerator.Current;
                        dictionary[current.Key] = current.Value;
                    }
                }

                this.YBTypeMap = dictionary;
                // The default is the first enumerated entry; for a map {"3":"X","5":"Y"} YBType
                // becomes "3". It must be an integer string, because it is parsed later.
                this.YBType = dictionary.First<KeyValuePair<object, object>>().Key.ToString();
                this.MzOrZyDict = new Dictionary<object, object>
                {
                    {
                        StringTable.StringLookup.Lookup(804),
                        StringTable.StringLookup.Lookup(129544)
                    },
                    {
                        StringTable.StringLookup.Lookup(125596),
                        StringTable.StringLookup.Lookup(129564)
                    }
                };
                this.IsFilter = true;
                this.IsFilterYD = true;
                // A non-numeric YBType makes int.Parse throw a FormatException, which the catch
                // below reports.
                Dictionary<string, string> dictByCode = YBService.NewStatic(int.Parse(this.YBType)).GetDictByCode(StringTable.StringLookup.Lookup(283214));
                Dictionary<object, object> dictionary2 = new Dictionary<object, object>();

                using (Dictionary<string, string>.Enumerator enumerator = dictByCode.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, string> current = enumerator.Current;
                        dictionary2[current.Key] = current.Value;
                    }
                }

                this.InsureTypeMapDgv = dictionary2;
                // The parameter is read with an empty default, so an unset parameter never opens
                // the panel.
                if (string.Equals(RenneZa.His.Common.HisModule.HisParam(base.ModuleId, RenneZa.His.Common.HisSysParam.SYS_PA_100166, "", false), StringTable.StringLookup.Lookup(804)))
                {
                    panelLoader.ids = new List<int>
                    {
                        int.Parse(this.YBType)
                    };
                    // Invoke runs ShowContextPanel synchronously on the UI dispatcher thread.
                    Application.Current.Dispatcher.Invoke(new Action(panelLoader.ShowContextPanel));
                }
            }
            catch (Exception ex)
            {
                // The looked-up prefix is joined with the exception message.
                ShowErrorMsg(StringTable.StringLookup.Lookup(394594) + ex.Message, IconType.Error);
            }
            finally
            {
                // This runs on every exit path, including the early return and the error path.
                this.WaitMessage = null;
            }
        }
    }
}
