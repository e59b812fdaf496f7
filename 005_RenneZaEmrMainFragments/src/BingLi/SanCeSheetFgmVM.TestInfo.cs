/*
 * Fills and checks one patient temperature-sheet record for a modal form. SetTestInfo copies the
 * chosen record and fills in a default status. It then uses SetEventData to split the stored event
 * text, and SetBloodPressure to split the "a/b" blood pressure string, into separate editable
 * fields. Finally it publishes the copy as TestInfo and TestTime. Validate checks the date, the
 * record time, the shared rules in ValidateTestInfo and the weight, stopping at the first failure,
 * and only then runs the base validation.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.Common.Constant;
using RenneZa.Common;
using RenneZa.Common.Helper;
using System.Windows.Controls;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models;
using RenneZa.Common.Validation;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        /// <summary>
        /// 设置血压
        /// </summary>
        /// <returns></returns>
        public static void SetBloodPressure(PatientBtModel testInfo, String bp)
        {
            // A null string becomes empty, so Split returns one empty part and both fields are
            // cleared.
            bp = bp ?? "";
            // Only the first two parts are used: "120/80/5" gives BPLower "120" and BPHigh "80",
            // and the "5" is dropped.
            string[] bps = bp.Split('/');
            if (bps.Length == 1)
            {
                testInfo.BPLower = bps[0];
                testInfo.BPHigh = "";
            }
            else
            {
                testInfo.BPLower = bps[0];
                testInfo.BPHigh = bps[1];
            }
            return;
        }


        /// <summary>
        /// The item is dynamic, so a property name that does not exist only fails at runtime; the
        /// fields are reset first so that empty input clears any earlier values.
        /// </summary>
        public static void SetEventData(dynamic testItem, string eventData)
        {
            
            testItem.EventName = "";
            testItem.Esg_H = 0;
            testItem.Esg_D = 0;
            testItem.EventRemark = "";

            if (String.IsNullOrEmpty(eventData))
            {
                return;
            }
            // Splitting on single spaces means repeated spaces give empty parts. Example: "X 3时15分
            // a b" gives EventName "X", Esg_H 3, Esg_D 15 and EventRemark "ab".
            String[] photo = eventData.Replace("&nbsp;", "").Split(' ');
            if(photo.Length>0)
            {
                testItem.EventName = photo[0];
                // For "其他" only the second part becomes the remark; any later parts are ignored.
                if ("其他".Equals(testItem.EventName))
                {
                    if (photo.Length > 1)
                    {
                        testItem.EventRemark = photo[1];
                    }
                    return;
                }

                if (photo.Length > 1)
                {
                    // The check needs "时" after position 0; a leading "时" goes to the else branch,
                    // which treats everything from the second part on as remark.
                    if (photo[1].IndexOf("时") > 0)
                    {

                        String[] esg = photo[1].Split('时');

                        testItem.Esg_H = DxToInt(esg[0]);
                        // "3时15分" splits into "3" and "15分", and the minute part loses "分" before
                        // conversion.
                        testItem.Esg_D = DxToInt(esg[1].Replace("分",""));
                        
                        if (photo.Length > 2)
                        {
                            string cutString = string.Empty;
                            // Parts are joined with no separator, and each empty part adds one
                            // space, so "a  b" (two spaces) becomes "a b".
                            for (int i = 2; i < photo.Length; i++)
                            {
                                if (string.IsNullOrEmpty(photo[i]))
                                {
                                    cutString+=" ";
                                    continue;
                                }
                                cutString = cutString + photo[i];

                            }

                            testItem.EventRemark = cutString;
                        }
                    }
                    else if (photo.Length > 1)
                    {
                        // With no time present, the remark starts at the second part and uses the
                        // same joining rule.
                        string cutString = string.Empty;
                        for (int i = 1; i < photo.Length; i++)
                        {
                            if (string.IsNullOrEmpty(photo[i]))
                            {
                                cutString += " ";
                                continue;
                            }
                            cutString = cutString + photo[i];
                        }
                        testItem.EventRemark = cutString;
                    }

                }

            }
            return;
        }



        //设置testInfo值
        private void SetTestInfo(PatientBtModel testItem)
        {
            if (testItem == null)
            {
                TestInfo = null;
                TestTime = null;
                return;
            }

            // A JSON round trip gives a separate object, so edits in the form do not touch the
            // caller's instance.
            testItem = JsonConvert.DeserializeObject<PatientBtModel>(JsonConvert.SerializeObject(testItem));

            // An empty status is shown as "无".
            testItem.TestStatus = String.IsNullOrEmpty(testItem.TestStatus) ? "无" : testItem.TestStatus;





            #region 设置事件
            // Both helpers read from the copy's own stored strings and write the split fields back
            // onto it.
            SetEventData(testItem, testItem.EventContent);
            #endregion


            #region 设置血压
            SetBloodPressure(testItem, testItem.Bp);
           
            #endregion

            TestInfo = testItem;
            TestTime = testItem.TestTime;

            return;
        }



        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (this.TestDate == null)
            {
                this.AddError("TestDate", "执行日期不能为空");
                return false;
            }

            // TestInfo must be set by this point; a time of 0 counts as not filled in.
            if (TestInfo.TestTime == 0)
            {
                this.ShowErrorMsg("记录时间不能为空", IconType.Error);
                this.AddError("记录时间", "不能为空");
                return false;
            }

            // The shared checks show their own message, so only the error entry is added here.
            if (!ValidateTestInfo(this.TestInfo, this))
            {
                this.AddError("体温单", "体温单数据有误");
                return false;
            }
            var weightValid = new NumberValidate { IsAllowFloat = true };
            // A weight passes if it is empty, is one of the WeightList entries, or is a number
            // (decimals allowed).
            if (!string.IsNullOrEmpty(TestInfo.Weight) && !WeightList.Contains(TestInfo.Weight) && !weightValid.Validate(TestInfo.Weight, null).IsValid)
            {
                ShowErrorMsg("体重有误，体重应为0.1-999.9之间的数字", IconType.Error);
                AddError("体重", "类型错误");
                return false;
            }

            // The base rules run only after every check here has passed.
            return base.Validate();
        }



        public static bool ValidateTestInfo(PatientBtModel testInfo, ModalViewModel model, String prefix = "")
        {
            // A null temperature is skipped; the limits are inclusive, so 32 and 43 pass and 31.9
            // fails.
            if (testInfo.Bt!=null &&((testInfo.Bt < 32) || (testInfo.Bt > 43)))
            {
                model.ShowErrorMsg(prefix + "测体温有误，测试温度在32℃至43℃间", IconType.Error);
                return false;
            }


            if (testInfo.JiangWenBt != null && ((testInfo.JiangWenBt < 32) || (testInfo.JiangWenBt > 43)))
            {
                model.ShowErrorMsg(prefix + "降温后体温有误，测试温度在32℃至43℃间", IconType.Error);
                return false;
            }

            // These two checks together mean both blood pressure parts must be filled in, or both
            // left empty.
            if (String.IsNullOrEmpty(testInfo.BPLower) && (!String.IsNullOrEmpty(testInfo.BPHigh)))
            {
                model.ShowErrorMsg(prefix + "血压填写有误", IconType.Error);
                return false;
            }

            if (!String.IsNullOrEmpty(testInfo.BPLower) && (String.IsNullOrEmpty(testInfo.BPHigh)))
            {
                model.ShowErrorMsg(prefix + "血压填写有误", IconType.Error);
                return false;
            }

            var bloodPressureValid = new NumberValidate { IsAllowFloat = true };
            // Only number format is checked here; the prefix puts a caller's label in front of
            // each message.
            if (!String.IsNullOrEmpty(testInfo.BPLower) && !bloodPressureValid.Validate(testInfo.BPLower, null).IsValid)
            {
                model.ShowErrorMsg(prefix + "血压(最小)有误，血压应为0.1-200的数字", IconType.Error);
                return false;
            }

            if (!String.IsNullOrEmpty(testInfo.BPHigh) && !bloodPressureValid.Validate(testInfo.BPHigh, null).IsValid)
            {
                model.ShowErrorMsg(prefix + "血压(最大)有误，血压应为0.1-200的数字", IconType.Error);
                return false;
            }

            // Event "其他" needs a description, which matches the remark that SetEventData fills in
            // for it.
            if (!String.IsNullOrEmpty(testInfo.EventName) && "其他".Equals(testInfo.EventName) && String.IsNullOrEmpty(testInfo.EventRemark))
            {
                model.ShowErrorMsg(prefix + "事件为其他时，需输入事件描述", IconType.Error);
                return false;
            }



            // Returns true only when no rule failed; callers record their own error on false.
            return true;
        }
    }
}
