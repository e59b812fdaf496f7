using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        #region 导入医疗费用编码对照

#if false // repeat: YaoPinDataRow is built from YaoPinManageViewModel.cs
        DataRow YaoPinDataRow;
#endif
        /// <summary>
        /// Runs as async void, so every error must be caught here. Otherwise it would escape to the
        /// UI thread.
        /// </summary>
        async void ImportYiBaoDuiMa()
        {
            try
            {
                //获取对码数据
                var record = YiBaoDuiMaDatas.FirstOrDefault(x => x.YP_LSH == true);
                //移动医保库使用的国药准字，为LSH编码
                if (record != null && !WdWinUtils.WinConfirm("目前的医保库使用的是LSH编码规则，是否要将医疗费用编码对照替换为LSH编码规则！"))
                {
                    return;
                }
                Loading?.Show("请稍后...");
                List<dynamic> entitys = new List<dynamic>();
                foreach (var duiMaRow in YiBaoDuiMaDatas)
                {
                    if (duiMaRow.YP_LSH)
                    {
                        dynamic entity = new ExpandoObject();
                        entitys.Add(entity);
                        // The root administrator's payload carries names, specs and factories on
                        // both sides. Implementation staff send only code, spec and YB_NAME.
                        if (IsRootAdmin)
                        {
                            entity.YP_CODE = (string)duiMaRow.CODE;
                            entity.YP_DESC = (string)duiMaRow.NAME;
                            entity.YP_GG = (string)duiMaRow.SPEC;
                            entity.YP_CJ = (string)duiMaRow.FACTORY;
                            entity.YB_DESC = (string)duiMaRow.YB_NAME;
                            entity.YB_GG = (string)duiMaRow.YB_SPEC;
                            entity.YB_CJ = (string)duiMaRow.YB_FACTORY;
                        }
                        else
                        {
                            entity.YP_CODE = (string)duiMaRow.CODE;
                            entity.YP_GG = (string)duiMaRow.SPEC;
                            entity.YB_DESC = (string)duiMaRow.YB_NAME;
                        }
                        // The flag is cleared as each row is queued, so a row is collected once
                        // per run.
                        duiMaRow.YP_LSH = false;
                    }
                }
                // With no flagged rows, nothing is posted, reloaded or reported.
                if (entitys.Count > 0)
                {
                    if (IsRootAdmin)
                    {
                        await ServiceRequestV2.Post("根用户删除医疗费用编码对照").Json().Add("entitys", entitys).RequestAsync();
                    }
                    else
                    {
                        // The staff request also names the matching user from matchedAuthor.
                        await ServiceRequestV2.Post("实施用户删除医疗费用编码对照").Json()
                                              .Add("matchedAuthor", "1")
                                              .Add("matchedUserName", matchedAuthor)
                                              .Add("entitys", entitys)
                                              .RequestAsync();
                    }

                    LoadYiBaoDuiMaDatas(YaoPinDataRow);
                    Messager?.Success("替换完成");
                }
            }
            catch (Exception exp)
            {
                Messager?.Send(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
    }
}
