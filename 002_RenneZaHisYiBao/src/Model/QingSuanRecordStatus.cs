namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Status of a stored clearing record (YbQingSuanRecord.Status). The other clearing page stores 0 for a
    /// clearing the insurance centre accepted.
    /// </summary>
    public enum QingSuanRecordStatus
    {
        Success = 0,
    }
}
