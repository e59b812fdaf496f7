/*
 * Four string constants naming document data-element type values.
 */
namespace RenneZa.DocView.Models
{
    public class DocDeType
    {
        public const string Macro = "MACRO";
        public const string Runtime = "RUNTIME";
        public const string Struct = "STRUCT";
        public const string Equation = "EQUATION";
    }
}
