/*
 * Delegate signature for handlers receiving the sender and a PanelSearchingEventArgs instance.
 */
namespace RenneZa.Controls.Component
{
    public delegate void PanelSearchingEventHandler(object sender, PanelSearchingEventArgs args);
}
