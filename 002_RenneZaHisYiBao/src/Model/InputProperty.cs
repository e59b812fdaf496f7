using System;
using RenneZa.His.YiBao.Model;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Keys start at 1000, so they stay apart from YBDataProperty's 2000 range and cannot be
    /// confused with it.
    /// </summary>
    public enum InputProperty
    {
        YiLiaoType = 1000,
        UserId=1001,
        UserName=1002,
        OptDate=1003,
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
    }
}
