using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Members the editor's pieces use that no piece holds: the helper classes of .4 and the check-all command.
    /// </summary>
    public partial class EditPatientBLDocFgmVM : ModalViewModel
    {
        /// <summary>
        /// When set, an order saved into a template keeps its result id; otherwise its item id is written as "itemid".
        /// </summary>
        public bool IsUseYijiId { get; set; }

        /// <summary>Caption of the editor's notices.</summary>
        private const string Designation = "提示";

        private sealed partial class ItemNamesCollector
        {
            public string itemNames;
        }

        /// <summary>Collects the temperature readings of the patient's stay.</summary>
        private sealed class TiWenCollector
        {
            public List<PatientBtModel> list;

            internal void Collect(PatientBtModel reading)
            {
                if (reading != null)
                {
                    list.Add(reading);
                }
            }
        }

        private sealed class CachedLambdas
        {
            public static readonly CachedLambdas Instance = new CachedLambdas();

            /// <summary>Template categories (folders) are not elements.</summary>
            internal bool IsTemplateElement(DictDeCaseTmpl tmpl) => tmpl.Type != (int)DeCaseTmplType.Template;

            internal long GetTiWenTime(PatientBtModel reading) => reading.TestTime;
        }

        /// <summary>
        /// Checks every row of the list the parameter names (the counterpart of OnSelectCaseModel, which clears them).
        /// </summary>
        private async void OnCheckAllCommand(object obj)
        {
            if ("ImportByCaseModel".Equals(obj))
            {
                YiZhuList?.ForEach(f => (f as TreeModel)!.IsChecked = true);
            }
            else if ("ImportByYiZhu".Equals(obj))
            {
                var yzList = await GetYiJiList();
                yzList?.ForEach(f => (f as TreeModel)!.IsChecked = true);
            }
        }
    }
}
