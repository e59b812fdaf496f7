// A stand-in for AvalonEdit (ICSharpCode.AvalonEdit), the WPF code editor, which is not served here for
// the project's use. The editor is a plain multi-line text box kept in step with its TextDocument; a
// syntax definition is read from its .xshd file and kept, but the text is not coloured.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(TextDocument), typeof(TextEditor), new FrameworkPropertyMetadata(null, OnDocumentChanged));

        private bool _syncing;

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.NoWrap;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Document = new TextDocument();
            TextChanged += (s, e) =>
            {
                if (_syncing || Document == null) return;
                _syncing = true;
                Document.Text = Text;
                _syncing = false;
            };
        }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            if (e.OldValue is TextDocument old) old.TextChanged -= editor.OnDocumentTextChanged;
            if (e.NewValue is TextDocument doc) doc.TextChanged += editor.OnDocumentTextChanged;
            editor.OnDocumentTextChanged(null, EventArgs.Empty);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            if (_syncing) return;
            _syncing = true;
            Text = Document?.Text ?? "";
            _syncing = false;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// The editor's text; TextChanged tells the editor showing it.
    /// </summary>
    public class TextDocument
    {
        private string _text = "";

        public event EventHandler TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                value = value ?? "";
                if (_text == value) return;
                _text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public interface IHighlightingDefinitionReferenceResolver
    {
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        /// <summary>
        /// Reads an .xshd syntax definition; the stand-in keeps its name only.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            reader.MoveToContent();
            if (reader.LocalName != "SyntaxDefinition") throw new XmlException("Not a syntax definition: " + reader.LocalName);
            return new XshdDefinition(reader.GetAttribute("name") ?? "");
        }

        private class XshdDefinition : IHighlightingDefinition
        {
            public XshdDefinition(string name) { Name = name; }
            public string Name { get; }
        }
    }
}
