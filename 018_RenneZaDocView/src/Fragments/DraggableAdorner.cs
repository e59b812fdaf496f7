/*
 * An adorner that attaches to a UI element and adds nothing beyond the base Adorner.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace RenneZa.DocView.Fragments
{
    public class DraggableAdorner:Adorner
    {
		public DraggableAdorner(UIElement adornedElement):base(adornedElement)
		{
		}
    }
}
