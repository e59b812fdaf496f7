using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp
{
    /// <summary>
    /// Reply holding the diagnoses returned for one serial number and organisation code.
    /// </summary>
    public class DiagInfoResp
    {
        public string SerialNo { get; set; }
        public string OrgCode { get; set; }

        public List<Diagnosis> DiagnosisList { get; set; }

        /// <summary>
        /// Cate, Type and Level are small numeric codes whose meanings are listed in their
        /// summaries. A value outside those lists has no listed meaning here.
        /// </summary>
        public class Diagnosis
        {
            /// <summary>
            /// 诊断编码
            /// </summary>
            public string Code { get; set; }
            /// <summary>
            /// 诊断种类 0中医 1西医
            /// </summary>
            public short Cate { get; set; }
            /// <summary>
            /// 诊断名称
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 诊断类型 0不明确 1主要诊断  2其他诊断
            /// </summary>
            public short Type { get; set; }
            /// <summary>
            /// 诊断组
            /// </summary>
            public string Group { get; set; }
            /// <summary>
            /// 诊断等级 1初步，2修正，3确定
            /// </summary>
            public short Level { get; set; }
            /// <summary>
            /// 描述
            /// </summary>
            public string Description { get; set; }
        }
    }
}
