/*
 * Uploads cost-detail records read from spreadsheet files in a fixed local folder, one record per
 * workbook. For each file the method reads one row into a dynamic dictionary keyed by the field
 * names in cs. It then rewrites several fields from cached departments and doctors, the current
 * His session and fixed values. The dictionary is passed to the GzOrgYbPlug debug upload, and each
 * request/response pair is collected, echoed to the console and finally written out as JSON.
 */
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private void UploadDebug()
        {
            // Field names in the order their values sit in the sheet row; the column-skipping
            // logic at the end of the read loop depends on these indexes, so inserting or removing
            // an entry shifts every later mapping.
            List<string> cs = new List<string>()
            {
                "医疗类别",
                "账户自负金额",
                "起付标准自负金额",
                "校验平台结算流水号",
                "统筹基金支付金额",
                "交易代码",
                "医疗机构种类",
                "医生工号",
                "大额医疗补助基金支付金额",
                "公务员高额补助基金支付金额",
                "办理入院经办人姓名",
                "医院申报基金应支付金额",
                "医保经办机构确认预结算应支付金额",
                "医院审核意见",
                "入院经办人",
                "办理出院经办人姓名",
                "身份证号",
                "姓名",
                "性别",
                "人员类别",
                "预结算流水号",
                "医疗机构人员类别",
                "个人自付金额",
                "起始日期",
                "结束日期",
                "个人自费金额",
                "超标准金额",
                "医院申报统计类别",
                "医疗机构审核人姓名",
                "医疗机构审核人身份证号",
                "医疗费总额",
                "住院号",
                "自定义类费用1",
                "入院科室编号",
                "自定义类费用2",
                "医师证件号",
                "医师姓名",
                "病区",
                "床位号",
                "住院费小写",
                "合格供方（供应方）代码",
                "住院医师",
                "住院医师code",
                "主治医师",
                "执行科室名称",
                "次数",
                "序号",
                "医疗机构编号",
                "当前页码",
                "医院流水号",
                "就诊流水号",
                "项目名称",
                "项目是否除外审核",
                "主治医师code",
                "入院日期",
                "执行科室代码",
                "医疗机构名称",
                "操作员的姓名",
                "签收医师姓名",
                "每页记录数",
                "备用字段",
            };
            // Both caches are loaded once and reused for every workbook in the loop.
            List<CachedDepartment> departments = LocalCachedQuery<CachedDepartment>.New().Query();
            List<CachedDoctor> doctors = LocalCachedQuery<CachedDoctor>.New().Query();
            //读取xls文件
            string filePath = @"C:\Users\Administrator\Desktop\CostDetailTest";
            // Only files directly in the folder are returned, and each is parsed as a legacy .xls
            // workbook.
            string[] files = Directory.GetFiles(filePath);
            List<object> resultMsgs = new List<object>();
            string allJyh = "";
            string allNFail = "";
            foreach (var file in files)
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    HSSFWorkbook xssfWorkbook = new HSSFWorkbook(stream);
                    ISheet sheet = xssfWorkbook.GetSheetAt(0);
                    var rowcount = sheet.PhysicalNumberOfRows;
                    // Values come only from the third row (index 2) of the first sheet; other rows
                    // are ignored.
                    IRow row = sheet.GetRow(2);
                    IDictionary<string, object> param = new ExpandoObject();
                    // col tracks the sheet column separately from i because some sheet columns
                    // have no matching field.
                    int col = 0;
                    for (int i = 0; i < cs.Count; i++)
                    {
                        ICell cell = row.GetCell(col);
                        string column = cs[i];
                        if (cell != null)
                        {
                            string data = cell.ToString();
                            param[column] = data;
                        }
                        else
                        {
                            // Missing cells are stored as null, which is why the reads below use
                            // ?. before ToString.
                            param[column] = null;
                        }
                        // After indexes 38, 39, 40 and 46 one extra column is skipped: i=39 reads
                        // column 40, i=40 reads 42, i=41 reads 44, i=47 reads 51, and the last
                        // field, i=60, reads column 64.
                        if (i == 38 || i == 39 || i == 40 || i == 46)
                            col++;

                        col++;
                    }
                    // The raw sheet values are captured first because the assignments below
                    // overwrite these same keys with mapped values.
                    string hospitalLevel = param["医疗机构种类"]?.ToString();
                    string dscg_caty = param["入院科室编号"]?.ToString();
                    string chfpdr_code = param["主治医师code"]?.ToString();
                    string resp_nurs_code = param["签收医师姓名"]?.ToString();
                    param["交易代码"] = "2305";
                    // D and E map to two named levels; any other value, including null, maps to
                    // the third.
                    param["医疗机构种类"] = "D".Equals(hospitalLevel) ? "三级" : ("E".Equals(hospitalLevel) ? "二级" : "零级");
                    param["医院审核意见"] = "0";
                    // An empty or null value falls back to the doctor number field; the check
                    // below does the same with the admission handler's name.
                    if (string.IsNullOrEmpty(param["入院经办人"]?.ToString()))
                    {
                        param["入院经办人"] = param["医生工号"];
                    }
                    if (string.IsNullOrEmpty(param["办理出院经办人姓名"]?.ToString()))
                    {
                        param["办理出院经办人姓名"] = param["办理入院经办人姓名"];
                    }
                    // Matched on department code; a null or unmatched code yields "00".
                    param["入院科室编号"] = departments.Find(x =>
                    {
                        return x.DeptCode.Equals(dscg_caty);
                    })?.NhCode ?? "00";
                    param["当前页码"] = param["校验平台结算流水号"];
                    // The hospital code is prefixed to the settlement serial; a null serial leaves
                    // just the hospital code.
                    param["医院流水号"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode + param["校验平台结算流水号"]?.ToString();
                    param["就诊流水号"] = param["校验平台结算流水号"];
                    param["医疗机构名称"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentName;
                    param["操作员的姓名"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
                    param["每页记录数"] = "100";
                    param["备用字段"] = "1";
                    param["起始日期"] = "20240101000000";
                    param["次数"] = "1";
                    param["结束日期"] = "20240420235959";
                    // Matched on the doctor's full name and replaced with the job code, or an
                    // empty string when no doctor matches.
                    param["主治医师code"] = doctors.Find(x =>
                    {
                        return x.FullName.Equals(chfpdr_code);
                    })?.JobCode ?? "";
                    param["签收医师姓名"] = doctors.Find(x =>
                    {
                        return x.FullName.Equals(resp_nurs_code);
                    })?.JobCode ?? "";
                    //根据文件名搜索结算数据
                    string jyh = file.Replace(filePath + @"\", "");

                    // Only the upload call is inside the try, so an error while opening or mapping
                    // a workbook leaves the method and skips the remaining files.
                    try
                    {
                        string resultMsg = ((GzOrgYbPlug)YBService.New(5206, YBPanelVM.NewContext(null), true).Interface).UploadCaseCostDetailDebug(param, false);
                        resultMsgs.Add(new Dictionary<string, object>()
                        {
                            { "交易编码",jyh },
                            { "request",param },
                            { "response",resultMsg }
                        });
                        Console.WriteLine(jyh + " 上传结果: ");
                        // allJyh gathers file names plus failure messages, while allNFail gathers
                        // the responses of successful uploads.
                        allJyh += jyh + "\n";
                        allNFail += resultMsg + "\n";
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(jyh + " 上传失败: " + e.Message);
                        allJyh += jyh + " 上传失败: " + e.Message + "\n";
                    }
                }
            }
            Console.WriteLine("-------------------------");
            Console.WriteLine(allNFail);
            Console.WriteLine(allJyh);
            Console.WriteLine("-------------------------");
            // All collected pairs are serialized to a file named after the current time; the
            // target folder must already exist or the write throws.
            File.WriteAllText(@"C:\Users\Administrator\Desktop\2305\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", JsonConvert.SerializeObject(resultMsgs));
        }
    }
}
