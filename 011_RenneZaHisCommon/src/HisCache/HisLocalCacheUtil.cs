using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.DB.SQLite;
using RenneZa.His.Models;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 平台(系统机构)编码, as the login's admin organisation
        /// </summary>
        public static string HOSPITAL_CODE = "ADMIN_ORG_CODE";
        #region 数据对象类型
        //----------------------财务类型
        public static readonly string CaiWu_Type = "wd_cai_wu_type";
        //---------------------记账科室限制
        public static readonly string Can_Opt_KuFang = "ol_can_opt_store";
        //----------------------城市标识
        public static readonly string City_Address = "wd_his_city";
        //1天缓存间隔数据库名称
        public static readonly string Db_Cache_Span = "wd_db_cache_span";//Pr_Get_New_Cache_Type
        public static readonly string Department = "ol_department";
        public static readonly string CanMangerDept = "gt_repository";//科室库房
        //----------------------科室属性
        public static readonly string Dept_Property = "wd_his_dept_property";
        //----------------------药品基础字典
        public static readonly string Dict_Group = "his_dict_group";
        //----------------------医生信息
        public static readonly string Doctor_Info = "gt_user";
        //----------------------支付方式
        public static readonly string Fare_Type = "wd_his_fare_type";
        //----------------------领取单据
        public static readonly string Give_Rate = "wd_give_rate";
        //----------------------组套组套名称和组套包（子套）
        public static readonly string Group_Package = "his_yz_group_package";
        //----------------------组套组套名称明细
        public static readonly string Group_Detail = "his_yz_group_detail";
        //----------------------组套绑定材料
        public static readonly string Group_Bind_Material = "his_yz_group_bind_material";
        //----------------------医院人员信息
        public static readonly string Hospital_User = "wd_his_model_grant_user";
        //----------------------医院医保信息
        public static readonly string Hospital_YiBao = "wd_his_model_yb";
        //----------------------领取方式
        public static readonly string How_Give = "wd_how_give";
        //----------------------疾病信息
        public static readonly string Illness_Info = "wd_yz_disease";
        //----------------------字典父项
        public static readonly string Project_Info = "his_dict_group_project";
        //----------------------项目子级
        public static readonly string Project_Unit = "his_dict_group_project_unit";
        //----------------------药方
        public static readonly string Yao_Fang = "wd_his_prescription";
        //----------------------药品库存
        public static readonly string YaoPin_Info = "his_yz_material_inventory";
        //----------------------挂号类型
        public static readonly string Register_Type = "wd_ol_register_type";
        //----------------------医保类型
        public static readonly string YiBao_Match = "wd_yb_match";
        //----------------------组套组内容
        public static readonly string ZhuTuo_Content = "wd_zu_tao_content";

        public static readonly string OL_Sys_Param = "ol_sys_param";

        //----------------------药房容器(发药篮)
        public static readonly string YaoFang_Container_Info = "yaofang_container_info";
        //----------------------医疗计量单位
        public static readonly string YiLiaoJiLiang_Info = "wd_yiliao_jiliang";
        //----------------------在途方式 (dictionary group)
        public static readonly string NOTE_IO_WAY = "NOTE_IO_WAY";
        //----------------------基础字典: 出库方式 / 药品分类 / 剂型 / 配送方式
        public static readonly string Basic_Wfs = "Basic_Wfs";
        public static readonly string Basic_Dsx = "Basic_Dsx";
        public static readonly string Basic_Jx = "YaoPin_Info_DosageType";
        public static readonly string Project_DeliveryWay = "Project_DeliveryWay";
        //----------------------基础字典: 入库单方式 (stock-in bill ways; server dictionary code)
        public static readonly string Hospital_YFBM0 = "Hospital_YFBM0";
        /// <summary>
        /// 分组数据：是否（other pages pass the same group id as a literal）
        /// </summary>
        public static readonly string TrueFalse = "TrueFalse";
        /// <summary>
        /// 分组数据：判断类型（rows carry grpCode, e.g. XMLB 项目类别）
        /// </summary>
        public static readonly string JudgeType = "JudgeType";

        #region 预约模块缓存数据表
        public static readonly string OL_Group_Part_Info = "ol_group_part_info";

        public static readonly string OL_Comfrom_Type = "ol_comfrom_type";

        public static readonly string OL_Check_Part = "ol_check_part";

        public static readonly string OL_Equipment = "ol_equipment";

        public static readonly string OL_Check_Type = "ol_check_type";

        public static readonly string OL_User_Rights = "ol_user_rights";

        public static readonly string OL_Apply_Study_Info = "ol_apply_study_info";

        public static readonly string OL_Apply_Group_Info = "ol_apply_group_info";

        public static readonly string OL_Apply_Flow_Record = "ol_apply_flow_record";
        #endregion
        #endregion

        #region 数据缓存
        //诊所医嘱数据
        private static readonly List<object> ZyYiZhuCacheDatas = new List<object> { };

        //门诊医嘱数据
        private static readonly List<object> MzYiZhuCacheDatas = new List<object> { };

        //门诊非极限医嘱数据
        private static readonly List<object> MzHjYzCacheDatas = new List<object> { };

        //门诊普通库存数据
        private static readonly List<object> MzKuCunCacheDatas = new List<object> { };

        //门诊非极限库存数据
        private static readonly List<object> MzHjKuCunCacheDatas = new List<object> { };

        //诊所库存数据
        private static readonly List<object> ZyKuCunCacheDatas = new List<object> { };

        //医保匹配数据
        private static readonly List<object> YbMatchCacheDatas = new List<object> { };

        //疾病数据集合
        private static readonly List<object> IllnessDatas = new List<object>();

        //城市地区数据集合
        private static readonly List<object> CityAddressDatas = new List<object>();
        #endregion

        #region 变量
