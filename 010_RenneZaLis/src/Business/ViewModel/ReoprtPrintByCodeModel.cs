/*
 * Runs a self-service lab report printing screen. A code is typed in, or comes from an ID card or
 * medical insurance card read, and is stored in SearchCode, whose setter starts LoadReportInfo.
 * That method works out the code type, asks the server for report summaries in the current
 * hospital area, prints the reports from server templates, and shows progress in five message
 * properties before resetting the screen after a four-second pause. InitDatas must run first,
 * because it creates the commands, restores the saved background and decides which card buttons
 * show. Settings are stored through HisConfiguration, and the settings panels are pushed onto
 * Fragment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Util;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// 条码打印报告Model
    /// </summary>
    public class ReoprtPrintByCodeModel : ModalViewModel
    {
        /// <summary>
        /// Host that receives the settings panels; FunctionSetting and HospitalCodeSetting
        /// dereference it, so it must be assigned before those commands run.
        /// </summary>
        internal Fragment Fragment;

        /// <summary>
        /// Configuration key for the background image path; BackImageSetting writes it and
        /// InitDatas reads it back.
        /// </summary>
        private readonly string LisAutoPrintBackImage = "LisAutoPrintBackImage";

        /// <summary>
        /// 自动轮转打印模式
        /// </summary>
        public bool IsOnlyRuning
        {
            get => GetBool(nameof(IsOnlyRuning));
            set => SetValue(value, nameof(IsOnlyRuning));
        }

        /// <summary>
        /// 背景图片设置
        /// </summary>
        public string BackImagePath
        {
            // An unset value reads as an empty string, so a binding gets "" until an image is
            // chosen.
            get => (string)(GetValue(nameof(BackImagePath)) ?? "");
            set => SetValue(value, nameof(BackImagePath));
        }

        /// <summary>
        /// 查询条码
        /// </summary>
        public string SearchCode
        {
            get => GetString(nameof(SearchCode));
            set
            {
                SetValue(value, nameof(SearchCode));

                // Every assignment starts a lookup, including the reset to "" after printing;
                // LoadReportInfo returns at once on an empty code, so clearing the box queries
                // nothing.
                LoadReportInfo();
            }
        }

        /// <summary>
        /// 光标聚焦
        /// </summary>
        public bool SearchCodeFocus
        {
            // Set to true whenever input is enabled again, so the view can put the cursor back in
            // the code box.
            get => GetBool(nameof(SearchCodeFocus));
            set => SetValue(value, nameof(SearchCodeFocus));
        }

        /// <summary>
        /// 是否设置院区
        /// </summary>
        public bool IsSetHospitalCode
        {
            get => GetBool(nameof(IsSetHospitalCode));
            set => SetValue(value, nameof(IsSetHospitalCode));
        }

        /// <summary>
        /// 读卡可操作
        /// </summary>
        public bool IsSelfHelpEnable
        {
            // False while a card read or report lookup is in progress; LoadReportInfo and the card
            // failure paths set it back to true.
            get => GetBool(nameof(IsSelfHelpEnable));
            set => SetValue(value, nameof(IsSelfHelpEnable));
        }

        /// <summary>
        /// 一级提示信息
        /// </summary>
        public string ShowMessage
        {
            get => GetString(nameof(ShowMessage));
            set => SetValue(value, nameof(ShowMessage));
        }

        /// <summary>
        /// 二级提示信息
        /// </summary>
        public string ShowMessage2
        {
            get => GetString(nameof(ShowMessage2));
            set => SetValue(value, nameof(ShowMessage2));
        }

        /// <summary>
        /// 三级提示信息
        /// </summary>
        public string ShowMessage3
        {
            get => GetString(nameof(ShowMessage3));
            set => SetValue(value, nameof(ShowMessage3));
        }

        /// <summary>
        /// 四级提示信息
        /// </summary>
        public string ShowMessage4
        {
            get => GetString(nameof(ShowMessage4));
            set => SetValue(value, nameof(ShowMessage4));
        }

        /// <summary>
        /// 提示
        /// </summary>
        public string ShowMessage5
        {
            get => GetString(nameof(ShowMessage5));
            set => SetValue(value, nameof(ShowMessage5));
        }

        /// <summary>
        /// 提示文本
        /// </summary>
        public string AlterText
        {
            // An unset value reads as an empty string instead of null.
            get => (string)GetValue(nameof(AlterText)) ?? "";
            set => SetValue(value, nameof(AlterText));
        }

        /// <summary>
        /// 身份证识别按钮
        /// </summary>
        public bool IsShowIdButton
        {
            // An unset value reads as true, so both card buttons count as shown until
            // ShowFunctionInit assigns them.
            get => (bool)(GetValue(nameof(IsShowIdButton)) ?? true);
            set => SetValue(value, nameof(IsShowIdButton));
        }

        /// <summary>
        /// 医保卡识别按钮
        /// </summary>
        public bool IsShowYbButton
        {
            get => (bool)(GetValue(nameof(IsShowYbButton)) ?? true);
            set => SetValue(value, nameof(IsShowYbButton));
        }

        public System.Windows.Input.ICommand CommandBackImageSetting
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandBackImageSetting));
            set => SetValue(value, nameof(CommandBackImageSetting));
        }

        public System.Windows.Input.ICommand CommandFunctionSetting
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandFunctionSetting));
            set => SetValue(value, nameof(CommandFunctionSetting));
        }

        public System.Windows.Input.ICommand CommandCloseFragment
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandCloseFragment));
            set => SetValue(value, nameof(CommandCloseFragment));
        }

        public System.Windows.Input.ICommand CommandHospitalCodeSetting
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandHospitalCodeSetting));
            set => SetValue(value, nameof(CommandHospitalCodeSetting));
        }

        public System.Windows.Input.ICommand CommandReadIdCardInfo
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandReadIdCardInfo));
            set => SetValue(value, nameof(CommandReadIdCardInfo));
        }

        public System.Windows.Input.ICommand CommandReadYbCardInfo
        {
            get => (System.Windows.Input.ICommand)GetValue(nameof(CommandReadYbCardInfo));
            set => SetValue(value, nameof(CommandReadYbCardInfo));
        }

        /// <summary>
        /// Command properties stay null until this runs, so it must be called before the view binds
        /// to them.
        /// </summary>
        internal void InitDatas()
        {
            IsSelfHelpEnable = true;
            SearchCodeFocus = true;
            // 提示显示
            ShowFunctionInit();

            // 背景图片
            var backImg = HisConfiguration.GetConfig(LisAutoPrintBackImage, "");
            // A saved path is used only if the file still exists; otherwise BackImagePath keeps
            // its empty default.
            if (!string.IsNullOrEmpty(backImg) && File.Exists(backImg))
            {
                BackImagePath = backImg;
            }
            CommandReadIdCardInfo = new ActionCommand(ReadIdCard);
            CommandReadYbCardInfo = new ActionCommand(ReadYbCard);
            CommandCloseFragment = new ActionCommand(CloseFragment);
            CommandBackImageSetting = new ActionCommand(BackImageSetting);
            CommandFunctionSetting = new ActionCommand(FunctionSetting);
            // 设置院区
            if (string.IsNullOrEmpty(RenneZa.His.Common.His.his.HospitalCode))
            {
                // Only when no hospital area is configured is the flag raised and the area command
                // created; with an area already set, CommandHospitalCodeSetting stays unassigned.
                IsSetHospitalCode = true;
                CommandHospitalCodeSetting = new ActionCommand(HospitalCodeSetting);
            }
        }

        /// <summary>
        /// 提示显示初始化
        /// </summary>
        private void ShowFunctionInit()
        {
            // 功能显示
            bool isShowId = true;
            bool isShowYb = true;
            string alterText = "打印程序上岗②按回车键弹出打印单";

            // A value of 1 shows only the ID card, 2 only the insurance card and 0 neither; any
            // other value, such as 3, keeps both defaults true and shows both.
            var showFunction = HisConfiguration.GetIntConfig("IsShowFunction", 0);
            if (showFunction == 1)
            {
                isShowId = true;
                isShowYb = false;
            }
            else if (showFunction == 2)
            {
                isShowId = false;
                isShowYb = true;
            }
            else if (showFunction == 0)
            {
                isShowId = false;
                isShowYb = false;
            }
            // Each shown function adds its own hint, so a value of 1 gives the base text followed
            // by "，②接刷身份证" only.
            if (isShowId)
            {
                alterText += "，②接刷身份证";
            }
            if (isShowYb)
            {
                alterText += "，②接刷医保卡";
            }
            IsShowIdButton = isShowId;
            IsShowYbButton = isShowYb;
            AlterText = alterText;
        }

        /// <summary>
        /// 读取医保卡
        /// </summary>
        /// <param name="obj"></param>
        internal void ReadYbCard(object obj)
        {
            try
            {
                // The command does nothing while its button is hidden, so a stray key or click
                // cannot start a read.
                if (!IsShowYbButton)
                {
                    return;
                }
                // On success input stays disabled; assigning a non-empty SearchCode hands control
                // to LoadReportInfo, which enables input again after its pause.
                IsSelfHelpEnable = false;
                var patient = YBCommUtil.EleCertificateFindPatient();
                SearchCode = patient.IDNo;
            }
            catch (System.Exception ex)
            {
                // A failed read restores input and focus and shows the error in a dialog.
                IsSelfHelpEnable = true;
                SearchCodeFocus = true;
                Console.WriteLine(ex.Message);
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        /// <summary>
        /// 读取身份证
        /// </summary>
        internal void ReadIdCard(object obj)
        {
            if (!IsShowIdButton)
            {
                return;
            }
            var comName = HisConfiguration.GetConfig("IcCardComName", "");
            ICCardUtil util = ICCardUtil.New(comName);
            // The read result arrives through this event; IdCardReadSuccess then puts the card
            // number into SearchCode, which starts the lookup.
            util.ReadICCardComplete += IdCardReadSuccess;

            try
            {
                IsSelfHelpEnable = false;
                // The stored port, default 0, is the one IdCardReadSuccess saved after the last
                // successful read.
                var cardPort = HisConfiguration.GetIntConfig("IcCardPort", 0);
                util.ReadICCard(cardPort);
            }
            catch (System.Exception ex)
            {
                // Here a failure only restores input and writes to the console; no dialog is
                // shown, unlike ReadYbCard.
                IsSelfHelpEnable = true;
                SearchCodeFocus = true;
                Console.WriteLine(ex.Message);
            }
        }

        internal void CloseFragment(object obj)
        {
            // Shuts down the whole application, not only the current fragment.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 背景设置
        /// </summary>
        /// <param name="obj"></param>
        internal void BackImageSetting(object obj)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp"
            };
            // Only a confirmed choice is applied; the new path shows at once and is saved under
            // the key InitDatas reads at the next start.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BackImagePath = dialog.FileName;
                HisConfiguration.SetConfig(LisAutoPrintBackImage, dialog.FileName);
            }
        }

        /// <summary>
        /// 功能设置
        /// </summary>
        /// <param name="obj"></param>
        internal void FunctionSetting(object obj)
        {
            string tipPlaceholde = "0,1,2,3,4";
            string tip = "身份证识别;医保卡识别;";
            // The submitted text goes to FunctionSettingSubmitCallback, which stores it and
            // rebuilds the button visibility.
            var panel = new TextInputPanel(tipPlaceholde, tip)
            {
                ActionSubmited = FunctionSettingSubmitCallback
            };
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        /// <summary>
        /// 院区设置
        /// </summary>
        internal async void HospitalCodeSetting(object obj)
        {
            // Loads the hospital list before showing the search panel; the chosen row is passed to
            // HospitalCodeSettingSubmitCallback.
            var list = await GyDictHospitalInfoApi.Hospitals();
            var panel = new FindSearchBoxPanel("院区编码", "院区编号")
            {
                Items = list,
                ActionTask = HospitalCodeSettingSubmitCallback
            };
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        /// <summary>
        /// 查询并打印报告
        /// </summary>
        internal async void LoadReportInfo()
        {
            // The code is read once here; later changes to SearchCode do not affect the running
            // lookup.
            var code = SearchCode;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            // Input stays disabled for the whole lookup; both the success path and the catch path
            // enable it again after a four-second pause.
            IsSelfHelpEnable = false;
            try
            {
                // 身份证处理逻辑
                var isIdentityCardNo = HisUtils.CheckIdentityCardNumber(code).IsSuccess;
                int codeType = isIdentityCardNo ? 2 : 0; // 0条码 1病历号 2身份证号
                // Type 1 only when the code is exactly the canonical digits of the parsed number.
                // For example, "12345" parses to 12345, matches and gives 1, while "00123" parses
                // to 123, does not match and stays a barcode (0). Codes that pass the identity
                // check are type 2; all other codes stay at type 0.
                if (!isIdentityCardNo && long.TryParse(NumberUtil.GetNumStr(code), out var bllNum))
                {
                    // 如果不是身份证设置为病历号
                    codeType = code.Equals(bllNum.ToString()) ? 1 : 0;                   
                }

                // 查询参数准备
                if(string.IsNullOrEmpty(RenneZa.His.Common.His.his.HospitalCode))
                {
                    // Throwing here sends control to the catch block, which shows the message and
                    // resets the screen.
                    throw new Exception("请设置当前院区");
                }
                // The server gets the hospital area, the computed CodeType and the raw code; the
                // summaries come back as a list read through dynamic.
                var reportInfos = await ServiceRequestV2.Get("lis/v2/ReportInfo/GetSimple")
                    .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)  //院区编码
                    .Arg("CodeType", codeType) // 搜索类型，0 条码 1 病历号 2 身份证
                    .Arg("SearchCode", code)
                    .RequestList();
                // A null list counts as zero reports and ends in the not-found message.
                var total = reportInfos?.Count ?? 0;
                if (total == 0)
                {
                    throw new Exception("未找到需要打印的报告!");
                }
                // State 5 counts as printable and state 6 as not yet tested. For example, states
                // 5, 5, 6 and 3 give canPrint 2, notPrint 1 and otherPrint 1.
                int canPrint = reportInfos?.FindAll(x =>
                    ((dynamic)x).State == 5)?.Count ?? 0;
                int notPrint = reportInfos?.FindAll(x =>
                    ((dynamic)x).State == 6)?.Count ?? 0;
                int otherPrint = reportInfos.Count - canPrint - notPrint; // 由于只提取总和和6 和5的数量，所以其他状态为总数减6和5
                // Thrown only when every report is in state 6.
                if (total == notPrint)
                {
                    throw new Exception("该患者标本未检验!");
                }
                if (canPrint > 0)
                {
                    // Once at least one report is printable, every report in the list is sent to
                    // PrintReport, whatever its state; with states 5, 5, 6 and 3 all four are
                    // posted.
                    for (int i = 0; i < total; ++i)
                    {
                        var item = new PrintItem();
                        item.Id = ((dynamic)reportInfos[i]).Id;
                        CleanShowMessage();
                        ShowMessage = "正在打印报告";
                        // Progress reads across the five fields, for example "正在打印报告 2 共搜索了 4 份报告"
                        // for the second of four.
                        ShowMessage2 = (i + 1).ToString();
                        ShowMessage3 = "共搜索了";
                        ShowMessage4 = total.ToString();
                        ShowMessage5 = "份报告";
                        // A failure on one report is caught so the loop goes on; the next pass's
                        // CleanShowMessage replaces the failure text at once, so only a failure on
                        // the last report stays on screen.
                        try
                        {
                            var dict = await ServiceRequestV2.Post("lis/v2/ReportInfo/PrintReport")
                                .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                .Add("ReportId", item.Id)
                                .RequestAsync();
                            // The response gives the print template and the apply projects from
                            // which images are downloaded; Images is added to the template data
                            // only when at least one row came back.
                            var template = dict.One<string>("template");
                            var applyProject = dict.List<ApplyProject>("flowApplyProject");

                            var mapDatas = new Dictionary<string, Object>()
                            {
                                {"Id", item.Id}
                            };
                            var images = LisImageUtils.DownLoadImage(applyProject);
                            if (images.Rows.Count > 0)
                            {
                                mapDatas.Add("Images", images);
                            }
                            // The item's callback is passed to the printer so that completion
                            // reports this report's Id back to the server.
                            await ReportHelper.PrintAsync(template, mapDatas, false, item.PrintReportCallback);
                        }
                        catch (Exception ex)
                        {
                            CleanShowMessage();
                            ShowMessage = "有报告未打印";
                            ShowMessage2 = (i + 1).ToString();
                            ShowMessage3 = "原因：" + ex.Message;
                        }
                        item = null;
                    }
                }
                // This message replaces the last progress or failure text and shows how many
                // reports had neither state 5 nor state 6.
                if (otherPrint > 0)
                {
                    // 有不常见状态报告
                    CleanShowMessage();
                    ShowMessage = "未能打印报告";
                    ShowMessage2 = otherPrint.ToString();
                    ShowMessage3 = "请检查报告打印状态";
                }


                // The pause keeps the last message readable before reset; setting SearchCode to ""
                // calls LoadReportInfo again, which stops at the empty check.
                await Task.Delay(4000);
                IsSelfHelpEnable = true;
                SearchCodeFocus = true;
                SearchCode = "";
                reportInfos = null;
            }
            catch (System.Exception ex)
            {
                // Only the first message field is set, so the error shows alone; any progress text
                // still in the other fields stays until finally clears it.
                ShowMessage = ex.Message;
                await Task.Delay(4000);
                IsSelfHelpEnable = true;
                SearchCodeFocus = true;
                SearchCode = "";
            }
            finally
            {
                // Runs after the pause on either path, so messages are cleared only once the
                // screen has been reset.
                CleanShowMessage();
            }
        }

        /// <summary>
        /// 清空显示
        /// </summary>
        private void CleanShowMessage()
        {
            // Clears all five fields so a shorter message never keeps leftover parts of a longer
            // one.
            ShowMessage = "";
            ShowMessage2 = "";
            ShowMessage3 = "";
            ShowMessage4 = "";
            ShowMessage5 = "";
        }

        /// <summary>
        /// 身份证读卡回调
        /// </summary>
        /// <param name="cardInfo"></param>
        /// <param name="port"></param>
        private void IdCardReadSuccess(IdCardInfo cardInfo, int port)
        {
            // Putting the ID number into SearchCode starts the report lookup through the property
            // setter.
            SearchCode = cardInfo.IDC;
            // The port that succeeded is saved, and ReadIdCard passes it to the next read.
            HisConfiguration.SetConfig("IcCardPort", port);
        }

        /// <summary>
        /// 功能设置回调
        /// </summary>
        /// <param name="text"></param>
        private void FunctionSettingSubmitCallback(string text)
        {
            // The text is saved as given; ShowFunctionInit reads it back as an integer, where
            // values other than 0, 1 and 2 show both buttons.
            HisConfiguration.SetConfig("IsShowFunction", text);
            ShowFunctionInit();
        }

        /// <summary>
        /// 院区设置回调
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        private async Task HospitalCodeSettingSubmitCallback(object rowData)
        {
            // The row's code member becomes the global hospital area used by LoadReportInfo and is
            // saved so later starts keep it; clearing IsSetHospitalCode hides the area setting
            // prompt.
            string id = ((dynamic)rowData).code;
            IsSetHospitalCode = false;
            RenneZa.His.Common.His.his.HospitalCode = id;
            HisConfiguration.SetConfig(CacheConstant.HospitalCode, id);
        }

        /// <summary>
        /// 单份报告打印
        /// </summary>
        private sealed class PrintItem
        {
            /// <summary>
            /// Report Id copied from the summary so that the print callback can name the report.
            /// </summary>
            public string Id;

            /// <summary>
            /// 打印完成回调
            /// </summary>
            /// <param name="printend"></param>
            internal async void PrintReportCallback(object printend)
            {
                // Called when printing finishes; posts this report's Id to the server and awaits a
                // boolean result.
                await ServiceRequestV2.Post("<print-callback-url>")
                    .Add("<report-id>", Id)
                    .RequestOne<bool>("<result>");
            }
        }
    }
}
