/*
 * Delegate signature for handlers receiving the sender and a PanelOpeningEventArgs instance.
 */
namespace RenneZa.Controls.Component
{
    public delegate void PanelEventHandler(object sender, PanelOpeningEventArgs args);
}
