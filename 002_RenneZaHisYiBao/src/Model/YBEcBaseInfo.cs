/*
 * Carries the data of one electronic credential: a token, the holder's name and ID details, a QR
 * code, insurance organisation, authorisation and business numbers, and how identity was
 * confirmed.
 */
namespace RenneZa.His.YiBao.Model
{
    public class YBEcBaseInfo
    {
        /// <summary>
        /// Each private field backs one property with a plain get and set. No property validates or
        /// formats its value, so IdType holds whichever code string the caller assigns.
        /// </summary>
        private string _ecToken;

        private string _userName;

        private string _idNo;

        private string _idType;

        private string _ecQrCode;

        private string _insuOrg;

        private string _authNo;

        private string _outBizNo;

        /// <summary>
        /// As a bool field, it is false until something sets it.
        /// </summary>
        private bool _isFaceScan;

        /// <summary>
        /// 电子凭证token
        /// </summary>
        public string EcToken
        {
            get { return _ecToken; }
            set { _ecToken = value; }
        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdNo
        {
            get { return _idNo; }
            set { _idNo = value; }
        }

        /// <summary>
        /// 证件类型 01 身份证 02、驾驶证 03、军人证 04、户口簿 05、社会保障卡 06、港澳通行证 07、台湾通行证 09、外国护照 10、外国人永居证 11、其他
        /// </summary>
        public string IdType
        {
            get { return _idType; }
            set { _idType = value; }
        }

        /// <summary>
        /// 电子健康码
        /// </summary>
        public string EcQrCode
        {
            get { return _ecQrCode; }
            set { _ecQrCode = value; }
        }

        /// <summary>
        /// 参保人机构号
        /// </summary>
        public string InsuOrg
        {
            get { return _insuOrg; }
            set { _insuOrg = value; }
        }

        /// <summary>
        /// 通知公共服务产生的授权码
        /// </summary>
        public string AuthNo
        {
            get { return _authNo; }
            set { _authNo = value; }
        }

        /// <summary>
        /// Plain string with no description; this class neither produces nor checks its value.
        /// </summary>
        public string OutBizNo
        {
            get { return _outBizNo; }
            set { _outBizNo = value; }
        }

        /// <summary>
        /// 身份认证结果_标识 【true】人脸识别完成，【false】表示通过其他方式完成身份认证  为了兼容老的业务流程，无此字段默认为【false】
        /// </summary>
        public bool IsFaceScan
        {
            get { return _isFaceScan; }
            set { _isFaceScan = value; }
        }

    }
}
