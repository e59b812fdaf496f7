using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CsvUploadViewModel
    {
        /// <summary>
        /// The state the CSV row upload (Upload(row)) hands to its field reader: the page and the row.
        /// </summary>
        private struct RowContext
        {
            public CsvUploadViewModel Owner;
            public Dictionary<string, string> row;
        }

        /// <summary>
        /// One field of the uploaded CSV row, read as the page reads its rows (GetRowValue).
        /// </summary>
        private static string ReadRowField(string key, ref RowContext context)
        {
            return context.Owner.GetRowValue(context.row, key);
        }
    }
}

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CsvUploadViewModel
    {
        private sealed partial class ImageInfoBuilder
        {
            // The three lists the examination upload (Upload()) fills and sends: items ("jcmx"),
            // samples ("Data") and images ("Imagedata").
            public List<IDictionary<string, object>> iteminfoDict;
            public List<IDictionary<string, object>> sampleinfoDict;
            public List<IDictionary<string, object>> imageinfoDict;

            /// <summary>
            /// One examination item row as the centre takes it: the row's fields as the list read
            /// returns them.
            /// </summary>
            internal void AddItemInfo(object item)
            {
                iteminfoDict.Add(ToFields(item));
            }

            /// <summary>
            /// One sample row, as AddItemInfo.
            /// </summary>
            internal void AddSampleInfo(object item)
            {
                sampleinfoDict.Add(ToFields(item));
            }

            private static IDictionary<string, object> ToFields(object item)
            {
                if (item is IDictionary<string, object> dict)
                {
                    return new Dictionary<string, object>(dict);
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(Newtonsoft.Json.JsonConvert.SerializeObject(item));
            }
        }
    }
}
