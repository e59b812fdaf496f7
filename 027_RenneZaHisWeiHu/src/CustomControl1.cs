/*
 * Defines a WPF control with no logic of its own, hidden from the designer toolbox, whose look
 * comes from a theme style.
 */
namespace RenneZa.His.WeiHu
{
    using System.Windows;
    using System.Windows.Controls;

    [System.ComponentModel.DesignTimeVisible(false)]
    public class CustomControl1 : Control
    {
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}
