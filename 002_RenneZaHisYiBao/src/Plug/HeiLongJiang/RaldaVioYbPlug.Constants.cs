using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// Names and codes the plug-in's pieces read, written from their callers. The values are this
    /// build's own choices where the pieces do not show them (transaction codes of the national
    /// insurance catalogue, field names of the centre's replies).
    /// </summary>
    public partial class RaldaVioYbPlug
    {
        /// <summary>Reconciliation transactions' names (log and messages).</summary>
        private const string method_对账 = "医药机构费用结算对总账";
        private const string method_任务状态 = "医药机构对账任务状态查询";
        private const string method_显示txt = "医药机构对账明细文件下载";

        /// <summary>Transaction codes of the reconciliation steps.</summary>
        private static class dcs
        {
            public const string _23100001_00_服务 = "3201";
            public const string _23100005_00_服务 = "3203";
            public const string _23100009_00_服务 = "3202";
        }

        /// <summary>Field names of the total-reconciliation request and reply (3201).</summary>
        private static class _23100001_00
        {
            public const string 医保类型_p = "insutype";
            public const string 清算类别 = "clr_type";
            public const string 结算经办机构 = "setl_optins";
            public const string 统计开始时段 = "stmt_begndate";
            public const string 统计结束时段 = "stmt_enddate";
            public const string 医药_总额 = "medfee_sumamt";
            public const string 基金支付_总额 = "fund_pay_sumamt";
            public const string 个人账户支付_总额 = "acct_pay";
            public const string 定点医疗机构结算笔数 = "fixmedins_setl_cnt";
            public const string output = "stmtinfo";
            public const string 统计结果 = "stmt_rslt";
            public const string 统计结果描述 = "stmt_rslt_dscr";
        }

        /// <summary>Field names of the task-state query (3203).</summary>
        private static class _23100005_00
        {
            public const string 统计开始时段 = "stmt_begndate";
            public const string 统计结束时段 = "stmt_enddate";
            public const string 清算类别 = "clr_type";
            public const string output = "stmtinfo";
        }

        /// <summary>Field names of the detail-file download (3202).</summary>
        private static class _23100009_00
        {
            public const string 文件路径 = "file_qury_no";
            public const string 统计结果 = "stmt_rslt";
        }

        /// <summary>Service names of the centre's provincial web interface.</summary>
        private static class YBType
        {
            public const string KHSPI = "khspi";
        }

        /// <summary>Medical business types offered as the reconciliation's attribution filter.</summary>
        private static class YLBIZTYPE
        {
            public const string 普通门诊 = "11";
            public const string 目录下门诊特殊病 = "14";
            public const string 门诊大病_门诊特殊病 = "15";
        }

        /// <summary>Input names of the mobile-payment query (6301 family).</summary>
        private static class InputNames
        {
            public const string data = "data";
            public const string extJson = "extData";
            public const string PayOrdId = "payOrdId";
            public const string OrgCode = "orgCodg";
            public const string PayToken = "payToken";
            public const string PayEvenCode = "idNo";
            public const string IdName = "userName";
            public const string IdCode = "idType";
        }

        private static class OutputNames
        {
            public const string OrdStas = "ordStas";
        }

        /// <summary>Flags and reply names of the inpatient settlement.</summary>
        private static class RaldaVioYBStatus
        {
            public const string Normal = "1";
            public const string Poor = "0";
            public const string 住院ChuYuan = "setlinfo";
            public static readonly HashSet<string> ExcludeKeys = new HashSet<string> { "setl_id", "mdtrt_id", "psn_no" };
        }

        /// <summary>Transactions of the inpatient settlement: [0] base, [1] unused, [2] card check,
        /// [3]/[5] pre-settlement code/name, [4]/[6] settlement code/name.</summary>
        private static class RaldaVioInterface
        {
            public static readonly string[] 住院结算 = { "2304", "", "1101", "2303", "2304", "住院预结算", "住院结算" };
        }

        /// <summary>Context and patient keys.</summary>
        private static class EK黑龙
        {
            public const string 数据来源 = "DataSource";
        }

        private static class EK通用
        {
            public const string 卡类型 = "mdtrt_cert_type";
        }

        private static class EK公共
        {
            public const string 医保ID = "insuplc_admdvs";
        }

        /// <summary>Routes and API names of the provincial drug-trace and report platform.</summary>
        private static class Constant
        {
            public const string 医保未维护不能对账 = "医保对账参数未维护，不能对账";
            public const string 医保端统计失败 = "医保端统计失败";
            public const string 原统计任务正在后台运行 = "原统计任务正在后台运行，请稍后再试";
            public const string PATH_HLJ = "hlj/";
            public const string PATH_HLJ_DD = "hlj/dd/";
            public const string PATH_HLJ_G = "hlj/g/";
            public const string PATH_HLJ_HS = "hlj/hs/";
            public const string PATH_HLJ_YZ = "hlj/yz/";
            public const string API_TK = "refund";
            public const string API_DD001 = "dd001";
            public const string API_MZBGADD = "mzbgAdd";
            public const string YB_KSJBD = "ksjbd";
            public const string YB_PLKSJBD = "plksjbd";
            public const string YB_KSJBBG = "ksjbbg";
            public const string YB_KSJBXX = "ksjbxx";
            public const string YB_KCPD = "kcpd";
            public const string YB_KCBDTJ = "kcbdtj";
            public const string YB_CGRKDJ = "cgrkdj";
            public const string YB_CGTHQX = "cgthqx";
            public const string YB_DPXSDD = "dpxsdd";
            public const string YB_DPXSDJ = "dpxsdj";
            public const string YB_DPXSTHDJ = "dpxsthdj";
            public const string YB_SPXXCX = "spxxcx";
            public const string YB_PLYZ = "plyz";
            public const string YB_JCYJJGSR = "jcyjjgsr";
        }

        /// <summary>Call-site holders of the operation-record closure.</summary>
        private static class CallSiteCache8
        {
            public static CallSite<System.Func<CallSite, object, object>> ReadTag;
            public static CallSite<System.Func<CallSite, object, object>> ReadNote;
        }
    }
}
