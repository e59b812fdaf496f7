/*
 * Saves a delivery record one baby at a time. Each entry in Babies becomes a WomanChildBirthDetail
 * built from the visit and mother fields plus that baby's own values, with its defects joined into
 * slash-separated strings. A reduced WomanChildBirthInfo is sent as JSON through
 * Save_MotherBaby_Info. The detail is then attached to a matching row of PatientBabyTableData and
 * sent through SaveBabyData. Babies are handled in order, each awaited. Any failure shows a
 * warning and returns, so earlier babies stay saved and info2 stays open; info2 closes only after
 * every baby succeeds.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Emr.Main.Model;
using System.Windows;
using Newtonsoft.Json;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Runs as an async void command handler, so the caller cannot await it; the obj argument
        /// is not read.
        /// </summary>
        async void SaveBabyDefectInfo(object obj)
        {
            // babyIndex numbers babies from 1, and defectIndex restarts at 0 for each baby.
            int babyIndex = 0;
            int defectIndex = 0;

            foreach (WomanChildBaby baby in Babies)  //致此遍历完所有的婴儿以及每个婴儿的所有畸形
            {
                // A fresh detail is created per baby, so the shared mother and visit fields are
                // copied into every baby's record.
                WomanChildBirthDetail birthDetail = new WomanChildBirthDetail()  //所有的婴儿的信息都重复保存
                {
                    PatientId = PatientId,
                    VisitId = VisitId,
                    BirthNoNow = BCBirthNoNow,
                    BirthNoPresent = BirthNoPresent,
                    ChildNoPresent = ChildNoPresent,
                    GestationalWeeks = GestationalWeeks,
                    MomDeliveryType = BCBirthInfo.DeliveryType_Code,
                    DeliveryTypeCheck = BCBirthInfo.NeedCaesarean,
                    HandAndStrand = BCBirthInfo.HandAndStrand,
                    HandAndStrandWeekly = BCBirthInfo.HandAndStrandWeekly,
                    BreechType = BCBirthInfo.BreechType,
                    StartLaborTime = BCBirthInfo.StartLaborTime,
                    IsSelectUmbilical = IsSelectUmbilical,
                    Licensekey = Licensekey,
                    CreatorId = Creator.User_Account,
                    CreateTime = CreateTime,
                    OperatorId = Operator == null ? null : Operator.User_Account,
                    Operatetime = Operatetime != DateTime.MinValue ? Operatetime : (DateTime?)null,
                };
                // Incrementing before use makes the first baby "1", the second "2", and so on;
                // ChildIndex "1" then selects the first save branch below.
                babyIndex++;
                defectIndex = 0;
                // Babies的第一个是自身的信息  他后面的才是异常婴儿,并且从index = 1开始算

                birthDetail.BabyState = baby.BabyState;
                birthDetail.IsDefect = baby.IsDefect;
                birthDetail.IsDouble = baby.IsDouble;
                birthDetail.ChildIndex = babyIndex.ToString();
                // Any BabyState other than "0" maps to ChildState "4"; "0" leaves it null.
                birthDetail.ChildState = baby.BabyState == "0" ? null : "4"; // 01都是本人,此处也是暂定//1,2级要处理为正常  保存到数据库中,3级死亡  4:双胞胎  5:异常   
                // A baby with IsDouble false takes Baby1WeightUnit; otherwise Baby2WightUnit is
                // used.
                if (baby.IsDouble == false)
                    birthDetail.ChildWightUnit = baby.Baby1WeightUnit;  //此处也是暂定,因双胞胎是两个重量单位,而 BabyInfo里其他都是一个y重要单位
                else
                    birthDetail.ChildWightUnit = baby.Baby2WightUnit;
                birthDetail.DiseaseName_Code = baby.DiseaseName_Code;
                birthDetail.DiseaseSign_Code = baby.DiseaseSign_Code;
                birthDetail.IsBirthDefectCheck = baby.IsBirthDefectCheck;
                birthDetail.ChildOOD = baby.ChildOOD;
                birthDetail.IsChildOOD = baby.IsChildOOD;
                birthDetail.ChildSex_Code = baby.ChildSex_Code;
                birthDetail.ChildWeight = baby.ChildWeight;
                birthDetail.ChildWeightOtherUnit = baby.ChildWeightOtherUnit;
                birthDetail.InPatientIdCare = baby.InPatientIdCare;
                birthDetail.InPatientDrug_Code = baby.InPatientDrug_Code;
                birthDetail.InPatientOpration = baby.InPatientOpration;

                // The defect fields start as null so that concatenation begins cleanly: null + "/"
                // + "A" gives "/A".
                birthDetail.DefectSituation = null;
                birthDetail.DefectPart = null;
                birthDetail.DefectNumber = null;
                birthDetail.DefectShape = null;
                birthDetail.DefectMove = null;
                // Two defects with DefectPart "A" and "B" give "/A/B"; an empty Defects list
                // leaves every field null.
                foreach (WomanChildBabyDefect defect in baby.Defects)  // 遍历完当前婴儿的所有畸形把相同的信息重复保存
                {
                    // defectIndex still counts defects that are skipped because IsDefect is false.
                    // In that case no defect text is stored and DefectIndex on the defects is left
                    // unchanged.
                    defectIndex++;
                    if (baby.IsDefect == false)
                        continue;  //因为畸形内部的必填项不会检测,所以下面操作会存在为空的情况

                    // A null defect value adds nothing after its slash, so gaps show up as "//".
                    birthDetail.DefectSituation = birthDetail.DefectSituation + "/" + defect.DefectSituation;
                    birthDetail.DefectPart = birthDetail.DefectPart + "/" + defect.DefectPart;
                    birthDetail.DefectNumber = birthDetail.DefectNumber + "/" + defect.DefectNumber;
                    birthDetail.DefectShape = birthDetail.DefectShape + "/" + defect.DefectShape;
                    birthDetail.DefectMove = birthDetail.DefectMove + "/" + defect.DefectMove;
                    defect.DefectIndex = defectIndex;      // 畸形序号,   操作表WomanChildBirthRecordBaby_Defect
                }

                //VisitId = PatientId = ChildNoPresent = BirthNoPresent = BirthNoNow =  ChildNoThis = 都是用来识别数据的 来自创建表格时候的参数
                WomanChildBirthInfo saveBabyInfo = new WomanChildBirthInfo()
                {
                    PatientId = birthDetail.PatientId,
                    VisitId = birthDetail.VisitId,
                    BirthNoNow = birthDetail.BirthNoNow, //死产胎次
                    BirthNoPresent = birthDetail.BirthNoPresent,     //活婴胎次
                    ChildNoPresent = birthDetail.ChildNoPresent,     //活婴数
                    ChildNoThis = birthDetail.ChildIndex,          //婴儿序号
                    ChildSex_Code = birthDetail.ChildSex_Code,    //姓名性别身体状态在这里选一个
                    Creator = new Org_Employee { User_Account = Creator.User_Account },
                    CreateTime = CreateTime,
                    State = baby.BabyState == "0" ? "1" : "0",
                    ChildState = birthDetail.ChildState,   //婴儿状态  1，2级都预诊为正常
                    ChildWeight = birthDetail.ChildWeight,  //出生体重
                    ChildWeightUnit = birthDetail.ChildWightUnit,  //出生体重单位 克或斤
                    ChildWeightOtherUnit = birthDetail.ChildWeightOtherUnit,  //出生体重(其他单位)
                    IsDefect = birthDetail.IsDefect,       //是否畸形 true或者 false
                    ChildOOD = birthDetail.ChildOOD,      //新生儿窒息评分, 单位 分
                    IsChildOOD = birthDetail.IsChildOOD,       //是否窒息 true或者false
                };

                // Only this reduced WomanChildBirthInfo is sent here; the full detail goes out
                // later through SaveBabyData.
                string jsonWomanBaby = JsonConvert.SerializeObject(saveBabyInfo);
                // Both branches call the same endpoint and differ only in the warning text: mother
                // for the first baby, baby for the rest.
                if (birthDetail.ChildIndex == "1")
                {
                    bool b = await WomanChildBirthDetailInfoWebapi.Save_MotherBaby_Info(jsonWomanBaby, MAIN.LOGIN_USER);  // 保存母亲的信息
                    if (!b)
                    {
                        // 如果接口调用错误
                        info2.MessageBoxShow("报错!!!!!!!!!!!:  保存母亲信息失败", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Returning here skips every later baby and leaves info2 open.
                        return;
                    }
                }
                else
                {
                    bool b = await WomanChildBirthDetailInfoWebapi.Save_MotherBaby_Info(jsonWomanBaby, MAIN.LOGIN_USER);  // 保存婴儿信息
                    if (!b)
                    {
                        // 如果接口调用错误
                        info2.MessageBoxShow("报错!!!!!!!!!!!: 保存婴儿信息失败", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                StringBuilder sb = new StringBuilder();
                var code = "";
                var no = "";
                var str = sb.ToString().TrimEnd(',');
                if (!str.IsNullOrEmpty())
                {
                    code = str.Substring(0, str.Length - 10);
                    no = str.Substring(0, str.Length - 13);
                }
                long.TryParse(no, out long id);

                // Every matching row gets birthDetail as its ExamineOption, and babyData keeps the
                // last match.
                WomanChildBirthRecordBaby babyData = null;
                foreach (WomanChildBirthRecordBaby b in PatientBabyTableData)
                {
                    if (b.No == id && code.Contains(b.DocumentCode))
                    {
                        babyData = b;
                        babyData.ExamineOption = birthDetail;
                    }
                }

                // If no row matched, the detail is not sent, even though Save_MotherBaby_Info has
                // already succeeded for this baby.
                if (babyData == null)
                {
                    info2.MessageBoxShow("报错!!!!!!!!!!!: 保存婴儿信息失败", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // ExamineOption is the birthDetail assigned above, so this JSON carries the defect
                // strings and all the per-baby fields.
                string jsonBaby = JsonConvert.SerializeObject(babyData.ExamineOption);
                int result2 = await WomanChildBirthRecordWebapi.SaveBabyData(jsonBaby, APP.CheckUserLogin());

                // Any count of zero or less is treated as failure and stops the loop.
                if (result2 <= 0)
                {
                    MessageBoxResult result = info2.MessageBoxShow("报错!!!!!!!!!!!: 保存婴儿信息失败 11111111111,请重试", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            
            }

            // The window style is changed before Close, and this is reached only after the loop
            // finishes without an early return.
            info2.WindowStyle = WindowStyle.None;
            info2.Close();
        }

    }
}
