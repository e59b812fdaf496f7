using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.Model;


namespace BribeFen.TDataDriver
{
    public class DataDriver
    {
        /// <summary>
        /// Danh sách các node
        /// </summary>
        public List<DataNode> Nodes { get; set; }
        /// <summary>
        /// danh sách quan hệ
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> DictMap { get; set; }
        /// <summary>
        /// Cache itemssource
        /// </summary>
        public Dictionary<string, List<object>> ItemsSourceCache { get; set; }
        /// <summary>
        /// Taọ đối tượng TExpandoObject
        /// </summary>
        public TExpandoObject DataContextObject { get; set; }
        /// <summary>
        /// Lấy ra IDictionary cho sử dụng
        /// </summary>
        public IDictionary<string, object> DataContext
        {
            get { return DataContextObject; }
        }
        /// <summary>
        /// Định nghĩa những phần được nhận dữ liệu
        /// </summary>
        public HashSet<string> FilterNode { get; set; }

        /// <summary>
        /// Hàm tạo
        /// </summary>
        public DataDriver()
        {
            // Nodes and DictMap are left null here. BuildInputArgs and Validate treat null Nodes
            // as having nothing to gather or check.
            ItemsSourceCache = new Dictionary<string, List<object>>();
            // FilterNode starts empty. Until ids are added, BuildInputArgs returns an empty set
            // and Validate returns true.
            FilterNode = new HashSet<string>();
        }

