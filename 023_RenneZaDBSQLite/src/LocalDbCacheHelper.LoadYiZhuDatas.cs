/*
 * Loads order rule rows for a hospital department from the local SQLite cache, either for
 * outpatient or inpatient use, and can attach a matching special-control record to each row. An
 * outpatient or inpatient branch picks a dictionary key, a stored SQL id and a business-type
 * label. The stored SQL then has its placeholder comments filled with a drug-code IN filter and a
 * doctor-dependent order-type filter before it runs with named parameters. When ctrlType is given,
 * a second query builds a lookup keyed by concatenated fields, and each row gets a
 * SPECIALCONTROLAPPLY member from it. The connection is closed in every path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;
using RenneZa.DB.SQLite;
using log4net;
namespace RenneZa.DB.SQLite
{
    public partial class LocalDbCacheHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<dynamic> LoadYiZhuDatas(string hospitalCode, string mzOrZy, string deptCode, long userCode, string ctrlType, string useYbCodes, long doctorCode)
        {
            string hisDictTypeKey = "";
            string executeSqlKey = "";
            string bussTypeForSpData = "";
            // "门诊" (outpatient) and "OP" share one branch; every other value, including null, is
            // treated as inpatient.
            if ("门诊".Equals(mzOrZy) || "OP".Equals(mzOrZy))
            {
                hisDictTypeKey = "7297B31FC52BE17C919FA242F63C85CA";
                bussTypeForSpData = "门诊".Equals(mzOrZy) ? "门诊医嘱" : "出院带药";
                executeSqlKey = "门诊".Equals(mzOrZy) ? "QryOrderDatasForOP" : "QryZCYoyDatasForOPOUt";
                // "OP" is rewritten to "门诊" so that the mzOrZy query parameter is the same for
                // both outpatient cases, while the SQL id and business label still tell them
                // apart.
                mzOrZy = "门诊";
            }
            else//住院
            {
                hisDictTypeKey = "765671ce4f65461586265c6c78177a20"; //执行频次(护嘱)标准字典本地表唯一标志code
                executeSqlKey = "QryOrderDatasForIP";
                bussTypeForSpData = "住院医嘱";
            }
            DateTime startTime = DateTime.Now;
            BaseDb db = new RenneZa.DataBase.SqlDb.SqlLiteOperator(DbName(), false);
            List<dynamic> list = new List<dynamic>();
            try
            {
                Dictionary<string, dynamic> paramDic = new Dictionary<string, dynamic>() { { "hospitalCode", hospitalCode }, { "mzOrZy", mzOrZy }, { "userCode", userCode }, { "deptCode", deptCode }, { "frequencyKey", hisDictTypeKey } };
                db.Open();
                // The stored SQL contains placeholder comments; those left unreplaced stay as
                // comments and so filter nothing.
                string whereSqlStr = FindExecuteSqlById(executeSqlKey);
                StringBuilder whereSql = new StringBuilder(20);
                if (!string.IsNullOrEmpty(useYbCodes))
                {
                    whereSql.Append("       and d.S_USEYBCODE in(");
                    foreach (var codeStr in useYbCodes.Split('|'))  //useYbCodes code|scale
                    {
                        if (!string.IsNullOrEmpty(codeStr))
                        {
                            // Quotes are doubled before the code is inlined, and empty segments
                            // from repeated or trailing pipes are skipped. For example, "A|B'C|"
                            // gives " and d.S_USEYBCODE in('A','B''C',".
                            whereSql.Append("'").Append(codeStr.Replace("'", "''")).Append("',");
                        }
                    }
                    // This drops the trailing comma so that the list closes as in('A','B''C').
                    whereSql.Length -= 1;
                    whereSql.Append(")");
                }
                whereSqlStr = whereSqlStr.Replace("/*txfilterusedrugcode*/", whereSql.ToString());//过滤药品代码
                //区分处方、长期、医嘱审核特殊处理       
                string useYbCodeOrderTypeFilterStr = "";
                // A doctorCode of zero or below skips the doctor lookup and leaves the order-type
                // filter empty.
                if (doctorCode > 0)
                {                
                    List<dynamic> queryUserList = QueryTableDatas("V_FWQ_SYS_PERSONLITE", new Dictionary<string, dynamic>() { { "I_CODE", doctorCode } }, "", "");
                    if (queryUserList == null||queryUserList.Count==0)
                    {
                        throw new Exception("医师信息未找到");
                    }
                    // A doctor whose B_ISCPRESCRIBINGDOCTOR is 0 only sees rows whose S_EXTYPE is
                    // '0', the drug type listed in the comment below.
                    if ((int)queryUserList[0].B_ISCPRESCRIBINGDOCTOR == 0)
                    {
                        useYbCodeOrderTypeFilterStr = "and x.S_EXTYPE='0' ";//过滤(过滤医师非处方医嘱)  标志属性(0:药品, 1: 诊疗项目, 2: 放射检查, 3: 检验检查, 4: 治疗, 5: 手术, 6: 病理, 7: 超声检查, 8: 内镜检查, 9: 功能检查, 10护理检查, 101: 医嘱模板类型, 102: 处方模板类型, 103: 审方药品禁忌项目威慑和规则, 104: 医师限制开药,105: 药品副作用及药物相互作用, 106: 开药临床规则, 107: 药品属性规则  999: 还没有扩展到,其他二级字典)
                    }
                }
                whereSqlStr = whereSqlStr.Replace("/*usedrugytpeFilter*/", useYbCodeOrderTypeFilterStr);//过滤开药药品类型  
                list = db.ExeSqlForDynamic(whereSqlStr, paramDic);
                DateTime endTime = DateTime.Now;
                log.Info(string.Format("{0}医嘱规则请求数量:{1},耗费时间:{2}", executeSqlKey, list?.Count, (endTime - startTime).TotalMilliseconds));
                //加载字典数据
                if (!string.IsNullOrWhiteSpace(ctrlType))
                {
                    // For ctrlType "普通" the control value is the user code; for any other type it
                    // is the department code.
                    var ctrlValue = "普通".Equals(ctrlType) ? userCode.ToString() : deptCode;
                    paramDic = new Dictionary<string, dynamic>() { { "hospitalCode", hospitalCode }, { "ctrlType", ctrlType }, { "ctrlValue", ctrlValue } };
                    List<dynamic> specialControlList = db.ExeSqlForDynamic(FindExecuteSqlById("QrySpecialConrolDatas"), paramDic);
                    Dictionary<string, dynamic> specialControlDic = new Dictionary<string, dynamic>();
                    foreach (var item in specialControlList)
                    {
                        // The key joins five fields with no separator, and Add throws on a
                        // duplicate key. That exception goes to the catch, so the order rows are
                        // returned without SPECIALCONTROLAPPLY.
                        specialControlDic.Add(item.HOSPITALDEPTCODE + item.SPECIALCONTROLAPPLYITEM + item.APPLYITEMINSTANCECODE + item.GROUPNAME + item.ROLECODE, item);
                    }
                    foreach (var item in list)
                    {
                        // The same key is built from the order row, with the business label chosen
                        // at the top standing in for SPECIALCONTROLAPPLYITEM. Rows with no match
                        // get an explicit null, so every row carries the member.
                        if (specialControlDic.ContainsKey(item.S_HOSPITALDEPTCODE + bussTypeForSpData + item.I_BUSSINESSCODE + item.ORDERGROUP + item.S_ROLECODE))
                        {
                            ((IDictionary<string, object>)item)["SPECIALCONTROLAPPLY"] = specialControlDic[item.S_HOSPITALDEPTCODE + bussTypeForSpData + item.I_BUSSINESSCODE + item.ORDERGROUP + item.S_ROLECODE];
                        }
                        else
                        {
                            ((IDictionary<string, object>)item)["SPECIALCONTROLAPPLY"] = null;
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the method then falls through to the return below.
                log.Info(ex.Message+ ex.InnerException);
            }
            finally
            {
                db.Close();
            }
            // This is reached only after an exception. It holds an empty list if the failure came
            // before the main query, or the unenriched query rows if it came later.
            return list;
        }
    }
}
