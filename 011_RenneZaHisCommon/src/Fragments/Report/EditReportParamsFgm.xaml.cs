/*
 * Sets up a modal dialog for editing report parameters, whose two AvalonEdit editors, aeSql and
 * aeScript, each load syntax highlighting from the same embedded .xshd resource when that editor's
 * Loaded event fires.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Report
{
    public partial class EditReportParamsFgm : DialogFragmentModal
    {
        #region Stream
        public EditReportParamsFgm()
        {
            InitializeComponent();
            // This handler runs every time Loaded fires, so the definition is re-read and
            // reassigned on each load.
            aeSql.Loaded += (sender, args) =>
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenneZa.His.Common.Resources.用于MSSQL的高亮显示.xshd")
                )
                {
                    using (XmlTextReader reader = new XmlTextReader(s))
                    {
                        // HighlightingLoader.Load parses the XSHD and resolves any referenced
                        // definitions through the shared HighlightingManager.Instance.
                        aeSql.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader.Load(reader, ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance);
                    }
                }
            };
            // The script editor loads its own copy of the same SQL definition.
            aeScript.Loaded += (sender, args) =>
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenneZa.His.Common.Resources.用于MSSQL的高亮显示.xshd")
                )
                {
                    using (XmlTextReader reader = new XmlTextReader(s))
                    {
                        aeScript.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader.Load(reader, ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance);
                    }
                }
            };
        }
        #endregion
    }
}
