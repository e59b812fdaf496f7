/*
 * Defines a modal dialog fragment whose constructor builds its XAML content and stamps its view
 * model with a module id and a reference back to the dialog, alongside a dictionary-backed model
 * describing one operation on a document.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Controls;
using RenneZa.Controls;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditPatientBLFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatientBLFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901005;

        public EditPatientBLFgm()
        {
            InitializeComponent();
            // MODULE_ID is a public static field rather than a const, so the value copied here is
            // whatever it holds when the dialog is constructed.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
    }

    /// <summary>
    /// 病例文档操作信息
    /// </summary>
    public class DocOperateInfo : DictionaryModel
    {
        public string Operate { get => GetString("operate"); set => SetValue(value, "operate"); }
        public string User { get => GetString("user"); set => SetValue(value, "user"); }
        /// <summary>
        /// The stored object is cast directly, so a missing or null entry yields null, while a
        /// value of another type would throw InvalidCastException.
        /// </summary>
        public System.DateTime? Date { get => (System.DateTime?)GetValue("date"); set => SetValue(value, "date"); }
    }
}
