using RenneZa.Common.Fragments;
using System.Dynamic;
using System.Windows;
using RenneZa.Common;
using Prism.Commands;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.His.Models;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
    }
}
