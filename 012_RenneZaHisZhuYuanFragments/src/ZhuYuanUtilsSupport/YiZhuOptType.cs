namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱操作类型 (the order operations the doctor and nurse stations send; its number goes out as YzdjOperType).
    /// </summary>
    public enum YiZhuOptType
    {
        DoctorAuth,
        DoctorCancle,
        DoctorDelete,
        DoctorAbolish,
        DoctorAbolishBack,
        DoctorStop,
        DoctorStopBack,
        DoctorSuspend,
        DoctorSuspendBack,
        DoctorReadjust,
        DoctorOptComplete,
        NurseCheck,
        NurseCheckSend,
        NurseSend,
        NurseCancle,
        NurseAbolish,
        NurseStop,
        NurseStopBack,
        Stop,
        StopAfterDate,
        StopImmediate,
        StopComplete,
        StopInvalid,
        StopReadjust,
        Doubt,
        HuSHangZhenDuan,
        ChexiaoHushizhenDuan,
        预停,
        预停审核,
    }
}
