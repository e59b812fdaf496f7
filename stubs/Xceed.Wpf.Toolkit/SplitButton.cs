// Part of the stand-in for Xceed's WPF toolkit (not served): SplitButton, the toolkit's button with a
// drop-down part. The program only places it and hangs context menus on it, so it is a plain button.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class SplitButton : Button
    {
    }
}
