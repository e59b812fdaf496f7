namespace RenneZa.His.YiBao.Constant
{
    /// <summary>
    /// Field names of the sale (receipt) documents the 3505 tab queries; each is sent by its name
    /// (ToString()), so only the names matter.
    /// </summary>
    public enum ReceiptDocumentFields
    {
        医院编号
    }
}
