/*
 * Holds one report parameter: name, type, format string and a flag, stored through
 * DictionaryModel's GetValue/SetValue. Its SQL and script text live in two AvalonEdit
 * TextDocuments, and Sql and Script are string views over them. Editors bound to SqlDocument or
 * ScriptDocument and code using the strings therefore share the same text.
 */
using ICSharpCode.AvalonEdit.Document;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Model;

namespace RenneZa.His.Common.Fragments.Report
{
    public class ReportParam : DictionaryModel
    {
        public ReportParam()
        {
            // Both documents must exist before Sql or Script is used, since those accessors
            // dereference them without checks.
            SqlDocument = new TextDocument();
            ScriptDocument = new TextDocument();
        }

        public string Name { get => (string)GetValue(); set => SetValue(value); }
        public string Type { get => GetString(); set => SetValue(value); }
        public string Sql
        {
            get => SqlDocument.Text;
            set
            {
                // A null value becomes empty text, so reading Sql back yields "" rather than null.
                if (string.IsNullOrEmpty(value))
                {
                    SqlDocument.Text = "";
                }
                else
                {
                    SqlDocument.Text = value;
                }
            }
        }

        public string Script
        {
            get => ScriptDocument.Text;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ScriptDocument.Text = "";
                }
                else
                {
                    ScriptDocument.Text = value;
                }
            }
        }

        public string FormatString { get => GetString(); set => SetValue(value); }

        public TextDocument SqlDocument { get => (TextDocument)GetValue(); set => SetValue(value); }

        public TextDocument ScriptDocument { get => (TextDocument)GetValue(); set => SetValue(value); }

        public bool UseParentParam { get => GetBool(); set => SetValue(value); }
    }
}
