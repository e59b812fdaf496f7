/*
 * Provides the "特殊参数录入" panel, whose view model adds only a title, an empty Init hook and a
 * NewContext override that defers to the base.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments{
    public class HuaXinParamsPanelVM : YBContextVM {
        public HuaXinParamsPanelVM()
        {
            this.Title = "特殊参数录入";
}

public void Init()
{
}
public override YBContext NewContext(YBContext userContext = null)
{
return base.NewContext(userContext);
}
}

/// <summary>
/// HuaXinParamsPanel.xaml 的交互逻辑
/// </summary>
public partial class HuaXinParamsPanel : YBContextPanel
{
public HuaXinParamsPanel()
{
var model = new HuaXinParamsPanelVM();
// The model is assigned before InitializeComponent, and Init runs only once the component has been
// built on it.
this.Model = model;
InitializeComponent();
model.Init();
}
}
}
