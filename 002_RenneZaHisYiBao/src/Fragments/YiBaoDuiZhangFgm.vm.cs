using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {

        #region Fields

        public dynamic SelGsYBResultItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelGsYBResultItem));

                if (value != null)
                {
                    // Keeps the linked settlement row in step by matching RECIPE_PRINT_NO to
                    // CF_NO. Setting null leaves the previous linked row in place.
                    SelGsMxJieSuanItem = GsMxJieSuanList?.FirstOrDefault(x => x.RECIPE_PRINT_NO == value.CF_NO);
                }
            }
        }

        public List<dynamic> YBResultYDList
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 医保对账中药明细结果
        /// </summary>
        public List<dynamic> YBResultYDAllList
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public dynamic SelYBResultYDItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelYBResultYDItem));

                if (value != null)
                {
                    // Matches PAY_SERIAL_NO to XH. A null selection does not clear
                    // SelMxYDJieSuanItem.
                    SelMxYDJieSuanItem = MxJieSuanYDList?.FirstOrDefault(x => x.PAY_SERIAL_NO == value.XH);
                }
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime Begin
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime End
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 医保类型List
        /// </summary>
        public Dictionary<object, object> YBTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 医保类型 病假/工伤
        /// </summary>
        public string YBType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Whitespace-only values are stored but do not trigger YBTypeChange.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    YBTypeChange(value);
                }
            }
        }


        /// <summary>
        /// 药品类型 1化药 2中药
        /// </summary>
        public Dictionary<object, object> YBClassifyMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }


        //医保分类类型 1甲类 2乙类 3丙类
        public string YBClassifyType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // An empty value is stored without calling YBClassifyTypeChange.
                if (!string.IsNullOrEmpty(value))
                {
                    YBClassifyTypeChange(value);
                }

            }
        }

        public Dictionary<object, object> InsureTypeMapDgv
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 医保类型List
        /// </summary>
        public Dictionary<object, object> InsureTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }


        /// <summary>
        /// 入院 / 门诊
        /// </summary>
        public string InsureType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                if (!string.IsNullOrEmpty(value))
                {
                    InsureTypeChange(value);
                }
            }
        }

        /// <summary>
        /// 结算类型List
        /// </summary>
        public Dictionary<object, object> QingSuanTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> MzOrZyDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结算类型
        /// </summary>
        public string QingSuanType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        public bool IsHaveRefund
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
            }
        }


        public decimal Zje
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        public decimal JjzfZje
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        public decimal ZhzfZje
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        public int Count
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 经办机构
        /// </summary>
        public string JingBanJiGou
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 对账结果
        /// </summary>
        public string DuiZhangJieGuo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string JieGuoShuoMing
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public List<dynamic> YiDiList
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 异地医保对账 此类型
        /// </summary>
        public dynamic YiDiDuiZhangItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(YiDiDuiZhangItem));
            }
        }


        #endregion

        #region Methods

#if false // repeat: Init is built from YiBaoDuiZhangFgmVM.Search.cs
        /// <summary>
        /// Async void, so callers cannot await it. Properties after the first await are set later,
        /// and exceptions are reported here instead of reaching the caller.
        /// </summary>
        public async void Init()
        {
            try
            {
                #region 初始化参数

                Title = "医保对账";
                Begin = DateTime.Now;
                // Only the date part reaches the server (yyyy-MM-dd), so the default range runs
                // from today to tomorrow whatever the current time.
                End = DateTime.Now.AddDays(1);
                Count = 0;
                DuiZhangJieGuo = "等待操作";
                JieGuoShuoMing = "";
                JingBanJiGou = KsTo.CurrentKs.AREA;  //--经办机构


                // With no cities the method returns early, so YBTypeMap and YBType are never
                // loaded.
                var qCitys = await DB.CallProc("YB_I_PROC_DICT_CITY", new { V_ADD = "1" });
                if (qCitys == null || qCitys.Rows.Count <= 0)
                {
                    return;
                }
                YiDiList = new List<dynamic>();
                foreach (DataRow item in qCitys.Rows)
                {
                    YiDiList.Add(new { ID = item["ID"], NAME = item["NAME"], AREACODE = item["areacode"], KINDCODE_VALUE = item["kindcode_value"] });
                }

                // No match leaves the item null. Any later command that reads its ID then throws
                // and ends in its catch.
                YiDiDuiZhangItem = YiDiList.FirstOrDefault(x => x.ID == 419);//默认黔江

                var m = await DB.CallProc("PROC_JY_DICTIONARY", new { V_SSXM_BZSUBK = "YB_TYPE", V_SFYX = "1", V_SFBZS = "0" });
                if (m != null && m.Rows.Count > 0)
                {
                    Dictionary<object, object> d = new Dictionary<object, object>();
                    foreach (DataRow item in m.Rows)
                    {
                        // A duplicate DICT_ID throws here. The outer catch reports it and
                        // YBTypeMap stays unset.
                        d.Add(item["DICT_ID"], item["DICT_NAME"]);
                    }
                    YBTypeMap = d;
                    // The map is non-empty at this point, so the first entry's key is used.
                    // Assigning YBType runs YBTypeChange.
                    YBType = YBTypeMap.FirstOrDefault().Key.ToString();
                }



                #endregion




            }
            catch (Exception ex)
            {
                MsgBox.Err("医保对账 Init 异常:", ex);
            }
        }
