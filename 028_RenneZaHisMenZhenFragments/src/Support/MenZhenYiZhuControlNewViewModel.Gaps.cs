using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Order kinds the order entry compares an order's kind with. Each kind is known by its name; its code is the
    /// code the outpatient order-type dictionary (CommDataCache.MzYiZhuLeiXingList, OrderService/GetDicYzType) gives
    /// that name, so a kind the dictionary does not list has no code and no order is of that kind.
    /// </summary>
    public sealed class EnmuYzType
    {
        private static readonly List<EnmuYzType> all = new List<EnmuYzType>();

        public static readonly EnmuYzType 收费 = new EnmuYzType("收费");
        public static readonly EnmuYzType 处方 = new EnmuYzType("处方");
        public static readonly EnmuYzType 处置 = new EnmuYzType("处置");
        public static readonly EnmuYzType 检验 = new EnmuYzType("检验");
        public static readonly EnmuYzType 中药煎法 = new EnmuYzType("中药煎法");
        public static readonly EnmuYzType 中药处方 = new EnmuYzType("中药处方");
        public static readonly EnmuYzType 中药贴数 = new EnmuYzType("中药贴数");
        public static readonly EnmuYzType 个人煎法备注 = new EnmuYzType("个人煎法备注");
        public static readonly EnmuYzType 辅助离床 = new EnmuYzType("辅助离床");
        public static readonly EnmuYzType 术后自控镇痛 = new EnmuYzType("术后自控镇痛");
        public static readonly EnmuYzType 超前镇痛 = new EnmuYzType("超前镇痛");
        public static readonly EnmuYzType 便携泵 = new EnmuYzType("便携泵");
        public static readonly EnmuYzType 出院带药 = new EnmuYzType("出院带药");
        public static readonly EnmuYzType 普通检验 = new EnmuYzType("普通检验");
        public static readonly EnmuYzType 生物标本检验 = new EnmuYzType("生物标本检验");
        public static readonly EnmuYzType 细菌标本检验 = new EnmuYzType("细菌标本检验");
        public static readonly EnmuYzType 处置注射 = new EnmuYzType("处置注射");
        public static readonly EnmuYzType 输血 = new EnmuYzType("输血");
        public static readonly EnmuYzType 外送检验 = new EnmuYzType("外送检验");
        public static readonly EnmuYzType 外送检体 = new EnmuYzType("外送检体");
        public static readonly EnmuYzType 套内 = new EnmuYzType("套内");

        private EnmuYzType(string linkText)
        {
            LinkText = linkText;
            all.Add(this);
        }

        /// <summary>Name of the kind.</summary>
        public string LinkText { get; }

        /// <summary>Order-type code of the kind (the dictionary row of the same name), or null.</summary>
        public string Value
        {
            get
            {
                return CommDataCache.MzYiZhuLeiXingList?.FirstOrDefault(t => string.Equals(t.ItemName, LinkText))?.ItemCode;
            }
        }

        /// <summary>The kind of an order-type code, or null when the code names none of the kinds.</summary>
        public static EnmuYzType FromValue(string yzTypeCode)
        {
            if (string.IsNullOrWhiteSpace(yzTypeCode))
            {
                return null;
            }
            var name = CommDataCache.MzYiZhuLeiXingList?.FirstOrDefault(t => string.Equals(t.ItemCode, yzTypeCode))?.ItemName;
            return name == null ? null : all.FirstOrDefault(t => string.Equals(t.LinkText, name));
        }

        public override string ToString()
        {
            return LinkText;
        }
    }

    /// <summary>
    /// Fee kinds the order entry compares an order's FareType with. Each kind is known by its name; its value is the
    /// code the fee-type dictionary (CommDataCache.FyLx) gives that name, or null when the dictionary lists none.
    /// </summary>
    public sealed class EnmuFeiYongType
    {
        public static readonly EnmuFeiYongType 检验 = new EnmuFeiYongType("检验");
        public static readonly EnmuFeiYongType 套内 = new EnmuFeiYongType("套内");

        private EnmuFeiYongType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public int? Value
        {
            get
            {
                var row = CommDataCache.FyLx?.FirstOrDefault(t => string.Equals(DataUtil.GetItemValue(t, "Name"), Name));
                if (row == null)
                {
                    return null;
                }
                return NumberUtil.ToInt(DataUtil.GetItemValue(row, "Code"), 0);
            }
        }
    }

    /// <summary>
    /// Data states of a follow-up visit's orders (chosen codes): "-1" the main order of a follow-up group, "1" its
    /// other orders. A follow-up group's main order may not be deleted.
    /// </summary>
    public static class YzRecDataStatus
    {
        public const string FuZhenMain = "-1";
        public const string FuZhen = "1";

        public static bool 是复诊医嘱(string dataStatus)
        {
            return string.Equals(dataStatus, FuZhenMain) || string.Equals(dataStatus, FuZhen);
        }

        /// <summary>The states of the given ones that belong to follow-up orders.</summary>
        public static List<string> 获取复诊医嘱(List<string> dataStatuses)
        {
            return (dataStatuses ?? new List<string>()).Where(是复诊医嘱).ToList();
        }
    }

    /// <summary>Record states of an order's fee lines; only set and read through itself.</summary>
    public enum EmrStatus
    {
        Normal = 0
    }

    /// <summary>
    /// Order-type codes of drug orders, the two types the order check (YzIsHaveFare) requires a way of use,
    /// frequency and dose for: "1" prescription (CF) and "2" (GP).
    /// </summary>
    public static class MenZhenYiZhuType
    {
        public const string CF = "1";
        public const string GP = "2";
    }

    /// <summary>Charge ways of an item bound to a way of use (GyDictDrugWayBindItem.ChargeWayCode; chosen codes).</summary>
    public static class DrugWayBindChargeType
    {
        /// <summary>不收费</summary>
        public const string NO_CHARGE = "0";
        /// <summary>儿科计费</summary>
        public const string CHARGE_CHILD = "1";
    }

    /// <summary>Request kinds of the exam and lab request form: the section codes each kind is opened with.</summary>
    public static class HisConstants
    {
        public static class Yz2YzKind
        {
            public const string MenZhenCheck = "01301";
            public const string MenZhenLab = "01302";
        }
    }

    /// <summary>Keys of the long-term dispensing multiple dictionary; only set and read through themselves.</summary>
    public static class EnumTypeString
    {
        public const string DOR_ORDERS_KIND_DECOCT = "DOR_ORDERS_KIND_DECOCT";
        public const string DOR_ORDERS_KIND_CAO = "DOR_ORDERS_KIND_CAO";
        public const string DOR_ORDERS_KIND_ZHONG = "DOR_ORDERS_KIND_ZHONG";
        public const string DOR_ORDERS_KIND_XI = "DOR_ORDERS_KIND_XI";
        public const string DOR_ORDERS_KIND_GC = "DOR_ORDERS_KIND_GC";
    }

    /// <summary>Fee types of a catalogue row: 2 is a drug (as the prescription-review plug reads FareType 2 as 药嘱).</summary>
    public enum FareType
    {
        Yaofei = 2
    }

    /// <summary>Input steps the focus moves to (FocuseMoveNext): the fee-name step follows the check part (13).</summary>
    public static class ViewElement
    {
        public const int YzFareNameText = 14;
    }

    /// <summary>Context-menu entries of the order grid; only set and read through themselves.</summary>
    public static class ConstantConfig
    {
        public static class ContextMenuYzType
        {
            public const string Copy = "Copy";
            public const string Paste = "Paste";
            public const string BachCopy = "BachCopy";
        }
    }

    /// <summary>A context-menu entry: its text and the value the menu command receives.</summary>
    public class KeyValueModel
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    /// <summary>Texts of the frame's prompts.</summary>
    public static class FrameStrings
    {
        public const string String_WarmPrompt = "String_WarmPrompt";
        public const string String_Alert = "String_Alert";
        public const string String_ErrorParameter = "String_ErrorParameter";
    }

    public static class WdFrameLanguageHelper
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { FrameStrings.String_WarmPrompt, "温馨提示" },
            { FrameStrings.String_Alert, "提示" },
            { FrameStrings.String_ErrorParameter, "参数错误：" },
        };

        public static string ResString(string key)
        {
            return texts.TryGetValue(key, out var text) ? text : key;
        }
    }

    /// <summary>Result of checking one order before it is saved.</summary>
    public class OrderValidateResult
    {
        public string ValidateResult { get; set; }
    }

    /// <summary>Checks an order for completeness before saving (name, total, dose of drug orders, its fee lines).</summary>
    public static class OrderValidate
    {
        public static OrderValidateResult Validate(MzYzRecViewModel yz, List<MzYzCostRecViewModel> costs, bool checkDose, bool checkFare)
        {
            var msgs = new List<string>();
            if (string.IsNullOrWhiteSpace(yz.YzThing))
            {
                msgs.Add("医嘱名称不可为空");
            }
            if (yz.TotalNum <= 0)
            {
                msgs.Add("总量必须大于0");
            }
            if (checkDose && (string.Equals(yz.YzTypeCode, MenZhenYiZhuType.CF) || string.Equals(yz.YzTypeCode, MenZhenYiZhuType.GP)) && yz.SingleNum <= 0)
            {
                msgs.Add("单次剂量必须大于0");
            }
            if (checkFare && (costs == null || costs.Count == 0))
            {
                msgs.Add("没有费用");
            }
            return new OrderValidateResult
            {
                ValidateResult = msgs.Count == 0 ? "" : (yz.YzThing + "：" + string.Join("，", msgs))
            };
        }
    }

    /// <summary>Fee-line helpers of the order entry.</summary>
    public static class MenZhenYiZhuNewUtil
    {
        /// <summary>Recomputes a fee line's amount from its price and quantity after the quantity changed.</summary>
        public static void SetMzYzCostRecValidValue(MzYzCostRecViewModel cost)
        {
            if (cost == null)
            {
                return;
            }
            cost.Money = NumberUtil.GetTotalAmount(cost.Price, cost.Quantity);
        }
    }

    /// <summary>Intercept levels of an order audit (bit flags; chosen values).</summary>
    public static class TsInterceptCode
    {
        public const int WARN_CODE_COMMON = 1;
        public const int WARN_CODE_LIMIT = 2;
    }

    public class OperationResult<T>
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }

    /// <summary>Orders to be deleted, sent to the order audit.</summary>
    public class OpderRecReq
    {
        public string UpdateUserCode { get; set; }
        public string UpdateUserName { get; set; }
        public List<string> YzCodeList { get; set; }
        public string ZsCode { get; set; }
    }

    /// <summary>The order audit's answer: its messages and the intercept level (TsInterceptCode bits).</summary>
    public class OpderRecRsp
    {
        public List<string> ErrorMessage { get; set; } = new List<string>();
        public int InterceptLevel { get; set; }
    }

    /// <summary>The outpatient orders' audit calls on the API server.</summary>
    public static class ProxyMen
    {
        /// <summary>
        /// Sends orders about to be deleted to the order audit (route /MzYz/DeleteOrdersAudit). The audit runs where
        /// the hospital uses the order audit (SmartAuditService.IsUse, system parameter SYS_PA_100250); otherwise there
        /// is nothing to audit and the answer passes with no message.
        /// </summary>
        public static async Task<OperationResult<OpderRecRsp>> DeleteOrdersAsync(OpderRecReq req)
        {
            if (!RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditService.IsUse())
            {
                return new OperationResult<OpderRecRsp> { IsSuccess = true, Data = new OpderRecRsp() };
            }
            var rsp = await ServiceRequestV2.Post("/MzYz/DeleteOrdersAudit")
                .Json()
                .Add("updateUserCode", req.UpdateUserCode)
                .Add("updateUserName", req.UpdateUserName)
                .Add("yzCodeList", req.YzCodeList)
                .Add("zsCode", req.ZsCode)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("", false);
            var result = new OperationResult<OpderRecRsp> { IsSuccess = rsp.Status, Message = rsp.Message };
            if (rsp.Status)
            {
                result.Data = rsp.One<OpderRecRsp>() ?? new OpderRecRsp();
            }
            return result;
        }
    }

    /// <summary>Orders of one visit to delete on the server.</summary>
    public class DeleteMzYzYzDto
    {
        public string FlowNo { get; set; }
        public List<string> MzYzCodeList { get; set; }
    }

    /// <summary>The outpatient order service (route /MzYz/DeleteMzYzYzRecByList).</summary>
    public class MzYzService
    {
        /// <summary>Deletes the visit's orders; 1 when the server deleted them.</summary>
        public async Task<int> DeleteMzYzYzRecByList(DeleteMzYzYzDto dto)
        {
            var rsp = await ServiceRequestV2.Post("/MzYz/DeleteMzYzYzRecByList")
                .Json()
                .Add("flowNo", dto.FlowNo)
                .Add("mzYzCodeList", dto.MzYzCodeList)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            return rsp.Status ? 1 : 0;
        }
    }

    public partial class MenZhenYiZhuControlNewViewModel
    {
        private readonly MzYzService _mzYzService = new MzYzService();

        /// <summary>Whether the last copy was a batch-prescription copy.</summary>
        public bool IsBatch { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// Dispensing flag of an order from its catalogue row (the open orders' rows, by item code): 1 when the row
        /// is dispensed separately ("1"), else null.
        /// </summary>
        private int? MzYzRecSyncExecCall(MzYzRecViewModel yz)
        {
            var row = OpenYiZhuDatas?.FirstOrDefault(t => string.Equals(DataUtil.GetItemValue(t, "ItemCode"), yz.ItemCode));
            if (row == null)
            {
                return null;
            }
            return string.Equals(DataUtil.GetItemValue(row, "IsDispart"), "1") ? 1 : null;
        }

        /// <summary>
        /// Puts copied orders and their fee lines into the grid as new orders: each order gets a new code (its
        /// children and fee lines follow it), the temp-saved state and the current visit; fee lines go in with their
        /// price shown by the price rule (withPrice) or as they are.
        /// </summary>
        internal void CopyYiZhuToView(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList, bool withPrice = true)
        {
            if (yzList == null || yzList.Count == 0)
            {
                return;
            }
            yzfyList = yzfyList ?? new List<MzYzCostRecViewModel>();
            var codes = new Dictionary<string, string>();
            yzList.ForEach(t =>
            {
                if (!string.IsNullOrWhiteSpace(t.YzCode) && !codes.ContainsKey(t.YzCode))
                {
                    codes[t.YzCode] = UuidUtil.GetUuid();
                }
            });
            foreach (var yz in yzList)
            {
                if (!string.IsNullOrWhiteSpace(yz.YzCode) && codes.TryGetValue(yz.YzCode, out var newCode))
                {
                    yz.YzCode = newCode;
                }
                if (!string.IsNullOrWhiteSpace(yz.FyzCode) && codes.TryGetValue(yz.FyzCode, out var newParent))
                {
                    yz.FyzCode = newParent;
                }
                yz.Status = (int)E_YIZHU_STATUS.E_YIZHU_STATUS_0;
                if (!string.IsNullOrWhiteSpace(flowNo))
                {
                    yz.FlowNo = NumberUtil.ToLong(flowNo);
                }
                yz.IsSelect = false;
                AddYiZhu(yz);
            }
            foreach (var cost in yzfyList)
            {
                if (!string.IsNullOrWhiteSpace(cost.YzCode) && codes.TryGetValue(cost.YzCode, out var newCode))
                {
                    cost.YzCode = newCode;
                }
                if (withPrice)
                {
                    AddYzCostWithPrice(cost);
                }
                else
                {
                    AddYzCost(cost);
                }
            }
            SetYzGroupFlag(YiZhuList.ToList());
            SelectedYiZhuItem = yzList.Last();
            YzFyTjStr = ShowYzFyStr(null);
        }

        /// <summary>
        /// Loads a template's orders and fee lines (route /MzYz/SelectMobanDetailApi, answering the two lists under
        /// the keys the template save sends, yzLst and fpLst) through Ygfy/Yffy. Used (isUse) they join the visit's
        /// orders as copies; edited, they replace the grid's orders.
        /// </summary>
        internal async Task LoadTemplate(string templateId, bool isUse)
        {
            try
            {
                Loading?.Show();
                var rsp = await ServiceRequestV2.Get("/MzYz/SelectMobanDetailApi")
                    .Arg("id", templateId)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();
                var details = rsp.List<MzDictYzTemplateDetail>("yzLst") ?? new List<MzDictYzTemplateDetail>();
                var costs = rsp.List<MzDictYzTemplateDetCost>("fpLst") ?? new List<MzDictYzTemplateDetCost>();
                YiZhuListTemp.Clear();
                YzFareDatas.Clear();
                foreach (var detail in details)
                {
                    Ygfy(detail);
                    costs.Where(c => string.Equals(c.YzCode, detail.YzCode)).ToList().ForEach(Yffy);
                }
                if (!isUse)
                {
                    YiZhuList?.Clear();
                    YzCostCacheList?.Clear();
                }
                CopyYiZhuToView(YiZhuListTemp.ToList(), YzFareDatas.ToList());
            }
            catch (Exception e)
            {
                ShowErrorMsg(e);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}

namespace RenneZa.His.MenZhen
{
    /// <summary>The signed-in user as an employee (code and name), as the order entry's audit names them.</summary>
    public static partial class LoginInfo
    {
        public static LoginEmp Emp => new LoginEmp
        {
            EmpCode = RenneZa.His.Common.His.his.UserId.ToString(),
            EmpName = RenneZa.His.Common.His.his.UserName
        };
    }

    public class LoginEmp
    {
        public string EmpCode { get; set; }
        public string EmpName { get; set; }
    }
}
