using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    public partial class GzOrgDict
    {
    }

}