        #region logic driver
        /// <summary>
        /// build dữ liệu về dạng IDictionary
        /// </summary>
        public IDictionary<string, object> BuildInputArgs(bool isConvertValueToString)
        {
            var result = new Dictionary<string, object>();
            Nodes?.ForEach(node =>
            {
                // chỉ lấy các node được chọn
                if (!FilterNode.Contains(node.Id)) return;
                // dữ liệu đầu ra, không lấy đầu vào
                if (node.IsOutput) return;

                if ("object".Equals(node.DataType))
                {
                    // Results are keyed by ObjectRoot. If two selected nodes share a root, the
                    // later one in Nodes overwrites the earlier one.
                    result[node.ObjectRoot] = BuildObjectData(node.Children, node.Data, isConvertValueToString);
                }
                else if ("list".Equals(node.DataType))
                {
                    result[node.ObjectRoot] = BuildListData(node, node.DataList, isConvertValueToString);
                }

            });
            return result;
        }
        /// <summary>
        /// Xây dựng danh sách dữ liệu
        /// </summary>
        private List<IDictionary<string, object>> BuildListData(DataNode node, List<IDictionary<string, object>> list,
            bool isConvertValueToString)
        {
            var result = new List<IDictionary<string, object>>();
            list.ForEach(obj => result.Add(BuildObjectData(node.Children, obj, isConvertValueToString)));
            return result;
        }
        /// <summary>
        /// Xây dựng dữ liệu
        /// </summary>
        public static IDictionary<string, object> BuildObjectData(List<DataNodeField> fields, IDictionary<string, object> data,
            bool isConvertValueToString, IDictionary<string, object> initData = null, bool isNullValueToDefault = false)
        {
            // When initData is given, it is written into and returned rather than copied, so the
            // caller sees the converted fields appear in its own dictionary. Fields already in
            // initData that have no matching field code are left as they are.
            var result = initData ?? new Dictionary<string, object>();
            fields.ForEach(f =>
            {
                // loại dữ liệu đưa vào phải có mã code trùng khớp
                if (string.IsNullOrEmpty(f.Code)) return;
                // kiểm tra và cài đặt giá trị mặc định
                var value = data.ContainsKey(f.Code) ? data[f.Code] : null;
                // nếu cần set về mặc định 
                if (isNullValueToDefault && string.IsNullOrEmpty($"{value}")) value = f.DefaultValue;
                // Convert dữ liệu sang đúng kiểu
                var convertValue = BuildDataValue(f, isConvertValueToString, value);
                // Results are keyed by Code. If two fields share a code, the later one wins.
                result[f.Code] = convertValue;
            });
            return result;
        }
        /// <summary>
        /// Xây dựng dữ liệu cho kiểu dữ liệu datanode
        /// </summary>
        /// <param name="field"></param>
        /// <param name="isConvertValueToString">loại dữ liệu trả ra ngoài</param>
        /// <param name="defaultValue">giá trị mặc định khi value null</param>
        /// <returns>dữ liệu trả ra theo giá trị của node và isConvertValueToString</returns>
        public static object BuildDataValue(DataNodeField field, bool isConvertValueToString, object defaultValue = null)
        {
            // The defaultValue parameter holds the value being converted. It is not a fallback.
            var value = defaultValue;
            // The text form is taken once from the incoming value. Every parse below reads this
            // text, not a value changed earlier.
            string s_value = value?.ToString();
            // nếu cần chuyển dữ liệu về định dạng chuỗi
            if (isConvertValueToString)
            {
                // lấy định dạng hiển thị hay định dạng dữ liệu
                string format = !string.IsNullOrEmpty(field.GbFormat) ? field.GbFormat : field.Format;
                switch (field.Type)
                {
                    case "decimal":
                    case "number":
                    case "long":
                    case "boolean":
                        // chuyển đổi về trả về dữ liệu gốc
                        value = s_value;
                        break;
                    case "date":
                        // With no format, a date passes through unchanged. A DateTime therefore
                        // stays a DateTime even when text output was requested.
                        if (!string.IsNullOrEmpty(format))
                        {
                            // chuyển định dạng hiển thị nếu là dữ liệu kiểu date và chuỗi định dạng không rỗng
                            if (value is DateTime)
                            {
                                // giá trị là datetime thì chuyển đổi về chuỗi định dạng theo format
                                value = ((DateTime)value).ToString(format);
                            }
                            else
                            {
                                // convert gía trị ra date ở đây
                                var v = value as string;
                                if (v != null && !string.IsNullOrEmpty(v))
                                {
                                    // do chỉ có giá trị ngày mới pháp convert sang format datetime được
                                    DateTime dt;
                                    bool isSuccess = DateTime.TryParse(v, out dt);
                                    // If parsing fails, the original string is returned as
                                    // entered.
                                    if (isSuccess) value = dt.ToString(format);
                                }
                            }
                        }
                        break;
                    case "arrayObject":
                        // chuyển đổi về mảng dữ liệu
                        value = Newtonsoft.Json.JsonConvert.SerializeObject(value);
                        break;
                }
            }
            else
            {
                // nếu ko cần chuyển dữ liệu về định dạng chuỗi
                switch (field.Type)
                {
                    case "number":
                        // Int32.Parse throws on text like "1.5" or "3000000000". Empty or null
                        // input stays as it is.
                        if (!(value is int) && !string.IsNullOrEmpty(s_value))
                            value = Int32.Parse(s_value);
                        break;
                    case "decimal":
                        if (!(value is double) && !string.IsNullOrEmpty(s_value))
                        {
                            // double.Parse reads the text in the current culture and throws on
                            // text it cannot read.
                            double d_value = double.Parse(s_value);
                            // nếu có làm tròn thì làm tròn số trước
                            if (field.Precision > 0) d_value = Math.Round(d_value, field.Precision);
                            value = d_value;
                        }

                        break;
                    case "date":
                        // chuyển đỏi về dữ liệu ngày
                        var strDate = value as string;
                        if (strDate != null)
                        {
                            if (String.IsNullOrEmpty(strDate)) value = null;
                            else
                            {
                                DateTime dtDate;
                                // An unparsable date string is returned as the same string, not
                                // null.
                                if (DateTime.TryParse(strDate, out dtDate)) value = dtDate;
                            }
                        }
                        break;
                    case "long":
                        if (!(value is long) && !string.IsNullOrEmpty(s_value))
                            value = long.Parse(s_value);
                        break;
                    case "arrayObject":
                        // nếu không có dữ liệu về kiểu mảng dữ liệu
                        if (!(value is Dictionary<string, string>))
                            value = string.IsNullOrEmpty(s_value) ?
                                null : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(s_value);
                        break;
                    case "boolean":
                        if (!(value is bool))
                            value = string.IsNullOrEmpty(s_value) ? null : Boolean.Parse(s_value);
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// Tạo đối tượng dữ liệu mới từ đối tượng field
        /// </summary>
        public static IDictionary<string, object> NewObjectData(List<DataNodeField> fields, IDictionary<string, object> initData = null)
        {
            IDictionary<string, object> result = initData ?? new Dictionary<string, object>();
            foreach (var f in fields)
            {
                // loại dữ liệu đưa vào phải có mã code trùng khớp
                if (!string.IsNullOrEmpty(f.Code))
                {
                    string defaultValue = f.DefaultValue?.ToString();
                    // Each field starts from null, so the type checks below always pass and only
                    // DefaultValue decides the result.
                    object value = null;
                    switch (f.Type)
                    {
                        case "number":
                            if (!(value is int) && !string.IsNullOrEmpty(defaultValue))
                                value = Int32.Parse(defaultValue);
                            break;
                        case "decimal":
                            // Unlike BuildDataValue, the parsed default is not rounded to
                            // Precision.
                            if (!(value is int) && !string.IsNullOrEmpty(defaultValue))
                                value = Double.Parse(defaultValue);
                            break;
                        case "date":
                            // chuyển đỏi về dữ liệu ngày
                            var strDate = defaultValue;
                            if (strDate != null)
                            {
                                if (String.IsNullOrEmpty(strDate)) value = null;
                                else value = DateTime.Parse(strDate);
                            }
                            break;
                        case "long":
                            if (!(value is long) && !string.IsNullOrEmpty(defaultValue))
                                value = long.Parse(defaultValue);
                            break;
                        case "arrayObject":
                            // nếu không có dữ liệu về kiểu mảng dữ liệu
                            if (!(value is Dictionary<string, string>))
                                value = string.IsNullOrEmpty(defaultValue) ?
                                    null : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(defaultValue);
                            break;
                        case "boolean":
                            if (!(value is bool))
                                value = string.IsNullOrEmpty(defaultValue) ? null : Boolean.Parse(defaultValue);
                            break;
                    }
                    // Every field with a code gets an entry, null when it has no usable default.
                    // This overwrites any value already in initData.
                    result[f.Code] = value;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Kiểm tra các thành phần có đầy đủ thông tin hay không
        /// - ở danh sách dữ liệu, phải có đủ thông tin
        /// - ở dữ liệu thì chỉ các phần hợp lệ theo điều kiện nhập trước
        /// </summary>
        public bool Validate()
        {
            if (Nodes == null) return true;
            foreach (var node in Nodes)
            {
                if (FilterNode.Contains(node.Id))
                {
                    // Output nodes and nodes marked IsNotValidateData are never checked.
                    if (node.IsOutput || node.IsNotValidateData) continue;

                    if ("object".Equals(node.DataType))
                    {
                        // Data that is not a TExpandoObject carries no error state and counts as
                        // valid.
                        TExpandoObject eo = node.Data as TExpandoObject;
                        if (eo != null && eo.HasErrors)
                        {
                            // The check stops at the first record with errors.
                            return false;
                        }
                    }
                    else if ("list".Equals(node.DataType))
                    {
                        var data = node.DataList;
                        foreach (var item in data)
                        {
                            // List items that are not TExpandoObject are not checked.
                            TExpandoObject eo = item as TExpandoObject;
                            if (eo != null && eo.HasErrors)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
