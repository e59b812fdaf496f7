/*
 * Holds one record of upload or query results in a dictionary-backed model, where most properties
 * read and write a value keyed by their own name. Some setters derive a second value at the moment
 * of setting: flag codes produce display names, and each collection produces its count. For
 * example, assigning a set of three trace codes stores 3 in drugTracCodgSetCount, and assigning
 * null stores null. Derived values are not recomputed later, so changes made afterwards to a
 * collection or to IsYbRec do not reach them. IsYbRec, CostInfo and validUploadCostList are plain
 * auto-properties outside the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Inherits the keyed storage used by GetString, GetLong, GetValue and SetValue; each property
    /// passes nameof itself as the key, so renaming a property also changes its key.
    /// </summary>
    public class UploadModel3505: DictionaryModel
        {
            /// <summary>
            /// 返回结果是否是医保上传记录
            /// </summary>
            public bool IsYbRec { get; set; }
            /// <summary>
            ///  定点医药机构批次号
            /// </summary>
            public string fixmedinsBchno { get => this.GetString(nameof(fixmedinsBchno)); set => SetValue(value, nameof(fixmedinsBchno)); }
            /// <summary>
            ///  医疗目录编码
            /// </summary>
            public string medListCodg { get => this.GetString(nameof(medListCodg)); set => SetValue(value, nameof(medListCodg)); }
            /// <summary>
            ///  三期打印标志
            /// </summary>
            public string trdnFlag
            {
                // Reading returns only the raw code; the readable form is kept in trdnFlagName.
                get => this.GetString(nameof(trdnFlag));
                set
                {
                    // The raw code is stored first, then the display name is written as a separate
                    // keyed value.
                    SetValue(value, nameof(trdnFlag));
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Only the exact string "1" maps to 是; any other non-empty value, such as
                        // "0" or "2", maps to 否.
                        trdnFlagName = "1".Equals(value) ? "是" : "否";
                    }
                    else
                    {
                        // Clearing the flag also clears the name, so no label from an earlier
                        // value is left behind.
                        trdnFlagName = "";
                    }
                }
            }
            /// <summary>
            ///  三期打印标志名称
            /// </summary>
            public string trdnFlagName { get => this.GetString(nameof(trdnFlagName)); set => SetValue(value, nameof(trdnFlagName)); }
            /// <summary>
            ///  明细审批返回笔数
            /// </summary>
            public Int64 selRetnCnt { get => this.GetLong(nameof(selRetnCnt)); set => SetValue(value, nameof(selRetnCnt)); }
            /// <summary>
            ///  校验标志
            /// </summary>
            public string valiFlag
            {
                get => this.GetString(nameof(valiFlag));
                set
                {
                    SetValue(value, nameof(valiFlag));
                    if (!string.IsNullOrEmpty(value))
                    {
                        // IsYbRec chooses between two label sets, so it must be set before
                        // valiFlag. With IsYbRec true, "1" gives 未参保 and anything else gives -.
                        // With it false, "1" gives 校验通过 and anything else gives 校验不通过.
                        valiFlagNname = IsYbRec  ? "1".Equals(value) ? "未参保" : "-" :"1".Equals(value) ? "校验通过" : "校验不通过";
                    }
                    else
                    {
                        // A null or empty flag yields an empty name whatever IsYbRec is.
                        valiFlagNname = "";
                    }
                }
            }
            /// <summary>
            ///  校验标志名称
            /// </summary>
            public string valiFlagNname { get => this.GetString(nameof(valiFlagNname)); set => SetValue(value, nameof(valiFlagNname)); }
            /// <summary>
            ///  交易次数
            /// </summary>
            public Int64? tranCount { get => (Int64?)this.GetValue(nameof(tranCount)); set => SetValue(value, nameof(tranCount)); }
            /// <summary>
            ///  返回记录数
            /// </summary>
            public Int64? rel { get => (Int64?)this.GetValue(nameof(rel)); set => SetValue(value, nameof(rel)); }
            /// <summary>
            ///  返回记录数
            /// </summary>
            public Int64? relNum { get => (Int64?)this.GetValue(nameof(relNum)); set => SetValue(value, nameof(relNum)); }
            /// <summary>
            ///  药品追溯码集合
            /// </summary>
            public HashSet<string> drugTracCodgSet { get => (HashSet<string>)this.GetValue(nameof(drugTracCodgSet)); set { SetValue(value, nameof(drugTracCodgSet)); drugTracCodgSetCount = value?.Count; } }
            
            /// <summary>
            ///药品追溯码集合数量
            /// </summary>
            public Int64? drugTracCodgSetCount { get => (Int64?)this.GetValue(nameof(drugTracCodgSetCount)); set => SetValue(value, nameof(drugTracCodgSetCount)); }
            /// <summary>
            /// 追溯码集合
            /// </summary>
            public List<object> TracCodeList { get => (List<object>)this.GetValue(nameof(TracCodeList)); set { SetValue(value, nameof(TracCodeList)); TracCodeListCount = value?.Count; } }

            /// <summary>
            /// 追溯码集合数量
            /// </summary>
            public Int64? TracCodeListCount { get => (Int64?)this.GetValue(nameof(TracCodeListCount)); set => SetValue(value, nameof(TracCodeListCount)); }

            /// <summary>
            /// 3501 B类追溯码集合
            /// </summary>
            public List<JObject> TracCodg3513 { get => (List<JObject>)this.GetValue(nameof(TracCodg3513)); set { SetValue(value, nameof(TracCodg3513)); TracCodg3513Count = value?.Count; } }

            /// <summary>
            /// 3501 B类追溯码集合数量
            /// </summary>
            public Int64? TracCodg3513Count { get => (Int64?)this.GetValue(nameof(TracCodg3513Count)); set => SetValue(value, nameof(TracCodg3513Count)); }
            /// <summary>
            ///  查询返回时间
            /// </summary>
            public string selRetnTime { get => this.GetString(nameof(selRetnTime)); set => SetValue(value, nameof(selRetnTime)); }


            /// <summary>
            ///  创建时间
            /// </summary>
            public string createTime { get => this.GetString(nameof(createTime)); set => SetValue(value, nameof(createTime)); }

            /// <summary>
            /// 费用信息
            /// </summary>
            public object CostInfo {  get;internal set; }
            /// <summary>
            /// 有效上传的费用
            /// </summary>
            public List<JObject> validUploadCostList {get;internal set; }
            
        }
}
