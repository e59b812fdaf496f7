using System.Collections.Generic;
using System.Text;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        /// <summary>
        /// The state BuildReport writes into: the items to upload, the upload text and the item
        /// codes sent.
        /// </summary>
        private sealed partial class CostDetailBuffer
        {
            public List<YBZhuYuanCostDetailItem> detailList;
            public StringBuilder splicing;
            public StringBuilder codeBuilder;
        }

        /// <summary>
        /// Holder of the plug-in's shared list callbacks.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Marks a mapping whose audit result the centre deleted ("B", as the other plug-ins'
            /// DeleteAuditMuLuMapping do).
            /// </summary>
            internal void SetMappingStatus(YBXiangMuMapping mapping)
            {
                mapping.Status = "B";
            }
        }
    }
}
