/*
 * Helpers that page rows of a DataTable and that lay out text marked with t_x and t_y tag pairs.
 * GetPageNo turns a position and page size into a count of full pages, which BuildCaldabexData
 * uses to drop those rows from the front of a table. The three text methods share one static regex
 * and one pairing scan: an opener that passes a length and prefix test is held until the next
 * matching closer, and openers or closers met in between are ignored. PreBuildContent rewrites
 * each t_y pair as t_x pairs, one per line, which is the kind of pair SplitString carries across
 * the width-limited pieces it cuts; BuildTags cuts a string into plain and t_y-tagged segments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Text.RegularExpressions;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class HuLiUtil
    {
        /// <summary>
        /// Group 1 matches an opener of either kind with an n attribute of eight non-space
        /// characters; group 2 matches a closer written with a forward slash or a backslash.
        /// </summary>
        static string _tagPattern = @"(<t_x n=""\S{8}"">|<t_y n=""\S{8}"">)|(<\\t_y>|<\\t_x>|<\/t_y>|<\/t_x>)";

        /// <summary>
        /// Gives the number of whole pages before the item at index. With lines of zero the modulo
        /// throws DivideByZeroException.
        /// </summary>
        public static int GetPageNo(int index,int lines)
        {
            // For a positive index both branches floor the quotient: index 25 with 10 lines gives
            // ceil(2.5) - 1 = 2, and index 20 gives 2.
            int pageNo = index % lines == 0 ? index / lines : (int)Math.Ceiling(index / (decimal)lines) - 1;

            if (lines == index)
            {
                pageNo = 1;
            }

            // A negative index can yield -1 here, for example -5 with 10 lines gives ceil(-0.5) -
            // 1 = -1, which is clamped to 0.
            if (pageNo < 0)
            {
                pageNo = 0;
            }

            return pageNo;
        }

        public static DataTable BuildCaldabexData(DataTable dt,int pageSize,int index)
        {
            var pageNo = GetPageNo(index, pageSize);

            // The table comes back untouched when it is shorter than one page or the index still
            // falls inside the first page.
            if(dt.Rows.Count < pageSize || pageNo == 0 || index < pageSize)
            {
                return dt;
            }

            // temp is the same DataTable object, so the caller's table loses its rows too.
            var temp = dt;
            // With pageSize 10 and index 25, pageNo is 2, so the first 20 rows are removed.
            var tempNo = pageNo * pageSize;
            while (tempNo>=1)
            {
                temp.Rows.RemoveAt(0);
                tempNo--;
            }
            return temp;
        }


        /// <summary>
        /// Cuts str into pieces whose display width is at most num. Tag text is copied through at
        /// no width.
        /// </summary>
        public static List<string> SplitString(string str,double num)
        {
            MatchCollection matchs = Regex.Matches(str, _tagPattern);

            List<Match> listMatchs = new List<Match>();

            Dictionary<Match, Match> dicMatch = new Dictionary<Match, Match>();

            Match matchStart = null;
           

            // A start is accepted only when the match is 22 characters long and begins with <t_x.
            // Each accepted start is paired with the next </t_x>, and a start with no closer is
            // dropped.
            foreach (Match m in matchs)
            {
                if(matchStart == null)
                {
                    if(m.Length == 22 && m.Value.StartsWith("<t_x"))
                    {
                        matchStart = m;
                    }   
                }
                else
                {
                    if (m.Value.Equals("</t_x>"))
                    {
                        listMatchs.Add(matchStart);
                        dicMatch.Add(matchStart, m);

                        matchStart = null;
                    }
                }
            }

            

            var ss = new List<string>();

            var temp = "";
            var tempLength = 0d;

            var chars = str.ToCharArray();
            var index = 0;

            while (index < chars.Length)
            {
                if (listMatchs.Count > 0)
                {
                    var matchStart1 = listMatchs[0];
                    var matchEnd = dicMatch[matchStart1];

                    // Only the oldest unfinished pair is checked. It is removed once its closer
                    // has been copied.
                    if (index >= matchStart1.Index && index <= matchEnd.Index)
                    {
                        if (index == matchStart1.Index)
                        {
                            temp += matchStart1.Value;
                            // Skips past the opener so that its characters are never measured or
                            // split.
                            index = matchStart1.Index + 22;
                            continue;
                        }

                        if (index == matchEnd.Index)
                        {
                            temp += matchEnd.Value;
                            index = matchEnd.Index + 6;
                            listMatchs.RemoveAt(0);
                            continue;
                        }
                    }
                }

                var c = chars[index];

                var length = 0d;
                // Characters 1 to 127 count as half a unit and all others, including character 0,
                // as one. With num 2, "abcdé" gives "abcd" (width 2.0) and then "é".
                if (c > 0 && c < 128)
                {
                    length = 0.5;
                }
                else
                {
                    length = 1;
                }

                if (tempLength + length <= num)
                {
                    tempLength += length;
                    temp += c;
                }
                else
                {
                    // The current character overflows the piece. If it lies inside the open pair,
                    // the piece is closed with that pair's closer and the next piece reopens it.
                    var start = "";
                    var end = "";

                    if (listMatchs.Count > 0)
                    {
                        var matchStart1 = listMatchs[0];
                        var matchEnd = dicMatch[matchStart1];

                        if (index >= matchStart1.Index && index <= matchEnd.Index)
                        {
                            start = matchStart1.Value;
                            end = matchEnd.Value;
                        }
                    }
                    
                    ss.Add(temp + end);

                    temp =string.Format("{0}{1}",start, c);
                    tempLength = length;
                }

                index++;
            }

            // Emits whatever is left after the last split. Empty input yields an empty list.
            if (!string.IsNullOrEmpty(temp))
            {
                ss.Add(temp);
            }

            return ss;

        }


        /// <summary>
        /// 预处理换行信息
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string PreBuildContent(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }

            // The opener must be 10 characters long and begin with <t_y to start a pair.
            MatchCollection matchs = Regex.Matches(str, _tagPattern);

            Match matchStart = null;

            List<dynamic> listObjs = new List<dynamic>();

            foreach (Match m in matchs)
            {
                if (matchStart == null)
                {
                    if (m.Length == 10 && m.Value.StartsWith("<t_y"))
                    {
                        matchStart = m;
                    }
                }
                else
                {
                    if (m.Value.Equals("</t_y>"))
                    {
                        Match matchEnd = m;

                        // Takes the text between the opener and the start of its closer.
                        string everyStr = str.Substring(matchStart.Index + 10, matchEnd.Index - matchStart.Index - 10);

                        string line = "";
                        // Content "a\r\nb" becomes opener+a+closer, a newline, then
                        // opener+b+closer, so each line carries its own tags.
                        if (everyStr.Contains("\r\n") || everyStr.Contains("\n"))
                        {
                            everyStr = everyStr.Replace("\r\n", "\n");

                            string[] ss = everyStr.Split('\n');
                            for(int i = 0; i < ss.Length;i++)
                            {
                                line = line + matchStart.Value + ss[i] + matchEnd.Value + "\n";
                            }
                            // Drops the newline added after the last line.
                            line = line.Substring(0, line.Length - 1);
                        }

                        if (string.IsNullOrEmpty(line))
                        {
                            line = matchStart.Value + everyStr + matchEnd.Value;
                        }


                        string N = matchStart.Value.Substring(3, 6);
                        // Every copy of this opener becomes a t_x opener built from characters 3
                        // to 8 of the old opener, and each </t_y> becomes </t_x>.
                        line = line.Replace(matchStart.Value, "<t_x n=\"" + N + "\">").Replace("</t_y>", @"</t_x>");
                       
                        dynamic temp = new ExpandoObject();
                        temp.Index = matchStart;
                        temp.Index1 = matchEnd;
                        temp.Value = line;

                        listObjs.Add(temp);
                        matchStart = null;

                    }
                }
            }


            var splicedText = str??"";
            // Splicing from the last pair backwards keeps the stored indices of earlier pairs
            // valid, since each replacement can change the text length after it.
            for (var i = listObjs.Count - 1; i >= 0; i--)
            {
                Match index1 = listObjs[i].Index;
                Match index2 = listObjs[i].Index1;
                string value = listObjs[i].Value;
               

                string start = splicedText.Substring(0, index1.Index);
                // The replaced span runs from the opener up to four characters past the closer's
                // index.
                string end = splicedText.Substring(index2.Index + 4);

                splicedText = start +value + end;
            }


           

            return splicedText;
        }



        /// <summary>
        /// Builds an ordered list of segments. Plain text between pairs has null matchStart,
        /// matchEnd and type, while tagged content keeps its matches and a type taken from the
        /// opener.
        /// </summary>
        public static List<dynamic> BuildTags(string str)
        {
            MatchCollection matchs = Regex.Matches(str, _tagPattern);

            Match matchStart = null;
            int indexTemp = 0;
            List<dynamic> tagLine = new List<dynamic>();

            foreach (Match m in matchs)
            {
                if(matchStart == null)
                {
                    if(m.Length == 10 && m.Value.StartsWith("<t_y"))
                    {
                        matchStart = m;
                    }
                }
                else
                {
                    if (m.Value.Equals("</t_y>"))
                    {
                        Match matchEnd = m;

                        // Emits any plain text between the previous pair and this opener.
                        if (indexTemp < matchStart.Index)
                        {
                            dynamic entity = new ExpandoObject();
                            entity.matchStart = null;
                            entity.matchEnd = null;
                            entity.type = null;
                            entity.strValue = str.Substring(indexTemp, matchStart.Index - indexTemp);
                            tagLine.Add(entity);
                        }
                        // A pair with nothing between opener and closer adds no content segment.
                        if (matchStart.Index + 10 < matchEnd.Index)
                        {
                            dynamic entity = new ExpandoObject();
                            entity.matchStart = matchStart;
                            entity.matchEnd = matchEnd;
                            entity.strValue = str.Substring(matchStart.Index + 10, matchEnd.Index - matchStart.Index - 10);
                            entity.type = matchStart.Value.Substring(3, 6);
                            tagLine.Add(entity);
                        }

                        // The next plain segment is measured from four characters past this
                        // closer's index.
                        indexTemp = matchEnd.Index + 4;
                        matchStart = null;
                    }
                }

                

            }

            return tagLine;
        }
    }
}
