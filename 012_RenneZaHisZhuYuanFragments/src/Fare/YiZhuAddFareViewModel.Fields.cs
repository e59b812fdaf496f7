/*
 * Declares state for a list view model whose rows are ExpandoObject items: a private
 * ZyPrescriptionDetailExt and a settable MedicalNo.
 */
using System.Dynamic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using Prism.Commands;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        private RenneZa.His.Models.View.ZyPrescriptionDetailExt _model;

        /// <summary>
        /// Plain auto-property, so assigning it raises no change notification.
        /// </summary>
        public string MedicalNo { get; set; }
    }
}
