using System.Text;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        /// <summary>
        /// The request text the cost and diagnosis lines of .9 and .10 are written to, as
        /// CostRequestWriter (.10) holds it.
        /// </summary>
        private sealed partial class CostDetailRequestBuilder
        {
            public StringBuilder requestBuilder;
        }
    }
}
