/*
 * Defines 34 input property keys numbered without gaps from 1000 to 1033; each value is explicit,
 * so reordering members changes no number.
 */
using System;
using RenneZa.His.YiBao.Model;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Model
{
    public enum InputProperty
    {
        YiLiaoType = 1000,
        UserId=1001,
        UserName=1002,
        OptDate=1003,
        /// <summary>
        /// OutputProperty also has YiBaoId, DataCenterCode and IsUseGeRen, but as 0, 1 and 2, so
        /// same-named members of the two enums differ in value.
        /// </summary>
        YiBaoId = 1004,
        DataCenterCode=1005,
        ZhuYuanNo=1006,
        IsUseGeRen=1007,
        ChosCode = 1008,
        ChosName =1009,
        IsShowInfo = 1010,
        MzOrZy = 1011,
        Action = 1012,
        Data = 1013,
        CommandParameter = 1014,
        AreaType = 1015,
        ShowErrorMsg = 1016,
        AutoReg = 1017,
        AutoToGetPatient = 1018,
        ReadCardType = 1019,
        ShowReadCardDialog = 1020,
        sfzh = 1021,
        queryWithCache = 1022,
        XZ = 1023,
        IS_DIAG_VALID = 1024,
        OP_MDTRT_CERT_NO = 1025,
        BaseGetPatient_ISREADIDENTITY = 1026,
        DbbSearchSetting = 1027,
        Authorization2 = 1028,
        获取医保门诊信息 = 1029,
        YB_NOTICE_TEXT = 1030,
        RuYuanDengJi = 1031,
        PatientName = 1032,
        ReadCard = 1033,
    }
}
