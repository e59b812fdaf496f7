namespace RenneZa.His.Plug.GuiZhou.Operations
{
    /// <summary>
    /// Operations GzOrgYbPlug's reversal passes to InitBuss, whose first argument in this program is the
    /// centre's area type (0 the hospital's own centre): a registration is cancelled at the centre that
    /// holds it, the hospital's own.
    /// </summary>
    public static class OperationItem
    {
        public const int CancelRegister = 0;
        public const int CancelZYRegister = 0;
    }
}
