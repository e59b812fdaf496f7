namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Status of a catalogue mapping row (its "status" column), as the item-mapping page's comment gives
    /// the codes: 1 待申请, 3 已对照 (4 完成对照, 5 申请取消 are not used by name).
    /// </summary>
    public enum YBMuluMappingStatus
    {
        待申请对照 = 1,
        已对照 = 3,
    }
}
