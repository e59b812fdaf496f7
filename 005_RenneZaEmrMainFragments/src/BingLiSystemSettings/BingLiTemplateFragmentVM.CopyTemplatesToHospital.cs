/*
 * Copies selected template library entries from the source hospital code to another in two passes,
 * then reports how many failed. The first pass recreates each category under the target hospital
 * with a new Snowflake id and records which new id replaced which source id. The second pass
 * fetches each content entry's template detail and content text, then adds a copy whose parent is
 * looked up in that record. Categories must be copied first, because the content pass reads the id
 * record that the first pass fills. Each entry's failure is caught on its own and counted, so one
 * bad entry does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.Db;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 病程模板库管理
    /// </summary>
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {
        private async Task CopyTemplatesToHospital(CopyHospTemplateFragmentVM vm)
        {
            // Nothing happens unless the list is non-empty, a target code is set, and it differs
            // exactly from the source code.
            if (vm.TemplateList?.Count > 0 && !string.IsNullOrEmpty(vm.ToHospCode) && !string.Equals(vm.HospCode, vm.ToHospCode))
            {
                // 分类数据
                var t = vm.TemplateList.FindAll(x => x.IsType);
                Dictionary<long, long> dict = new Dictionary<long, long>();
                // Maps source ids to new ids; the 0 entry keeps root-level parents at 0 in the
                // content pass.
                dict[0] = 0;
                int ec = 0;
                foreach (var m in t)
                {
                    try
                    {
                        BingLiTemplateType itemT = new BingLiTemplateType();
                        itemT.Id = SnowflakeTool.NextId();
                        itemT.Name = m.Name;
                        itemT.Idx = 0;
                        itemT.Remark = m.Remark;
                        itemT.StandardId = m.StandardId;
                        // The source category's own Pid is not used: every copied category is
                        // created at the root.
                        itemT.Pid = 0;
                        itemT.UserId = null;
                        itemT.DeptId = 0;
                        itemT.IsPrivate = false;
                        itemT.IsSys = false;
                        itemT.IsType = true;
                        itemT.PatientSex = 0;
                        itemT.IsEnable = true;
                        itemT.CreatorType = 0;
                        itemT.UpdateTime = DateTime.Now;
                        itemT.HospCode = string.IsNullOrEmpty(vm.ToHospCode) ? His.Common.His.his.HospitalCode : vm.ToHospCode;
                        // The mapping is stored before the insert runs, so it stays even if the
                        // insert throws.
                        dict[m.Id] = itemT.Id;
                        await DictCaseTmplAutoApi.Insert(itemT);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        // Counts the failure and goes on with the next category.
                        ec++;
                    }
                }

                // 内容数据
                var list = vm.TemplateList.Where(x => !x.IsType);
                foreach (var m in list)
                {
                    try
                    {
                        // The template detail fetched by source id becomes the TemplateContent
                        // value below.
                        object idstr = await GetTemplateDetail(m.Id);

                        DictCaseTmplContent d = await DictCaseTmplContentApi.Get(m.Id);
                        Dictionary<string, object> Item_p = new Dictionary<string, object>();
                        Item_p.Add("Id", SnowflakeTool.NextId());
                        // Example: if a content entry's Pid is 5 and category 5 was copied as
                        // 9001, the copy gets Pid 9001; a Pid with no mapping falls back to 0, the
                        // root.
                        Item_p.Add("Pid", dict.ContainsKey(m.Pid) ? dict[m.Pid] : 0);
                        Item_p.Add("Content", d.Content); // 病历数据
                        Item_p.Add("TemplateContent", idstr); // 病历中嵌入模板数据
                        Item_p.Add("UpdateTime", DateTime.Now);
                        // Only Content and TemplateContent carry data from the source; these
                        // section fields start empty with the current time.
                        Item_p.Add("EmrContent", "");
                        Item_p.Add("EmrUpdateTime", DateTime.Now);
                        Item_p.Add("DrugContent", "");
                        Item_p.Add("DrugUpdateTime", DateTime.Now);
                        Item_p.Add("CphContent", "");
                        Item_p.Add("CphUpdateTime", DateTime.Now);
                        Item_p.Add("ParaContent", "");
                        Item_p.Add("ParaUpdateTime", DateTime.Now);
                        Item_p.Add("ExamContent", "");
                        Item_p.Add("ExamUpdateTime", DateTime.Now);
                        Item_p.Add("LisContent", "");
                        Item_p.Add("LisUpdateTime", DateTime.Now);
                        Item_p.Add("TrtContent", "");
                        Item_p.Add("TrtUpdateTime", DateTime.Now);
                        Item_p.Add("OprContent", "");
                        Item_p.Add("OprUpdateTime", DateTime.Now);
                        Item_p.Add("PrgConent", "");
                        Item_p.Add("PrgUpdateTime", DateTime.Now);
                        Item_p.Add("RecordConent", "");
                        Item_p.Add("RecordUpdateTime", DateTime.Now);
                        Item_p.Add("TeamConent", "");
                        Item_p.Add("TeamUpdateTime", DateTime.Now);
                        Item_p.Add("AiConent", "");
                        Item_p.Add("AiUpdateTime", DateTime.Now);
                        Item_p.Add("ChangeReason", "");
                        Item_p.Add("HospCode", vm.ToHospCode);
                        Item_p.Add("IsType", 0); //病程类型 (0.内容 1.分类)
                        Item_p.Add("IsMedTmpl", 0); //是否医保模板（0.非医保模板 1.医保模板）兼容历史数据
                        Item_p.Add("DeptId", null); // 门/急诊病病历科室Id,病历科室模板Id
                        Item_p.Add("OperatorId", 0); //最后操作人
                        Item_p.Add("OperatedTime", DateTime.Now); //最后操作时间
                        Item_p.Add("LocalImgs", ""); // 溯源病程所有图片 使用“;”分割
                        Item_p.Add("Sort", 0); //排序
                        Item_p.Add("BodyPart", 0); // 该字段存储部位
                        Item_p.Add("HasMuTu", 1); // 是否有母图

                        // The row is passed as a name-to-value dictionary, so each key has to
                        // match a column name that the Add call receives.
                        await DictCaseTmplApi.Add(Item_p);
                    }
                    catch (Exception ex)
                    {
                        // Content failures go into the same counter as category failures.
                        ec++;
                        Console.WriteLine(ex.Message);
                    }
                }

                // Example: 10 selected entries with 2 failures give a total of 10 and a failure
                // count of 2; the warning appears even when no entry fails.
                ShowErrorMsg($"模板共{vm.TemplateList.Count}条，导入失败{ec}条", IconType.Warning);
            }
        }
    }
}
