/*
 * Fills the patient card editing modal from one dynamic record by copying each field onto the
 * property of the same name. Plain values are assigned as they come, while birth, admission,
 * injury, start and end dates arrive as text and are turned into nullable dates.
 */
using Newtonsoft.Json;
using System;
using System.Windows;
using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.Common.Base;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class EditGzOrgPatientCardViewModel : ModalViewModel
    {
        /// <summary>
        /// Members of data are looked up at runtime, so a renamed or missing field shows up only
        /// when this runs, never at compile time.
        /// </summary>
        public void SetData(dynamic data)
        {
            DCLA_SOUC=data.DCLA_SOUC;//数据来源
            INSUTYPE=data.INSUTYPE;//险种类型
            PSN_NO=data.PSN_NO;//人员编号
            PSN_INSU_RLTS_ID=data.PSN_INSU_RLTS_ID;//参保关联ID
            PSN_CERT_TYPE=data.PSN_CERT_TYPE;//人员证件类型
            CERTNO=data.CERTNO;
            PSN_NAME=data.PSN_NAME;
            GEND=data.GEND;
            NATY=data.NATY;
            // Null or empty text leaves the date null; other text goes through DateTime.Parse,
            // which follows the current culture and throws on whitespace or unreadable input.
            BRDY = string.IsNullOrEmpty(data.BRDY) ? null : DateTime.Parse(data.BRDY);
            TEL=data.TEL;
            ADDR=data.ADDR;
            INSU_ADMDVS=data.INSU_ADMDVS;
            EMP_NO=data.EMP_NO;
            EMP_NAME=data.EMP_NAME;
            MDTRTAREA_ADMDVS=data.MDTRTAREA_ADMDVS;
            FIXMEDINS_CODE=data.FIXMEDINS_CODE;
            FIXMEDINS_NAME=data.FIXMEDINS_NAME;
            HOSP_LV=data.HOSP_LV;
            ADM_TIME=string.IsNullOrEmpty(data.ADM_TIME)?null: DateTime.Parse(data.ADM_TIME);//入院时间
            TRUM_TIME = string.IsNullOrEmpty(data.TRUM_TIME) ? null : DateTime.Parse(data.TRUM_TIME);//受伤时间
            TRUM_SITE=data.TRUM_SITE;//受伤地点
            TRUM_REA=data.TRUM_REA;//受伤原因
            CHK_PAY_FLAG=data.CHK_PAY_FLAG;//审核支付标志
            AGNTER_NAME=data.AGNTER_NAME;//经办人姓名
            AGNTER_CERT_TYPE=data.AGNTER_CERT_TYPE;//经办人证件类型
            AGNTER_CERTNO=data.AGNTER_CERTNO;//经办人证件号码
            AGNTER_TEL=data.AGNTER_TEL;//经办人联系电话
            AGNTER_ADDR=data.AGNTER_ADDR;//经办人联系地址
            AGNTER_RLTS=data.AGNTER_RLTS;
            // Start and end dates are parsed separately, and nothing here checks that the end date
            // comes after the start date.
            BEGNDATE = string.IsNullOrEmpty(data.BEGNDATE) ? null : DateTime.Parse(data.BEGNDATE);//起始日期
            ENDDATE = string.IsNullOrEmpty(data.ENDDATE) ? null : DateTime.Parse(data.ENDDATE);//结束日期
            MEMO=data.MEMO;//备注
        }
    }
}
