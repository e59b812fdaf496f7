using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// Members the HuaXinYbPlug pieces use that stand in no piece (written from their callers).
    /// </summary>
    public partial class HuaXinYbPlug
    {
        /// <summary>
        /// Field names of the card-reading reply (GetPatientByEc). The centre's field table is
        /// not in the program, so each holds its own name (this build's choice).
        /// </summary>
        private static class RCChinaKey
        {
            public const string AAC001 = "AAC001";
            public const string BuZhuQingKuanMingCheng = "BuZhuQingKuanMingCheng";
            public const string BuZhuQingKuang = "BuZhuQingKuang";
            public const string BuZhuQingKuangLeiBie = "BuZhuQingKuangLeiBie";
            public const string ChuShengRiQi = "ChuShengRiQi";
            public const string FanHuiZhi = "FanHuiZhi";
            public const string FeiYongLeiBie = "FeiYongLeiBie";
            public const string KaHao = "KaHao";
            public const string MingZu = "MingZu";
            public const string MingZuMingCheng = "MingZuMingCheng";
            public const string NianLing = "NianLing";
            public const string RenYuanLeiBie = "RenYuanLeiBie";
            public const string RenYuanLeiBieMingCheng = "RenYuanLeiBieMingCheng";
            public const string ReturnJson = "ReturnJson";
            public const string ShanHuCode = "ShanHuCode";
            public const string ShiBieXinXi = "ShiBieXinXi";
            public const string TongChouQuHao = "TongChouQuHao";
            public const string WoLooCunQuan = "WoLooCunQuan";
            public const string WoLooCunQuanName = "WoLooCunQuanName";
            public const string XingBie = "XingBie";
            public const string XingBieMingCheng = "XingBieMingCheng";
            public const string YiLiaoZuZhiJiGouBianHao = "YiLiaoZuZhiJiGouBianHao";
            public const string YitiaramosofflineechocETICN = "YitiaramosofflineechocETICN";
        }

        /// <summary>
        /// Method names of the centre's services (sent as the call's infno). The centre's table
        /// is not in the program, so each holds its own name (this build's choice).
        /// </summary>
        private static class FunName
        {
            public const string cancleDeptInfo = "cancleDeptInfo";
            public const string dupsertDeptInfo = "dupsertDeptInfo";
            public const string invcntInfoUL = "invcntInfoUL";
            public const string query3511 = "query3511";
            public const string saveOrUpdateDeptInfo = "saveOrUpdateDeptInfo";
            public const string saveOrUpdateInpFeeDetails = "saveOrUpdateInpFeeDetails";
            public const string upLoadMergeDeptInfo = "upLoadMergeDeptInfo";
            public const string uploadInvChgInfo = "uploadInvChgInfo";
            public const string upload_goodsOrd = "upload_goodsOrd";
            public const string upload_goodsOrdR = "upload_goodsOrdR";
            public const string upload_medInvR = "upload_medInvR";
            public const string upload_medSalInv = "upload_medSalInv";
            public const string upload_outp_setlInfo = "upload_outp_setlInfo";
        }

        /// <summary>
        /// Names the calls are logged under (the call's infoName); each holds its own name.
        /// </summary>
        private static class QueryPath
        {
            public const string CancelDeptInfo = "CancelDeptInfo";
            public const string EdidDeptInfo = "EdidDeptInfo";
            public const string MobilePayRefund = "MobilePayRefund";
            public const string Query_3511 = "Query_3511";
            public const string UploadCaiGouInfo = "UploadCaiGouInfo";
            public const string UploadCaiGouTuiHuoInfo = "UploadCaiGouTuiHuoInfo";
            public const string UploadDeptInfo = "UploadDeptInfo";
            public const string UploadDeptsInfo = "UploadDeptsInfo";
            public const string UploadKuCunChangeInfo = "UploadKuCunChangeInfo";
            public const string UploadKuCunChangeInfoA = "UploadKuCunChangeInfoA";
            public const string UploadMzYbCaseDetail = "UploadMzYbCaseDetail";
            public const string UploadPanDianInfo = "UploadPanDianInfo";
            public const string UploadXiaoShouInfo = "UploadXiaoShouInfo";
            public const string UploadXiaoShouTuiHuoInfo = "UploadXiaoShouTuiHuoInfo";
            public const string UploadYbCaseDetail = "UploadYbCaseDetail";
        }

        /// <summary>
        /// The reconciliation's centre calls (HuaXinYbPlug.DuiZhang): the detail check (3202) and the
        /// download of its result file (9102), national transaction codes; the name prefix of
        /// their log entries. This build's choices.
        /// </summary>
        private const string DuiBiSuanBasifunc = "3202";
        private const string DownLoadBasifunc = "9102";
        private const string InfuncPrefix = "";

        /// <summary>
        /// Field names of a row of the centre's reconciliation file, as the HIS rows name the
        /// same values (psn_name, medfee_sumamt, ...): each is its name without the "r_" prefix.
        /// </summary>
        private const string r_dzDate = "dzDate";
        private const string r_mdtrt_doctor = "mdtrt_doctor";
        private const string r_mdtrt_no = "mdtrt_no";
        private const string r_med_cert_no = "med_cert_no";
        private const string r_medfee_sumamt = "medfee_sumamt";
        private const string r_operator = "operator";
        private const string r_psn_cash_pay = "psn_cash_pay";
        private const string r_psn_name = "psn_name";
        private const string r_stmt_begn_date = "stmt_begn_date";
        private const string r_stmt_end_date = "stmt_end_date";

        private sealed partial class DelegateCache
        {
            internal static readonly DelegateCache Instance = new DelegateCache();
        }

        /// <summary>
        /// 转院备案: sends the filing the dialog filled (parameter.Data) to the centre (2501, the
        /// transfer-filing service); a refusal goes to parameter.Callback (as the Guizhou plug-in).
        /// </summary>
        private void OnZhuanYuanBeiAn(YBCommandParameter parameter)
        {
            var callbackObject = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2501", "转院备案", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = new YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callbackObject);
            }
        }

        /// <summary>
        /// 转院备案撤销: sends the filing to cancel (the command's data) to the centre as 2502.
        /// </summary>
        private void OnZhuanYuanBeiAnCancel(YBCommandParameter parameter)
        {
            var callbackObject = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2502", "转院备案撤销", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = new YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callbackObject);
            }
        }

        /// <summary>
        /// The insurer's code of a HIS department (the smart-audit plug-ins send it for the
        /// admitting and discharging departments): the department table's YBCode, as
        /// FindDeptYBCodeById reads it.
        /// </summary>
        public string GetDeptCode(string deptId)
        {
            return FindDeptYBCodeById(deptId);
        }

        /// <summary>
        /// The insurer's code of an order's department (the smart-audit plug-ins map the raw
        /// department of each order line through it): FindDeptYBCodeById, as GetDeptCode.
        /// </summary>
        public string DeptFunc(string deptId)
        {
            return FindDeptYBCodeById(deptId);
        }

        /// <summary>
        /// The FieldValueMap keys of the filing dialog's two pick lists: the fixed-institution type
        /// (the key the hospital lookup sends the type under and reads its name by) and the
        /// insurance type (the reconciliation's insurance-type map).
        /// </summary>
        public static readonly string CONST_CODE_TYPE_LIAONINGHUAXINFIXMEDINS_TYPE = StringTable.StringLookup.Lookup(127612);
        public static readonly string CONST_CODE_TYPE_HUAXININSUTYPE = StringTable.StringLookup.Lookup(131102);

        /// <summary>
        /// Title of the alerts of the catalogue queries (this build's choice).
        /// </summary>
        private const string YBSWName = "医保";

        /// <summary>
        /// Comma-separated fields of a cost row sent with the upload status: the hospital setting
        /// the Guizhou plug-in reads for the same update.
        /// </summary>
        private string ybCostListFieldNames => GuiZhou.SysConfigUtil.HospOrgYbUploadProps;

        /// <summary>
        /// Format of the upload batch stamp (minute precision, digits only, as the Guizhou twin's).
        /// </summary>
        private readonly string timeBj = "yyyyMMddHHmm";

        /// <summary>
        /// Whether a hospital prescription line is the one an insurance cost row names (the body
        /// is CostDetailRow's, the closure the cost-detail print builds).
        /// </summary>
        private bool MatchesPrescription(RenneZa.His.Models.Db.ZyPrescriptionDetail d, object cost)
        {
            return new CostDetailRow { cost = cost }.MatchesPrescription(d);
        }

        /// <summary>
        /// The cost-detail list's upload callback (the body is CostDetailContext's).
        /// </summary>
        private void UploadCosts(YiBaoCostDetailListFgmVMArgs args, YBZhuYuanPatient patient, List<object> list)
        {
            new CostDetailContext { Plug = this, patient = patient, list = list }.UploadCosts(args);
        }

        private sealed partial class CostUploadContext
        {
            /// <summary>
            /// Adds one cost row to the upload-status update: its id with the upload flag "1", and
            /// the row's configured fields (as the Guizhou twin's AddCostRow).
            /// </summary>
            internal void BuildCostRecords(object cost)
            {
                string id = GuiZhou.RowFieldExtensions.GetString(cost, "SfMxBs");
                if (string.IsNullOrEmpty(id)) return;
                items[id] = "1";
                var row = new Dictionary<string, object> { ["SfMxBs"] = id };
                foreach (string f in uploadFields)
                {
                    if (string.IsNullOrWhiteSpace(f)) continue;
                    row[f] = GuiZhou.RowFieldExtensions.GetField(cost, f);
                }
                ybCostList.Add(row);
            }
        }
    }
}
