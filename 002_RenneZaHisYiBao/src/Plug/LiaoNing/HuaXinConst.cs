namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// Keys and codes of the HuaXin card reading (HuaXinReadCard, HuaXinReadEc), written from
    /// their callers (this build's choices): the card read goes out as "Card01", the code
    /// HuaXinYbPlug.CallService sends through the card-reading entry point; the request's body
    /// key "BodyParam" and port key "com" are the ones the e-voucher read sends; the reply's
    /// fields are those HuaXinReadCard's summary lists.
    /// </summary>
    public static class HuaXinConst
    {
        public const string YB_BILLCODE_FROM_SELF = "Card01";
        public const string YB_API_READCARD_CODE = "读卡";
        public const string YB_SERVICE_API_1101_INVOKE_BODY_TAG = "BodyParam";
        public const string YB_FIXED_PARAM_FROM_SELF = "com";
        public const string YB_CA_CONFIG_TYPE_AUTO = "AUTO";
        public const string YB_PARAM_OUTPUT = "output";
        public const string YB_CAxx_ENABLED_COM_AUTO = "cardSn";
        public const string YB_PARAM_INSUPLC_ADMDVS = "insuplcAdmdvs";
        public const string YB_API_PARAM_CARD_NO = "cardNo";
        public const string YB_API_PARAM_CERTNO = "certno";
        public const string YB_API_PARAM_PSN_NAME = "psnName";
    }
}
