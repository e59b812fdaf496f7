using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// The case documents of a billed patient with the settlement's sum, for download.
    /// </summary>
    public partial class ExportCaseModalFgm : DialogFragmentModal
    {
        public ExportCaseModalFgm()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// What the download dialog shows: the hospital and patient, the settlement's sum and the case rows.
    /// </summary>
    public class ExportCaseModalVM : ModalViewModel
    {
        public ExportCaseModalVM()
        {
            this.Title = "病历单据下载";
        }

        public string Header
        {
            get { return this.GetString("Header"); }
            set { this.SetValue(value, "Header"); }
        }

        public string SumText
        {
            get { return this.GetString("SumText"); }
            set { this.SetValue(value, "SumText"); }
        }

        public DataTable CaseTable
        {
            get { return (DataTable)this.GetValue("CaseTable"); }
            set { this.SetValue(value, "CaseTable"); }
        }
    }

    /// <summary>
    /// Download of a billed patient's case documents: the dialog lists them with the settlement's sum;
    /// on OK the list is saved as a CSV file the user chooses.
    /// </summary>
    internal class ExportCaseModal
    {
        private readonly DataTable _table;
        private readonly string _patientNo;
        private readonly string _header;
        private readonly string _sumText;

        public ExportCaseModal(List<PatientBillingDetailCase> cases, PatientBillingDetail.Sum sum, string hospitalName, string patientNo)
        {
            _patientNo = patientNo;
            _table = new DataTable();
            foreach (var key in cases.SelectMany(c => c.Keys).Distinct())
            {
                _table.Columns.Add(key);
            }
            foreach (var row in cases)
            {
                var dataRow = _table.NewRow();
                foreach (var pair in row)
                {
                    dataRow[pair.Key] = pair.Value?.ToString();
                }
                _table.Rows.Add(dataRow);
            }
            _header = hospitalName + "  " + patientNo;
            _sumText = string.Join("  ", sum.Select(p => p.Key + "：" + p.Value));
        }

        public Task ShowAsync()
        {
            var fgm = new ExportCaseModalFgm();
            fgm.Model.Header = _header;
            fgm.Model.SumText = _sumText;
            fgm.Model.CaseTable = _table;
            var dialog = new FragmentDialogWindow(fgm, null);
            if (dialog.ShowDialog() == true)
            {
                var saveDialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = _patientNo + "_病历单据.csv",
                    DefaultExt = ".csv",
                    AddExtension = true,
                    RestoreDirectory = true,
                    Filter = "CSV文件(*.csv)|*.csv"
                };
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    File.WriteAllLines(saveDialog.FileName, ToCsvLines(), Encoding.UTF8);
                }
            }
            return Task.CompletedTask;
        }

        private IEnumerable<string> ToCsvLines()
        {
            var columns = _table.Columns.Cast<DataColumn>().ToList();
            yield return string.Join(",", columns.Select(c => Quote(c.ColumnName)));
            foreach (DataRow row in _table.Rows)
            {
                yield return string.Join(",", columns.Select(c => Quote(row[c]?.ToString())));
            }
        }

        private static string Quote(string value)
        {
            value = value ?? "";
            return value.Contains(",") || value.Contains("\"") || value.Contains("\n") ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
