using RenneZa.His.YiBao.Model;
using RenneZa.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.SqlHelper;
using RenneZa.Common.Extension;
using RenneZa.His.Common;
using RenneZa.Common.Utils;
using RenneZa.Common.Constant;
using Renneza.Service.Client;
using RenneZa.Api.V2.Commands;
using RenneZa.Common.Printing;
using System.Windows.Controls;
using RenneZa.Common.Dialog;
using RenneZa.Controls.Util;
using RenneZa.Controls.Dialogs;
using RenneZa.Common.Log;
using RenneZa.Common.Fragments;
using RenneZa.Common.Common;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The only member is pinned to 0. Keep that value stable if the number is stored or compared
    /// anywhere.
    /// </summary>
    public enum YiBaoCostDetailListFgmVMCommand
    {
        UploadCostToHis = 0,
    }
}
