/*
 * Declares four void methods. SetTmplContent takes a list of string dictionaries plus one merged
 * dictionary, and the other three each take a property name and template text.
 */
using System.Collections.Generic;

namespace RenneZa.DocView.Interface
{
    public interface IDeDocTmplDocument
    {
        void SetTmplContent(List<Dictionary<string, string>> tmplContentList, Dictionary<string, string> mergedCotent);

        void SetMergedTmplContentWithProperty(string propertyName, string tmplText);

        void SetTmplContentWithProperty(string propertyName, string tmplText);

        void ReplaceTmplContentWithProperty(string propertyName, string tmplText);
    }
}
