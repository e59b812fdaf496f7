/*
 * Defines one command, UploadCostToHis, fixed at zero, so an uninitialized variable of this enum
 * holds it by default.
 */
using RenneZa.His.YiBao.Model;
using RenneZa.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Extension;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using Renneza.Service.Client;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public enum YiBaoCostDetailListFgmVMCommand
    {
        UploadCostToHis = 0,
    }
}