#if false // repeats HisLocalCacheUtil.PackageSettingMap.cs's flags ("门诊", "住院", "后勤", the values LocalDbCacheHelper compares), built there once
        //门诊库存查询过滤条件
        private static readonly string Mz_Flag = " (ninventory>0 or (bpositive=1 and nattribute=4))";

        //诊所库存查询过滤条件
        private static readonly string Zy_Flag = " (ninventory>0 or bpositive=1 or nattribute=4) ";

        //急救统计查询参数
        private static readonly string Hj_Flag = " (bEmergency=1 or (bPositive=1 and from1.cCompound=1 and nattribute=4)) ";
#endif

        //医院联网还是断网是否加载完成
        private static bool isOutLine = false;

        public static bool IsInitComplete { get; private set; }

        private static bool IsRefreshing { get; set; }

        public static bool IsOutLineRuning
        {
            get { return isOutLine; }
            // The setter keeps three flags in step: the local field, LocalDbCacheHelper's flag and
            // IsInitComplete.
            set
            {
                LocalDbCacheHelper.IsOutLineRuning = value;
                isOutLine = value;
                IsInitComplete = value;
            }
        }

        public static string OutLineFileName
        {
            get { return LocalDbCacheHelper.OutLineFileName; }
            set
            {
                LocalDbCacheHelper.OutLineFileName = value;
            }
        }

        /// <summary>
        /// 最后一次拉取医嘱和库存的医院编码
        /// </summary>
        private static string LastHospitalCode = string.Empty;

        /// <summary>
        /// 药品总集合
        /// </summary>
        private static List<object> YaoPins = new List<object>();

        /// <summary>
        /// 最后更新时间
        /// </summary>
        private static DateTime LastUpdate = DateTime.Now.AddYears(-22);
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化缓存数据，用在加载重置界面
        /// </summary>
        public static async Task InitializeConfig(string cacheType = "")
        {
            // The deadline is one minute from the first pass, so at least one attempt always runs.
            // Each pass that returns 0 shows the dialog and tries again. If every attempt returns
            // 0, the loop ends silently once the minute passes.
            var dt = DateTime.Now.AddMinutes(1);
            int result = 0;
            while(dt > DateTime.Now)
            {
                Global.MainLoadingDialogControl.ShowOnDialog("正在加载缓存数据...");
                result = await LoadCacheDatas(true);
                if (result > 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 重建缓存，用于界面按钮触发
        /// </summary>
        public static void CacheReload(bool isAlert)
        {
            if (isAlert)
            {
                if (!WdMessageBox.WinConfirm("重建本地缓存，下次登录将触发重建，确定进行重建吗？")) return;
            }
            // Only the load records are deleted here. The confirmation text says the rebuild
            // happens at the next login.
            LocalDbCacheHelper.ExecutSql("delete from LoadedLog", null);
        }

        /// <summary>
        /// 门诊医嘱医嘱缓存数据 
        /// </summary>
        public static async void SqlLiteCacheDatas()
        {
        }

        /// <summary>
        /// 缓存库存数据，判断数据是否需要重新刷新下载
        /// </summary>
        public static async void SqlLiteKuCunDatas()
        {
        }

        /// <summary>
        /// 加载缓存数据(重点优化查询效率)
        /// </summary>
        public static async Task<int> LoadCacheDatas(bool loadCache = true, bool loadKuCun = false, List<object> initDatas=null)
        {
            try
            {
                // A restart skips all checks. The IsOutLineRuning setter also sets IsInitComplete
                // and LocalDbCacheHelper's flag.
                if (!loadCache)
                {
                    //这是重启调用的
                    IsOutLineRuning = true;
                    return 1;
                }
                else
                {
                    // A call made while another refresh is running returns 1 at once, which
                    // InitializeConfig takes as success and stops retrying.
                    if (IsRefreshing) return 1;
                    IsRefreshing = true;
                }

                LoadingPrint("检测基础数据表");
                var hospitalCode = His.his.HospitalCode;
                var result = await CheckDateAndDown(YaoPin_Info, CityAddressDatas, initDatas);
                // A score of 3 reports OutLineLinkHisCode in place of the session's hospital code.
                if (result == 3)
                {
                    //医院类型不同还未断开连接
                    hospitalCode = LocalDbCacheHelper.OutLineLinkHisCode;
                }
                var dicts = new Dictionary<string, object>
                    {
                        {"nStatus",5},
                        {"cHospitalCode",hospitalCode},
                        {"cCode",LocalDbCacheHelper.OutLineLinkCode}
                    };
                // The line status is uploaded before the result is checked, so it is sent even
                // when the load falls back to offline mode below.
                var rhit = LocalDbCacheHelper.ExecutSql(LocalDbCacheHelper.FindExecuteSqlById("Ol_UpLoadLineStatus"), dicts);
                // 0 means no load record and no usable download. Offline mode is switched on here,
                // which also marks init complete.
                if (result == 0)
                {
                    IsOutLineRuning = true;
                    IsRefreshing = false;
                    return result;
                }

                LoadingPrint("数据缓存检测完成");
                // Set only after the check completes without going offline.
                LastUpdate = DateTime.Now;
                // Every registered table is checked and downloaded, not the drug table alone.
                await InitCache(loadCache, loadKuCun, initDatas);

                LoadingPrint("正在缓存药品库存数据...");
                if (loadKuCun)
                {
                    // Each CheckDateAndDown call returns at most 3, so a sum of 6 or more is
                    // reached only when both calls scored 3.
                    result = await CheckDateAndDown(YaoPin_Info, CityAddressDatas, initDatas) + result;
                    if (result >= 6)
                    {
                        HisLocalCacheUtil.SqlLiteCacheDatas();
                        HisLocalCacheUtil.SqlLiteKuCunDatas();
                    }
                }
                else
                {
                    // This task is not awaited. LoadCacheDatas returns at once, and a pool thread
                    // is held asleep for five minutes before the two cache loaders run.
                    var task = Task.Factory.StartNew(() =>
                    {
                        //延迟5分钟后再拉取库存和医嘱数据
                        Thread.Sleep(1000*60*5);
                        HisLocalCacheUtil.SqlLiteCacheDatas();
                        HisLocalCacheUtil.SqlLiteKuCunDatas();
                    });
                }
                LoadingPrint("数据缓存完成，正在进行数据初始化...");
                IsInitComplete = true;
                IsRefreshing = false;
                return result;
            }
            catch (System.Exception ex)
            {
                // Any failure still marks init complete and returns 1, so the InitializeConfig
                // loop stops instead of retrying.
                IsInitComplete = true;
                isOutLine = true;
                IsRefreshing = false;
                LoadingPrint(ex.Message);
                Global.MainLoadingDialogControl.CloseDialog();
                return 1;
            }
        }

        /// <summary>
        /// 检测数据库，重新下载数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="spanDatas"></param>
        /// <returns></returns>
        public static async Task<int> CheckDateAndDown(string tableName, List<object> spanDatas = null, List<object> initDatas = null)
        {
            // Score: 1 when a load record already exists, 3 when the download row count equals the
            // server's nDataLen, 2 when there is no server record but rows arrived, and 0
            // otherwise.
            var reVal = 0;

            //检测医嘱缓存
            if (LocalDbCacheHelper.ExecutSql(LocalDbCacheHelper.FindExecuteSqlById("Ol_FindLoadLog"), new Dictionary<string, object>() { { "cTableName", tableName } }) > 0)
            {
                reVal++;
            }
            else
            {
                var ndocId = 0L;
                // Stays 0 when the download returns no rows.
                var length = 0;
                var dicts = new Dictionary<string, object> { { "cLoadType", tableName } };
                var downId = DownLoadDataLogPrint(dicts);
                var result = await LocalDbCacheHelper.InitTableFromSqlLiteApi(tableName);
                DownLoadDataLogPrint(dicts, downId);
                if (result.Any())
                {
                    // Only the first row's LoadId is read. When it is null, ndocId stays 0 and the
                    // server record is looked up with nDataId 0.
                    if (((Hashtable)result[0])["LoadId"] != null)
                    {
                        ndocId = long.Parse(((Hashtable)result[0])["LoadId"].ToString());
                    }
                    if (result.Count > 0)
                    {
                        length = result.Count;
                    }
                }
                //与服务器数据对比
                var dicts1 = new Dictionary<string, object> { { "nDataId", ndocId }, { "cHospitalCode", "" }, { "cTableName", tableName } };
                var datas = LocalDbCacheHelper.QueryDatas("Ol_QueryLoadDataLog", dicts1, "");
                if (datas.Any())
                {
                    // Only the first server record is compared.
                    var value = JsonConvert.DeserializeObject<Dictionary<string, object>>(datas.First().ToString());
                    if (value != null)
                    {
                        // The constants are lower case, so tableName is lowered before the match.
                        // For these five tables an empty download adds nothing to the score, and
                        // the length check below is skipped.
                        if (new string[] { YaoPin_Info, YiBao_Match, Group_Package, Group_Detail, Group_Bind_Material }.Contains(tableName.ToLower()) && length == 0)
                        {
                            if (length != 0) reVal = reVal + 3;
                        }
                        else
                        {
                            //数据长度是否匹配
                            if (value.ContainsKey("nDataLen") && value["nDataLen"] != null && value["nDataLen"].ToString() != "" && int.Parse(value["nDataLen"].ToString()) == length)
                            {
                                reVal = reVal + 3;
                            }
                        }
                    }
                }
                else
                {
                    // With no server record, an empty download is logged against the same downId
                    // with a cDesc message and scores 0.
                    if (length == 0)
                    {
                        dicts.Add("cDesc", $"数据长度为0，请检测是否正确下载缓存数据!");
                        DownLoadDataLogPrint(dicts, downId, false);
                    }
                    else
                    {
                        reVal = reVal + 2;
                    }
                }
            }
            return reVal;
        }
        #endregion

        #region 外部调用方法
        /// <summary>
        /// 获取库存数据结合
        /// </summary>
        /// <param name="isMz"></param>
        /// <param name="isHj"></param>
        /// <returns></returns>
        public static List<object> KuCunCacheData(bool isMz = true, bool isHj = false) { return !isMz ? ZyKuCunCacheDatas : (isHj ? MzHjKuCunCacheDatas : MzKuCunCacheDatas); }

        public static List<object> YbMatchCacheData() { return YbMatchCacheDatas; }
        #endregion

        #region 公用加载统一走内联，不引用外层变量，便于光速查询
        /// <summary>
        /// 指定字典数据项
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static List<dynamic> LoadGroupData(string groupId) { return LoadTableData(HisLocalCacheUtil.Dict_Group, new Dictionary<string, object> { { "cGroupId", groupId } }, "NLEVEL,SORT"); }

        /// <summary>
        /// 领取
        /// </summary>
        /// <param name="isZhuYuan"></param>
        /// <returns></returns>
        public static List<object> LoadGiveRateData(bool isZhuYuan = true)
        {
            // Only 2 (住院) or 1 (门诊) is formatted into the SQL.
            return LocalDbCacheHelper.QueryDatas(string.Format(@"select cGiveCode,cGiveName,dRate,nApplyType,nType,bEmergency from WD_Give_Rate where nApplyType = {0} ORDER BY nSort", (isZhuYuan ? 2 : 1)), new Dictionary<string, object>(), "");
        }

        /// <summary>
        /// 领取方式
        /// </summary>
        /// <param name="isZhuYuan"></param>
        /// <returns></returns>
        public static List<object> LoadHowGiveData(bool isZhuYuan = true)
        {
            // IIF labels nApplyType 1 as 门诊 and every other value as 住院.
            return LocalDbCacheHelper.QueryDatas(string.Format(@"select cHowId,cHowName,cShowName,nSort,IIF(nApplyType = 1,'门诊','住院') as applyType from WD_How_Give where nApplyType = {0} ORDER BY nSort", (isZhuYuan ? 2 : 1)), new Dictionary<string, object>(), "");
        }

        /// <summary>
        /// 基础字典类型
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static List<CachedBaseDict> LoadBaseDict(string groupId)
        {
            // Rows are converted to CachedBaseDict by a JSON round trip, so fields match by name
            // and unmatched ones are kept in ColValue.
            return JsonConvert.DeserializeObject<List<CachedBaseDict>>(JsonConvert.SerializeObject(LoadGroupData(groupId)));
        }

        /// <summary>
        /// 表缓存数据集合
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="whereMap"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static List<dynamic> LoadTableData(string tableName, Dictionary<string, object> whereMap = null, string order = "")
        {
            // Department, Doctor_Info and Hospital_User are always limited to bopen = 1,
            // overriding any bopen the caller set. A caller's dictionary is changed in place.
            if (tableName.Equals(Department))
            {
                if (whereMap == null)
                {
                    whereMap = new Dictionary<string, object>();
                }
                whereMap["bopen"] = 1;
            }
            else if (tableName.Equals(Doctor_Info))
            {
                if (whereMap == null)
                {
                    whereMap = new Dictionary<string, object>();
                }
                whereMap["bopen"] = 1;
            }else if (tableName.Equals(Hospital_User))
            {
                if (whereMap == null)
                {
                    whereMap = new Dictionary<string, object>();
                }
                whereMap["bopen"] = 1;
            }
            return LocalDbCacheHelper.QueryTableDatas(tableName, whereMap, order, "");
        }

        /// <summary>
        /// 表缓存数据集合
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static List<dynamic> LoadTableAllData(string tableName)
        {
            return LocalDbCacheHelper.QueryTableDatas(tableName, new Dictionary<string, object>(), "", "");
        }

        /// <summary>
        /// 医院医保信息
        /// </summary>
        /// <returns></returns>
        public static List<dynamic> HospitalYiBaoDatas() { return LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("CacheHospitalYiBaoData"), new Dictionary<string, object> { { "HospitalCode", His.his.HospitalCode } }, ""); }

        /// <summary>
        /// 院内科室信息(Open - 是) 
        /// </summary>
        /// <returns></returns>
        public static List<object> DepartmentDatas(bool isOpen) { return DeptDatasByAttr(isOpen ? "1" : "0"); }

        /// <summary>
        /// 药房和库房共用的药品集合
        /// isAll：药房库房可以组合使用自己的药品
        /// </summary>
        /// <returns></returns>
        public static List<object> YaoFangDatas(bool isNotLoadYk = true, bool isAll = false)
        {
            var whereMap = new Dictionary<string, object>();
            long deptId = 0;
            int limitType = SysConstant.ControlKuFangType;
            // limitType 1 filters by the user id and 2 by the department id. Any other value
            // queries with CurRepositoryId 0.
            if (!isAll && SysConstant.IsControlKuFang)
            {
                if (limitType == 1)
                {
                    //医生Id
                    deptId = His.his.UserId;
                }
                else if (limitType == 2)
                {
                    deptId = His.his.DepartmentIdInt;
                }
                whereMap.Add("CurRepositoryId", deptId);
                whereMap.Add("ovType", limitType);
                // In the restricted branch isNotLoadYk only drops npriceType 8 rows, while the
                // unrestricted branch below keeps only npriceType 0.
                return LocalDbCacheHelper.QueryDatas("select * from WD_His_Prescription where (CurRepositoryId = @CurRepositoryId and ovType = @ovType) " + (isNotLoadYk ? " and npriceType != 8" : ""), whereMap, "");
            }
            else
            {
                if (isNotLoadYk)
                    whereMap.Add("npriceType", 0);
                whereMap.Add("bdelete", 0);
                return LoadTableData(Yao_Fang, whereMap);
            }
        }

        /// <summary>
        /// 药库字典集合 isWithTotal:ninventory属性加上总和库存
        /// </summary>
        /// <returns></returns>
        public static Dictionary<object, object> YaoKuMap(bool isAll = false, bool isWithTotal = false, string filterSql = "")
        {
            var whereMap = new Dictionary<string, object>();
            var datas = new List<object>();
            if (!isAll && SysConstant.IsControlKuFang)
            {
                long deptId = 0;
                int limitType = SysConstant.ControlKuFangType;
                if (limitType == 1)
                {
                    //医生Id
                    deptId = His.his.UserId;
                }
                else if (limitType == 2)
                {
                    deptId = His.his.DepartmentIdInt;
                }
                whereMap.Add("CurRepositoryId", deptId);
                whereMap.Add("ovType", limitType);
                // filterSql is appended after the WHERE clause as it stands, so it must begin with
                // its own " and ...".
                datas = LocalDbCacheHelper.QueryDatas("select * from wd_his_prescription_map where (CurRepositoryId = @CurRepositoryId and ovType = @ovType) " + filterSql, whereMap, "");
            }
            else
            {
                // Without the restriction, only rows with readState 0 or 2 are returned.
                datas = LocalDbCacheHelper.QueryDatas("select * from wd_his_prescription_map WHERE readState in (0,2)" + filterSql, whereMap, "");
            }

            if (isWithTotal)
            {
                dynamic data = new ExpandoObject();
                data.pricePrepare = "";
                data.ctitle = "";
                data.pharmacyId = "";
                datas.Insert(0, data);
            }
            // Rows are keyed by pharmacyId. A duplicate pharmacyId makes ToDictionary throw
            // ArgumentException.
            return datas.ToDictionary(k => ((IDictionary<string, object>)k)["pharmacyId"], v => v);
        }

        /// <summary>
        /// 查询科室集合 isOpen开启的是1，未开启为0
        /// </summary>
        /// <param name="deptAttr"></param>
        /// <returns></returns>
        public static List<dynamic> DeptDatasByAttr(string deptAttr)
        {
            // bopen is passed as the string "1" or "0", not as a number.
            var whereMap = new Dictionary<string, object> { { "bopen", deptAttr } };
            return LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("Pr_Get_Departments_By_Type"), whereMap, "");
        }

        /// <summary>
        /// 医生集合(Open - 否)
        /// </summary>
        /// <returns></returns>
        public static List<object> DoctorDatas(bool isOpen)
        {
            var whereMap = new Dictionary<string, object> { { "bopen", isOpen ? "1" : "0" } };
            return LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("Pr_Get_Doctor"), whereMap, "");
        }

        public static List<object> DoctorDatas(bool isOpen,bool isCurrentDept)
        {
            var whereMap = new Dictionary<string, object> { { "bopen", isOpen ? "1" : "0" } };
            var datas= LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("Pr_Get_Doctor"), whereMap, "");
            if (isCurrentDept)
            {
                // The department filter runs in memory after the query. Each row must expose
                // bcurrentDept and cDeptId, or the dynamic access throws.
                datas = datas.FindAll(x => ((dynamic)x).bcurrentDept == 1 && ((dynamic)x).cDeptId == His.his.DepartmentId);
            }
            return datas;
        }

        /// <summary>
        /// 获取组套数据
        /// </summary>
        /// <returns></returns>
        public static List<object> GroupPackageDatas(string groupId, string ybType)
        {
            var whereMap = new Dictionary<string, object> { { "HospitalCode", His.his.HospitalCode }, { "cGroupId", groupId }, { "YbType", ybType } };
            return LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("Yz_Get_Group_Package"), whereMap, "");
        }

        /// <summary>
        /// 组套材料绑定
        /// </summary>
        /// <returns></returns>
        public static List<object> GroupMatialDatas()
        {
            return LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("Yz_Get_Group_Bind_Material"), null, "");
        }

        /// <summary>
        /// 执行科室基础医嘱或者医保类型的医嘱
        /// </summary>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        public static List<object> YiZhuDatas(string mzOrZy) { return YiZhuDatasForPatient(mzOrZy, "", ""); }
        #endregion

    }
}
