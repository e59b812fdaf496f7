using System;
using System.Collections;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Loads the code tables of Resource1 into PyCode/WbCode and the static dic that getCode reads.
    /// </summary>
    public partial class PyWbCode
    {
        /// <summary>
        /// Rows getCode walks through.
        /// </summary>
        private const int DicRows = 6771;

        static PyWbCode()
        {
            new PyWbCode();
        }

        /// <summary>
        /// 汉字 → 拼音全码
        /// </summary>
        public Hashtable PyCode { get; set; }

        /// <summary>
        /// 汉字 → 五笔码
        /// </summary>
        public Hashtable WbCode { get; set; }

        /// <summary>
        /// Reads both tables (one "character code" pair a line) and rebuilds dic: column 0 the
        /// character, 1 the pinyin initial, 2 the full pinyin, 3 the Wubi code. Unused rows hold
        /// empty strings.
        /// </summary>
        public void Setting(string pycode, string wbcode)
        {
            Fill(PyCode, pycode);
            Fill(WbCode, wbcode);
            var table = new string[DicRows, 4];
            int row = 0;
            foreach (DictionaryEntry entry in PyCode)
            {
                if (row == DicRows) break;
                string py = (string)entry.Value;
                table[row, 0] = (string)entry.Key;
                table[row, 1] = py.Substring(0, 1);
                table[row, 2] = py;
                table[row, 3] = WbCode[entry.Key] as string ?? "";
                row++;
            }
            for (; row < DicRows; row++)
            {
                table[row, 0] = table[row, 1] = table[row, 2] = table[row, 3] = "";
            }
            dic = table;
        }

        private static void Fill(Hashtable target, string text)
        {
            foreach (string line in (text ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    target[parts[0]] = parts[1];
                }
            }
        }
    }
}
