/*
 * An AvalonDock layout document that carries an arbitrary object for matching it later.
 */
using Xceed.Wpf.AvalonDock.Layout;

namespace RenneZa.Emr.Main.Fragments
{
    public class CaseLayoutDocument : LayoutDocument
    {
        public object Tag { get; set; }
    }
}
