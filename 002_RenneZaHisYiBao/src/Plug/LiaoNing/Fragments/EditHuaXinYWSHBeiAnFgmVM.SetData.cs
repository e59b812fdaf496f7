/*
 * Fills the editing view model's properties from a loosely typed record, copying each named member
 * as a string and turning the date members into DateTime values, or null when they are blank.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class EditHuaXinYWSHBeiAnFgmVM : ModalViewModel
    {

        /// <summary>
        /// Each member is looked up by its name at runtime through dynamic binding, so a misspelled
        /// name or a non-string value fails only when this method runs, not at compile time. Text
        /// fields are assigned as they arrive, so null stays null. The four date fields (birth
        /// date, filing time, revocation time, and the start and end dates) go through the same
        /// check: a null or empty string gives null. Any other text is passed to DateTime.Parse,
        /// which reads it with the current culture and throws a FormatException on text it cannot
        /// read, leaving the properties set before it already filled.
        /// </summary>
        public void SetData(dynamic data)
        {
            //个人编码
            DCLA_SOUC = (string)data.个人编码;
            //险种类型
            INSUTYPE = (string)data.险种类型;
            //统筹区编码
            PersonNo = (string)data.统筹区编码;            
            //人员险种关系Id
            PSN_INSU_RLTS_ID = (string)data.人员险种关系Id;
            //证件类型
            PSN_CERT_TYPE = (string)data.证件类型;
            //证件号码
            CERTNO = (string)data.证件号码;
            //人员姓名
            PSN_NAME = (string)data.人员姓名;
            //性别
            GEND = (string)data.性别;
            //民族
            NATY = (string)data.民族;
            //出生日期
            BRDY = string.IsNullOrEmpty(data.出生日期) ? null : DateTime.Parse(data.出生日期);            
            //手机号
            Telephone = (string)data.手机号;
            //居住地址
            ADDR = (string)data.居住地址;
            //参保地行政区划
            INSU_ADMDVS = (string)data.参保地行政区划;
            //经办人编码
            EmployeeNumber = (string)data.经办人编码;
            //经办人姓名
            EMP_NAME = (string)data.经办人姓名;
            //待遇获得地类型
            MDTRTAREA_ADMDVS = (string)data.待遇获得地类型;
            //定点医药机构编号
            FIXMEDINS_CODE = (string)data.定点医药机构编号;
            //定点医药机构名称
            FIXMEDINS_NAME = (string)data.定点医药机构名称;
            //医院等级
            HOSP_LV = (string)data.医院等级;
            //备案时间
            ADM_TIME = string.IsNullOrEmpty(data.备案时间) ? null : DateTime.Parse(data.备案时间);
            //撤销时间
            TRUM_TIME = string.IsNullOrEmpty(data.撤销时间) ? null : DateTime.Parse(data.撤销时间);
            //撤销站点
            TRUM_SITE = (string)data.撤销站点;
            //撤销原因
            TRUM_REA = (string)data.撤销原因;
            //选择支付标识
            CHK_PAY_FLAG = (string)data.选择支付标识;            
            //授权人姓名
            AGNTER_NAME = (string)data.授权人姓名;
            //授权人证件类别
            AGNTER_CERT_TYPE = (string)data.授权人证件类别;
            //授权人证件号码
            AGNTER_CERTNO = (string)data.授权人证件号码;
            //授权人电话
            AGNTER_TEL = (string)data.授权人电话;
            //授权人地址
            AGNTER_ADDR = (string)data.授权人地址;
            //授权人身份
            AGNTER_RLTS = (string)data.授权人身份;
            //开始日期
            BEGNDATE = string.IsNullOrEmpty(data.开始日期) ? null : DateTime.Parse(data.开始日期);
            //终止日期
            ENDDATE = string.IsNullOrEmpty(data.终止日期) ? null : DateTime.Parse(data.终止日期);
            //备注
            MEMO = (string)data.备注;            
        }
    }
}
