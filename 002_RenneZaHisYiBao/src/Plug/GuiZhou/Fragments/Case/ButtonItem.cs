namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// The parameter a row button hands to its command: the row it stands on.
    /// </summary>
    public class ButtonItem
    {
        public object Item { get; set; }
    }
}
