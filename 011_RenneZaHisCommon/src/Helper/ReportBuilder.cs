/*
 * Stores a DataTable and a set of named values, then renders both as one XML string for a report.
 * It also turns a decimal amount into Chinese capital-character money text and shows a WPF message
 * box. FillData, AddParam and the indexer only store state. BuildReportDataXml reads both fields
 * when it is called, so it should run after they are set. Table rows become result elements inside
 * Data, and each parameter becomes a sibling element after Data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Windows;

namespace RenneZa.His.Common.Helper {
        public class ReportBuilder {
            // 数据源
            private DataTable _dataSet;

            // 参数集合
            private readonly Dictionary<string, object> _params;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReportBuilder() {
                _params = new Dictionary<string, object>();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void FillData(DataTable queryResult) { _dataSet = queryResult; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddParam(string pName, object pValue) {
                // Null or empty names are dropped without notice; a name already present is
                // overwritten, so the last value wins.
                if (string.IsNullOrEmpty(pName)) {
                    return;
                }

                _params[pName] = pValue;
            }

            // 索引器支持 Report 下标操作
            public object this[string key] {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get {
                    // A missing key and a key stored with a null value both read back as null.
                    if (!_params.ContainsKey(key)) {
                        return null;
                    }

                    return _params[key];
                }
                // Writing through the indexer follows the same rules as AddParam, including
                // ignoring empty names.
                [MethodImpl(MethodImplOptions.NoInlining)]
                set => AddParam(key, value);
            }

            // 生成报表所需 XML
            [MethodImpl(MethodImplOptions.NoInlining)]
            public string BuildReportDataXml() {
                // 报表数据 XML
                var dataXmlSb = new StringBuilder();
                dataXmlSb.Append("<root>");

                // A null table or one with no rows still yields an empty root element, so Data is
                // never missing.
                if (_dataSet?.Rows.Count > 0) {
                    foreach (DataRow row in _dataSet.Rows) {
                        dataXmlSb.Append("<result>");
                        foreach (DataColumn col in _dataSet.Columns) {
                            dataXmlSb.Append($"<{col.ColumnName}>");
                            // A database null is not a C# null, so it passes this check and its
                            // ToString gives empty text, leaving an empty element.
                            if (row[col.ColumnName] != null) {
                                // Cell text is HTML-encoded so characters such as < and & stay
                                // inside the element as text; column names are used as element
                                // names unchanged.
                                dataXmlSb.Append(HttpUtility.HtmlEncode(row[col.ColumnName].ToString()));
                            }

                            dataXmlSb.Append($"</{col.ColumnName}>");
                        }
                        dataXmlSb.Append("</result>");
                    }
                }
                dataXmlSb.Append("</root>");

                // 报表参数 XML
                var paramsXmlSb = new StringBuilder();

                foreach (var p in _params) {
                    // A null value gives a null string here, which renders as an empty element.
                    string pValue = p.Value?.ToString();
                    // Values holding any of <, >, a double quote or & are wrapped in CDATA rather
                    // than encoded.
                    pValue = pValue?.Contains("<") == true || pValue?.Contains(">") == true ||
                             pValue?.Contains("\"") == true || pValue?.Contains("&") == true ? $"<![CDATA[{pValue}]]>" : pValue;

                    paramsXmlSb.Append($"<{p.Key}>{pValue}</{p.Key}>");
                }

                return $@"<?xml version=""1.0"" encoding=""utf-8""?><NewDataSet><Xml><Data>{dataXmlSb}</Data>{paramsXmlSb}</Xml></NewDataSet>";
            }

            /// <summary>
            /// 把数字转换为大写
            /// </summary>
            /// <param name="num">要转换的数字</param>
            /// <returns>字符串</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public string ToDaXie(decimal num) {
                string strCapDigit = "零壹贰叁肆伍陆柒捌玖";
                string strLower = "万仟佰拾亿仟佰拾万仟佰拾元角分";
                string strUpper = "";
                string strLowerTemp = "";
                string strTemp;
                int len;
                int i;
                string strUnit = "";
                string strCapTemp = "";
                int k = 0;

                //变为正数并四舍五入为两位小数
                num = Math.Round(Math.Abs(num), 2);

                //将小写金额转换为整数部分和小数部分，分别将各个部分的金额进行处理
                strLowerTemp = ((long)(num * 100)).ToString();
                // The amount becomes whole fen as a digit string; 15 digits is the largest the
                // unit table covers, so 10^13 yuan or more returns empty text.
                len = strLowerTemp.Length;
                if (len > 15)
                    return "";

                // Right-aligns the unit table to the digits: for 10550 (len 5) it leaves 佰拾元角分, so
                // digit i takes unit strLower[i].
                strLower = strLower.Substring(15 - len);
                for (i = 0; i < len; i++) {
                    strTemp = strLowerTemp.Substring(i, 1);
                    int digit = Convert.ToInt32(strTemp);

                    // Offsets len-3, len-7, len-11 and len-15 are the 元, 万, 亿 and top 万 places,
                    // which the else branch handles; k counts zeros since the last nonzero digit.
                    if (i != len - 3 && i != len - 7 && i != len - 11 && i != len - 15) {
                        //个位亿仟佰拾万仟佰拾个位角分
                        if (strTemp == "0") {
                            strUnit = "";
                            strCapTemp = "";
                            k++;
                        } else if (strTemp != "0" && k != 0) {
                            // A nonzero digit that follows zeros gets a single 零 before it.
                            strUnit = "零" + strCapDigit.Substring(digit, 1);
                            strCapTemp = strLower.Substring(i, 1);
                            k = 0;
                        } else {
                            strUnit = strCapDigit.Substring(digit, 1);
                            strCapTemp = strLower.Substring(i, 1);
                            k = 0;
                        }
                    } else        //元
                    {
                        if (strTemp != "0" && k != 0) {
                            strUnit = "零" + strCapDigit.Substring(digit, 1);
                            strCapTemp = strLower.Substring(i, 1);
                            k = 0;
                        } else if (strTemp != "0" && k == 0) {
                            strUnit = strCapDigit.Substring(digit, 1);
                            strCapTemp = strLower.Substring(i, 1);
                            k = 0;
                        } else if (strTemp == "0" && k >= 3) {
                            strUnit = "";
                            strCapTemp = "";
                            k++;
                        } else if (len >= 11) {
                            strUnit = "";
                            k++;
                        } else {
                            strUnit = "";
                            strCapTemp = strLower.Substring(i, 1);
                            k++;
                        }
                    }

                    // The 亿 and 元 units are written even when their digit is zero.
                    if (i == len - 11 || i == len - 3) {
                        //如果该位是亿位或元位，则必须写上
                        strCapTemp = strLower.Substring(i, 1);
                    }
                    // For 105.50: 1 adds 壹佰, 0 adds nothing, the 元 place adds 元, 5 after a zero
                    // adds 零伍角, and the trailing 0 adds 整, giving 壹佰元零伍角整.
                    strUpper = strUpper + strUnit + strCapTemp;
                    //如果该位是最后一位，且strTemp为0，则在末尾加上“整”
                    if (i == len - 1 && strTemp == "0") {
                        strUpper = strUpper + "整";
                    }
                }
                // Zero bypasses the loop result and gets a fixed text.
                if (num == 0) {
                    strUpper = "零圆整";
                }
                return strUpper;
            }

            /// <summary>
            /// 显示消息对话框
            /// </summary>
            /// <param name="msg">消息内容</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowMessage(object msg) {
                MessageBox.Show(msg?.ToString());
            }
        }
}
