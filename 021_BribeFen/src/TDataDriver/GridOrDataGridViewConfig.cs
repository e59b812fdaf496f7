/*
 * Holds layout settings for a grid or data-grid view, filled from JSON through Newtonsoft with
 * snake_case keys: row and column counts and sizes, label and control margins, and whether rows
 * may be added or deleted.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BribeFen.TDataDriver
{
    public class GridOrDataGridViewConfig
    {
        [JsonProperty("auto")]
        public bool Auto { get; set; } = false;
        [JsonProperty("rows_count")]
        public int RowsCount { get; set; }
        [JsonProperty("cols_count")]
        public int ColsCount { get; set; }
        [JsonProperty("row_height")]
        public double RowHeight { get; set; }
        [JsonProperty("label_width")]
        public double? LabelWidth { get; set; } = 0;
        [JsonProperty("col_width")]
        public double ColWidth { get; set; }
        /// <summary>
        /// Rows and Cols have no initializer, so they stay null when their keys are absent.
        /// </summary>
        [JsonProperty("rows")]
        public List<double> Rows { get; set; }
        [JsonProperty("cols")]
        public List<double> Cols { get; set; }
        [JsonProperty("label_margin_left")]
        public double LabelMarginLeft { get; set; }
        [JsonProperty("ctrl_margin_left")]
        public double CtrlMarginLeft { get; set; }
        [JsonProperty("ctrl_height")]
        public double CtrlHeight { get; set; }
        [JsonProperty("can_add")]
        public bool DataGridCanAdd { get; set; } = false;
        [JsonProperty("can_delete")]
        public bool DataGridCanDelete { get; set; } = false;
        /// <summary>
        /// With no JsonProperty attribute, the last three properties match their own names;
        /// DataGridRowHeight otherwise defaults to 25.
        /// </summary>
        public double DataGridRowHeight { get; set; } = 25;
        public List<double> GridRowsHeight { get; set; } = new List<double>();
        public List<double> GridColumnsWidth { get; set; } = new List<double>();
        public GridOrDataGridViewConfig()
        {
        }
    }
}
