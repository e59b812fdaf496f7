/*
 * Adds medical-insurance calls and reconciliation setup to the plugin. Call9102 and
 * HistoryMedicationQuery each pack their arguments under a "global_parms" key and pass them to
 * CallService under a function code, throwing any error it returns. Call9102 returns a path under
 * the application base directory, and HistoryMedicationQuery parses the JSON reply into a list.
 * InitYbDuiZhang builds a context from the reconciliation view model, marks it with the
 * reconciliation mode, then calls Init.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using BribeFen;
    using RenneZa.His.Common;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Plug;
    using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
    using RenneZa.His.YiBao.Util;
    using System.Xml.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 医保的实现
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// 生成清分表
        /// </summary>
        /// <param name="file_qury_no">文件查询序列号</param>
        /// <param name="filename">文件名称</param>
        /// <returns>文件保存的全路径</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Call9102(String file_qury_no, string filename)
        {
            try
            {
                var dict_global = new Dictionary<string, object>();
                dict_global["file_qury_no"] = file_qury_no;
                dict_global["filename"] = filename;
                // The point organisation code comes from the shared His settings rather than from
                // the caller.
                dict_global["point_org_code"] = His.his.PointOrgCode;
                var func_parms = new Dictionary<string, object>();
                func_parms["global_parms"] = dict_global;
                Exception ye = null;
                String result = null;

                string service = "";
                // The returned exception is not thrown by CallService itself, so it must be
                // checked here.
                ye = CallService(context, service, "Call9102", func_parms, ref result, "", false, "");
                if (ye != null)
                {
                    throw ye;
                }

                // The path is built by concatenation without checking that the file exists; for
                // filename "a.csv" it is BaseDirectory followed by "/a.csv".
                result = System.AppDomain.CurrentDomain.BaseDirectory +"/" + filename;
                return result;
            }
            catch (YBException )
            {
                throw;
            }
            catch (Exception ye)
            {
                context.Exception = ye;
                throw new YBException(ye.Message, context);
            }
        }

        /// <summary>
        /// 查询统筹报销后的历史明细
        /// </summary>
        /// <param name="dictParm"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, Object> dictParm)
        {
            var global_parms = new Dictionary<string, object>();
            // The IDictionary indexer throws KeyNotFoundException if any of these three keys is
            // missing from dictParm.
            global_parms["mdtrt_cert_type"] = dictParm["mdtrt_cert_type"];
            global_parms["mdtrt_cert_no"] = dictParm["mdtrt_cert_no"];
            global_parms["ipt_otp_no"] = dictParm["ipt_otp_no"];
            var func_parms = new Dictionary<string, object>();
            func_parms["global_parms"] = global_parms;

            YBException yBException = null;
            string result = null;

            string service = "";
            // CallService reports failure through its return value, so the error is thrown here.
            yBException = CallService(context, service, "Call3501", func_parms, ref result, "", false, "");
            if (yBException != null)
            {
                throw yBException;
            }

            var jobject = JsonConvert.DeserializeObject<JObject>(result);

            // If the reply has no "data" field, the method returns null rather than an empty list.
            return jobject["data"]?.ToObject<List<YbHistoryMedication>>();
        }

        /// <summary>
        /// 医保对账显示视图模型
        /// </summary>
        private YBDuiZhangVMBase DuiZhangViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return duiZhangBase; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { duiZhangBase = value; }
        }

        /// <summary>
        /// 医保对账面板机构特殊需求的额外信息
        /// </summary>
        private HuaXinDuiZhangPanelVM DuiZhangPanelVM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return duiZhangPanel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { duiZhangPanel = value; }
        }

        /// <summary>
        /// 根据对账视图模型初始化对账模式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitYbDuiZhang()
        {
            var ybContext = DuiZhangViewModel.NewYbContext();
            // The constant is used as both key and value, so the mode marker is present in the
            // context passed to Init.
            ybContext[DUI_ZHANG_MODE] = DUI_ZHANG_MODE;
            Init(ybContext);
        }
    }
}
