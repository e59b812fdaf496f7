using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// The names JinBaoGongChengYbPlug.cs reads and that no file of the first commit declares:
    /// the keys of the inpatient record it rebuilds the card patient from, the query action, the
    /// bank card type and one error text; and the two catalogue-mapping deletions YBBase requires, which the
    /// Heilongjiang centre does not offer.
    /// </summary>
    public sealed partial class JinBaoGongChengYbPlug
    {
        /// <summary>
        /// The action YBService sets (with the inpatient record as Data) before GetPatient when the
        /// insured patient is rebuilt from the stay instead of a card read.
        /// </summary>
        private const string VD_CMD_QUERY_PATIENTINFO = "GetPatientFromSelf";

        // Keys of the inpatient record (YBZhuYuanPatient's source data); the texts are this build's
        // choice, following the labels the plug's own comments give.
        private const string VD_DWBH = "单位编号";
        private const string VD_BRID = "病人编号";
        private const string VD_BRSFZH = "身份证号";
        private const string VD_BRXM = "病人姓名";
        private const string VD_BRXB = "病人性别";
        private const string VD_BRLX = "病人类型";
        private const string VD_DJH = "登记号";
        private const string VD_ZHYE = "账户余额";
        private const string VD_CARDTYPE = "卡类型";
        private const string VD_ID_NO = "证卡关联号";
        private const string VD_CARDNO = "卡号";

        /// <summary>
        /// The card type of a bank (ICBC) card: its number is sent bare with the password wrapped
        /// as a reader parameter.
        /// </summary>
        private const string EN_CARD_ICBC = "ICBC";

        private const string VD_GET_YIBAO_JIESUAN_INFO_ERROR = "获取医保结算信息失败";

        /// <summary>
        /// [居住证] 删除申请目录对照关系: not offered by this centre.
        /// </summary>
        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new YBException("该医保不支持删除申请目录对照！", context);
        }

        /// <summary>
        /// [居住证] 删除审核目录对照关系: not offered by this centre.
        /// </summary>
        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            throw new YBException("该医保不支持删除审核目录对照！", context);
        }
    }
}
