/*
 * Settles a selected insured person with the insurance side after the hospital side has already
 * settled them, driven from the reconciliation screen. It checks the person held by
 * DuiZhangViewModel, fetches that person's fee record from the ybdz service, and derives a
 * settlement type from the department category and disease code. After the user confirms, it calls
 * a gzylfw method whose name is built from that type. Any exception from either call lands in the
 * single catch and is shown through the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 医保插件
    /// </summary>
    public partial class GzOrgYbPlug :  RenneZa.His.YiBao.Interface.YBBase
    {




        /// <summary>
        /// The obj argument is never read. Only a second service call that returns no error writes
        /// the person's 结算编号; every earlier return leaves the person unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnDuiZhangJieSuanUndoCommand(object obj)
        {
            dynamic 当前人员 = DuiZhangViewModel.YBPatient;
            if (当前人员 == null)
            {
                DuiZhangViewModel.ShowErrorMsg("请先选择需要操作的人员", IconType.Error);
                return;
            }

            // The settlement flag must equal the string "1". A null or any other value stops here.
            if (!"1".Equals(当前人员.结算标志))
            {
                DuiZhangViewModel.ShowErrorMsg("该人员尚未医院端结算，无法进行遗漏补录。", IconType.Error);
                return;
            }

            // Reconciled records get extra gating. Maintenance organisations may go on after
            // confirming the disease code is valid, while all others are only warned and stopped.
            if ("已对账".Equals(当前人员.对账状态))
            {
                if (RenneZa.His.Common.His.IsWeiHuOrg)
                {
                    if (WdWinUtils.AskYesNo("疾病编码必须是在院端已经填写的有效且具有报销支付能力的疾病编码，" +
                        "如果没有相应编码则无法进行结算。请问是否继续进行结算操作？", "操作确认") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                else
                {
                    WdWinUtils.Alert("请先检查有无相应疾病编码及支付能力。",
                        "你正在进行医保遗漏结算操作");
                    return;
                }
            }

            try
            {

                // Sits inside the try, so a failure here is reported the same way as a failed
                // service call.
                InitYbDuiZhang();

                var param = new Dictionary<string, object> {
					{ "pageid",当前人员.业务号 },
					{ "mdtrt_id",当前人员.就诊编号 },
					{ "psn_no" ,当前人员.个人编码 },
 				};

                var req = new Dictionary<string, object> { { "data", param } };

                YBException e = null;
                string json = null;
                // CallService hands back an error object instead of throwing, and the response
                // text arrives through json by ref. Rethrowing routes the error to the catch
                // below.
                e = CallService(context, "ybdz",
                     "ryfysmxcz", req, ref json, "", false, "", false);
                if (e != null)
                {
                    throw e;
                }

                // The response must hold a "data" array. If the key is missing, Value returns null
                // and the Count check throws into the catch.
                JArray JyaofeiLogA = (JsonConvert.DeserializeObject<JObject>(json).Value<JArray>("data"));
                JToken JyaofeiLog = null;
                for (int i = 0; i < JyaofeiLogA.Count; i++)
                {
                    var drfs = JyaofeiLogA[i];
                    // The first record matching both the personal code and the visit number wins,
                    // and later duplicates are ignored.
                    if (Equals(当前人员.个人编码, drfs.Value<string>("psn_no")) && Equals(当前人员.就诊编号, drfs.Value<string>("mdtrt_id")))
                    {
                        JyaofeiLog = drfs;
                        break;
                    }

                }

                if (JyaofeiLog == null)
                {
                    DuiZhangViewModel.ShowErrorMsg("医院端并未发生该病人的费用单据，无法进行结算。", IconType.Error);
                    return;
                }

                // aka130 becomes the stored settlement number. bkz406 is passed as the fifth
                // argument of the second call.
                var aka130 = JyaofeiLog.Value<string>("aka130");
                var bkz406 = JyaofeiLog.Value<string>("bkz406");
                var aka120 = "";
                var gywss = "";
                // For example, 门诊 with disease code "A1" gives mzjsa, while an empty or "0" code
                // gives mzjsb. 住院 maps the same way to zyjsa or zyjsb.
                if ("门诊".Equals(当前人员.科室类别))
                {

                    if (!string.IsNullOrEmpty(当前人员.疾病编码) && !"0".Equals(当前人员.疾病编码))
                    {
                        aka120 = "mzjsa";
                        gywss = "门诊结算";
                    }
                    else
                    {
                        aka120 = "mzjsb";
                        gywss = "门诊普通结算";
                    }

                }
                else
                {
                    if ("住院".Equals(当前人员.科室类别))
                    {
                        if (!string.IsNullOrEmpty(当前人员.疾病编码) && !"0".Equals(当前人员.疾病编码))
                        {
                            aka120 = "zyjsa";
                            gywss = "住院结算";
                        }
                        else
                        {
                            aka120 = "zyjsb";
                            gywss = "住院普通结算";
                        }
                    }
                    else
                    {
                        // Any other category aborts before the user is asked anything.
                        DuiZhangViewModel.ShowErrorMsg(string.Format("不支持的科室类别：{0}", (object)当前人员.科室类别), IconType.Error);
                        return;
                    }

                }

                if (WdWinUtils.AskYesNo(string.Format("确定要撤销{0}的{1}吗？", (object)当前人员.姓名, gywss), "操作确认") != MessageBoxResult.Yes)
                {
                    return;
                }

                param = new Dictionary<string, object> {
					{ "pageid",当前人员.业务号 },
 					{ "aka130" , aka130 },
					{ "aka120" , aka120 },
					};
                req = new Dictionary<string, object> { { "data", param } };

                e = null;
                json = null;
                e = CallService(context, "gzylfw",
                    "med" + aka120 + "Common", req, ref json, bkz406, false, "", false);
                if (e != null)
                {
                    throw e;
                }

                当前人员.结算编号 = aka130;
                WdWinUtils.Alert("系统已经执行医保结算操作", "你正在进行医保遗漏结算操作");
            }
            catch (Exception ex)
            {
                // The shown text includes the stack trace as well as the message.
                DuiZhangViewModel.ShowErrorMsg("上传医疗费失败，返回内容为：" + ex.Message + "。>>" + ex.StackTrace,
                    IconType.Error);
            }

        }





    }
}
