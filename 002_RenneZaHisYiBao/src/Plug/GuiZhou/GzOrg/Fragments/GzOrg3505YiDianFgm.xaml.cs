using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.App;
using RenneZa.His.YiBao.Dto.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Interface.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.GuiZhou.GuiYiConst;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Service;
using RenneZa.YiBao.Plug.GuiZhou.GuiYiConst;
using TransactionalLock = RenneZa.App.Workers.TransactionalLock;
using RenneZa.His.YiBao.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Policy;
using RenneZa.Set.Models;
using RenneZa.His.YiBao.Dto.Plug.GuiZhou.GzOrg.NetModel;
using static RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Service.GzOrgGyCommon;
using RenneZa.Interactivity;
using System.Windows.Forms;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// GzOrg3505YiDianFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GzOrg3505YiDianFgm : DialogFragmentModal
    {
        public GzOrg3505YiDianFgm()
        {
            // The XAML creates the GzOrg3505YiDianFgmVM DataContext, named Model, inside this
            // call, so that field is only usable after it returns.
            InitializeComponent();
        }
    }
}
