namespace RenneZa.His.YiBao.Plug
{
    /// <summary>
    /// The key of a group of cost items taken by prescription number (the plug-ins build their
    /// upload text one prescription at a time).
    /// </summary>
    public class GroupKey<T>
    {
        public T prescriptionNo { get; set; }
    }
}
