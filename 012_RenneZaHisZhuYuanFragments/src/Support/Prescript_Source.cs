namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// Where the prescriptions of the trace-code dialog (017's YfSendDrugBindTracingFragment, its mzZyType)
    /// come from: 017's inpatient dispensing and refund pages pass 2 (outpatient 1).
    /// </summary>
    public enum Prescript_Source
    {
        ZhuYuanPa = 2,
    }
}
