/*
 * Uploads a hospitalization case's fee details to the insurance service and turns the JSON reply
 * into a query result. The request carries only the case's hospital number and area, wrapped under
 * the input key, and goes through CallService with the shared context. Any error CallService
 * reports is thrown. Otherwise the reply is parsed, and a reply with no settlement section gives
 * null. Failures other than YBException are stored on the context and rethrown wrapped in a
 * YBException.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Application = System.Windows.Forms.Application;
using DictionaryEntry = System.Collections.DictionaryEntry;
using IDbCommand = System.Data.IDbCommand;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华兴医保插件
    /// </summary>
    public partial class HuaXinYbPlug
    {
        #region 公共方法

        /// <summary>
        /// 费用明细上传与查询
        /// </summary>
        public override YBUploadCostDetailQueryResult QueryUpdateCaseCostDetail(YBUploadCostDetail costDetail)
        {
            try
            {
               
                var map = new Dictionary<string, object>();

                #region 住院其他信息
                // Only these two case fields are sent; no fee lines are added to the map.
                map["caseHospNo"] = costDetail.CaseInfo.CaseHospNo;    // 住院号
                map["cHospArea"] = costDetail.CaseInfo.CHospArea;
                
                #endregion
                var request = new Dictionary<string, object>();
                // The service expects the payload nested under the input key, not at the top
                // level.
                request[DictionaryKey.input] = map;
                YBException e = null;
                string responseData = null;
                //住院费用明细上传
                string dataBaseType = DataType.HospFee_Upload;
                // CallService returns its error instead of throwing, and fills responseData
                // through ref.
                e = CallService(context, dataBaseType, ServiceDataType.CaseTransFee, request, ref responseData, "", false, "");

                // Throwing here stops an empty or failed reply from being parsed below.
                if (e != null) { throw e; }

                JObject obj = JsonConvert.DeserializeObject<JObject>(responseData);
                // Callers must handle null, which means the reply had no settlement section.
                if (!obj.ContainsKey(DictionaryKey.setlInfo))
                {
                    return null;
                }
                // Each section is read by key, and a key missing from the reply gives null for
                // that field.
                return new YBUploadCostDetailQueryResult
                {
                    CostDetail = costDetail,
                    Result = obj,
                    setlinfo = obj.Value<JObject>(DictionaryKey.setlInfo),
                    payinfo = obj.Value<JArray>(DictionaryKey.payInfo),
                    opspdiseinfo = obj.Value<JArray>(DictionaryKey.opspDiseInfo),
                    diseinfo = obj.Value<JArray>(DictionaryKey.DiseInfo),
                    iteminfo = obj.Value<JArray>(DictionaryKey.iteminfo),
                    icuinfo = obj.Value<JArray>(DictionaryKey.icuInfo),
                    bldinfo = obj.Value<JArray>(DictionaryKey.bldInfo)
                };

            }
            catch (YBException)
            {
                // Rethrowing as is keeps an insurance error from being wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                // The original exception is kept on the context before it is wrapped.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        #endregion
    }
}
