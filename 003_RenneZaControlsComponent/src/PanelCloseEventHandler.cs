/*
 * Delegate signature for handlers receiving the sender and a plain EventArgs.
 */
using System;

namespace RenneZa.Controls.Component
{
    public delegate void PanelCloseEventHandler(object sender, EventArgs args);
}
