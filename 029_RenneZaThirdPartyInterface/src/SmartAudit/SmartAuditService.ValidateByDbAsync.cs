/*
 * Runs a medication-rationality check for an inpatient visit. It loads visit, settings, personal
 * and prescription data from the database, drops prescription groups whose amounts sum to zero,
 * and passes the result with the patient info to the interface's validation. Any exception becomes
 * a continue prompt to the user.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        /// <summary>
        /// 执行合理用药
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ValidateByDbAsync(dynamic patientInfo)
        {
            try
            {
                string jzlsh = patientInfo.jzlsh;
                string medicalGroup = patientInfo.medicalGroup?.ToString();
                // An empty visit number skips the check and lets the caller continue.
                if (jzlsh == "") return true;
                var partRes = await Dao.SmartAuditDao.ZySmartAuditSettInfo(jzlsh, medicalGroup);
                dynamic extendInfo = new ExpandoObject();
                extendInfo.JzxxInfo = partRes.One<YbZyGrxx01>("JzxxInfo", true);
                // Without visit info or prescription details there is nothing to validate, so the
                // check passes.
                if (extendInfo.JzxxInfo == null || string.IsNullOrEmpty(extendInfo.JzxxInfo.RecipeDetail)) return true;
                extendInfo.SelectParam = partRes.One<object>("SmartAuditSettInfo", true);
                extendInfo.GrxxInfo = partRes.List<object>("GrxxInfo", true);
                var dataList = partRes.List<object>("RecipeData", true);
                // Rows are grouped by LSH; a group whose FYXMJ values total zero, such as 10 and
                // -10, is removed entirely from dataList.
                foreach (var gp in from t in dataList.Cast<dynamic>() group t by (string)t.LSH)
                {
                    IEnumerable<object> enumerable = gp.AsEnumerable();
                    if (enumerable.Sum(s => (decimal)((dynamic)s).FYXMJ) == 0)
                    {
                        foreach (var item in enumerable)
                        {
                            dataList.Remove(item);

                        }

                    }
                }
                extendInfo.RecipeData = dataList;
                var res = this.Interface.OnValidateByDbAsync(patientInfo, extendInfo);
                return res;


            }

            catch (Exception ex)
            {

                // The user's yes or no answer to the error prompt becomes the result.
                return WdWinUtils.WinConfirm("合理用药发生错误：" + ex.Message + "，建议：是否继续???", "提示");

            }

        }
    }
}
