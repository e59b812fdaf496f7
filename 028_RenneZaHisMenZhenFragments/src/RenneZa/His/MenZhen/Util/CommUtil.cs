/*
 * Static helpers for outpatient work: they turn a main diagnosis and '&'-separated other diagnoses
 * into diagnosis records, produce the next invoice number, copy medical-insurance patient and
 * settlement objects into storage models, and look up a consultation-room name by code. GetFPcode
 * reads and may clear the shared App.his configuration. It first tries to increment the stored
 * outpatient invoice number locally and falls back to the invoice API. The conversion methods are
 * independent and each builds new objects from one input. The room lookup keeps a static list that
 * is loaded on first use and then shared by every later call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using App = RenneZa.His.Common.His;

namespace RenneZa.His.MenZhen.Util
{
    public class CommUtil
    {
        /// <summary>
        /// Rows of the "zhenshi" cached table, filled by the first GetVisNameByCode call and reused
        /// afterwards; if the load yields null, the next call tries loading again.
        /// </summary>
        private static List<dynamic> _zhenShiList;

        /// <summary>
        /// Builds at most one main record plus one record per paired other diagnosis, all with
        /// DiagnosisType 1. The main record gets Ord 1 when either its code or its name is
        /// non-blank, and other diagnoses are numbered again from 1. Example: QTDiagCode
        /// "A&amp;B&amp;C" with QTDiag "X&amp;Y" gives two records (A/X Ord 1, B/Y Ord 2), and C is
        /// dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MzDiagRecord> DiagToList(string diagCode, string diag, string QTDiagCode, string QTDiag)
        {
            var retList = new List<MzDiagRecord>();
            //诊断
            if (!string.IsNullOrWhiteSpace(diagCode) || !string.IsNullOrWhiteSpace(diag))
            {
                var mz = new MzDiagRecord();
                mz.Icd = diagCode;
                mz.IcdName = diag;
                mz.IcdCountry = "";
                mz.IcdNameCountry = "";
                mz.DiagnosisType = 1;
                mz.Ord = 1;
                retList.Add(mz);
            }

            if (!string.IsNullOrWhiteSpace(QTDiagCode) || !string.IsNullOrWhiteSpace(QTDiag))
            {
                // A null side becomes a single empty element, so QTDiagCode null with QTDiag "X&Y"
                // still yields one record whose Icd is "".
                var qtCodeArray = (QTDiagCode ?? "").Split('&');
                var qtDiagArray = (QTDiag ?? "").Split('&');
                // Pairs are matched by position, so only as many records as the shorter array are
                // produced.
                int qtCount = qtCodeArray.Length;
                if (qtDiagArray.Length < qtCount)
                {
                    qtCount = qtDiagArray.Length;

                }

                for (int i = 0; i < qtCount; i++)
                {
                    var mz = new MzDiagRecord();
                    mz.Icd = qtCodeArray[i];
                    mz.IcdName = qtDiagArray[i];
                    mz.IcdCountry = "";
                    mz.IcdNameCountry = "";
                    mz.DiagnosisType = 1;
                    mz.Ord = i + 1;
                    retList.Add(mz);
                }
            }
            return retList;
        }

        /// <summary>
        /// 获取发票号
        /// </summary>
        /// <param name="fptype">发票类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<string> GetFPcode(short fptype)
        {
            if (App.his.IsInvoiceEnable)
            {
                try
                {
                    if (fptype == SysConstant.MZ)
                    {
                        if (!string.IsNullOrWhiteSpace(App.his.MZInvoiceCode))
                        {
                            var incoiceseq = GetInvoiceSeq(App.his.MZInvoiceCode);
                            string newSeq = "";
                            if (checkMZFP(fptype, incoiceseq, ref newSeq))
                            {
                                return incoiceseq;
                            }
                            else
                            {
                                // Clearing the stored number makes later outpatient calls skip the
                                // local increment and go straight to the invoice API.
                                App.his.MZInvoiceCode = string.Empty;
                            }
                        }
                    }

                    // Reached for other invoice types, when no outpatient number is stored, or
                    // after a failed validation.
                    return await GyInvoiceUseRecApi.NewTicketNo(fptype);
                }
                catch (Exception ep)
                {
                    throw ep;
                }
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 获取发票号
        /// </summary>
        /// <param name="incoiceNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceSeq(string incoiceNo)
        {
            if (string.IsNullOrWhiteSpace(incoiceNo))
            {
                return "";
            }

            if (NumberUtil.StrIsInt(incoiceNo))
            {
                var seq = NumberUtil.IntAdd(incoiceNo, 1);
                return seq.ToString();
            }
            else
            {
                // count ends just past the first digit, so that digit stays in the prefix.
                // Example: "FP00123" splits into prefix "FP0" and subCode "0123".
                var ch = incoiceNo.ToCharArray();
                int count = 0;
                foreach (var item in ch)
                {
                    count++;
                    if (NumberUtil.StrIsInt(item.ToString()))
                    { break; }

                }
                var prefix = incoiceNo.Substring(0, count);
                var subCode = incoiceNo.Substring(count);
                // When the part after the first digit is not entirely numeric, no next number can
                // be formed and "" is returned.
                if (!NumberUtil.StrIsInt(subCode))
                {
                    return "";
                }

                return prefix + (NumberUtil.IntAdd(subCode, 1));
            }
        }
        /// <summary>
        /// 校验门诊发票府可用
        /// </summary>
        /// <param name="fphm"></param>
        /// <param name="fpxh"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool checkMZFP(short fptype, string fphm, ref string fpxh)
        {
            return RenneZa.Api.V2.His.Api.GyInvoiceUseRecApi.CheckTicketNoValid(fptype, fphm, ref fpxh);
        }

        #region  医保门诊相关model转换

        /// <summary>
        /// 人员信息对象转换
        /// </summary>
        /// <param name="ybPatient"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static YbTyGrxx01 GetYbTyGrxx01(YBPatient ybPatient)
        {
            if (ybPatient == null)
            {
                return null;
            }

            return new YbTyGrxx01
            {

                MedicalTypeCode = NumberUtil.ToInt(ybPatient.MedicalTypeCode),
                HisBusType = 1,
                PsnNo = ybPatient.Id,
                PsnCertType = ybPatient.IDType,
                Certno = ybPatient.IDNo,
                PsnName = ybPatient.Name,
                Sex = ybPatient.Sex,
                Nationality = ybPatient.EthnicGroupCode,
                Birthdate = ybPatient.BirthDay,
                Age = ybPatient.Age,
                Balance = NumberUtil.ToDecimal(ybPatient.Balance),
                Insuretype = ybPatient.InsureType,
                PsnType = ybPatient.PoorObject,
                InsuplcAdmdvs = ybPatient.CenterCode,
                EmpName = ybPatient.WorkUnit,
                AreaType = ybPatient.AreaType,
                Rc1 = ybPatient.RCArray[0],
                Rc2 = ybPatient.RCArray[1],
                Rc3 = ybPatient.RCArray[2],
                Rc4 = ybPatient.RCArray[3],
                Rc5 = ybPatient.RCArray[4],
                Rc6 = ybPatient.RCArray[5],
                Rc7 = ybPatient.RCArray[6],
                Rc8 = ybPatient.RCArray[7],
                Rc9 = ybPatient.RCArray[8],
                Rc10 = ybPatient.RCArray[9]
            };
        }

        /// <summary>
        /// 人员信息扩展对象转换（分组集合）
        /// </summary>
        /// <param name="ybPatient"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<YbTyGrxx02> GetYbTyGrxx02(YBPatient ybPatient)
        {
            if (ybPatient == null)
            {
                return null;
            }
            if (ybPatient.Groups == null || ybPatient.Groups.Count == 0)
            {
                return null;
            }

            List<YbTyGrxx02> grxx02List = new List<YbTyGrxx02>();

            ybPatient.Groups?.ForEach(t =>
            {
                if (t.Properties != null && t.Properties.Count > 0)
                {
                    t.Properties.ForEach(item =>
                    {
                        var grxx02 = new YbTyGrxx02();
                        // A blank GroupId is stored as "-1"; Ordid is always "-1" and Jztype is
                        // always 1 here.
                        grxx02.Gid = string.IsNullOrWhiteSpace(item.GroupId) ? "-1" : item.GroupId;
                        grxx02.Gname = item.GroupName;
                        grxx02.Code = item.Code;
                        grxx02.Name = item.Name;
                        grxx02.Value = item.Value;
                        grxx02.Ordid = "-1";
                        grxx02.Grbm = ybPatient.Id;
                        grxx02.Jztype = 1;
                        grxx02.Valuecode = item.ValueCode;
                        grxx02.Yllb = ybPatient.MedicalTypeCode;
                        grxx02List.Add(grxx02);
                    });
                }
            });
            return grxx02List;
        }


        /// <summary>
        /// 结算信息对象转换
        /// </summary>
        /// <param name="ybJieSuan"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static YbMzJsxx01 GetYbJsxx01(YBMenZhenJieSuan ybJieSuan)
        {

            return new YbMzJsxx01
            {
                HospitalCode = App.his.HospitalCode,
                Grbm = ybJieSuan.GeRenCode,
                YbDjlsh = ybJieSuan.YiBaoDengJiId,
                YbJslsh = ybJieSuan.YBJieSuanId,
                Name = ybJieSuan.Name,
                Zjhm = ybJieSuan.IDNo,
                YbpayType = ybJieSuan.YBPayType,
                InsureType = ybJieSuan.InsureType,
                XianZhong = ybJieSuan.XianZhong,
                Zje = ybJieSuan.Cost,
                Grzhzf = ybJieSuan.YBGeRenCost,
                Tczf = ybJieSuan.YBTongChouCost,
                Qtzf = ybJieSuan.YBOtherCost,
                Grxjzf = ybJieSuan.GeRenCash,
                BigPay = ybJieSuan.YBBigCost,
                Tceczf = ybJieSuan.YBTongChouSecondCost,
                Zhye = ybJieSuan.GeRenBalance,
                SetlTime = DateTimeUtil.GetDateTime(ybJieSuan.SetlTime),
                Rc1 = ybJieSuan.RCArray[0],
                Rc2 = ybJieSuan.RCArray[1],
                Rc3 = ybJieSuan.RCArray[2],
                Rc4 = ybJieSuan.RCArray[3],
                Rc5 = ybJieSuan.RCArray[4],
                Rc6 = ybJieSuan.RCArray[5],
                Rc7 = ybJieSuan.RCArray[6],
                Rc8 = ybJieSuan.RCArray[7],
                Rc9 = ybJieSuan.RCArray[8],
                Rc10 = ybJieSuan.RCArray[9],
                Rc11 = ybJieSuan.RCArray[10],
                Rc12 = ybJieSuan.RCArray[11],
                Rc13 = ybJieSuan.RCArray[12],
                Rc14 = ybJieSuan.RCArray[13],
                Rc15 = ybJieSuan.RCArray[14],
                Rc16 = ybJieSuan.RCArray[15],
                Rc17 = ybJieSuan.RCArray[16],
                Rc18 = ybJieSuan.RCArray[17],
                Rc19 = ybJieSuan.RCArray[18],
                Rc20 = ybJieSuan.RCArray[19],


                Rn1 = ybJieSuan.RNArray[0],
                Rn2 = ybJieSuan.RNArray[1],
                Rn3 = ybJieSuan.RNArray[2],
                Rn4 = ybJieSuan.RNArray[3],
                Rn5 = ybJieSuan.RNArray[4],
                Rn6 = ybJieSuan.RNArray[5],
                Rn7 = ybJieSuan.RNArray[6],
                Rn8 = ybJieSuan.RNArray[7],
                Rn9 = ybJieSuan.RNArray[8],
                Rn10 = ybJieSuan.RNArray[9],
                Rn11 = ybJieSuan.RNArray[10],
                Rn12 = ybJieSuan.RNArray[11],
                Rn13 = ybJieSuan.RNArray[12],
                Rn14 = ybJieSuan.RNArray[13],
                Rn15 = ybJieSuan.RNArray[14],

                Rn16 = ybJieSuan.RNArray[15],
                Rn17 = ybJieSuan.RNArray[16],
                Rn18 = ybJieSuan.RNArray[17],
                Rn19 = ybJieSuan.RNArray[18],
                Rn20 = ybJieSuan.RNArray[19],
            };
        }
        /// <summary>
        /// 结算对象扩展对象转换（分组集合）
        /// </summary>
        /// <param name="ybJieSuan"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<YbMzJsxx02> GetYbJsxx02(YBMenZhenJieSuan ybJieSuan)
        {
            if (ybJieSuan == null)
            {
                return null;
            }
            if (ybJieSuan.Properties == null || ybJieSuan.Properties.Count == 0)
            {
                return null;
            }

            List<YbMzJsxx02> jsxx02List = new List<YbMzJsxx02>();

            ybJieSuan.Properties.ForEach(t =>
            {
                if (t.Properties != null && t.Properties.Count > 0)
                {
                    t.Properties.ForEach(item =>
                    {
                        var jsxx02 = new YbMzJsxx02();
                        jsxx02.HospitalCode = App.his.HospitalCode;
                        jsxx02.Grbm = ybJieSuan.GeRenCode;
                        jsxx02.YbJslsh = ybJieSuan.YBJieSuanId;
                        jsxx02.YbDjlsh = ybJieSuan.YiBaoDengJiId;
                        jsxx02.Code = item.Code;
                        jsxx02.Name = item.Name;
                        jsxx02.Value = item.Value;
                        jsxx02.ValueCode = item.ValueCode;
                        jsxx02.GroupId = item.GroupId;
                        jsxx02.GroupName = item.GroupName;
                        jsxx02.ShowName = item.ShowName;
                        jsxx02.IsShow = item.IsShow;
                        jsxx02List.Add(jsxx02);
                    });
                }
            });
            return jsxx02List;
        }


        /// <summary>
        /// 处方明细对象转换
        /// </summary>
        /// <param name="ybJieSuan"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<YbMzCostDetail> GetYbCostDetail(YBMenZhenJieSuan ybJieSuan)
        {
            if (ybJieSuan == null)
            {
                return null;
            }
            if (ybJieSuan.CostDetailList == null || ybJieSuan.CostDetailList.Count == 0)
            {
                return null;
            }

            List<YbMzCostDetail> ybCostDetailList = new List<YbMzCostDetail>();

            ybJieSuan.CostDetailList.ForEach(t =>
            {
                var cs = new YbMzCostDetail();
                // The HIS settlement serial number is not known from the insurance result, so it
                // is left empty here.
                cs.HisJslsh = "";
                cs.YbJslsh = ybJieSuan.YBJieSuanId;
                cs.ItemSerialNumber = t.ItemSerialNumber;
                cs.TotalAmount = t.Total_Amount;
                cs.Quantity = t.Quantity;
                cs.Pric = t.Pric;
                cs.PricUplmtAmt = t.Pric_Uplmt_Amt;
                cs.SelfPayProp = t.Selfpay_Prop;
                cs.FulamtOwnpayAmt = t.Fulamt_Ownpay_Amt;
                cs.OverlmtAmt = t.Overlmt_Amt;
                cs.PreSelfPayAmt = t.Preselfpay_Amt;
                cs.InscpScpAmt = t.Inscp_Scp_Amt;
                cs.ChrgitmLv = t.Chrgitm_Lv;
                cs.MedChrgitmType = t.Med_Chrgitm_Type;
                cs.BasMednFlag = t.Bas_Medn_Flag;
                cs.HiNegoDrugFlag = t.Hi_Nego_Drug_Flag;
                cs.ChldMedcFlag = t.Chld_Medc_Flag;
                cs.ListSpItemFlag = t.List_Sp_Item_Flag;
                cs.LmtUsedFlag = t.Lmt_Used_Flag;
                cs.DrtReimFlag = t.Drt_Reim_Flag;
                cs.Memo = t.Memo;
                cs.HospitalCode = App.his.HospitalCode;
                ybCostDetailList.Add(cs);
            });

            return ybCostDetailList;
        }
        #endregion


        /// <summary>
        /// Finds the room name for a code in the cached "zhenshi" rows and returns null when
        /// nothing matches or the table could not be loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetVisNameByCode(string visCode)
        {
            if (_zhenShiList == null)
            {
                _zhenShiList = HisLocalCacheUtil.LoadTableData("zhenshi", null);
            }

            // Rows are dynamic, so c.Code + "" turns any code type into a string. A row with Code
            // 12 therefore matches visCode "12", while a null visCode never matches because the
            // concatenation is never null.
            return _zhenShiList?.Find(c => string.Equals(visCode, c.Code + ""))?.Name;
        }
    }
}
