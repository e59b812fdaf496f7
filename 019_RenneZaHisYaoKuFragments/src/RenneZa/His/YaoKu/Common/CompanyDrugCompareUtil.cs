using System.Text;

namespace RenneZa.His.YaoKu
{
    /// <summary>
    /// Matches a drug of the trace platform's delivery bill with a local drug (stock-in import,
    /// YaoPinRuKuFragment.BtnSoldevex_Click.cs): texts are compared without blanks, case and the full-width/half-width
    /// difference; specifications also without their "*"/"×"/"x" separators.
    /// </summary>
    internal static class CompanyDrugCompareUtil
    {
        internal static bool CompareDrugName(object local, object bill) => Same(local, bill, false);

        internal static bool CompareApprovalNo(object local, object bill) => Same(local, bill, false);

        internal static bool CompareSpecification(object local, object bill) => Same(local, bill, true);

        private static bool Same(object local, object bill, bool dropSeparators)
        {
            var a = Normalize(local?.ToString(), dropSeparators);
            return a.Length > 0 && a == Normalize(bill?.ToString(), dropSeparators);
        }

        private static string Normalize(string text, bool dropSeparators)
        {
            var sb = new StringBuilder();
            foreach (var ch in text ?? "")
            {
                // Full-width forms (U+FF01..U+FF5E) map onto ASCII; the ideographic space is a blank.
                var c = ch >= '\uFF01' && ch <= '\uFF5E' ? (char)(ch - 0xFEE0) : ch == '\u3000' ? ' ' : ch;
                if (char.IsWhiteSpace(c) || (dropSeparators && (c == '*' || c == '×' || c == 'x' || c == 'X')))
                    continue;
                sb.Append(char.ToUpperInvariant(c));
            }
            return sb.ToString();
        }
    }

    /// <summary>Punctuation the stock-in import joins trace codes with.</summary>
    internal static class Unicode
    {
        internal const string COMMA = ",";
    }
}
