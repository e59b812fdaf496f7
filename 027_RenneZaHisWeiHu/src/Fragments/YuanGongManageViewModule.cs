using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 员工管理 页面
    /// </summary>
    public class YuanGongManageViewModule : WaitableViewModel
    {
        public Fragment Fragment { get; set; }
        public dynamic QueryData
        {
            get => GetValue("QueryData");
            set => SetValue(value, "QueryData");
        }

        /// <summary>
        /// 操作账户
        /// </summary>
        public Dictionary<object, object> CZYBZDatas
        {
            set => SetValue(value, "CZYBZDatas");
            get => GetValue(() => new Dictionary<object, object>() {
                {"个人账户","1"},{"他方账户","2"},{"其他","9"}
            }, "CZYBZDatas");
        }

        /// <summary>
        /// 科室列表
        /// </summary>
        public Dictionary<object, object> KsDatas
        {
            get => (Dictionary<object, object>)GetValue("KsDatas");
            set => SetValue(value, "KsDatas");
        }

        /// <summary>
        /// 职务列表
        /// </summary>
        public Dictionary<object, object> ZwDatas
        {
            get => (Dictionary<object, object>)GetValue("ZwDatas");
            set => SetValue(value, "ZwDatas");
        }

        /// <summary>
        /// 职称列表
        /// </summary>
        public Dictionary<object, object> ZtDatas
        {
            set => SetValue(value, "ZtDatas");
            get => GetValue(() => new Dictionary<object, object>() {
                {"医师职称","1"},{"护士职称","2"},{"其他","9"}
            }, "ZtDatas");
        }

        /// <summary>
        /// 执业类别
        /// </summary>
        public Dictionary<object, object> ZylbDatas
        {
            get => new Dictionary<object, object>() {
                {"西医","1"},{"中医","2"},{"口腔","3"},{"其他","4"}
            };
            set => SetValue(value, "ZylbDatas");
        }
        /// <summary>
        /// 医师级别
        /// </summary>
        public Dictionary<object, object> YsjbDatas
        {
            get => GetValue(() => new Dictionary<object, object>() {
                {"主任医师","231"},{"副主任医师","232"},{"主治医师","233"},{"医师","234"}
            }, "YsjbDatas");
            set => SetValue(value, "YsjbDatas");
        }

        /// <summary>
        /// 执业范围
        /// </summary>
        public Dictionary<object, object> ZyfwDatas
        {
            get => GetValue(() => new Dictionary<object, object>() {
                {"内科专业","01"},{"外科专业","02"},{"妇产科专业","03"},{"儿科专业","04"},
                {"眼耳鼻咽喉科专业","05"},{"皮肤病与性病专业","06"},{"精神卫生专业","07"},{"职业病专业","08"},
                {"医学影像和放射治疗专业","09"},{"医学检验、病理专业","10"},{"全科医学专业","11"},{"急救医学专业","12"},
                {"康复医学专业","13"},{"预防保健专业","14"},{"特种医学与军事医学专业","15"},{"计划生育技术服务专业","16"},
                {"口腔专业","17"},{"公共卫生类别专业","18"},{"中医专业","19"},{"中西医结合专业","20"},
                {"民族医专业","21"},{"其他专业","22"}
            }, "ZyfwDatas");
            set => SetValue(value, "ZyfwDatas");
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get => GetValue(() => new Dictionary<object, object>() {
                {"男","1"},{"女","2"},{"未知","9"}
            }, "SexDatas");
            set => SetValue(value, "SexDatas");
        }

        /// <summary>
        /// 成员身份
        /// </summary>
        public Dictionary<object, object> ListCZYDatas
        {
            get => GetValue(() => new Dictionary<object, object>() {
                {"是","1"},{"否","0"}
            }, "ListCZYDatas");
            set => SetValue(value, "ListCZYDatas");
        }

        /// <summary>
        /// 员工列表
        /// </summary>
        public ObservableCollection<GyDictDoctorInfo> YuanGongDatas
        {
            get => (ObservableCollection<GyDictDoctorInfo>)GetValue("YuanGongDatas");
            set => SetValue(value, "YuanGongDatas");
        }
        /// <summary>
        /// 当前选择的医护人员
        /// </summary>
        public GyDictDoctorInfo YuanGongSelItem
        {
            get => (GyDictDoctorInfo)GetValue("YuanGongSelItem");
            set
            {
                SetValue(value, "YuanGongSelItem");
                // Every selection change, including to null, recomputes IsEdit and reloads the
                // bound account of the new staff member.
                IsEdit = value != null;
                LoadGznxAccount();
            }
        }

        /// <summary>
        /// 是否为修改
        /// </summary>
        public bool IsEdit
        {
            get => GetBool(false);
            set => SetValue(value);
        }

        /// <summary>
        /// 100249参数值
        /// </summary>
        public string SysPa100249 { get; set; }

        /// <summary>
        /// 是否开启上传配置
        /// </summary>
        public bool IsOpen100249
        {
            get => GetBool();
            set => SetValue(value);
        }


        public string GznxAccnout { get; set; }

        /// <summary>
        /// 是否使用妇幼账号下Pos支付
        /// </summary>
        public bool IsUseGznxPay { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 是否使用电子签章
        /// </summary>
        public bool IsUseDzqz { get => GetBool(); set => SetValue(value); }


        /// <summary>
        /// 初始化数据
        /// </summary>
        public async void InitData()
        {
            // InitData is async void, so every failure has to be caught here; no caller can
            // observe it.
            try
            {
                //清理条件
                QueryData = new ExpandoObject();

                //等待远程数据
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                //加载科室
                List<object> tempKs = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                // If departments or job titles fail to load, initialisation stops before reading
                // the system parameters, so IsOpen100249, IsUseGznxPay and IsUseDzqz keep their
                // previous values.
                if ((tempKs?.ToList()?.Count ?? 0) == 0)
                {
                    Messager?.Warning("加载科室数据失败");
                    return;
                }
                // Unlike the fixed lists, which map label to code, this maps code, as a string, to
                // label. ZwDatas below does the same with job title ids.
                KsDatas = tempKs.ToDictionary(k => (object)((dynamic)k).Code.ToString(), v => (object)((dynamic)v).Label);

                //加载职务
                List<BaseJobTitle> tempDoctorJob = await ServiceRequestV2.Get("SERVER_URL_HIS_SERVICE/api/Doctor/DoctorResourceManage/Query/JobTitle/Info").RequestList<BaseJobTitle>();
                if (tempDoctorJob == null || tempDoctorJob.Count() == 0)
                {
                    Messager?.Warning("加载职务数据失败");
                    return;
                }
                ZwDatas = tempDoctorJob.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);

                //系统参数
                SysPa100249 = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100249);
                // Any non-empty value switches the feature on, including "0", which
                // UpdateSysPa100249 treats as an empty list.
                IsOpen100249 = !string.IsNullOrEmpty(SysPa100249);
                //是否使用妇幼账户获取Pos
                IsUseGznxPay = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100251, "1");
                IsUseDzqz = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100309, "1");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 数据查询指令
        /// </summary>
        public ICommand CommandHistoryData { get => (ICommand)GetValue("CommandHistoryData"); set => SetValue(value, "CommandHistoryData"); }

        /// <summary>
        /// 查询指令
        /// </summary>
        public ICommand CommandSearch => new ActionCommand(bName =>
        {
            LoadYuanGongDataList();
        });

        /// <summary>
        /// 清除指令
        /// </summary>
        public ICommand CommandClear => new ActionCommand(bName =>
        {
            IDictionary<string, object> data = (IDictionary<string, object>)QueryData;
            // Keys are kept and only their values set to null, so the same expando stays bound to
            // the filter fields.
            data.ToList().ForEach(item => { data[item.Key] = null; });
            //重新加载
            LoadYuanGongDataList();
        });

        /// <summary>
        /// 员工删除指令
        /// </summary>
        public ICommand CommandRemove => new ActionCommand(async bName =>
        {
            try
            {
                Loading?.Show();
                GyDictDoctorInfo userInfo = YuanGongSelItem;
                if (userInfo == null)
                {
                    return;
                }
                if (!WdWinUtils.WinConfirm("确定删除员工[" + userInfo.Name + "]?"))
                {
                    return;
                }
                // The row leaves the local list only after the server call succeeds. On an
                // exception the list is unchanged and the error is shown.
                await ServiceRequestV2.Post("SERVER_URL_HIS_SERVICE/api/Doctor/DoctorResourceManage/Remove/OptUser").Add("Id", userInfo.Id).RequestAsync();
                YuanGongDatas.Remove(userInfo);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// 员工添加指令
        /// </summary>
        public ICommand CommandAdd => new ActionCommand(bName =>
        {
            AddOrModifyYuanGongFragment addOrModifyDoctor = new AddOrModifyYuanGongFragment(null);
            addOrModifyDoctor.Model.Title = "添加员工";
            addOrModifyDoctor.SubmitedAction = (info =>
            {
                Messager.Success("员工添加成功!");
                LoadYuanGongDataList();
            });
            Fragment.FragmentStackPush(new FragmentHolder(addOrModifyDoctor), -1);
        });

        /// <summary>
        /// 员工编辑指令
        /// </summary>
        public ICommand CommandModify => new ActionCommand(bName =>
        {
            var doctorInfo = YuanGongSelItem;
            AddOrModifyYuanGongFragment addOrModifyDoctor = new AddOrModifyYuanGongFragment(TransExp<GyDictDoctorInfo, GyDictDoctorInfo>.Trans(doctorInfo));
            addOrModifyDoctor.Model.Title = "添加员工";
            addOrModifyDoctor.SubmitedAction = info =>
            {
                // The row is located by the item selected when the editor opened, not by the
                // current selection, since the selection can change while the editor is on the
                // stack.
                var temp = YuanGongDatas;
                var index = temp.IndexOf(doctorInfo);
                temp[index] = info;
                Messager.Success("员工修改成功!");
            };
            Fragment.FragmentStackPush(new FragmentHolder(addOrModifyDoctor), -1);
        });

        /// <summary>
        /// 妇幼设置
        /// </summary>
        public ICommand CommandWomanChild => new ActionCommand(async bName =>
        {
            var userInfo = YuanGongSelItem;
            if (userInfo == null)
            {
                return;
            }
            try
            {
                Loading?.Show();

                // Sex, phone and id number are all sent to the platform, so the upload is refused
                // locally when any of them is blank.
                if (string.IsNullOrWhiteSpace(userInfo.Sex))
                {
                    Messager?.Warning("妇幼保健员工添加失败，员工性别不能为空，请到卫计设置上传性别信息!");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(userInfo.ContactWay))
                {
                    Messager?.Warning("妇幼保健员工添加失败，员工电话号码不能为空，请到卫计设置上传性别信息!");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(userInfo.IdNumber))
                {
                    Messager?.Warning("妇幼保健员工添加失败，员工身份证不能为空，请到卫计设置上传性别信息!");
                    return;
                }

                // Three different tokens are used: the system token for the client, the staff
                // token for the person request and the hospital staff token for the relation
                // request.
                var mccs = new DefaultWdMCCSClient(Common.His.his.GzWomanChildUrl, Common.His.his.GzWomanChildSysToken);

                BelviVexMCCSOrgPersonRequest request = new BelviVexMCCSOrgPersonRequest(Common.His.his.GzWomanChildStaffToken);

                request.Data = new JObject
                {
                    {"uuid",JToken.FromObject(userInfo.Uuid)},//医护人员id
                    {"no_use",JToken.FromObject(userInfo.IsUse?"1":"0")},//是否启用1启用0,不启用
                    {"name",JToken.FromObject(userInfo.Name)},//姓名
                    {"py_name",JToken.FromObject(userInfo.SpellCode)},//拼音码
                    {"sex",JToken.FromObject(userInfo.Sex)},//性别M男,F女,U不详,X其他
                    {"phone",JToken.FromObject(userInfo.ContactWay)}, //电话号码
                    {"start_date",JToken.FromObject(DateTimeUtil.DateFormatString(userInfo.RecDate.Value, DateTimeUtil.DateFormatLong))},//建立日期
					{"id_no",JToken.FromObject(userInfo.IdNumber)},//身份证号
				};

                var response = mccs.Execute(request);

                if (response.IsError)
                {
                    Messager?.Error(response.ErrorMsg);
                    return;
                }

                // The relation request references the person by rmry_uuid, so it is sent only
                // after the person upload returned without error, and after a fixed 5 second
                // pause.
                await Task.Delay(5000);

                BelviVexMCCSOrgPersonRelationRequest relation = new BelviVexMCCSOrgPersonRelationRequest(Common.His.his.GzWomanChildHosptialStaffToken);
                relation.Data = new JObject
                {
                    {"uuid",  JToken.FromObject(UuidHelper.NewUuid().ToString())},//uuid
                    {"org_uuid",  JToken.FromObject(Common.His.his.UUID)},//机构ID
                    {"rmry_uuid",  JToken.FromObject(userInfo.Uuid)},//医护人员ID
				};
                // If this step fails, the person record from the first request stays uploaded.
                // Running the command again resends both requests.
                var relationResponse = mccs.Execute(relation);
                if (relationResponse.IsError)
                {
                    Messager?.Error(relationResponse.ErrorMsg);
                    return;
                }

                Messager?.Success("上传成功");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand CommandUpdateYzPrice => new ActionCommand(JObject =>
        {
            var userInfo = YuanGongSelItem;
            if (userInfo == null)
            {
                return;
            }

            // Both sides of the id are wrapped in the separator so that only a whole entry
            // matches. With separator S, the value S5S12S holds id 12 but not id 2, even though
            // "2" occurs inside "12".
            bool haveId = SysPa100249.Contains(SysConstant.SplitText + userInfo.Id.ToString() + SysConstant.SplitText);

            List<object> data = new List<object>();

            // The Id values "1" and "0" are the exact strings UpdateSysPa100249 compares against.
            dynamic a = new ExpandoObject();
            a.Label = "是";
            a.Id = "1";
            dynamic b = new ExpandoObject();
            b.Label = "否";
            b.Id = "0";
            data.Add(a);
            data.Add(b);

            ComboBoxPanelFragment comboBoxPanel = new ComboBoxPanelFragment("药品信息开启参数", "开启参数值:")
            {
                DisplayPath = "Label",
                SelectedItem = haveId ? a : b,
                Items = data,
                IsSubmitFocus = true,
                ActionSubmited = item => { UpdateSysPa100249(userInfo.Id.ToString(), ((dynamic)item).Id, haveId); }
            };

            Fragment.FragmentStackPush(new FragmentHolder(comboBoxPanel));
        });

        /// <summary>
        /// This is async void, so a failed save is reported only through Messager and the caller
        /// continues without knowing.
        /// </summary>
        private async void UpdateSysPa100249(string id, string value, bool haveId)
        {
            // Nothing is saved when the chosen state already matches the current one, which also
            // keeps an id from being appended twice.
            if ("1".Equals(value) && haveId)
            {
                return;
            }
            if ("0".Equals(value) && !haveId)
            {
                return;
            }
            string temp = SysPa100249;
            if (haveId)
            {
                // Replacing S id S with a single S keeps the separator shared with the
                // neighbouring entries, so the list stays bracketed on both ends. Removing 5 from
                // S5S12S gives S12S.
                temp = temp.Replace(SysConstant.SplitText + id + SysConstant.SplitText, SysConstant.SplitText);
            }
            else
            {
                // An empty value or "0" counts as an empty list and is restarted as a lone
                // separator. The append below then yields S7S for id 7, not 7S.
                if (string.IsNullOrWhiteSpace(temp) || "0".Equals(temp))
                {
                    temp = SysConstant.SplitText;
                }
                temp += (id + SysConstant.SplitText);
            }
            try
            {
                await GyParameterApi.Save(new GyParameter()
                {
                    Id = HisSysParam.SYS_PA_100249,
                    HospitalCode = Common.His.his.HospitalCode,
                    SysValue = temp
                });
                SysPa100249 = temp;
            }
            catch (Exception e)
            {
                Messager?.Warning("医护人员更新失败:" + e.Message);
            }
        }

        /// <summary>
        /// 妇幼账号设置指令
        /// </summary>
        public ICommand CommandGznxAccountSetting => new ActionCommand(JObject =>
        {
            var userInfo = YuanGongSelItem;
            if (userInfo == null)
            {
                return;
            }

            TextInputPanel textInputPanel = new TextInputPanel("合作机构账号绑定:", "示例：APP0000001", GznxAccnout);
            textInputPanel.ActionSubmited += async (value) =>
            {
                // Empty input is ignored, so an existing binding cannot be cleared from this
                // panel.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // The Uuid argument carries UserAccount, the same key LoadGznxAccount reads with.
                // GznxAccnout changes only after this request returns without an exception.
                try
                {
                    await ServiceRequestV2.Post("SERVER_URL_HIS_SERVICE/api/Hospital/Common/Opt/Gznx/Account").Add("Uuid", userInfo.UserAccount).Add("AccountValue", value).RequestAsync();

                    GznxAccnout = value;
                    Messager?.Success("保存成功!");
                }
                catch (Exception e)
                {
                    Messager?.Warning(e.Message);
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(textInputPanel));
        });

        public ICommand CommandAsyncDzqz => new ActionCommand(async item =>
        {
            GyDictDoctorInfo userInfo = YuanGongSelItem;
            if (userInfo == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(userInfo.ContactWay))
            {
                WdWinUtils.Alert(Messager, "员工电话号码不能为空!", IconType.Error);
                return;
            }
            if (string.IsNullOrWhiteSpace(userInfo.IdNumber))
            {
                WdWinUtils.Alert(Messager, "员工身份证号不能为空!", IconType.Error);
                return;
            }
            try
            {
                string optUserId = await BjYxRequest.CheckOptUser(userInfo.Name, userInfo.IdNumber, userInfo.ContactWay, "");

                await ServiceRequestV2.Post("SERVER_URL_HIS_SERVICE/api/Doctor/DoctorResourceManage/Opt/Dzqz/Async")
                        .Add("Id", userInfo.Id)
                        .Add("DoctorId", optUserId)
                    .RequestAsync();

                WdWinUtils.Alert("申请签章成功");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
        });

        /// <summary>
        /// 加载妇幼账号
        /// </summary>
        private async void LoadGznxAccount()
        {
            // Captured before the first await so the request uses the staff member selected when
            // loading began.
            GyDictDoctorInfo tempData = YuanGongSelItem;
            try
            {
                //请求账号是否已开启
                Loading?.Show();
                // Cleared before any check so the previous staff member's account never stays
                // visible, even when the flag is off or the request fails.
                GznxAccnout = "";

                if (tempData == null || !IsUseGznxPay)
                {
                    return;
                }
                string result = await ServiceRequestV2.Get("SERVER_URL_HIS_SERVICE/api/Hospital/Common/Opt/Gznx/Account").Arg("Uuid", tempData.UserAccount).RequestOne<string>();

                GznxAccnout = result;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 查询员工列表
        /// </summary>
        private async void LoadYuanGongDataList()
        {
            try
            {
                Loading?.Show();

                ServiceSql.New();
                dynamic query = QueryData;
                // Defaults to false when the filter was never set, and is sent as "1" or "0".
                bool dzqzAsync = (bool)DynamicUtil.TryGetDynamicData(query, "DzqzAsyncStatus", false);
                ServiceRequestV2 request = ServiceRequestV2.Get("/api/Doctor/DoctorResourceManage/Query/OptUser/Paging/Info").Arg("IsDzqzAsync", dzqzAsync ? "1" : "0");
                if (!string.IsNullOrWhiteSpace(DynamicUtil.TryGetDynamicData(query, "Label", "")))
                {
                    request.Arg("Name", query.Label);
                }
                if (!string.IsNullOrWhiteSpace(DynamicUtil.TryGetDynamicData(query, "Filter_IdCard", "")))
                {
                    request.Arg("IdNumber", query.Filter_IdCard);
                }

                // int.TryParse writes 0 on failure, so the -1 start value never survives. The
                // mapping below turns "1" into 1, "2" into 0, and everything else, including "0"
                // and unparsable text, into -1.
                int isUse = -1;
                int.TryParse(DynamicUtil.TryGetDynamicData(query, "IsUse", "0"), out isUse);
                if (isUse == 1 || isUse == 2)
                {
                    isUse = isUse == 1 ? 1 : 0;
                }
                else
                {
                    isUse = -1;
                }
                request.Arg("IsUse", isUse.ToString());

                // A missing, unparsable or non-positive department is always sent as "0" rather
                // than left out.
                int dept = -1;
                int.TryParse(DynamicUtil.TryGetDynamicData(query, "Dept", "0"), out dept);
                if (dept > 0)
                {
                    request.Arg("Dept", dept.ToString());
                }
                else
                {
                    request.Arg("Dept", "0");
                }

                int jobTitle = -1;
                int.TryParse(DynamicUtil.TryGetDynamicData(query, "JobTitle", "0"), out jobTitle);
                if (jobTitle > 0)
                {
                    request.Arg("JobTitle", jobTitle.ToString());
                }
                else
                {
                    request.Arg("JobTitle", "0");
                }

                // Same mapping as IsUse: 1 stays 1, 2 becomes 0, and any other value becomes -1.
                int isCzy = -1;
                int.TryParse(DynamicUtil.TryGetDynamicData(query, "IsCzy", "0"), out isCzy);
                if (isCzy == 1)
                {
                    isCzy = 1;
                }
                else if (isCzy == 2)
                {
                    isCzy = 0;
                }
                else
                {
                    isCzy = -1;
                }
                request.Arg("IsCzy", isCzy.ToString());

                // Sorted by department on the client so staff of one department appear together.
                var temp = (await request.RequestList<GyDictDoctorInfo>()).OrderBy(item => item.Dept);

                // A new collection replaces the old one rather than the existing one being
                // refilled.
                YuanGongDatas = new ObservableCollection<GyDictDoctorInfo>(temp);
            }
            catch (Exception e)
            {
                // Load errors go to the status message rather than a dialog.
                Message = ("员工数据加载失败:" + e.Message);
                MessageLevel = IconType.Warning;
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
