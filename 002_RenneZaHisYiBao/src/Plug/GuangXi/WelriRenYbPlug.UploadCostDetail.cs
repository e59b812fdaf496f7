using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Common;
using System.IO.Compression;
using System.Web;
using System.Windows.Controls;
using Renneza.Service.Client;


namespace RenneZa.His.YiBao.Plug.GuangXi
{
    /// <summary>
    /// 南宁银海医保
    /// </summary>
    public sealed partial class WelriRenYbPlug : YBBase
    {
        //南宁银海的功能号以63开头
        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        public readonly static int ID;
        #endif
        #if false // repeat: context is built from WelriRenYbPlug.cs
        YBContext context;
        #endif
        //入出参字符串模板
        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
        private static string astr_jyctl_xml;
        #endif
        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
        private static string astr_jysr_xml;
        #endif
        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        static string inputFormatA;//交易功能号入参节点
        #endif

        /// <summary>
        /// 住院登记撤销
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {
                
                // The control XML is rebuilt on every call from the current context input.
                astr_jyctl_xml = GetAstrJyctlXml(context,context.Input);
                StringBuilder bf = new StringBuilder(500);
                // The unit number is taken from the context input here, not from the patient
                // argument.
                bf.Append("<data>" + "<dwbh><![CDATA["+ context.GetInput(InputProperty.YiBaoId) +"]]></dwbh>").Append("</data>");
                // inputFormatA supplies the outer envelope, and the data body goes into its {0}
                // slot.
                astr_jysr_xml = string.Format(inputFormatA, bf.ToString());
                string pchOutputParams = "";
                YBException ex = null;
                // CallSvr returns its failure instead of throwing it. The call is logged first, so
                // the request and response are recorded even when the call fails.
                ex = CallSvr(context,
                    "63054", "住院登记撤销", astr_jyctl_xml, astr_jysr_xml, ref pchOutputParams);
                YBLogger.Log(WelriRenYbPlug.ID, "住院登记撤销-出参信息", astr_jysr_xml, pchOutputParams );
                if (ex != null) throw ex;
              

            }
            catch (YBException)
            {
                // A YBException is rethrown as is, so it is not wrapped a second time and keeps
                // its original context.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is stored on the context and rethrown as a YBException with
                // the same message. Callers therefore only ever see YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }

        /// <summary>
        /// 删除费用明细
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                var input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context,input); ;
                StringBuilder bf = new StringBuilder(500);
                bf.Append("<data>" + "<dwbh><![CDATA[" + patient.YiBaoId + "]]></dwbh>");
                bf.Append("<czlsh><![CDATA[" + patient["operator_personal_no"] + "]]></czlsh>").Append("</data>");
                astr_jysr_xml = string.Format(inputFormatA, bf.ToString());
                string pchOutputParams = "";
                YBException ex = null;
                ex = CallSvr(context,"63058", "删除费用明细", astr_jyctl_xml, astr_jysr_xml, ref pchOutputParams);
                YBLogger.Log(WelriRenYbPlug.ID, "删除费用明细-出参信息", astr_jysr_xml, pchOutputParams);

                if (ex != null) throw ex;


            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }

        /// <summary>
        /// 上传明细
        /// </summary>
        /// <param name="zySick"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient zySick, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                //登录信息
                var input = context.Input;

                var codeBuilder = new StringBuilder();
                // A null or empty list is rejected before the service is called.
                if (detailList == null || detailList.Count == 0)
                {
                    throw new Exception("明细表不能为空！");
                }
                
                // Every item needs a batch number. All items without one are gathered and reported
                // in one message before anything is sent.
                List<YBZhuYuanCostDetailItem> list = detailList.FindAll(_item => string.IsNullOrWhiteSpace(_item.Ybpch));
                if (list.Count > 0)
                {
                    string msg = "批次号不能为空！";
                    list.ForEach(_item =>
                    {
                        msg += string.Format(
                            "交易明细顺序号：{0}，医院项目编码：{1}，医保项目编码{2}", _item.OrderNo,
                            _item.HospitalCode, _item.Ybxmbm);
                    });
                    throw new Exception(msg);
                }
                var splicing = new StringBuilder(500);
              
               
                astr_jyctl_xml = GetAstrJyctlXml(context,input);
                splicing = new StringBuilder(500);
                string strCzlsh = zySick["operator_personal_no"].ToString();
                // The operator number is required because the service uses it as czlsh.
                if (string.IsNullOrEmpty(strCzlsh)) { throw new Exception("操作人员编号不能为空"); }
                splicing.Append("<data>" + "<dwbh><![CDATA[" + zySick.YiBaoId + "]]></dwbh>");
                splicing.Append("<czlsh><![CDATA[" + strCzlsh + "]]></czlsh>").Append("</data>");
                // Grouping on the joined key sends detail rows that share all four values as a
                // single hosdz entry. For example, HospitalCode "A1", OrderNo 3, CreateTime t and
                // RowId 7 give the key "A1_3_t_7".
                var query = from ent in detailList.AsEnumerable() group ent by string.Join("_",ent.HospitalCode,ent.OrderNo,ent.CreateTime,ent.RowId) into ent select ent.Key;
                if (query.ToList().Count == 0) { throw new Exception("提交的明细列表中无任何值"); }
                splicing.Append("<metalist>");
                query.ToList().ForEach(_item =>
                   {
                       // The split indexes rely on the join order above (HospitalCode, OrderNo,
                       // CreateTime, RowId), so both places must change together. They only line
                       // up when none of those values contains '_'.
                       var keys = _item.Split(new char[] { '_' });
                       splicing.Append("<hosdz>").Append("<cfid><![CDATA[" + keys[0] + "]]></cfid>");
                       splicing.Append("<cfxh><![CDATA[" + keys[1] + "]]></cfxh>");
                       splicing.Append("<jggxsj><![CDATA[" + keys[2] + "]]></jggxsj>");
                       splicing.Append("<jrmxxh><![CDATA[" + keys[3] + "]]></jrmxxh>").Append("</hosdz>");
                   });
                splicing.Append("</metalist>");

                astr_jysr_xml = string.Format(inputFormatA, splicing.ToString());
                string OutputParams = "";
                YBException ex = null;
                ex = CallSvr(context,"63055","上传明细",astr_jyctl_xml, astr_jysr_xml, ref OutputParams);
                YBLogger.Log(WelriRenYbPlug.ID, "上传明细-出参信息", astr_jysr_xml, OutputParams);
                if (ex != null) throw ex;
               
                #region 解析出参返回值
                var list_ = new List<YBUploadedCostDetailItem>();
                // The response must hold a dataenv element, and every child of it must carry all
                // nine fields read below. A missing element throws here, and the general catch
                // wraps that into a YBException.
                var outf = XElement.Parse(OutputParams.ToString()).Element("dataenv").Elements();
                foreach (var item in outf)
                {
                    var _v = new YBUploadedCostDetailItem();
                    _v["cfid"] = item.Element("cfid").Value;
                    _v["cfxh"] = item.Element("cfxh").Value;
                    _v["tfbz"] = item.Element("tfbz").Value;
                    _v["tfsm"] = item.Element("tfsm").Value;
                    _v["sqsrbh"] = item.Element("sqsrbh").Value;
                    _v["jrmxxh"] = item.Element("jrmxxh").Value;
                    _v["zfbz"] = item.Element("zfbz").Value;
                    _v["xmgg"] = item.Element("xmgg").Value;
                    _v["dj"] = item.Element("dj").Value;
                    list_.Add(_v);
                }
                #endregion
                return list_;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        

    }

}
