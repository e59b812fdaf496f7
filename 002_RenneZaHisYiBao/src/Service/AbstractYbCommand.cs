/*
 * Defines the insurance command set, the flag checks and the callback event kinds; none of these
 * enums sets explicit values, so each member's number is its position counted from zero.
 */
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Service
{
    public enum YBCommand
    {
        自费转医保,
        医保转自费,
        预结算,
        费用重传,
        打印结算单,
        已上传费用查看,
        出院诊断上传,
        医保强制转自费,
        就诊信息查询,
        结算信息查询,
        诊断信息查询,
        删除已上传费用,
        转院备案信息编辑,
        转院备案,
        转院备案撤销,
        撤销出院,
        就医特殊属性上传,
        就医特殊属性查询,
        明细审核事前分析,
        护理操作生命体征测量记录,
        /// <summary>
        /// Numbering continues here at 20, so inserting a member above shifts every later value.
        /// </summary>
        YB_NOTICE_START,
        YB_MZ_PRINT_ZSBL,
        YB_MZ_PRINT_JZJL,
    }
    public enum YBFlagCheck
    {
        CheckYuJieSuanCanChuYuan,
        CanZhuanYuanBeiAn,
        CanQueryOut,
        ZhuanYuanBeiAn
    }
    public enum YBCallbackEvent
    {
        None,
        BeginCommand,
        EndCommand
    }
}
