using System.Linq;
using RenneZa.His.MenZhen.Fragments;

namespace RenneZa.His.MenZhen.ViewModel
{
    /// <summary>Order fields and rules the doctor workstation's save and submit use.</summary>
    public partial class MzYzRecViewModel
    {
        /// <summary>State of the visit the order belongs to, as the visit's record gives it.</summary>
        public string FlowStatus
        {
            get { return GetString("FlowStatus"); }
            set { SetValue(value, "FlowStatus"); }
        }

        private static readonly EnmuYzType[] YiJiYzTypes =
        {
            EnmuYzType.检验, EnmuYzType.普通检验, EnmuYzType.生物标本检验, EnmuYzType.细菌标本检验,
            EnmuYzType.外送检验, EnmuYzType.外送检体
        };

        /// <summary>
        /// A laboratory order (its request details go to the laboratory) is bound to the visit of the given outpatient
        /// flow number, so its request is submitted with the visit; true when the order is one and the number is a
        /// flow number. Other orders are left as they are.
        /// </summary>
        public bool TryHandleYiJiDetailStatus(string hisMzFlowNo)
        {
            var yzType = YzType;
            if (yzType == null || !YiJiYzTypes.Contains(yzType))
            {
                return false;
            }
            if (!long.TryParse(hisMzFlowNo, out long flowNo))
            {
                return false;
            }
            FlowNo = flowNo;
            return true;
        }
    }
}
