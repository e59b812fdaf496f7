using RenneZa.Common.Fragments;
using System.Dynamic;
using System.Windows;
using RenneZa.Service;
using RenneZa.Service.Client;
using RenneZa.Utility;
using RenneZa.Common;
using Prism.Commands;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.His.Models;
using RenneZa.Controls.Dialog;
using ViewModelLocator = Renneza.Service.Client.ViewModelLocator;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
    }
}
