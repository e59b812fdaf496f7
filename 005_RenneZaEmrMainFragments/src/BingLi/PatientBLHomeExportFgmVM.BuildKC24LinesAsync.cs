/*
 * Builds the text lines for a settlement-record export and fills per-category cost amounts into a
 * patient dictionary. BuildKC24LinesAsync fetches records with BuildQueryData, can emit a header
 * row, adds organization and insurance center codes to each record, and writes the values in
 * _KC24Fields order. FillN41CostDetailAsync zeroes the fixed cost keys, then overwrites them with
 * the amounts returned for the patient.
 */
using RenneZa.Common.Fragments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;
using RenneZa.Common;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows;
using System.Net.Http;
using System.IO.Compression;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using RenneZa.His.YiBao;
using RenneZa.His.Dip;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病例信息
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private const string FieldSeparator = "<field separator>";
        private const string QuoteMark = "<quote mark>";
        private const string EscapedQuoteMark = "<escaped quote mark>";
        private const string QuoteAndSeparator = "<quote mark and separator>";
        private const string StrippedText = "<stripped text>";

        private const string OrgCodeField = "<org code field>";
        private const string OrgNameField = "<org name field>";
        private const string YBCenterCodeField = "<insurance center code field>";

        private const string N41ItemKeyField = "<cost item key field>";
        private const string N41AmountField = "<cost amount field>";

        /// <summary>
        /// Keys set to zero before amounts are filled, so categories missing from the returned map
        /// still appear with 0.
        /// </summary>
        private static readonly string[] _N41CostKeys = new string[]
        {
            "<cost key 1>", "<cost key 2>", "<cost key 3>", "<cost key 4>",
            "<cost key 5>", "<cost key 6>", "<cost key 7>", "<cost key 8>",
            "<cost key 9>", "<cost key 10>", "<cost key 11>", "<cost key 12>",
            "<cost key 13>", "<cost key 14>", "<cost key 15>", "<cost key 16>",
            "<cost key 17>", "<cost key 18>", "<cost key 19>", "<cost key 20>",
            "<cost key 21>", "<cost key 22>", "<cost key 23>", "<cost key 24>",
            "<cost key 25>", "<cost key 26>", "<cost key 27>", "<cost key 28>"
        };

        /// <summary>
        /// 生成结算记录导出行
        /// </summary>
        private async Task<List<string>> BuildKC24LinesAsync()
        {
            List<dynamic> records = await PatientCaseInfoApi.ListKC24(BuildQueryData());
            List<string> lines = new List<string>();
            if (IsExportHeader)
            {
                string header = "";
                foreach (string field in _KC24Fields)
                {
                    // Every field, the last included, is followed by a separator, matching the
                    // trailing separator on data lines.
                    header = header + field + FieldSeparator;
                }
                lines.Add(header);
            }
            for (int i = 0; i < records.Count; i++)
            {
                IDictionary<string, object> values = records[i];
                // The organization and center values are written into each record before the field
                // loop, so they export like ordinary fields if their names appear in _KC24Fields.
                values[OrgCodeField] = RenneZa.His.Common.His.his.PointOrgCode;
                values[OrgNameField] = RenneZa.His.Common.His.his.PointOrgName;
                values[YBCenterCodeField] = RenneZa.His.Common.His.his.YBCenterCode;
                string line = "";
                foreach (string field in _KC24Fields)
                {
                    // Values are looked up by the upper-cased field name; a null value gives null
                    // here and falls to the empty branch.
                    string value = values[field.ToUpper()]?.ToString();
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Escaping runs before the quoting test, so the test sees the escaped
                        // text.
                        value = value.Replace(QuoteMark, EscapedQuoteMark);
                        // A value is quoted if it contains the separator or quote mark, or if its
                        // field is listed in _StringFields, even when the text is plain.
                        if (value.Contains(FieldSeparator) || value.Contains(QuoteMark) || _StringFields.Contains(field.ToUpper()))
                        {
                            line = line + QuoteMark + value + QuoteAndSeparator;
                        }
                        else
                        {
                            line = line + value + FieldSeparator;
                        }
                    }
                    else
                    {
                        // Null or empty values still add a separator, keeping later columns in
                        // their positions.
                        line += FieldSeparator;
                    }
                }
                // StrippedText is removed from the whole finished line, separators and quotes
                // included.
                lines.Add(line.Replace(StrippedText, ""));
            }
            return lines;
        }

        /// <summary>
        /// 填充费用分类金额
        /// </summary>
        private static async Task FillN41CostDetailAsync(string patientCode, IDictionary<string, object> detail)
        {
            // The map is fetched before any key is zeroed, so if this call throws, detail is left
            // unchanged.
            var costs = await RenneZa.Api.V2.His.Api.ZyPrescriptionDetailApi.FindPatientN41CostMap(RenneZa.His.Common.His.his.HospitalCode, patientCode);
            foreach (string key in _N41CostKeys)
            {
                detail[key] = decimal.Zero;
            }
            foreach (var cost in (dynamic)costs)
            {
                IDictionary<string, object> values = cost;
                // Concatenating with "" turns a null amount into an empty string, which
                // decimal.Parse rejects; an item key outside _N41CostKeys is added as a new entry.
                detail[(string)values[N41ItemKeyField]] = decimal.Parse(values[N41AmountField] + "");
            }
        }
    }
}
