/*
 * Writes an export as up to four GB2312 text files: the main ".041" file and sibling ".kc21",
 * ".kc22" and ".kc24" files.
 */
using Microsoft.Win32;
using System.IO;
using System.Text;
using System;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common.HisCache;
using Newtonsoft.Json;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// All four line sets are awaited in turn before any file is written, and a null or empty
        /// set skips its file.
        /// </summary>
        private async void ExportN041File(string filePath)
        {
            var n041Items = await BuildN041Data(true);
            var kc21Items = await GetKC21Text();
            var kc22Items = await GetKC22Text();
            var kc24Items = await BuildKC24LinesAsync();
            if (n041Items?.Count > 0)
            {
                // AppendAllLines adds to an existing file rather than replacing it.
                File.AppendAllLines(filePath, n041Items, Encoding.GetEncoding("GB2312"));
            }

            if (kc21Items?.Count > 0)
            {
                // The sibling path swaps ".041" for the suffix, so "out.041" becomes "out.kc21".
                File.AppendAllLines(filePath.Replace(".041", ".kc21"), kc21Items, Encoding.GetEncoding("GB2312"));
            }

            if (kc22Items?.Count > 0)
            {
                File.AppendAllLines(filePath.Replace(".041", ".kc22"), kc22Items, Encoding.GetEncoding("GB2312"));
            }

            if (kc24Items?.Count > 0)
            {
                File.AppendAllLines(filePath.Replace(".041", ".kc24"), kc24Items, Encoding.GetEncoding("GB2312"));
            }
        }
    }
}
