using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.Entity;
using RenneZa.Common.Utils;
using RenneZa.Controls;
using RenneZa.Controls.Component.DialogBox;
using RenneZa.Controls.Component.PagingBox;
using RenneZa.Controls.Container;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.YaoKu.Api;
using RenneZa.His.YaoKu.Human.MuZhen.YaoFang.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.Service.Client;
using System.Windows;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
    }
}
