/*
 * Defines enums for output keys, statuses, validation kinds and context data keys, plus an
 * interface that checks whether commands, sign-in and flags are enabled, builds context and
 * management panels, and returns a string dictionary for a code.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Model
{

    public enum OutputProperty
    {
        YiBaoId = 0,
        DataCenterCode=1,
        IsUseGeRen=2,
        DeleteApplyList=3,
        ChuYuanType=4,
        DeleteApplyInfoStr=5
    }

    public enum YBStatus
    {
        Init = 0,
        ChuYuan = 1,
        ChuYuanUndo =2,
        ChuYuanJieSuan = 3,
    }
    /// <summary>
    /// Members have no explicit values, so ZhuYuanPatientInfo is 0 and ZhuYuanDengJi is 1;
    /// reordering them swaps those numbers.
    /// </summary>
    public enum YBValidateType
    {
        ZhuYuanPatientInfo,
        ZhuYuanDengJi
    }

    /// <summary>
    /// 初始化需要的数据，含在上下文中的数据Key
    /// </summary>
    public enum YBDataProperty
    {
        /// <summary>
        /// Context keys are numbered from 2000, so they never collide with InputProperty values,
        /// which run from 1000 to 1033.
        /// </summary>
        Patient = 2000,                       // 单个病人 YBPatient
        Patients=2001,                        // 病人列表 List<YBPatient>
        YBInputParameters=2002                //医保输入参数 List<YBInputPropertyGroup>
    }

    public interface IYBStaticInterface
    {
        bool StaticCheckCommandEnable(YBCommand command, Object data);

        YBContextPanel BuildContextPanel(Object data=null);

        /// <summary>
        /// 上传病案首页信息
        /// </summary>
        /// <param name="detail"></param>
        void BuildCaseCostDetail(YBUploadCostDetail detail);

        bool StaticCheckSignEnable();

        Fragment BuildManagePanel(Object data=null);

        Dictionary<string, string> GetDictByCode(String code);

        bool CheckFlag(YBFlagCheck flagCheck, object parameter);

        void InitDuiZhang(YBDuiZhangVMBase duiZhangVmBase);
    }
}
