using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView;
using RenneZa.DocView.Common;
using RenneZa.DocView.Fragments;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {
#if false // repeat: the template tree is loaded by LoadData (DocTemplateFragmentVM.cs)
        private async Task getWordList()
        {
            WaitMessage = "正在获取模板...";
            try
            {
                List<DictDocTmpl> data = await this.Api().DictDocTmplApi.List("", DocSysParam.HospitalCode, null, DocSysParam.UserId);

                // An empty or null result returns before the groups are rebuilt.
                if (data == null || data.Count == 0)
                {
                    BLList = new List<BingLiTemplateType>();
                    ShowInfoMsg("暂无模板！");
                    return;
                }

                BLList = new List<BingLiTemplateType>();
                for(int i = 0; i< data.Count; i++)
                {
                    DictDocTmpl o = data[i];
                    BingLiTemplateType t = new BingLiTemplateType();
                    t.Name = o.Name;
                    t.Id = o.Id;
                    t.Pid = o.Pid;
                    t.IsType = o.IsType;
                    t.DeptId = o.DeptId;
                    t.PatientSex = o.PatientSex;
                    t.IsSys = o.IsSys;
                    t.IsPrivate = o.IsPrivate;
                    t.UserId = o.UserId;
                    t.StandardId = o.StandardId;
                    t.HospCode = o.HospCode;
                    BLList.Add(t);
                }

                BingLiTemplateType root = new BingLiTemplateType() { Id = 0 };
                BuildTree(root);

                // BLTypes is read by fixed index: 0 system, 1 all, 2 department, 3 private. It
                // must hold at least four groups in that order. One template can appear in more
                // than one group.
                List<BingLiTemplateType> temp = BLList.FindAll(a => a.IsSys == 1);
                var system = BLTypes[0];
                system.Children.Clear();
                temp.ForEach(a => system.Children.Add(a));

                var gp = BLTypes[1];
                gp.Children.Clear();
                BLList.ForEach(a => gp.Children.Add(a));

                var keshi = BLTypes[2];
                keshi.Children.Clear();
                // The department group holds only type entries (IsType 1) that are not private.
                temp = BLList.FindAll(a => a.IsType == 1 && a.IsPrivate == 0);
                temp.ForEach(a => keshi.Children.Add(a));

                var user = BLTypes[3];
                user.Children.Clear();
                BLList.FindAll(a => a.IsPrivate == 1).ForEach(a => user.Children.Add(a));

                Message = "成功获取模板" + data.Count + "个！";
                MessageLevel = IconType.Success;
            }
            catch (Exception e)
            {
                Message = "错误：" + e.Message;
                MessageLevel = IconType.Warning;
            }
            finally
            {
                WaitMessage = null;
            }
        }
#endif

        /// <summary>
        /// Returns null on failure, after showing the error, so callers must check for null.
        /// </summary>
        internal async Task<object> LoadTemplate(long tId)
        {
            try
            {
                object tmpl = await this.Api().DictDocTmplApi.GetDetail(tId);
                return tmpl;
            }
            catch (Exception e)
            {
                this.ShowErrorMsg(string.Format("加载模板（editorsn={0}）错误：{1}", tId, e.Message), IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
            return null;
        }

#if false // repeat: the template list is loaded by LoadTemplateList (DocTemplateFragmentVM.cs)
        private async void RefreshTmplList(BingLiTemplateType type)
        {
            // The first matching tag wins, so the order of these checks decides the type. If no
            // tag matches, tp stays empty, the same type filter getWordList passes for the full
            // list.
            string tp = "";
            if (this.TypePath.IndexOf(DocHtmlBasicTagType.Course) > -1) //病程
            {
                tp = WDTemplateType.DOC_TEMPLATE_TYPE_COURSE;
            }
            else if (this.TypePath.IndexOf(DocHtmlBasicTagType.Discussion) > -1) //讨论
            {
                tp = WDTemplateType.DOC_TEMPLATE_TYPE_DISCUSS;
            }
            else if (this.TypePath.IndexOf(DocHtmlBasicTagType.Summary) > -1) //总结
            {
                tp = WDTemplateType.DOC_TEMPLATE_TYPE_SUMMARY;
            }
            else if (this.TypePath.IndexOf(DocHtmlBasicTagType.fzjc) > -1) //检查
            {
                tp = WDTemplateType.DOC_TEMPLATE_TYPE_REGION_DATA_IMPORT;
            }

            // A system node sends 0 as the department filter. Any other node sends its own Id.
            long deptId = 0;
            if(!type.IsSystemNode)
            {
                deptId = type.Id;
            }
            

            // This is async void, so failures are caught here. On failure TemplateList keeps its
            // previous value.
            try
            {
                List<DictDocTmpl> tmpl = await this.Api().DictDocTmplApi.List(tp, DocSysParam.HospitalCode, DocSysParam.DepartmentIdInt, DocSysParam.UserId, null, deptId);
                this.TemplateList = tmpl;
            }
            catch (Exception e)
            {
                this.Message = "错误：" + e.Message;
                this.MessageLevel = IconType.Warning;
            }
        }
#endif
    }
}
