using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Common;
using System.Windows.Markup;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class EditRaldaVioYWSHBeiAnFgmVM : ModalViewModel
    {



        /// <summary>
        /// Copies every field from a runtime-bound source, so a misspelled or absent member fails
        /// only when this runs. Fields are assigned one by one, so an exception partway leaves the
        /// earlier ones already changed. Date fields must arrive as strings: null or "" becomes
        /// null, and anything else goes through DateTime.Parse with the current culture, which
        /// throws FormatException on text it cannot read.
        /// </summary>
        public void SetData(dynamic data)
        {

            // Assigned as-is through the dynamic binder, so the source value must convert
            // implicitly to this property's type or the assignment throws at runtime.
            this.DCLA_SOUC = data.@DCLA_SOUC;

            /// <summary>
            /// 参保人员类型
            /// </summary>
            this.INSUTYPE = data.@INSUTYPE;

            /// <summary>
            /// 人员编号
            /// </summary>
            this.PSN_NO = data.@PSN_NO;

            // Passed through unconverted like the other non-date fields; only the date fields get
            // a blank check.
            this.PSN_INSU_RLTS_ID = data.@PSN_INSU_RLTS_ID;

            /// <summary>
            /// 证件类型
            /// </summary>
            this.PSN_CERT_TYPE = data.@PSN_CERT_TYPE;

            /// <summary>
            /// 证件号码
            /// </summary>
            this.CERTNO = data.@CERTNO;

            /// <summary>
            /// 人员姓名
            /// </summary>
            this.PSN_NAME = data.@PSN_NAME;

            /// <summary>
            /// 性别
            /// </summary>
            this.GEND = data.@GEND;

            /// <summary>
            /// 民族
            /// </summary>
            this.NATY = data.@NATY;

            /// <summary>
            /// 出生日期
            /// </summary>
            this.BRDY = string.IsNullOrEmpty(data.@BRDY) ? null : DateTime.Parse(data.@BRDY);

            /// <summary>
            /// 联系电话
            /// </summary>
            this.TEL = data.@TEL;

            /// <summary>
            /// 通讯地址
            /// </summary>
            this.ADDR = data.@ADDR;

            /// <summary>
            /// 参保地医保区划
            /// </summary>
            this.INSU_ADMDVS = data.@INSU_ADMDVS;

            /// <summary>
            /// 医师编码
            /// </summary>
            this.EMP_NO = data.@EMP_NO;

            /// <summary>
            /// 医师姓名
            /// </summary>
            this.EMP_NAME = data.@EMP_NAME;

            /// <summary>
            /// 定点医药机构所属医保区划
            /// </summary>
            this.MDTRTAREA_ADMDVS = data.@MDTRTAREA_ADMDVS;

            /// <summary>
            /// 定点医药机构编号
            /// </summary>
            this.FIXMEDINS_CODE = data.@FIXMEDINS_CODE;

            /// <summary>
            /// 定点医药机构名称
            /// </summary>
            this.FIXMEDINS_NAME = data.@FIXMEDINS_NAME;

            /// <summary>
            /// 医院等级
            /// </summary>
            this.HOSP_LV = data.@HOSP_LV;

            /// <summary>
            /// 登记时间
            /// </summary>
            this.ADM_TIME = string.IsNullOrEmpty(data.@ADM_TIME) ? null : DateTime.Parse(data.@ADM_TIME);

            /// <summary>
            /// 离院时间
            /// </summary>
            this.TRUM_TIME = string.IsNullOrEmpty(data.@TRUM_TIME) ? null : DateTime.Parse(data.@TRUM_TIME);

            /// <summary>
            /// 离院去向
            /// </summary>
            this.TRUM_SITE = data.@TRUM_SITE;

            /// <summary>
            /// 离院原因
            /// </summary>
            this.TRUM_REA = data.@TRUM_REA;

            // Copied without any check or conversion, so a null here reaches the property
            // unchanged and must be something the property's type accepts.
            this.CHK_PAY_FLAG = data.@CHK_PAY_FLAG;

            /// <summary>
            /// 经办人姓名
            /// </summary>
            this.AGNTER_NAME = data.@AGNTER_NAME;

            /// <summary>
            /// 经办人证件类型
            /// </summary>
            this.AGNTER_CERT_TYPE = data.@AGNTER_CERT_TYPE;

            /// <summary>
            /// 经办人证件号码
            /// </summary>
            this.AGNTER_CERTNO = data.@AGNTER_CERTNO;

            /// <summary>
            /// 经办人联系电话
            /// </summary>
            this.AGNTER_TEL = data.@AGNTER_TEL;

            /// <summary>
            /// 经办人地址
            /// </summary>
            this.AGNTER_ADDR = data.@AGNTER_ADDR;

            /// <summary>
            /// 经办人与参保人关系
            /// </summary>
            this.AGNTER_RLTS = data.@AGNTER_RLTS;

            /// <summary>
            /// 待遇开始时间
            /// </summary>
            this.BEGNDATE = string.IsNullOrEmpty(data.@BEGNDATE) ? null : DateTime.Parse(data.@BEGNDATE);

            /// <summary>
            /// 待遇截止时间
            /// </summary>
            this.ENDDATE = string.IsNullOrEmpty(data.@ENDDATE) ? null : DateTime.Parse(data.@ENDDATE);

            /// <summary>
            /// 备注
            /// </summary>
            this.MEMO = data.@MEMO;
        }
    }
}
