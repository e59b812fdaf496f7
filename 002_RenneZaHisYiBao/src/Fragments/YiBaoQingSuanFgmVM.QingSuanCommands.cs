using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保的结算清算
    /// </summary>
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {
        //  DA（担保）PS（平台）
        public string QingSuanType
        {
            get { return GetString(nameof(QingSuanType)); }
            set
            {
                SetValue(value, nameof(QingSuanType));
                // Any non-blank type clears the loaded settlement list, so rows loaded for one
                // clearing type do not remain after switching to another.
                if(!string.IsNullOrWhiteSpace(value)) JieSuanList=null;
            }
        }

        /// <summary>
        /// // 清算类型 映射字典
        /// </summary>
        public Dictionary<object, object> QingSuanTypeMapDvg
        {
            get { return (Dictionary<object, object>) GetValue(nameof(QingSuanTypeMapDvg)); }
            set { SetValue(value, nameof(QingSuanTypeMapDvg)); }
        }

        /// <summary>
        /// // 地区类别 映射字典
        /// </summary>
        public Dictionary<object, object> AreaClassifyType
        {
            get { return (Dictionary<object, object>) GetValue(nameof(AreaClassifyType)); }
            set { SetValue(value, nameof(AreaClassifyType)); }
        }


        /// <summary>
        /// 是否有冲红状态
        /// </summary>
        public bool IsHaveRefund
        {
            get { return GetBool(nameof(IsHaveRefund)); }
            set { SetValue(value, nameof(IsHaveRefund)); }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal Zje
        {
            get { return GetDecimal(nameof(Zje)); }
            set { SetValue(value, nameof(Zje)); }
        }

        /// <summary>
        /// 基金支付金额
        /// </summary>
        public decimal JjzfZje
        {
            get { return GetDecimal(nameof(JjzfZje)); }
            set { SetValue(value, nameof(JjzfZje)); }
        }
        /// <summary>
        /// 医院报销金额
        /// </summary>
        public decimal BigPay
        {
            get { return GetDecimal(nameof(BigPay)); }
            set { SetValue(value, nameof(BigPay)); }
        }

        /// <summary>
        /// 公务员分摊金额
        /// </summary>
        public decimal GwyfZje
        {
            get { return GetDecimal(nameof(GwyfZje)); }
            set { SetValue(value, nameof(GwyfZje)); }
        }

        /// <summary>
        /// 账户支付金额
        /// </summary>
        public decimal ZhzfZje
        {
            get { return GetDecimal(nameof(ZhzfZje)); }
            set { SetValue(value, nameof(ZhzfZje)); }
        }

        /// <summary>
        /// 结算数量
        /// </summary>
        public int Count
        {
            get { return GetInt(nameof(Count)); }
            set { SetValue(value, nameof(Count)); }
        }

        /// <summary>
        /// 经办机构
        /// </summary>
        public string JingBanJiGou
        {
            get { return GetString(nameof(JingBanJiGou)); }
            set { SetValue(value, nameof(JingBanJiGou)); }
        }

        /// <summary>
        /// 对账结果
        /// </summary>
        public string DuiZhangJieGuo
        {
            get { return GetString(nameof(DuiZhangJieGuo)); }
            set { SetValue(value, nameof(DuiZhangJieGuo)); }
        }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string JieGuoShuoMing
        {
            get { return GetString(nameof(JieGuoShuoMing)); }
            set { SetValue(value, nameof(JieGuoShuoMing)); }
        }

        public int MainTabIndex
        {
            get { return GetInt(nameof(MainTabIndex)); }
            set { SetValue(value, nameof(MainTabIndex)); }
        }

        /// <summary>
        /// 是否允许清算
        /// </summary>
        public bool QingSuanEnabled
        {
            get { return GetBool(nameof(QingSuanEnabled)); }
            set { SetValue(value, nameof(QingSuanEnabled)); }
        }

        /// <summary>
        /// 清算编号
        /// </summary>
        public string QingSuanNo
        {
            get { return GetString(nameof(QingSuanNo)); }
            set { SetValue(value, nameof(QingSuanNo)); }
        }

#if false // another version of the page start: reads the insurance type from a settings object (My.YiBao) that stands nowhere; the page starts through InitData (YiBaoQingSuanFgmVM.QingSuanRecords.cs)
        /// <summary>
        /// YBType must be set here before any command runs, because every platform call parses it
        /// with int.Parse and a non-numeric value throws.
        /// </summary>
        public async void Init()
        {
            YBType = My.YiBao.Type;
            // Every classification other than "DK", including null or empty, becomes "SX".
            YBClassifyType = My.YiBao.YBCLassify == "DK" ? "DK" : "SX";
        }
#endif
        /// <summary>
        /// 查询医保消息
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            // Tab 0 loads the period's settlements, tab 1 the stored clearing records, and any
            // other index the clearing records of the entered number from the platform.
            if(MainTabIndex==0)
            QingSuanProcessInfoAsync();
            else if(MainTabIndex==1)
            QsRecListAsync();
            else HandleRecBtnClick();
        }

#if false // another version of the three searches: records, clearing details and settlement details read through a local entity database (NHibernateHelper over Db.YbQingSuanRecord), a settings object (My), IYBInterface.GetQingSuanRecord/GetQingSuanDetails/GetSettledDetail and grids (dgvQingSuanRecords, dgvJieSuanDetail, lbQingSuanHao) that stand nowhere; the page searches through QingSuanProcessInfoAsync, QsRecListAsync and HandleRecBtnClick (YiBaoQingSuanFgmVM.QingSuanRecords.cs)
        private async void LoadYbQinagSuanRec()
        {
            try
            {
                Loading?.Show("正在从医保平台获取清算记录");
                // The record list is whatever the platform returns, and its columns are generated
                // from the item properties.
                var ret =await YBService.New(int.Parse(YBType)).Interface.GetQingSuanRecord();
                    UpdateUIAsync(()=>GetFragment().dgvQingSuanRecords.ItemsSource = ret);
                GetFragment().dgvQingSuanRecords.AutoGenerateColumns = true;
                GetFragment().dgvQingSuanRecords.GridLinesVisibility = System.Windows.Controls.DataGridGridLinesVisibility.Horizontal;
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void LoadQingSuanData()
        {
            try
            {
                // The indexer throws when QingSuanType is not a key of the map, or is null. The
                // catch block reports the error and Loading is hidden.
                Loading?.Show(string.Format("正在  {0} 类的清算数据", QingSuanTypeMapDvg[QingSuanType]));
                // 首先判断是否存在 清算数据的单号，如果有则使用已经有的单号
                // 查询数据库，要求每个 医保类型 和 清算类别 只能有一行没有退款的数据
                var rec =
                    await NHibernateHelper.GetListAny<Db.YbQingSuanRecord>(f =>
                        f.YBType == YBType && f.ClrType == QingSuanType && f.IsEnabled == 1);
                // Each insurance type and clearing type may have at most one enabled record. With
                // exactly one, its number is reused. With more than one, only a message is shown
                // and nothing is loaded. With none, a new 32-hex-digit number without hyphens is
                // generated.
                if (rec != null && rec.Count > 0)
                {
                    if (rec.Count == 1)
                    {
                        // Count is exactly 1 here, so FirstOrDefault returns the record.
                        GetFragment().lbQingSuanHao.Content = rec.FirstOrDefault().ClrNumber;
                    }
                    else
                    {
                        Messager?.ShowInformation($"查询到结算类型: {QingSuanTypeMapDvg[QingSuanType]} 存在 [{rec.Count}] 个有效数据 ");
                        return;
                    }
                }
                else
                {
                    // A new random number is used because this type has no enabled record yet.
                    GetFragment().lbQingSuanHao.Content = Guid.NewGuid().ToString("N");
                }
                // 清算详情记录
                var name = new Dictionary<string, string>()
                {
                    {"clrDetailRecords", "准确的医保结算明细"},
                    {"errMissJsMxDet", "医保平台有，医院平台下载缺失的记录"},
                    {"diffJsDet", "总费用，医疗费总额，个账支付额在医保结算和医保结算明细中不相符"},
                    {"errMissMxJsDet", "医院平台未下载医保结算清单"},
                    {"errMissMxDet", "医院平台有，医保平台缺失的记录"},
                    {"diffMxDet", "总费用，医疗费总额，个账支付额在医保平台和医保结算明细中不相符"},
                };
                // 总金额
                decimal  zje= 0m;
                // 结算详情列表
                List<dynamic> jsDetails = new List<dynamic>();
                // Each category key is fetched with its own request, and the pages are appended
                // one after another into a single list.
                foreach (var pair in name)
                {
                    var page = await YBService.New(int.Parse(YBType)).Interface.GetQingSuanDetails(ClrNumber, pair.Key);
                    jsDetails.AddRange(page);
                }

                QingSuanDetailList = jsDetails;
                // Zje is the sum of Fysj over the rows of every category. For example, rows of
                // 100.50 and 20 give 120.50.
                QingSuanDetailList.ForEach(f =>
                {
                    zje += f.Fysj;

                });

                UpdateUIAsync(()=>GetFragment().dgvQingSuanDetai.ItemsSource=jsDetails);
                Zje = zje;
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载结算清单详情
        /// </summary>
        private async void LoadJieSuanData()
        {
          
            try
            {
                Loading?.Show("正在加载结算详情");
                // settleMonth is the action date as six digits, year then month. State "1" asks
                // only for usable settlements.
                var listQ = new Dictionary<string,object>
                {
                    { "settleMonth",My.ActionDate.ToString("yyyyMM") },
                    { "clrType" ,QingSuanType},// 清算类别
                    { "state" ,"1"},// 结算可用状态
                };
                var list = await YBService.New(int.Parse(YBType)).Interface.GetSettledDetail(listQ);
                // Zje is taken from the first row's yyljzfe value alone, not summed over rows. If
                // that key is absent, Zje keeps its previous value. An empty result makes
                // FirstOrDefault return null, and the exception is reported in the catch block,
                // leaving JieSuanList unchanged.
                if (list.FirstOrDefault().ContainsKey("yyljzfe"))
                    Zje = Convert.ToDecimal(list.FirstOrDefault()["yyljzfe"]);
                JieSuanList = list;
                UpdateUIAsync(()=>GetFragment().dgvJieSuanDetail.ItemsSource=JieSuanList);
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
#if false // another version of the clearing submit: a local entity database (NHibernateHelper over Db.YbJieSuanRecord/YbJieSuanDetailRecord/YbQingSuanRecord), ShiSystem dictionaries, a settings object (My.YiBao, My.PrinterSettings), CrntHospitalActivity, Printer/PrinterAlias, YiBaoControl, ErrorLogUp, RestoreHiStatusCommand, IYBInterface.CreateQingsuan and about 15 YBQingSuanResult fields, which stand nowhere; the page clears through .5's OnLoaded
        /// <summary>
        /// 清算
        /// </summary>
        private async void OnQingSuanCommand(object obj)
        {
            try
            {
                // Clearing details must already be loaded by a search on the clearing-detail tab.
                if(QingSuanDetailList==null)
                {
                    Messager?.Error("请先 [查询结算信息] !");
                    return;
                }
                if(string.IsNullOrWhiteSpace(QingSuanType))
                {
                    Messager?.Error("请先选择: [清算类型] ");
                    return;
                }

                // 清算数据，
                List<YbQingSuanDetailWithCh> details = new List<YbQingSuanDetailWithCh>();
                // 不需要每一行都查询一次，将数据提到外层，内层重复使用已经查询到的数据
                var zfbzList = await ShiSystem.Instance.QueryDistDictionary("YbPayType");
                var fymxList = await ShiSystem.Instance.QueryDistDictionary("YbChargeType");

            var itemNames = await ShiSystem.Instance.GetServerData<DataDictionary>($"api/data/LoadDictionary/{CrntHospitalActivity.Id}",CrntHospital);

            // Allowed settlement states are the chosen type plus one companion: DA adds NA, and ST
            // adds AA. ClaType must still equal the chosen type itself, so for DA the query
            // matches records whose JsStatus is DA or NA and whose ClaType is DA.
            var qsType = new List<string> ();
            qsType.Add(QingSuanType);
            if (QingSuanType == "DA")
            {
                qsType.Add("NA");
            }
            if (QingSuanType == "ST")
            {
                qsType.Add("AA");
            }
            var jsList =
                await NHibernateHelper.GetListAny<Db.YbJieSuanRecord>(f =>
                    f.ActivityId == CrntHospitalActivity.Id &&qsType.Contains( f.JsStatus) && f.ClaType == QingSuanType);
            // With no matching settlement records nothing is sent to the platform, and the user is
            // told to register the settlements first.
            if(jsList==null || jsList.Count==0)
            {
                   
                Loading?.Hide();
                Alert("请先确认已执行注册以上所选的结算状态数据。操作>医保键>医保结算>点击登记查看结算状态如果存在则先执行登记操作，再登记点击查询结算", "提示");
                return;
            }
                // One detail row is added for each enabled YbJieSuanDetailRecord under each
                // settlement's Kid. The Kid is passed as a query parameter.
                foreach (var rec in jsList)
                {
                    var hashinfo = new Params() {{"kid", rec.Kid}};
                    
                    var sq =
                        await NHibernateHelper.GetParams<Db.YbJieSuanDetailRecord>(
                            $"select * from YbJieSuanDetailRecord where Kid=@kid and IsEnabled=1", hashinfo
                        );
                    var sqJieSuanDetail = sq.ToList();
                    sqJieSuanDetail.ForEach(fq =>
                    {
                        YbQingSuanDetailWithCh detail = new YbQingSuanDetailWithCh
                        {};
                        details.Add(detail);
                    });
                     
                }

                details.ForEach(f =>
                {
                    // This loop and the payment-type loop do not stop at a match, so if a key
                    // occurs twice the last match wins.
                    fymxList.ForEach(ss =>
                    {
                        if (ss.Key == f.Feedetl_sn)
                        {
                            f.Feedetl_sn_ch = ss.Value;
                        }
                    });
                    zfbzList.ForEach(zz =>
                    {
                        if (zz.Key == f.Psn_cash_pay)
                        {
                            f.Psn_cash_pay_ch = zz.Value;
                        }
                    });
                    var dic = itemNames.Data;
                    var hascod = false;
                    // The item-name lookup stops at the first matching code. The flag is reset
                    // before each entry is checked, so the break is what keeps it true after a
                    // match. A code with no match gets placeholder text that contains the code.
                    foreach (var quru in dic)
                    {
                        hascod = false;
                        if (quru.Key == f.MedListCodg)
                        {
                            f.Medlist_name_ch = quru.Value;
                            hascod = true;
                            break;
                        }                        
                    }
                    if (!hascod)
                    {
                        f.Medlist_name_ch = $"未设置当前医保上传药品的{f.MedListCodg} 名称";
                    }
                });  
                // 传入数据
                var param = new Dictionary<string, object>
                {
                    { "Details", details },
                    { "Source", null },
                    { "Contact", null },
                    { "Type", QingSuanType },
                };
                string ybResult = "";
                RenneZa.His.YiBao.Model.YBQingSuanResult ybResultModel = new YBQingSuanResult();
                var ybResultJson= await YBService.New(int.Parse(YBType)).Interface.CreateQingsuan(param);
                ybResultModel = ybResultJson.JsonToModel<RenneZa.His.YiBao.Model.YBQingSuanResult>();
                
                // A response that does not deserialize to a result model is treated as a failure,
                // and the hospital-side task state is restored.
                if (ybResultModel == null)
                {
                    Alert("医保清算失败", "提示");
                    
                    //自动复原医院端结算任务状态，由已完成变为已结算
                    RestoreHiStatusCommand();
                    
                    return;
                }

                // Only code "0" counts as success. Any other code shows the message, which may be
                // null, restores the settlement task state and uploads an error log. A null code
                // throws and goes through the catch path, which also restores the state.
                if (!ybResultModel.code.Equals("0"))
                {
                    var msg = ybResultModel?.message;

                    Alert(msg, "提示");
                    
                    //自动复原医院端结算任务状态，由已完成变为已结算
                    RestoreHiStatusCommand();
                    
                    //上传失败记录日志
                    var ybMsg = $"医保单位编码{My.YiBao.DeptCode},清算医疗类别{QingSuanType},医保清算失败，医保接口失败原因：{msg}";
                    await ErrorLogUp(ybMsg, nameof(OnQingSuanCommand), "YiBaoQingSuan");
                    
                    
                    return;
                }

                // The record is written only after the platform returns code "0". IsEnabled = 1
                // makes it the enabled record that the detail search reuses for this type. ClrType
                // comes from the result's ChargeTypeCode, not from the selected type. If JsCount
                // is not numeric, int.Parse throws and the catch path runs before anything is
                // inserted.
                Db.YbQingSuanRecord model = new Db.YbQingSuanRecord
                {
                    ActivityId = CrntHospitalActivity.Id,
                    ClrNumber = ybResultModel.ClrNumber,
                    ClrYbSerialNumber = ybResultModel.ClrYbSerialNumber,
                    ClrYearMonth = My.ActionDate.ToString("yyyyMM"),
                    YBHospitalCode =
                        CrntHospitalActivity.DepartmentName + "[" + CrntHospitalActivity.DepartmentCode  + "]", // 方便查询
                    YBType = YBType,
                    JsCount = int.Parse(ybResultModel.JsCount),
                    ClrApplyUserId = ybResultModel.ApplyUserId,
                    ClrApplyUserName = ybResultModel.ApplyUserName,
                    ClrApplyDate = ybResultModel.ApplyDate,
                    ClrType = ybResultModel.ChargeTypeCode,
                    CtaYp1 = ybResultModel.CtaYp1,
                    CtaYp2 = ybResultModel.CtaYp2,
                    CtaYp3 = ybResultModel.CtaYp3,
                    CtaYp4 = ybResultModel.CtaYp4,
                    CtaYp5 = ybResultModel.CtaYp5,
                    CtaYp6 = ybResultModel.CtaYp6,
                    CtaZe = go.Decimal(ybResultModel.CtaZe),
                    CtaZf = go.Decimal(ybResultModel.CtaZf),
                    ClrState = ybResultModel.ClrState,
                    ClrInsureType = InsureType,
                    IsEnabled = 1,
                    AreaClassify = YBClassifyType
                };

                await NHibernateHelper.Insert(model);

                new YiBaoControl().InsertLocalYbLog("YiBaoQingSuanFgmVM", nameof(OnQingSuanCommand),"YiBaoQingSuanFgmVM","Post:ShangChuanQingSuanJieGuo", ybResult, "");

                // The reload is not awaited, so it runs alongside the printing below.
                LoadYbQinagSuanRec();
                
                // 电子医票单
                if (My.YiBao.TemplateSettings.Rule == 0)
                {
                    var bagInfo = new List<dynamic>();
                    // 查询所有明细记录
                    var namess = new Dictionary<string, string>()
                    {
                        {"mx01", "医保结算清单"},
                        {"mx02", "医保平台有，医院平台下载缺失的记录"},
                        {"mx03", "医院平台未下载医保结算清单"},
                        {"mx04", "医保平台有，医院平台缺失的记录"},
                        {"mx05", "医保上传明细单"},
                        {"mx07", "医保ététélésérvice协议线下结算明细记录"},
                        {"mx08", "医保混合支付记录"},
                        {"mx09", "医保定制化结算项目记录"},
                        {"mx10", "医保住院收费项目明细"},
                        {"mx11", "医保手工记账项目明细"},
                        {"mx12", "医保统筹基金结算单"},
                        {"mx13", "医保结算明细记录"},
                    };
                    foreach (var pair in namess)
                    {
                        // Each tag gets an entry, and each entry holds the records stored under
                        // the new clearing number.
                        bagInfo.Add(new
                        {
                            tag = pair.Key,
                            name = pair.Value,
                            data =
                                await NHibernateHelper.GetListAny<Db.YbQingSuanRecord>(f =>
                                    f.ClrNumber == ybResultModel.ClrNumber)
                        });
                    }

                    await Printer.Print(My.PrinterSettings.YBQingSuan, bagInfo, 0, My.PrinterSettings.YBDYJSelect);
                }
                else if(My.YiBao.TemplateSettings.Rule == 4)
                {
                    // A JsCount of "0" is replaced by 99999. Any other value is parsed as is, so
                    // "12" gives 12.
                    var ccc = ybResultModel.JsCount is "0"
                        ? 99999
                        : Convert.ToInt32(ybResultModel.JsCount);
                        var bagInfo = new List<dynamic>();
                        // 查询所有明细记录
                        var namesssss ="医保清算单";
                        var wbm = await NHibernateHelper.GetListAny<Db.YbQingSuanDetailRecord>(f =>
                            f.ClrNumber == ybResultModel.ClrNumber && f.IsEnabled == 1);   
                        
                        var aa= ccc as object;
                        var bb= wbm as object;
                        var cc= namesssss as object;
                        var dd= CrntHospitalActivity as object;
                        var tem= My.YiBao.Template as object;
                        
                        // The report prints only when the clearing number has at least one enabled
                        // detail row.
                        if (wbm.Count >= 1)
                        {
                            await Printer.Print9495(89, aa, bb, cc, dd, tem);
                        }
                }
                else if(My.YiBao.TemplateSettings.Rule == 8)
                {
                    // Same JsCount rule as rule 4: "0" becomes 99999.
                    var ccc = ybResultModel.JsCount is "0"
                        ? 99999
                        : Convert.ToInt32(ybResultModel.JsCount);
                    var mxd =  await NHibernateHelper.GetListAny<Db.YbQingSuanDetailRecord>(f =>
                        f.ClrNumber == ybResultModel.ClrNumber && f.IsEnabled == 1);   
                        var aa= ccc as object;
                        var bb= mxd as object;
                        var dd= CrntHospitalActivity as object;
                        var tem= My.YiBao.Template as object;
                        // The report prints only when the clearing number has at least one enabled
                        // detail row.
                        if (mxd.Count >= 1)
                        {
                            await Printer.Print9495(47, aa, bb, dd, tem);
                        }
                }
                else
                {
                    // Details are boxed to object because the printer takes a list of objects.
                    await Printer.Print($"{PrinterAlias.YIJIAN_AFTER_CLEAR}清算",
                        QingSuanDetailList.Select(f => (object) f).ToList(),  PrintMax,
                        My.PrinterSettings.YBDYJSelect);
                }

            }
            catch (Exception e)
            {
                
                //自动复原医院端结算任务状态，由已完成变为已结算
                RestoreHiStatusCommand();
                
                Messager?.Error(e.Message);
                
                //调用日志上报接口
                await ErrorLogUp(e.Message, nameof(OnQingSuanCommand));
                
            }
            finally
            {
                GetWindow().Loading.Hide();
            }
        }
#endif

        // The clearing button submits the searched settlements to the insurance centre and stores the record (.5's OnLoaded).
        private void OnQingSuanCommand(object obj)
        {
            OnLoaded();
        }

#if false // another version of the clearing undo: a local entity database (NHibernateHelper over Db.YbQingSuanRecord), a settings object (My.YiBao), CrntHospitalActivity/GetWindow, IYBInterface.CreateQingsuanUndo and YBQingSuanResult.code/message, which stand nowhere; the page undoes through .6's OnSettleUndo
        /// <summary>
        /// 清算撤销
        /// </summary>
        private async void OnQingSuanUndoCommand(object obj)
        {
            try
            {
                // Undo works on the record selected in the platform record list.
                if (SelYBQingSanRecItem == null)
                {
                    Messager?.Error("请先选中 [医保清算流水] !");
                    return;
                }
                
                
                
                //查询本院本期，未退款的清算记录
                var yearMonth = My.ActionDate.ToString("yyyyMM");
                // Undo requires at least one enabled record for this hospital, insurance type and
                // month of the action date.
                var sqResult = await NHibernateHelper.GetListAny<Db.YbQingSuanRecord>(f =>
                    f.ActivityId == CrntHospitalActivity.Id && f.YBType == YBType && f.ClrYearMonth == yearMonth && f.IsEnabled == 1);

                if (sqResult==null || sqResult.Count == 0)
                {
                    Messager?.Error("查询该医院当月医保，未发现未退款的清算记录！");
                    return;    
                }
                GetWindow().Loading.Show("正在撤销");
                
              

                // If the selected item is not a YbQingSuanRecord, model is null and the next
                // access throws into the catch block.
                Db.YbQingSuanRecord model = SelYBQingSanRecItem as Db.YbQingSuanRecord;

                // Only the clearing number is sent to undo a clearing.
                RenneZa.His.YiBao.Model.YBQingSuanResult ybResult = new YBQingSuanResult()
                {
                    ClrNumber = model.ClrNumber,
                };
              var  strr=  await YBService.New(int.Parse(YBType)).Interface.CreateQingsuanUndo(ybResult);
                RenneZa.His.YiBao.Model.YBQingSuanResult yyResultModel =
                    strr.JsonToModel<RenneZa.His.YiBao.Model.YBQingSuanResult>();
                // A response that cannot be deserialized counts as a failure, and the task state
                // is restored.
                if (yyResultModel == null)
                {
                    Messager?.Error("医保清算失败");
                    
                    //自动复原医院端结算任务状态，由已完成变为已结算
                    RestoreHiStatusCommand();
                    return;
                }

                // As with submitting, only code "0" is success. Other codes show the message,
                // restore the state and upload an error log.
                if (!yyResultModel.code.Equals("0"))
                {
                    var msg = yyResultModel.message;

                    Messager?.Error($"医保清算失败 {msg}");
                    
                    //自动复原医院端结算任务状态，由已完成变为已结算
                    RestoreHiStatusCommand();
                    
                    //上传失败记录日志
                    var ybMsg = $"医保单位编码{My.YiBao.DeptCode},清算医疗类别{model.ClrType},医保清算失败，医保接口失败原因：{msg}";
                    await ErrorLogUp(ybMsg, nameof(OnQingSuanUndoCommand), "YiBaoQingSuan");
                    return;
                }

                // Only ClrState changes, to "2", on the row matched by Kid. IsEnabled is left as
                // it is.
                await NHibernateHelper.Modify<Db.YbQingSuanRecord>(f => { f.ClrState = "2"; },
                    f => f.Kid == model.Kid);
                
                Messager?.ShowInformation("医保清算撤销完成");
                
                LoadYbQinagSuanRec();
            }
            catch (Exception e)
            {
                //自动复原医院端结算任务状态，由已完成变为已结算
                RestoreHiStatusCommand();
                
                Messager?.Error(e.Message);
                
                //调用日志上报接口
                await ErrorLogUp(e.Message, nameof(OnQingSuanUndoCommand));
                
            }
            finally
            {
                GetWindow().Loading.Hide();
            }
        }
#endif

        // The undo button cancels the selected clearing with the insurance centre and then in the program (.6's OnSettleUndo).
        private void OnQingSuanUndoCommand(object obj)
        {
            OnSettleUndo();
        }


        /// <summary>
        /// 打印清算信息
        /// </summary>
        private  void OnQingSuanPrintCommand(object obj)
        {
            try
            {
                RenneZa.His.YiBao.Model.YBQingSuanResult model = new YBQingSuanResult();
                // The clearing-detail tab prints from the selected local record, with the hospital
                // code from the His instance. Other tabs print from the selected platform record,
                // with the area taken from this screen's classification.
                if (MainTabIndex == 1)
                {
                    if (SelQingSanRecItem == null)
                    {
                        ShowErrorMsg("请先选中 [医保清算流水] !", IconType.Error);
                        return;
                    }

                    model.ClrNumber = SelQingSanRecItem.ClrNumber;
                    model.ClrYbSerialNumber = SelQingSanRecItem.ClrYbSerialNumber;
                    model.YBHospitalCode = Common.His.his.YBHospitalCode;
                    model.ClrApplyUserName = SelQingSanRecItem.ClrApplyUserName;
                    model.ClrApplyDate = SelQingSanRecItem.ClrApplyDate;
                    model.InsureType = SelQingSanRecItem.ClrInsureType;
                    // A null AreaClassify throws here, and the message is shown by the catch
                    // block.
                    model.AreaClassify = SelQingSanRecItem.AreaClassify.ToString();
                    model.QingSuanType =SelQingSanRecItem.ClrType;
                }
                else
                {
                    if(SelYBQingSanRecItem==null)
                    {
                        ShowErrorMsg("请先选中 [医保清算流水] !", IconType.Error);
                        return ;
                    }
                    model.ClrNumber = SelYBQingSanRecItem.ClrNumber;
                    model.ClrYbSerialNumber = SelYBQingSanRecItem.ClrYbSerialNumber;
                    model.YBHospitalCode = SelYBQingSanRecItem.YBHospitalCode;
                    model.InsureType = SelYBQingSanRecItem.ClrInsureType;
                    model.AreaClassify = YBClassifyType;
                    model.QingSuanType = SelYBQingSanRecItem.ClrType;
                }

                YBService.New(int.Parse(YBType), true).Interface.YBQingSuanPrint(model);
            }
            catch (Exception e)
            {
                 WdWinUtils.Alert(e.Message, "提示");
            }
        }

        /// <summary>
        /// 导出清算信息
        /// </summary>
        private void OnQingSuanExportCommand(object obj)
        {
            try
            {
                if (SelQingSanRecItem == null)
                {
                    Messager?.Error("请先选中 [医保清算流水] !");
                    return;
                }

                // Export needs both a selected record and a loaded, non-empty detail list. It
                // writes what the detail grid shows.
                if (QingSuanDetailList == null || QingSuanDetailList.Count == 0)
                {
                    Messager?.Error("请先请求医保清算明细 !");
                    return;
                }

                Loading?.Show("正在导出...");
                if (Fragment != null)
                    ExcelExport.ExportExcel(Fragment, Fragment?.dgvQingSuanDetai,$"【{SelQingSanRecItem.ClrNumber}】【{QingSuanTypeMapDvg[SelQingSanRecItem.ClrType ?? ""]}】清算报表", false);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        
    }
}
