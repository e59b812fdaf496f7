using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Controls.Excel;
using System.Windows.Forms;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {

    }
}
