/*
 * Filters the compared fare rows by status and keyword into FareCompareDatas and reports how many
 * matched. It also evaluates arithmetic expression strings through a DataTable.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
public partial class PatientFareCompareViewModel : ListViewModel<ExpandoObject>
{
    public PatientFareCompareViewModel()
    {
    }

    /// <summary>
    /// 过滤费用数据
    /// </summary>
    private void FilterFareDatas()
    {
        // A null or empty source returns early and leaves FareCompareDatas unchanged.
        if ((this.CompareDatasource?.Count ?? 0) == 0) return;
        var source = new ObservableCollection<dynamic>();
        foreach (dynamic item in this.CompareDatasource)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.StatusValue))
                {
                    // The status filter applies only when StatusValue is set.
                    if (item.Status != this.StatusValue) continue;
                }
                if (string.IsNullOrEmpty(this.FilterKey)) source.Add(item);
                else
                {
                    string name1 = item.hosName?.ToString();
                    string idCode = item.fyxmy?.ToString();
                    string jsCode = item.fyxm?.ToString();
                    // The keyword is a case-sensitive substring match against any of three fields.
                    // A null field makes Contains throw, and the empty catch then drops that row
                    // silently.
                    if (name1.Contains(this.FilterKey) || idCode.Contains(this.FilterKey) || jsCode.Contains(this.FilterKey))
                    {
                        source.Add(item);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        // A new collection replaces the bound one rather than editing it in place.
        this.FareCompareDatas = source;
        Messager?.Info(string.Format("符合条件记录数:{0}", source.Count));
    }

    internal static float CalcByDataTable(string expression)
    {
        DataTable dt = new DataTable();
        // Compute uses DataTable expression syntax, so "(2+3)*4" yields 20, which is then parsed
        // to a float.
        return float.Parse(dt.Compute(expression, "")?.ToString() ?? "");
    }
}
}