#endif


#if false // calls a framework the program does not have (医保医院服务V2, New.YiBao, MsgBox); the page's commands run Search, DuiZhangYBActive and YBResults
        private void OnSearchCommand(object obj)
        {
            LoadJieSuanData();
        }

        private async void LoadJieSuanData()
        {
            #region 加载医保对账

            try
            {
                DuiZhangJieGuo = "等待操作";
                JieGuoShuoMing = "";
                // Cleared before the request so a null result or an exception leaves the grid
                // empty rather than showing the previous range. YBResultYDAllList is not cleared
                // here.
                YBResultYDList = null;
                MxJieSuanYDList = null;
                // The YDID comes from the selected city. A null selection throws here and shows
                // the generic load message.
                var resultJS = await 医保医院服务V2.ConnectServer("SCXFH1011", new
                {
                    YDID = YiDiDuiZhangItem.ID,
                    num = 1,
                    method = "1011",

                    jobType = "ALL",

                    occ_time_b = Begin.ToString("yyyy-MM-dd"),
                    occ_time_e = End.ToString("yyyy-MM-dd"),
                    CCHARGE_MENTHOD = YBType,

                });

                if (resultJS == null)
                {
                    return;
                }

                YBResultYDList = resultJS.ConvertToRows();
                // Holds the same list instance, not a copy, so the name fills below also appear
                // through this property.
                YBResultYDAllList = YBResultYDList;
                foreach (dynamic item in YBResultYDList)
                {
                    // Keys are compared by dynamic binding on their runtime types. A code with no
                    // entry gets a null name. A null map throws into the catch below.
                    item.CLASSIFY_NAME = YBClassifyMap.FirstOrDefault(x => x.Key == item.CLASSIFY_CODE).Value;
                    item.AGENCY_NAME = YBTypeMap.FirstOrDefault(x => x.Key == item.AGENCY).Value;
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("加载医保交易异常");
            }


            #endregion

        }
#endif


#if false // calls a framework the program does not have (医保医院服务V2, New.YiBao, MsgBox); the page's commands run Search, DuiZhangYBActive and YBResults
        private async void OnDuiZhangCommand(object obj)
        {
            try
            {
                // Runs before the reconciliation and its result is ignored. If it throws, the
                // reconciliation is skipped and the outcome is set to failed.
                await 医保医院服务V2.ConnectServer("SCXFH1017", new { YDID = YiDiDuiZhangItem.ID, VALIDATALEVEL = 3, YBFHBM = "", YDWZ = "" });

                // Mode 1 is the summary reconciliation. Afterwards the account info is downloaded
                // and the result list is reloaded.
                await New.YiBao.医保业务V2().异地对账(YiDiDuiZhangItem.ID, Begin, End, 1);
                下载医保账户信息(YiDiDuiZhangItem.ID);
                DuiZhangJieGuo = "成功";
                // A null list gives zero totals. A TOT_FEE, MEDFEE_SUMAMT or PSNACCT_PAY value
                // that cannot cast to decimal throws into the catch, and the result shows as
                // failed.
                Zje = YBResultYDList?.Sum(x => (decimal)x.TOT_FEE) ?? 0;
                JjzfZje = YBResultYDList?.Sum(x => (decimal)x.MEDFEE_SUMAMT) ?? 0;
                ZhzfZje = YBResultYDList?.Sum(x => (decimal)x.PSNACCT_PAY) ?? 0;
                JieGuoShuoMing = "本地交易" + (YBResultYDList?.Count ?? 0) + "条" + ",对账成功!";
                // Not awaited. The totals above come from the list loaded before this reload,
                // whose synchronous start sets YBResultYDList to null before its first await.
                OnSearchCommand(null);

            }
            catch (Exception ex)
            {
                DuiZhangJieGuo = "失败";
                JieGuoShuoMing = ex.Message;
                MsgBox.Err("异地对账失败", ex);
            }
        }
#endif


#if false // calls a framework the program does not have (医保医院服务V2, New.YiBao, MsgBox); the page's commands run Search, DuiZhangYBActive and YBResults
        private async void OnMxDuiZhangCommand(object obj)
        {
            try
            {
                await 医保医院服务V2.ConnectServer("SCXFH1017", new { YDID = YiDiDuiZhangItem.ID, VALIDATALEVEL = 3, YBFHBM = "", YDWZ = "" });

                // Mode 2 is the detail reconciliation. Unlike the summary path, it does not reload
                // the result list, so the totals come from whatever list is currently loaded.
                await New.YiBao.医保业务V2().异地对账(YiDiDuiZhangItem.ID, Begin, End, 2);

                DuiZhangJieGuo = "成功";
                Zje = YBResultYDList?.Sum(x => (decimal)x.TOT_FEE) ?? 0;
                JjzfZje = YBResultYDList?.Sum(x => (decimal)x.MEDFEE_SUMAMT) ?? 0;
                ZhzfZje = YBResultYDList?.Sum(x => (decimal)x.PSNACCT_PAY) ?? 0;
                JieGuoShuoMing = "本地交易" + (YBResultYDList?.Count ?? 0) + "条" + ",对账成功!";


            }
            catch (Exception ex)
            {
                DuiZhangJieGuo = "失败";
                JieGuoShuoMing = ex.Message;
                MsgBox.Err("异地对账失败", ex);
            }
        }
#endif


        #endregion
    }
}
