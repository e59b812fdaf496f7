/*
 * Models a request whose public string properties are written as XML elements under a "body" root,
 * each named as in its XmlElement attribute. The generic base ties this request to
 * BelviVexZPHAddFirstWatchBloodPressureResponse as its reply type. ServiceName gives a fixed name
 * that is not serialized. Validate runs the base rules first and then checks that the fields this
 * request needs are present. Every value, including pressures, age and date, is held as a string,
 * so nothing here checks a numeric or date format.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{

    /// <summary>
    /// 新增高血压管理首次血压测量记录请求
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHAddFirstWatchBloodPressureRequest : ZPHReqBase<BelviVexZPHAddFirstWatchBloodPressureResponse>
    {
        #region sdk生成接口必备

        /// <summary>
        /// 服务名称
        /// </summary>
        [XmlIgnore]
        public override string ServiceName
        {
            // The same constant is returned on every call, and XmlIgnore keeps it out of the
            // serialized body.
            get { return "Renneza.Api.Zonepubhealth.Request"; }
        }

        #endregion

        /// <summary>
        /// 机构编码
        /// </summary>
        [XmlElement(ElementName = "Jgbm")]
        public string Jgbm { get; set; }

        /// <summary>
        /// 档案号
        /// </summary>
        [XmlElement(ElementName = "Dah")]
        public string Dah { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "Xm")]
        public string Xm { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement(ElementName = "Xb")]
        public string Xb { get; set; }

        /// <summary>
        /// 居住地址
        /// </summary>
        [XmlElement(ElementName = "Jtzz")]
        public string Jtzz { get; set; }

        /// <summary>
        /// 收缩压
        /// </summary>
        [XmlElement(ElementName = "Ssy")]
        public string Ssy { get; set; }
 
        /// <summary>
        /// 舒张压
        /// </summary>
        [XmlElement(ElementName = "Szy")]
        public string Szy { get; set; }

        /// <summary>
        /// 随访医生1
        /// </summary>
        [XmlElement(ElementName = "Kfxt1")]
        public string Kfxt1 { get; set; }

        /// <summary>
        /// 随访医生2
        /// </summary>
        [XmlElement(ElementName = "Kfxt")]
        public string Kfxt { get; set; }

        /// <summary>
        /// 签字医生
        /// </summary>
        [XmlElement(ElementName = "Sjxt")]
        public string Sjxt { get; set; }
        
        /// <summary>
        /// 年龄
        /// </summary>
        [XmlElement(ElementName = "Nl")]
        public string Nl { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        [XmlElement(ElementName = "Czy")]
        public string Czy { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        [XmlElement(ElementName = "Gh")]
        public string Gh { get; set; }

        /// <summary>
        /// 见表日期
        /// </summary>
        [XmlElement(ElementName = "Jbrq")]
        public string Jbrq { get; set; }

        /// <summary>
        /// 身份证号码
        /// </summary>
        [XmlElement(ElementName = "IdCode")]
        public string IdCode { get; set; }

        /// <summary>
        /// 测量单位
        /// </summary>
        [XmlElement(ElementName = "CLDW")]
        public string CLDW { get; set; }

        public override void Validate()
        {
            // The base rules run before any field check in this method.
            base.Validate();
            // Each field is passed to ValidateRequired with the same name used for its XML
            // element. Kfxt1, Kfxt and Sjxt have no check here, so they may be left unset.
            RequestValidator.ValidateRequired("Jgbm", Jgbm);
            RequestValidator.ValidateRequired("Dah", Dah);
            RequestValidator.ValidateRequired("Xm", Xm);
            RequestValidator.ValidateRequired("Xb", Xb);
            RequestValidator.ValidateRequired("Jtzz", Jtzz);
            // The systolic and diastolic values are checked only for presence, not for range or
            // number form.
            RequestValidator.ValidateRequired("Ssy", Ssy);
            RequestValidator.ValidateRequired("Szy", Szy);
            RequestValidator.ValidateRequired("Nl", Nl);
            RequestValidator.ValidateRequired("Czy", Czy);
            RequestValidator.ValidateRequired("Gh", Gh);
            RequestValidator.ValidateRequired("Jbrq", Jbrq);
            RequestValidator.ValidateRequired("IdCode", IdCode);
            // A new field that must be present needs its own call added to this list.
            RequestValidator.ValidateRequired("CLDW", CLDW);
        }
    }
}
