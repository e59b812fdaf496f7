/*
 * Holds a prescription returned for one serial number and organisation code: a prescription name
 * plus a list of drug lines, each with name, code, unit, dose and note kept as plain strings, so
 * doses such as 2.5 are not parsed here.
 */
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp
{
    public class PrescriptionInfoResp
    {
        public string SerialNo { get; set; }

        public string OrgCode { get; set; }
        /// <summary>
        /// 处方名
        /// </summary>
        public string PreName { get; set; }

        /// <summary>
        /// Nothing in this class creates the list, so it stays null until the code that fills the
        /// response assigns it.
        /// </summary>
        public List<DrugData> DrugDataList { get; set; }

        public class DrugData
        {
            public string DrugName { get; set; }

            public string DrugCode { get; set; }
            /// <summary>
            /// 药品单位 g丶支丶盒
            /// </summary>
            public string DrugUnit { get; set; }
            /// <summary>
            /// 药品剂量 2.5丶3丶6
            /// </summary>
            public string DrugQuantity { get; set; }
            /// <summary>
            /// 药品备注 颗丶斤
            /// </summary>
            public string Note { get; set; }
        }
    }
}
