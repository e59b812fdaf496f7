using System.Linq.Expressions;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using System.Dynamic;
using RenneZa.His.Models.View;
using Newtonsoft.Json;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    ///药品管理
    /// </summary>
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
    }
}
