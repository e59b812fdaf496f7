using System;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen;
using RenneZa.Api.V2.Emr.Api;
using System.Collections.Generic;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Main.ViewModel;
using EMRView;
using PaperInfo = RenneZa.DocView.Models.PaperInfo;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /**
     * 编辑病程模板界面
     * */
    public class EditBingLiTemplateFragmentVM : ModalViewModel
    {

        /**
         * 编辑界面数据
         * */
        public WDEmrBaseVM EmrVM
        {
            get { return (WDEmrBaseVM)this.GetValue(); }
            set
            {
                this.SetValue(value);
                if (value != null)
                {
                    // Every assignment of a non-null editor hooks its save to OnSave, so a
                    // replacement editor saves through this view model too; assigning null leaves
                    // the old editor still wired.
                    value.OnSave = OnSave;
                }
            }
        }

        /**
         * 刷新code
         * */
        public ICommand RefreshCodeCommand
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// Must be set before saving, since OnSave parses it as the record id.
        /// </summary>
        private string _templateId; //缓存模板的id
        /**
         * 模板编号
         * */
        public string TemplateId { get => _templateId; internal set => _templateId = value; }

        private bool _isReadOnly; //是否只读
        /**
         * 是否只读
         * */
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }

        public EditBingLiTemplateFragmentVM()
        {
            RefreshCodeCommand = new ActionCommand(OnRefreshCodeCommand, 500);
        }

        /**
         * 加载界面数据
         * @param tId 模板模板id
         * */
        public async void LoadData(string tId)
        {
            try
            {
                WaitMessage = "加载模板中...";
                DictCaseTmplContent content = await DictCaseTmplContentApi.Get(tId);
                /*
                 * 获取病历文本
                 */
                string historyText = content.GetContent();
                /*
                 * 获取纸张信息
                 */
               PaperInfo paper= await FindPaperInfoByTid(tId);
                // The header and footer are looked up by the ids carried in the paper settings, so
                // the paper must be fetched first.
                string headerText= (await RenneZa.Api.V2.Emr.Api.Auto.DictCaseHeaderFooterAutoApi.Get(paper.HeaderID)).GetContent();
                string footerText = (await RenneZa.Api.V2.Emr.Api.Auto.DictCaseHeaderFooterAutoApi.Get(paper.FooterID)).GetContent();
                EmrVM.SetContent(historyText, headerText, footerText);
                // Applied to the editor after the content is set; IsReadOnly must already be
                // assigned before LoadData is called, since it is only read here.
                EmrVM.SetReadOnly(IsReadOnly, true, true);
                EmrVM.SetPaper(paper);
               // Cleared after all loading steps so that only edits made after the load mark the
               // document changed, which OnSave requires before it saves anything.
               EmrVM.EmrView.IsChanged = false;
                if (IsReadOnly)
                {
                    ShowErrorMsg("数据已锁定，不能修改", Common.Constant.IconType.Warning);
                }
            }
            catch (Exception e)
            {
                // A failure in any fetch lands here and ends the load, so the editor may hold
                // content without its paper or header.
                Message = "加载数据失败:" + e.Message;
                MessageLevel = Common.Constant.IconType.Error;
            }
            finally
            {
                // Runs on success and failure alike, so the wait indicator never stays up.
                WaitMessage = null;
            }

        }
        /**
         * 根据模板编码查询数据
         * @param tId 模板id
         * */
        public static async Task< PaperInfo> FindPaperInfoByTid(string tId)
        {
            dynamic obj = await DictCaseTmplContentApi.GetPaper(tId);
            PaperInfo paperInfo = new PaperInfo();
            paperInfo.Code =obj.HeaderCode;
            // Stored value 1 means portrait and every other value landscape; OnSave writes 1 or 2
            // back.
            paperInfo.Orientation = obj.Orientation == 1 ? HC.View.PaperOrientation.Portrait : HC.View.PaperOrientation.Landscape;
            paperInfo.MarginLeft = obj.Left;
            paperInfo.MarginRight = obj.Right;
            paperInfo.MarginTop = obj.Top;
            paperInfo.MarginBottom = obj.Bottom;
            paperInfo.MarginHeader = obj.MarginHeader;
            paperInfo.MarginFooter = obj.MarginFooter;
            paperInfo.HeaderID = obj.HeaderId.ToString();
            paperInfo.FooterID = obj.FooterId.ToString();
            PaperInfo i = paperInfo;
            // If either stored dimension is missing, both come from the paper code in millimetres,
            // e.g. A4 gives 210 x 297; an unlisted code falls back to 175 x 270.
            if (obj.Width == null || obj.Height == null)
            {
                if (i.Code.Equals("model0"))
                {
                    i.Width = 175f;
                    i.Height = 270f;
                }
                else if (i.Code.Equals("A3"))
                {
                    i.Width = 297f;
                    i.Height = 420f;
                }
                else if (i.Code.Equals("A4"))
                {
                    i.Width = 210f;
                    i.Height = 297f;
                }
                else if (i.Code.Equals("A5"))
                {
                    i.Width = 148f;
                    i.Height = 210f;
                }
                else if (i.Code.Equals("B5"))
                {
                    i.Width = 257f;
                    i.Height = 364f;
                }
                else if (i.Code.Equals("B5(ISO)"))
                {
                    i.Width = 175f;
                    i.Height = 270f;
                }
                else if (i.Code.Equals("B5(JIS)"))
                {
                    i.Width = 182f;
                    i.Height = 257f;
                }
                else
                {
                    i.Width = 175f;
                    i.Height = 270f;
                }
            }
            else
            {
                // The cast drops any fraction, so a stored 210.6 becomes 210.
                i.Width = (int)obj.Width;
                i.Height = (int)obj.Height;
            }
            return i;
        }

        /**
         * 保存模板内容
         * */
        internal async void OnSave(object sender, EventArgs e)
        {
            // Only a WDEmrBaseVM sender is saved; any other sender is ignored without a message.
            var view = sender as WDEmrBaseVM;
            if (view != null)
            {
                // An unchanged document never reaches the server.
                if (!view.EmrView.IsChanged)
                {
                    ShowInfoMsg("数据未改变，无需保存!");
                    return;
                }

                try
                {
                    var paper = view.GetPaper();
                    // TemplateId must parse as a long, or the save fails with a format error shown
                    // below; margins are cut to whole numbers and the header and footer margins
                    // are always sent as 10.
                    await RenneZa.Api.V2.Emr.Api.DictCaseTmplContentApi.Update(new DictCaseTmplContent()
                    {
                        Id = long.Parse(TemplateId),
                        Content = view.SaveBase64String(),
                        Orientation = paper.Orientation == HC.View.PaperOrientation.Portrait ? 1 : 2,
                        Left = (int)paper.MarginLeft,
                        Right = (int)paper.MarginRight,
                        MarginHeader = 10,
                        MarginFooter = 10,
                        Top = (int)paper.MarginTop,
                        Bottom = (int)paper.MarginBottom
                    });
                    // Success is reported through the same message call as errors, told apart only
                    // by the icon.
                    ShowErrorMsg("保存成功!", Common.Constant.IconType.Success);
                    // Cleared only after the server accepts the update, so a failed save keeps the
                    // document marked changed and a later save retries it.
                    view.EmrView.IsChanged = false;
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("保存失败:" + ex.Message, Common.Constant.IconType.Error);
                }

            }
        }




        /**
         * 刷新code
         * */

        private void OnRefreshCodeCommand(object obj)
        {
            // Any exception ends the renaming silently; elements already renamed keep their new
            // names.
            try {
                // Keys are matched as exact strings, so "025" and "25" are different codes and
                // leading zeros matter; several codes carry the same name.
                var map = new Dictionary<string, string>
                {
                    { "01", "病案首页模块" },
                    { "0101", "一般项目" },
                    { "0102", "卫生市场评价内容" },
                    { "0103", "医学专业质量控制内容" },
                    { "02", "病历首页模块" },
                    { "0201", "病历首页首次病程记录" },
                    { "0202", "病历首页出院记录" },
                    { "0203", "病历首页死亡记录" },
                    { "03", "入院记录模块" },
                    { "0301", "入院记录-一般医师病例" },
                    { "0302", "入院记录-中医四诊" },
                    { "0303", "入院记录-西医体检" },
                    { "0304", "入院记录-五官科检查" },
                    { "0305", "入院记录-肛门指诊" },
                    { "0306", "入院记录-妇科检查" },
                    { "0307", "入院记录-皮肤性病科检查" },
                    { "0308", "入院记录-生殖系统检查" },
                    { "04", "转科记录" },
                    { "05", "24h内入院死亡记录" },
                    { "06", "首次病程记录模块" },
                    { "0601", "首次病程记录-一般医师病例" },
                    { "0602", "首次病程记录-中医首次病程" },
                    { "08", "进修医师病程记录" },
                    { "09", "日常病程模块" },
                    { "0901", "病程记录-普通病程" },
                    { "0902", "病程记录-神经一观察" },
                    { "0903", "病程-二院区小儿科日期病程" },
                    { "10", "住院医师小结" },
                    { "11", "上级医师查房记录模块" },
                    { "1101", "查房记录-一般医师病例" },
                    { "1102", "查房记录-中医查房" },
                    { "12", "疑难病讨论记录模块" },
                    { "1201", "疑难讨论-一般医师病历" },
                    { "1202", "疑难讨论-中医专辑" },
                    { "1203", "疑难讨论-上级医师病案讨论记录（24h后）" },
                    { "1204", "疑难讨论-上级医师病案讨论记录（24h内）" },
                    { "13", "交（接）班记录模块" },
                    { "1301", "交(接)班-接班(24h后)" },
                    { "1302", "交(接)班-接班(24h内)" },
                    { "1303", "交(接)班-交班" },
                    { "15", "会诊记录模块" },
                    { "1501", "会诊-一般医师病例" },
                    { "1502", "会诊-中医会诊" },
                    { "16", "死亡记录模块" },
                    { "1601", "死亡记录-标准普通死亡记录" },
                    { "1602", "死亡记录-同意医学解剖死亡记录" },
                    { "1603", "死亡记录-技术死亡记录" },
                    { "17", "死亡病例讨论模块" },
                    { "1701", "死亡病例讨论-一般医师病历" },
                    { "1702", "死亡病例讨论-中医专辑" },
                    { "18", "术前小结模块" },
                    { "1801", "术前小结-一般医师病例" },
                    { "1802", "术前小结-中医专辑" },
                    { "19", "术前讨论模块" },
                    { "1901", "术前讨论-一般医师病例" },
                    { "1902", "术前讨论-中医专辑" },
                    { "20", "术前小结与术前讨论合一模块" },
                    { "2001", "术前小结与术前讨论合一-一般医师病历" },
                    { "2002", "术前小结与术前讨论合一-中医专辑" },
                    { "21", "术前准备情况记录模块" },
                    { "2101", "术前准备情况记录-一般医师病例" },
                    { "2102", "术前准备情况记录-中医专辑" },
                    { "22", "手术知情同意书模块" },
                    { "2201", "手术知情同意书-手术" },
                    { "2202", "手术知情同意书-麻醉" },
                    { "2203", "手术知情同意书-输血" },
                    { "2204", "手术知情同意书-介入" },
                    { "23", "输血记录模块" },
                    { "2301", "输血记录-一般医师病例" },
                    { "2302", "输血记录-中医专辑" },
                    { "24", "手术安全核查记录单模块" },
                    { "2401", "手术安全核查记录单-一般医学病历" },
                    { "25", "麻醉记录模块" },
                    { "2501", "麻醉" },
                    { "26", "手术及操作记录模块" },
                    { "2601", "手术-一般医师病例" },
                    { "2602", "手术-中医专辑" },
                    { "27", "特殊检查同意书模块" },
                    { "2701", "特殊检查同意书-单个项目" },
                    { "2702", "特殊检查同意书-通用模板" },
                    { "28", "特殊检查（治疗）/手术记录" },
                    { "2801", "特殊检查(治疗)-手术记录" },
                    { "2802", "特殊检查(治疗)-中医专辑" },
                    { "29", "术后记录" },
                    { "30", "术后首次病程记录模块" },
                    { "3001", "术后病程-一般医师病例" },
                    { "3002", "术后病程-中医专辑" },
                    { "31", "日常病程模块" },
                    { "3107", "病程-二院区小儿科日期病程" },
                    { "33", "妇产科分娩记录模块" },
                    { "3301", "分娩记录单-一般医师病例" },
                    { "3302", "分娩记录单-中医专辑" },
                    { "34", "超声波检查记录" },
                    { "35", "会诊记录模块" },
                    { "3501", "会诊-一般医师病例" },
                    { "3502", "会诊-中医会诊" },
                    { "36", "危急值报告单" },
                    { "37", "痴呆患者简易智能精神状态检查（MMSE）" },
                    { "38", "谵妄识别评估表(CAM)" },
                    { "39", "治疗同意书（专业版）模块" },
                    { "3901", "治疗同意书-单个项目" },
                    { "3902", "治疗同意书-通用模板" },
                    { "800", "神经内科-陪同询问病史记录" },
                    { "8001", "神经科陪同询问病史记录-预检病史（出诊）" },
                    { "8002", "神经科陪同询问病史记录-（转一）询问病史记录" },
                    { "025", "特殊检查(治疗)-手术记录" },
                    { "75", "盆腔器官脱垂定量分期（POP-Q分期）" },
                    { "76", "膀胱疼痛问卷（BPI-SF）" },
                    { "77", "国际尿失禁咨询会问卷修订版（ICIQ-UI SF） " },
                    { "78", "盆底功能Barthel指数（PFBI）" },
                    { "79", "简式健康状况调查问卷表（SF-36）" },
                    { "801", "神经内科-陪同询问病史记录（出诊）" },
                    { "802", "神经内科-陪同询问病史记录（转一）" },
                    { "30001", "神经科陪同询问病史记录-预检病史（出诊）" },
                    { "30002", "神经科陪同询问病史记录-（转一）询问病史记录" },
                    { "2010027", "分娩记录单-一般医师病例" },
                    { "980", "记录单-专家会诊记录单" },
                    { "082", "护理记录-预检病史" },
                    { "081", "护理记录-陪询病史" }
                };
                // Every element in the document is visited; data elements and groups whose Code is
                // in the table get that table name, all others keep theirs.
                EmrVM.TraverseElementEx((item) => {
                    if (item is DeItem)
                    {
                        var code = (item as DeItem)["Code"];
                        System.Console.WriteLine(code);
                        if (map.ContainsKey(code)) { 
                         (item as DeItem).Propertys["name"]= map[code];
                    }
                    }
                    else if (item is DeGroup)
                    {
                        var code = (item as DeGroup)["Code"];
                        if (map.ContainsKey(code))
                        {
                            (item as DeGroup).Propertys["name"] = map[code];


                        }

                    }
                });
            }catch(Exception e)
            {

            }
        }
    }


}
