/*
 * Loads a document template into an embedded editor view model and saves it back. LoadData fetches
 * the template content, builds paper settings from the template's paper record, fetches header and
 * footer content by the IDs on that record, and pushes everything into EmrVM. Assigning EmrVM
 * makes its OnSave hook call this model's OnSave, which uploads the content and margins under
 * TemplateId only when the editor reports changes. TemplateId and EmrVM must therefore be set
 * before LoadData runs or a save happens. A separate command walks the document's elements and
 * stamps a MonitorID property on those whose Code is in a fixed lookup table.
 */
using EMRView;
using HC.View;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 编辑病历模板页面透传模型
    /// </summary>
    public class EditBingLiTemplateFragmentVM : DocViewBaseViewModel
    {

        #region 属性
        /// <summary>
        /// 模板Id
        /// </summary>
        public string TemplateId { get; internal set; }
        /// <summary>
        ///  Emr Doc ViewModel
        /// </summary>
        public WdDocViewViewModel EmrVM
        {
            get { return (WdDocViewViewModel)GetValue(); }
            set
            {
                SetValue(value);
                // Only a non-null view model gets the save hook; the hook routes the editor's save
                // to OnSave with that view model as sender.
                if (value != null)
                    value.OnSave = this.OnSave;
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 刷新脚本Command
        /// </summary>
        public ICommand RefreshCodeCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        #endregion

        #region 构造
        public EditBingLiTemplateFragmentVM()
            : base()
        {
            // Built in the constructor so the command exists before any view binds to it.
            RefreshCodeCommand = new ActionCommand(OnRefreshCodeCommand, 500);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="tId"></param>
        /// <returns></returns>
        public async void LoadData(string tId)
        {
            try
            {
                // The wait text stays up across all four awaited fetches and is cleared in the
                // finally block whatever the outcome.
                WaitMessage = "数据读取中...";

                var modle = await Api().DictDocTmplContentApi.Get(tId);
                string content = modle.GetContent();


                // The paper record must be read before the header and footer, because their lookup
                // IDs come from it.
                PaperInfo paper = await FindPaperInfoByTid(tId);

                var headModel = await Api().DictDocHeaderFooterApi.Get(paper.HeaderID);
                string header = headModel.GetContent();

                var footModel = await Api().DictDocHeaderFooterApi.Get(paper.FooterID);
                string footer = footModel.GetContent();

                this.EmrVM.SetContent(content, header, footer);

                this.EmrVM.SetReadOnly(IsReadOnly, true, true);
                
                this.EmrVM.SetPaper(paper);

                // Resetting the flag after loading makes the freshly loaded document count as
                // unchanged, so OnSave declines to save until the user edits something.
                EmrVM.EmrView.IsChanged = false;

                if (IsReadOnly)
                {
                    ShowErrorMsg("切换完成,您可以开始编辑.编辑完成后别忘了保存哦!", IconType.Info);
                }
            }
            catch (Exception ex)
            {

                // Any failed fetch ends up here, including a null result whose GetContent throws
                // or a null paper code in FindPaperInfoByTid; the error is reported through
                // Message and MessageLevel.
                Message = "获取病历模板页脚数据异常:" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Doc保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal async void OnSave(object sender, EventArgs e)
        {

            // Returns without any message when the sender is not a WdDocViewViewModel.
            WdDocViewViewModel vm = sender as WdDocViewViewModel;
            if (vm == null)
                return;

            if (vm.EmrView.IsChanged == false)
            {
                ShowInfoMsg("数据没有更改过,不需要保存");
                return;
            }

            try
            {
                PaperInfo paper = vm.GetPaper();

                // long.Parse throws for a null or non-numeric TemplateId, and that is reported by
                // the catch below. Orientation is written as 1 for Portrait and 2 for anything
                // else, the inverse of FindPaperInfoByTid. Margins are cast to int, dropping
                // fractions (12.7 becomes 12). Header and footer margins are always sent as 10,
                // not the paper's values.
                await Api().DictDocTmplContentApi.Update(new DictDocTmplContent
                {
                    Id = long.Parse(TemplateId),
                    Content = vm.SaveBase64String(),
                    Orientation = paper.Orientation == HC.View.PaperOrientation.Portrait ? 1 : 2,
                    Left = (int)paper.MarginLeft,
                    Right = (int)paper.MarginRight,
                    MarginHeader = 10,
                    MarginFooter = 10,
                    Top = (int)paper.MarginTop,
                    Bottom = (int)paper.MarginBottom
                });

                ShowErrorMsg("修改成功!", IconType.Success);

                // Cleared only after the update succeeds, so a failed save leaves the document
                // marked changed and a retry is still possible.
                vm.EmrView.IsChanged = false;
            }
            catch (Exception error)
            {
                ShowErrorMsg(string.Format("修改发生错误:{0}", error.Message), IconType.Error);
            }
        }

        #region 纸张信息

        /// <summary>
        /// Reads the template's paper record as dynamic, so each member access is bound at run
        /// time. Returns a PaperInfo with orientation, margins, header and footer IDs, and page
        /// size.
        /// </summary>
        public async Task<PaperInfo> FindPaperInfoByTid(string tId)
        {

            dynamic oTtmplater = await Api().DictDocTmplContentApi.GetPaper(tId);

            PaperInfo paperInfo = new PaperInfo(null) { Code = oTtmplater.Code };
            // Only an Orientation of exactly 1 gives Portrait; every other value gives Landscape.
            paperInfo.Orientation = (oTtmplater.Orientation == 1) ? HC.View.PaperOrientation.Portrait : HC.View.PaperOrientation.Landscape;

            paperInfo.MarginLeft = oTtmplater.Left;
            paperInfo.MarginRight = oTtmplater.Right;
            paperInfo.MarginTop = oTtmplater.Top;
            paperInfo.MarginBottom = oTtmplater.Bottom;

            paperInfo.MarginHeader = oTtmplater.MarginHeader;
            paperInfo.MarginFooter = oTtmplater.MarginFooter;
            // These string IDs are what LoadData passes to the header/footer API.
            paperInfo.HeaderID = oTtmplater.PageHeaderID.ToString();
            paperInfo.FooterID = oTtmplater.PageFooterID.ToString();

            // If either dimension is missing, both come from the paper code. The A3, A4 and A5
            // pairs are the ISO 216 sizes. Codes not listed fall back to the 16K pair. A null Code
            // throws here and the exception reaches LoadData's catch.
            if (oTtmplater.Width == null || oTtmplater.Height == null)
            {
                //获取纸张大小A4 A5....
                if (paperInfo.Code.Equals("A4"))
                {
                    paperInfo.Width = 210;
                    paperInfo.Height = 297;
                }
                else if (paperInfo.Code.Equals("A5"))
                {
                    paperInfo.Width = 148;
                    paperInfo.Height = 210;
                }
                else if (paperInfo.Code.Equals("A3"))
                {
                    paperInfo.Width = 297;
                    paperInfo.Height = 420;
                }
                else if (paperInfo.Code.Equals("B5"))
                {
                    paperInfo.Width = 182;
                    paperInfo.Height = 257;
                }
                else if (paperInfo.Code.Equals("B4"))
                {
                    paperInfo.Width = 257;
                    paperInfo.Height = 364;
                }
                else if (paperInfo.Code.Equals("16K"))
                {
                    paperInfo.Width = 175;
                    paperInfo.Height = 270;
                }
                else
                {
                    //默认为16K
                    paperInfo.Width = 175f;
                    paperInfo.Height = 270f;
                }
            }
            else
            {
                // With both dimensions present they are cast to int, so any fractional part is
                // dropped.
                paperInfo.Width = (int)oTtmplater.Width;
                paperInfo.Height = (int)oTtmplater.Height;
            }
            return paperInfo;

        }

        #endregion
        #endregion

        #region 命令实现
        /// <summary>
        /// 刷新脚本命令实现-按编码设置患者不同的ID，方便调试计算、统计类插入数据
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCodeCommand(object obj)
        {
            try
            {
                // Maps an element's Code to the MonitorID value written onto it. Keys must match
                // exactly, whitespace included.
                var map = new Dictionary<string, string>
                {
                { "2015010104", "2686312980" },
                { "2015032092", "4577540372"},
                { "2015100602", "7313440789"},
                { "2015091213", "6444952107"},
                { "20150318",   "7935136329"},
                { "20151006",   "7710305210"},
                { "2013072056", "9051934097"},
                { "2015091221", "5506819777"},
                { "2016120704", "7416474155"},
                { "2015111316 ","7635162407"},
                { "2016030327", "7031465507" },
                { "2016121571", "9380299329" },
                { "2015091236", "4643414911" },
                { "2013072053", "8322854196" },
                { "2016111106", "9022735987" },
                { "2016030418", "5861632097" },
                { "2015111322", "9973798685"},
                { "2016030632", "3604269632"},
                { "2013083311", "5979301155"},
                { "2015041269", "7449273712"},
                { "2016031538", "9477704039"},
                { "2014120878", "9234125256"},
                { "2015032032", "7225067374"},
                { "2016040236", "9899433475"},
                { "2016032408", "5108449627"},
                { "2015090108", "4367266924"},
                { "2016040214", "7826914086"},
                { "2013083219", "9425752027"},
                { "2016102123", "5079728151"},
                { "2015032097", "9684626279"},
                { "2013074513", "9821877569"},
                { "2013083255", "3336032987"},
                { "2016032418", "7029079685"},
                { "2015073110     5", "3252463844"},
                { "2015073098", "8143246076"}
                };

                // The callback runs for each element. Only DeItem and DeGroup are acted on, and
                // all other element types pass through untouched.
                EmrVM.TraverseElementEx(item =>
                {
                    var i = item as DeItem;
                    if (i != null)
                    {
                        string code = i["Code"];

                        // Every DeItem code is written to the console, whether or not it matches.
                        Console.WriteLine(code);

                        // ContainsKey throws on a null code. That ends the whole traversal in the
                        // catch below, which discards the exception.
                        if (map.ContainsKey(code))
                        {
                            i.Propertys["MonitorID"] = map[code];
                            // This return exits only the callback for the current element, so the
                            // traversal continues with the next one.
                            return;
                        }
                    }
                    else
                    {
                        var g = item as DeGroup;
                        if (g != null)
                        {
                            string code = g["Code"];

                            if (map.ContainsKey(code))
                            {
                                g.Propertys["MonitorID"] = map[code];
                                return;
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Passes through the inherited ParentModule value unchanged.
        /// </summary>
        public override string GetParentModule()
        {
            return ParentModule;
        }
    }
}
