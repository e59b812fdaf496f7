/*
 * A plain holder carrying one untyped payload.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public class Call2507Args
    {
        /// <summary>
        /// Typed as object, so any value, including null, fits.
        /// </summary>
        public object Data { get; set; }
    }
}
