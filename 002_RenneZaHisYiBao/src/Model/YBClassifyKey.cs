namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Insurance types by plug-in id (the value YBType holds). HZDBLGZ2 is the second Guizhou interface,
    /// GzWelriRenYbPlug (5202), whose settlement rows the settlement search reads in their own shape.
    /// </summary>
    public enum YBClassifyKey
    {
        HZDBLGZ2 = 5202,
    }
}
