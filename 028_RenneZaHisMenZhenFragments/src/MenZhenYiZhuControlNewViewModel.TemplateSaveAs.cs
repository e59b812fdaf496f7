/*
 * Guards template handling for the outpatient order list: saving as a template goes ahead only
 * when at least one order's ItemType is not 2, and otherwise a warning is shown. Importing a
 * template copies its order and cost lists before passing them to CopyYiZhuToView.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        #region 通过模板创建

        /// <summary>
        /// 模板另存为触发
        /// </summary>
        /// <param name="templateInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TemplateSaveAs(RenneZa.His.Models.Db.MzDictYzTemplateInfo templateInfo)
        {
            if (this.YiZhuList == null || this.YiZhuList.Count == 0)
            {
                Fragment.ParentFragment?.Messager?.Warning("没有需要保存的医嘱！");
                return;
            }

            // Orders with ItemType 2 are not counted, so a list holding only such orders gets the
            // same warning as an empty list.
            var result = this.YiZhuList.Where(_ => _.ItemType != 2)
                ?.Count();
            if (result == null || result == 0)
            {
                Fragment.ParentFragment?.Messager?.Warning("没有需要保存的医嘱！");
                return;
            }

            // The save itself is handed to the fragment's callback; if none is set, nothing
            // happens.
            this.Fragment.TemplateSaveAs?.Invoke(templateInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportTemplateAction(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList)
        {
            // If either list is null, the import stops without a warning.
            if (yzList == null || yzfyList == null)
            {
                return;
            }

            // The JSON round trip builds new objects, so later edits in the view do not touch the
            // lists passed in.
            var ss = JsonConvert.SerializeObject(yzList);

            var copiedYzList = JsonConvert.DeserializeObject<List<MzYzRecViewModel>>(ss);

            var qq = JsonConvert.SerializeObject(yzfyList);

            var copiedYzfyList = JsonConvert.DeserializeObject<List<MzYzCostRecViewModel>>(qq);

            CopyYiZhuToView(copiedYzList, copiedYzfyList, false);
        }

        #endregion
    }
}
