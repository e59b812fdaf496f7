/*
 * Backs the outpatient registration screen. It fills the patient form from an ID card read, a
 * medical insurance card read or the last registration, and derives birth date and age from each
 * other. It loads the paged registration queue into ItemsSource. It also runs registration through
 * OnCommandGenerate, which first checks the medical card number and then either registers directly
 * or, in fee mode "1", runs a payment template before registering. The fee mode relies on the
 * param dictionary that ShowRegisterFare builds, and OnCommandExtract leaves its insurance service
 * and patient in ybService and ybPatient.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO.Ports;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.Common.Config;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.Controls;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Extension;
using RenneZa.His.Common.Converter;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using System.Collections;
using System.Dynamic;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Insurance patient from the last successful card read in OnCommandExtract; its fields are
        /// copied into the form there.
        /// </summary>
        YBPatient ybPatient;

        /// <summary>
        /// Created in OnCommandExtract for the selected patient type and the nonlocal flag. It is
        /// replaced on every insurance read.
        /// </summary>
        YBService ybService;

        YBMenZhenPatient menZhenPatient;

        /// <summary>
        /// Mode selects the branch in ShowRegisterFare and OnCommandGenerate ("0" registers only,
        /// "1" registers with payment), and ModeJObject is passed to the payment template.
        /// </summary>
        public MenZhenGuaHaoFragment Fragment;

        public ActionCommand CommandQuery { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ActionCommand CommandRegister { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ActionCommand CommandReRegister { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ActionCommand CommandEditRegister { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ActionCommand CommandExtract { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ActionCommand CommandGenerate { get => (ActionCommand)GetValue(); set => SetValue(value); }

        public ICommand CommandGzHealthCodeRegister { get => (ICommand)GetValue(); set => SetValue(value); }


        public bool YiLiaoCodeEdit { get => GetBool(); set => SetValue(value); }

        private decimal ghSumFare;
        /// <summary>
        /// Fee summary (projectname, price, info, discount), rebuilt by ShowRegisterFare in mode
        /// "1". OnCommandGenerate serialises it to JSON and passes it to the payment template.
        /// </summary>
        private Dictionary<string, object> param;

        public MzRegisterInfo LastMzRegisterInfo { get => (MzRegisterInfo)GetValue(); set => SetValue(value); }


        public bool IsShowInvoiceMode { get => GetBool(); set => SetValue(value); }
        public bool IsOnlineInvoice
        {
            get => GetBool();
            set
            {
                // The value is stored first, so the IsOnlineInvoice read below sees the new value.
                SetValue(value);
                // The setting is saved only when an electronic invoice parameter is configured;
                // otherwise the flag changes only on screen.
                if (!"".Equals(HisUtils.GetElectronicInvoiceParam()))
                {
                    HisConfiguration.SetConfig("SYS_PA_100239", IsOnlineInvoice ? "是" : "");
                }
            }
        }

        /// <summary>
        /// 加载民政类型
        /// </summary>
        /// <param name="brlx"></param>
        private async void LoadMzlx(int brlx)
        {
            // The parameter holds entries like "brlx:value" separated by ';'. For "1:a;2:b" with
            // brlx 2, the entry "2:b" matches and "b" is loaded into ZhiYeDict.
            string mzlxStr = HisModule.HisParam(ModuleId, HisSysParam.SYS_MZGH_102, "", false);
            // With no configured value, ZhiYeDict is left as it was.
            if (!ValTools.IsNotEmptyStr(mzlxStr))
            {
                return;
            }
            string[] mzlxArr = mzlxStr.Split(';');
            for (int i = 0; i < mzlxArr.Length; i++)
            {
                try
                {
                    // An entry with no ':' or a non-numeric first part throws here. The empty
                    // catch skips that entry and the loop goes on to the next.
                    string[] arr = mzlxArr[i].Split(':');
                    if (brlx == int.Parse(arr[0]))
                    {
                        if (!ValTools.IsEmptyStr(arr[1]))
                        {
                            // If several entries match, each is awaited in turn and the last one
                            // wins. The method is async void, so callers cannot wait for ZhiYeDict
                            // to be ready.
                            ZhiYeDict = await JsonTools.GetObjValueCollection(arr[1]);
                        }
                    }
                }
                catch { }
            }
        }

        private void InitRequiredFeilds()
        {
            try
            {
                // These six fields are always required, whatever the configuration says.
                string requiredFeildStr = "brxm|brlx|brxb|id_code|csny|jtdz";
               
                string RegisterParams = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100354, "", false);
                if (RegisterParams?.Length > 0)
                {
                    // The configured '|' list is merged with the six fixed fields into one set, so
                    // a name is never listed twice. For example, "lxdh|brxm" gives lxdh, brxm and
                    // the five other fixed names.
                    requiredFeilds = new HashSet<string>(RegisterParams.Split('|'));
                    foreach (var item in requiredFeildStr.Split('|').ToList())
                    {
                        if (!requiredFeilds.Contains(item))
                        {
                            requiredFeilds.Add(item);
                        }
                    }
                }
                else
                {
                    requiredFeilds = new HashSet<string>(requiredFeildStr.Split('|'));
                }
                // CheckObject maps each required field name to an object with visible = true and
                // Name set to the field, so the view can look options up by field name.
                IDictionary<string, object> temp = new ExpandoObject();
                foreach (var require in requiredFeilds)
                {
                    dynamic option = new ExpandoObject();
                    option.visible = true;
                    option.Name = require;
                    temp[require] = option;
                }
                CheckObject = temp;
            }
            catch(Exception ex)
            {
                // Any failure only shows an alert. CheckObject and requiredFeilds then keep
                // whatever was set before the failure.
                WdWinUtils.Alert("获取挂号选项必填字段信息错误！"+ex.Message, "提示");
            }
        }


        /// <summary>
        /// 加载诊断候选
        /// </summary>
        private void InitDiagnotis()
        {
            // A diagnosis is filled in only when code or name is blank, so a diagnosis the user
            // already chose is kept.
            if (string.IsNullOrWhiteSpace(this.ICDCode) || string.IsNullOrWhiteSpace(this.ICDName))
            {
                this.DefaultICDCode = "551";
                string ICDCodeConfig = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100358, "", false);
                // The check is a substring test for "0" anywhere in the value. When it passes, the
                // second ';' segment overrides the default, so "0;X" gives the code "X". A missing
                // or empty second segment keeps "551".
                if (ICDCodeConfig != null && ICDCodeConfig.Contains("0"))
                {
                    string[] arrICDcode = ICDCodeConfig.Split(';');
                    if (arrICDcode.Length > 1 && !string.IsNullOrEmpty(arrICDcode[1]))
                    {
                        this.DefaultICDCode = arrICDcode[1];
                    }
                }

                this.ICDCode = this.DefaultICDCode;
                // ICDName becomes null when IllnessDatas has no entry with this code.
                this.ICDName = this.IllnessDatas.Find(t => t != null && t.ICDCode == this.ICDCode)?.Name;
            }
        }

        private async void ShowRegisterFare()
        {
            // Only fee mode "1" builds param. In other modes param keeps its previous value.
            if (Fragment.Mode == "1")
            {
                param = new Dictionary<string, object>();
                // The registration fee item is fetched once by project name, work type and
                // hospital, then reused on later calls.
                if (RegisterFareItem == null)
                {
                    ZtInfoDetail info = await CommApi.ZtInfoApi.DetailByNameOcType(Constants.REGISTER_DIAG_PROJECT, WorkContext.WorkType, HisCommUtil.GetCurrentUser().HospitalCode);
                    RegisterFareItem = info.ToModel();
                }
                List<object> list = await LoadRegisterFare();
                string price = "0";
                string discount = "0";

                // Every returned fee row whose projectname or misName equals the item name is
                // applied, so the last matching row wins. With no match, price and discount stay
                // "0".
                for (int i = 0; i < list.Count; i++)
                {
                    dynamic ModeInfo = list[i];
                    if (ModeInfo.projectname == RegisterFareItem.Name || ModeInfo.misName == RegisterFareItem.Name)
                    {
                        // Price is the cost alone, or "cost*amount" when an amount is present. The
                        // discount text is empty when the row has no discount.
                        price = ModeInfo.cost + ((ModeInfo.amount == null) ? "" : "*" + ModeInfo.amount);
                        discount = ModeInfo.discount == null ? "" : (ModeInfo.discount + " 抵扣金额：" + ModeInfo.discountHead);
                    }
                }
                this.param["projectname"] = RegisterFareItem.Name;
                this.param["price"] = price;
                this.param["info"] = "";
                this.param["discount"] = discount;
            }
        }

        private Task<List<object>> LoadRegisterFare()
        {
            // int.Parse and long.Parse throw if SelBrlxValue or the item key is not numeric.
            int brlxValue = int.Parse(SelBrlxValue);
            string zthhValue = RegisterFareItem.Rkey.ToString();
            return GyDictZtInfoApi.DetailById(brlxValue, long.Parse(zthhValue), Common.His.his.HospitalCode);
        }


        /// <summary>
        /// 年龄变化
        /// </summary>
        private void AgeChange()
        {
            // Nothing is derived until an age unit is chosen.
            if (SelectedNldw == null)
            {
                return;
            }

            // With the first document type and a number entered, the birth date comes from the ID
            // number, so age edits do not overwrite it.
            if (SelectedZjlx.Equals(Zjlx?[0]) && !string.IsNullOrWhiteSpace(Zjhm))
            {
                return;
            }
            // The unit Id picks which argument slot of GetBirth receives Age: "0" the first, "1"
            // the second, any other the third.
            string begin = SelectedNldw.Id;
            if (string.Equals(begin, "0"))
            {
                Csrq = HisUtils.GetBirth(Age, "", "");
            }
            else if (string.Equals(begin, "1"))
            {
                Csrq = HisUtils.GetBirth("", Age, "");
            }
            else
            {
                Csrq = HisUtils.GetBirth("", "", Age);
            }
            //计算年龄  
            string brAge = Age;
            // Only unit "0" keeps the entered number for the age-range match below; every other
            // unit is matched as age 0.
            if (!string.Equals(begin, "0"))
            {
                brAge = "0";
            }
            try
            {
                // The value holds entries separated by ";#", each shaped "min-max:x;key". For
                // "0-6:a;K1;#7-17:b;K2" and age 10 in unit "0", the second range matches, and the
                // occupation with key "K2" is selected.
                string zyzdhx = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100264, "", false);
                if (!string.IsNullOrWhiteSpace(zyzdhx))
                {
                    //职业诊断
                    foreach (string zyxhar in zyzdhx.Split(new string[] { ";#" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] trmpArr01 = zyxhar.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        string[] trmpArr02 = trmpArr01[0].Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

                        double siteCode = NumberUtil.ToDouble(trmpArr02[0]);
                        double siteCode1 = NumberUtil.ToDouble(trmpArr02[1]);

                        //单项
                        if (NumberUtil.ToDouble(brAge) >= siteCode &&
                            NumberUtil.ToDouble(brAge) <= siteCode1)
                        {
                            // A later matching range overrides an earlier one. FindIndex gives -1
                            // when no ZhiYeDict key matches.
                            SelZhiYeIndex = ZhiYeDict.ToList().FindIndex(g =>
                              {
                                  return g.Key.ToString().Equals(trmpArr01[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                              });
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 身份证号变化
        /// </summary>
        private async void ZjhmChange()
        {
            // Only the first document type is treated as an ID number. Other types and a blank
            // number change nothing.
            if (SelectedZjlx.Equals(Zjlx[0]))
            {
                if (string.IsNullOrWhiteSpace(Zjhm))
                {
                    return;
                }

                // A result of 0 fills the address (city name plus the region looked up from the
                // first six characters) and the sex. A result of 1 fills only the sex. Any other
                // result warns and changes no field.
                int isLocal = Zjhm.CheckIdCard();

                if (isLocal == 0)
                {
                    //本市身份证
                    Jtdz = "上海市" + await HisSysApi.ChooseXzqhApi.GetXzqh(Zjhm.Substring(0, 6));

                    SelectedSex = Sex.FirstOrDefault(t => string.Equals(t.Id, Zjhm.GetIdCardSex()));

                }
                else if (isLocal == 1)
                {
                    //外市身份证
                    SelectedSex = Sex.FirstOrDefault(t => string.Equals(t.Id, Zjhm.GetIdCardSex()));
                }
                else
                {
                    Messager.Warning("不是上海身份证" + Zjhm);
                }


            }
        }

        /// <summary>
        /// 根据出生日期计算年龄
        /// </summary>
        /// <returns>年龄 X岁</returns>
        public string GetBrAge(object Csrq)
        {
            try
            {
                int age = 0;
                // A null or unparsable value gives "0", and any exception gives "". Callers must
                // handle both.
                if (Csrq == null)
                {
                    age = 0;
                    return age.ToString();
                }

                DateTime dea = DateTime.Now;
                DateTime birthday = DateTime.Now;
                if (!DateTime.TryParse(Csrq?.ToString() ?? "", out birthday))
                {
                    //出生日期转换失败，直接返回年龄0
                    return age.ToString();
                }
                // The subtraction borrows like hand arithmetic. While the day difference is
                // negative, the reference date steps back one month and that month's length is
                // added. For a reference day 10 in March and a birth day 20 in May, -10 becomes 19
                // via February. The month difference is then 2 - 5 = -3, which becomes 9, and the
                // reference year drops by one.
                int dday = dea.Day - birthday.Day;//日相减
                while (dday < 0)
                {
                    dea = dea.AddMonths(-1);
                    dday += DateTime.DaysInMonth(dea.Year, dea.Month);
                }

                int LastMonth = dea.Month - birthday.Month;//月相减
                if (LastMonth < 0)
                {
                    LastMonth += 12;
                    dea = dea.AddYears(-1);
                }

                int iYear = dea.Year - birthday.Year;
                // A birth date today or in the future gives age 0 rather than a negative number.
                if (iYear <= 0)
                    age = 0;
                else
                    age = iYear;

                return age.ToString();
            }
            catch
            {
                return "";
            }
        }



        #region 读取身份证信息的命令
        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public ICommand CommandReadIdCardInfo
        {
            get
            {
                return new ActionCommand(async (parameter) =>
                {
                    // The card read runs in the background helper with a loading message and a 10
                    // * 1000 limit argument. Its Result and Data fields decide the outcome.
                    BackgroundEventArgs message = await BackgroundHelperForMz.DoWork(new DoWorkEventArgs("正在读取身份证！",10* 1000,
                        () =>
                        {
                            return PopMessageUtilForMz.ReadIdCard();
                        }));
                    if (message.Result)
                    {
                        Brxm = message.Data["name"]?.ToString();
                        Zjhm = message.Data["identity_code"]?.ToString();
                        // Birth date and sex are taken from the ID number, not from other reader
                        // fields. A sex value of 1 picks the first Sex entry; any other value
                        // picks the second.
                        Csrq = Zjhm.GetIdCardBirth();
                        Sex sex = Zjhm.GetSex();
                        SelectedSex = ((int)sex) == 1 ? Sex?[0] : Sex?[1];
                        SelectedZjlx = Zjlx[0];
                        int ageUnit = 1;
                        Age = HisUtils.GetBrAge(Csrq, out ageUnit);
                        Jtdz = message.Data["address"]?.ToString();
                        // The unit returned by GetBrAge maps to an Nldw index: 0 to index 2, 1 to
                        // index 1, anything else to index 0.
                        if (ageUnit == 0)
                        {
                            SelectedNldw = Nldw[2];
                        }
                        else if (ageUnit == 1)
                        {
                            SelectedNldw = Nldw[1];
                        }
                        else
                        {
                            SelectedNldw = Nldw[0];
                        }
                    }
                    else
                    {
                        Messager.Warning(message.ErrorMessage);
                    }
                });
            }
        }

        #endregion


        #region 刷新
        public override void OnCommandRefresh(object parameter)
        {
            // With no pages loaded there is nothing to page through, so refresh does nothing.
            if (PageTotal == 0)
            {
                return;
            }
            // A non-integer parameter resets to the first page index 0.
            PageIndex = parameter as int? ?? 0;
            loadMzRegisterList();
        }
        #endregion

        #region 查询
        internal void OnCommandQuery(object param)
        {
            this.loadMzRegisterList();
        }

        private async void loadMzRegisterList()
        {
            Dictionary<string, object> queryParam = new Dictionary<string, object>();
            queryParam["sign"] = "zz";
            // The status filter is the configured queueListForStatuslx list joined with commas.
            queryParam["statuslx"] = string.Join(",", Config<List<dynamic>>("queueListForStatuslx"));

            SqlPagination sqlPagination = new SqlPagination()
            {
                PageIndex = PageIndex,
                PageSize = PageSize,
            };

            PageResult<MzRegisterInfo> pageResult = await CommApi.MzRegisterApi.globalQueue(queryParam, sqlPagination);

            // The server's page number and page count replace the local values, so a requested
            // page out of range is corrected here.
            PageIndex = pageResult.PageNum;
            PageTotal = pageResult.PageCount;

            ObservableCollection<object> observableCollection = new ObservableCollection<object>();
            foreach (var item in pageResult.Items)
            {
                observableCollection.Add(item.ToLocalModel());
            }


            // The whole list is replaced rather than updated in place. The first row is selected,
            // or null when the page is empty.
            ItemsSource = observableCollection;
            SelectedItem = ItemsSource.FirstOrDefault();
        }
        #endregion

        #region 生成
        internal async void OnCommandGenerate(object obj)
        {
            // ValidYlzh runs under the loading indicator, and a false result stops generation.
            if (await BackgroundHelperForMz.LoadingRun(() =>
            {
                return this.ValidYlzh();
            }))
            {
                switch (Fragment.Mode)
                {
                    //只有挂号
                    case "0":
                        OnCommandRegister(obj);
                        break;
                    //挂号缴费
                    case "1":
                        // The current register command is set aside, and a fresh one marked
                        // AssignedManually stands in while the payment template runs. The original
                        // is put back afterwards.
                        object copy = CommandRegister.Copy();
                        ActionCommand actionCommand = new ActionCommand(OnCommandRegister);
                        actionCommand.AssignedManually = true;
                        this.CommandRegister = actionCommand;
                        JObject templateItem = await ((PmsTemplate)MapManage.GetMapStatic<TagPay>(new TagAssign(base.ModuleId, "1"))).Exec(new BindingHelper(), new RenneZa.His.Common.Mvvm.Param
                        {
                            { "mode", Fragment.ModeJObject},
                            { "param", JSON.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(this.param)) }
                        }) as JObject;
                        this.CommandRegister = copy as ActionCommand;
                        // Registration goes on only when the template returns "returninfo". It
                        // runs through the restored command with the template's JzModel (null if
                        // returninfo is not an object) and the current patient type.
                        if (templateItem?.ContainsKey("returninfo") == true)
                        {
                            JObject jObject = templateItem["returninfo"] as JObject;
                            ActionCommand actionCommand2 = this.CommandRegister;
                            Dictionary<string, object> registerParam = new Dictionary<string, object>();
                            registerParam["JzModel"] = ((jObject == null) ? null : jObject["JzModel"]);
                            registerParam["SelBrlxValue"] = this.SelBrlxValue;
                            actionCommand2.Execute(registerParam);
                        }


                        break;
                    //登记
                    default:
                        break;
                }



            }
        }
        #endregion

        internal async Task<bool> ValidYlzh()
        {
            // The lookup runs only when the medical card number cannot be edited under either
            // setting and is still blank. In every other case validation passes at once.
            if (YiBaoComm.GetYLZHEdit() == "否" || YiBaoComm.GetBrEditYbCard() == "否")
            {
                if (string.IsNullOrWhiteSpace(Ylzh))
                {
                    BackgroundEventArgs result = await BackgroundHelperForMz.DoWork(new DoWorkEventArgs("正在查询医疗证号！", 10 * 1000,
                        () =>
                        {
                          // ValidBySfz looks the number up from the ID number in the background;
                          // its Result becomes the return value.
                          return  ValidBySfz(Zjhm);
                        }));
                    return result.Result;
                }
            }

            return true;
        }

        internal void OnCommandExtract(object obj)
        {
            try
            {
                int brlx = int.Parse(SelBrlxValue);
                // Non-insurance types do not read a card. When the number is editable, the last
                // registration is fetched by medical card number or ID number, and the method
                // always returns here.
                if (!YBCommUtil.IsYbPatient(brlx))
                {
                    if (IsEditYLZH)
                    {
                        if (!string.IsNullOrWhiteSpace(Ylzh) || !string.IsNullOrWhiteSpace(Zjhm))
                        {
                            GetLastRegisterInfo();
                        }
                        else
                        {
                            Messager?.Warning("请输入医疗证号或身份证号！");
                        }
                    }
                    return;
                }
                YBContext context = new YBContext();
                ((Dictionary<string, object>)context)["IsNonlocal"] = IsNonlocalYb ? "0" : "";
                ybService = YBService.New(brlx, context, true);
                // Reads with card type "0" and shows the read dialog. A null patient becomes an
                // exception, which the generic handler reports as a read failure.
                ybPatient = ybService.Input(InputProperty.ReadCardType, "0").Input(InputProperty.ShowReadCardDialog, true).GetPatient(null, null);
                if (ybPatient == null)
                {
                    throw new Exception("未读取到医保病人信息！");
                }
                Ylzh = ybPatient.CardCode;
                Brxm = ybPatient.Name;
                Zjhm = ybPatient.IDNo;
                Jtdz = ybPatient.Address;
                Lxdh = ybPatient.Contact;
                SelectedZjlx = Zjlx[0];
                // A sex code missing from Sex falls back to the first entry.
                CachedBaseDict dict = Sex.FirstOrDefault(t => string.Equals(t.Id, ybPatient.Sex));
                SelectedSex = dict == null ? Sex?[0] : dict;
                Csrq = ybPatient.BirthDay;
                int ageUnit = 1;
                dict = null;
                Age = HisUtils.GetBrAge(Csrq, out ageUnit);
                // The unit is looked up by its string Id only when it is above 0. Otherwise, or
                // when no Id matches, the first Nldw entry is used.
                if (ageUnit > 0)
                {
                    dict = Nldw?.FirstOrDefault(t => string.Equals(t.Id, ageUnit.ToString()));
                }
                SelectedNldw = dict == null ? Nldw?[0] : dict;
            }
            catch (YBException ex)
            {
                // A cancelled read is silent. Other insurance errors show their message plus the
                // context's inner exception message.
                if (!ex.IsCancel)
                {
                    string message = ex.Message ?? "";
                    if (ex.Context.Exception != null)
                    {
                        message = message + "\r\n" + ex.Context.Exception.Message;
                    }
                    WdWinUtils.Alert(message, "提示");
                }
            }
            catch (Exception ex)
            {
                // Catches every other failure here, including a non-numeric patient type and a
                // card read that returns no patient.
                Messager.Warning("读卡失败：" + ex.Message);
            }
        }

    }
}
