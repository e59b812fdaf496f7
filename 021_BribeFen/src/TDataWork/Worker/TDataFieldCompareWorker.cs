/*
 * Compares the field codes registered in the context for two entries and prints three indented
 * JSON lists to the console: codes found on both sides, codes found only on the left, and codes
 * found only on the right. An entry with no registered fields counts as an empty list. Nothing is
 * written back to the context.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    public class TDataFieldCompareWorker : ITDataWorker
    {
        [JsonProperty("left_data_id")]
        public string LeftDataId { get
            {
                return GetString("left_data_id");
            }
            set
            {
                SetValue(value, "left_data_id");
            }
        }

        [JsonProperty("right_data_id")]
        public string RightDataId
        {
            get
            {
                return GetString("right_data_id");
            }
            set
            {
                SetValue(value, "right_data_id");
            }
        }


        public override void Run(TDataWorkContext context)
        {
            var leftList = context.GetDataFields(LeftDataId) ;
            if(leftList == null)
            {
                // Replacing null with an empty list lets an unknown data ID still be compared:
                // every code on the other side then counts as exclusive to that side.
                leftList = new List<TDataField>();
            }
            var rightList = context.GetDataFields(RightDataId);
            if (rightList == null)
            {
                rightList = new List<TDataField>();
            }
            var same = new List<string>();
            var left = new List<string>();
            var right = new List<string>();
            // Codes match by ordinal, case-sensitive equality, and each side is scanned against
            // the other, so a shared code is added to same once from each loop. For example, left
            // A,B and right B,C give same B,B, left A and right C.
            foreach(var df in leftList)
            {
                if(rightList.Exists(df2=>string.Equals(df2.Code, df.Code)))
                {
                    same.Add(df.Code);
                }
                else
                {
                    left.Add(df.Code);
                }
            }
            foreach (var df in rightList)
            {
                if (leftList.Exists(df2 => string.Equals(df2.Code, df.Code)))
                {
                    same.Add(df.Code);
                }
                else
                {
                    right.Add(df.Code);
                }
            }

            Console.WriteLine("相同的字段编码：");
            Console.WriteLine(JsonConvert.SerializeObject(same,Formatting.Indented));
            Console.WriteLine("左侧独占的字段：" + LeftDataId);
            Console.WriteLine(JsonConvert.SerializeObject(left, Formatting.Indented));
            Console.WriteLine("右侧独占的字段：" + RightDataId);
            Console.WriteLine(JsonConvert.SerializeObject(right, Formatting.Indented));
        }
    }
}
