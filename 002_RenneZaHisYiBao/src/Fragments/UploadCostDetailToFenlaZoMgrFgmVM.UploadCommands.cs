using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using BribeFen.TDataDriver;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 费用明细上传
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM
        : ListViewModel<object>,
            IYbProcessMessage
    {
        /// <summary>
        /// 加载费用方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object?> BuildQueryData()
        {
            // Type "0" takes the count from the mz service-id list; every other Type value,
            // including null, takes it from the zy list.
            var count =
                "0".Equals(Type) ? ValidMzServiceIds.Count : ValidZyServiceIds.Count;
            var map = new Dictionary<string, object?>()
            {
                { "hospitalCode", His.his.HospitalCode },
                { "startTime", Begin?.Date },
                { "endTime", End?.Date.AddDays(1).AddSeconds(-1) },
                { "keshiId", KeShiId },
                { "yishengId", DoctorId },
                { "key", Key },
                { "type", Type },
                { "count", count },
                { "costType", CostType },
                { "updateStatus", UpdateStatus },
                { "timeType", TimeType },
                { "isYj", IsYjEnable ? "0" : "2" }
            };
            return map;
        }

#if false // another version of OnCaseSettingsCommand: the dialog's named check boxes (IsPicture, IsFhzy, ...), WDCheckedColumn and a four-argument HisModule.SetHisParam stand nowhere; the settings command runs the built copy in UploadCostDetailToFenlaZoMgrFgmVM.Support.cs (on .6's ApplyNodeConfig/SaveConfigAsync/ExecuteSubmit)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCaseSettingsCommand(object obj)
        {
            // The stored setting is one string holding labels. The dialog below writes it as
            // "label,*" entries joined by "|". An empty string leaves every box unchecked.
            string configJson = HisModule.HisParam(
                base.ModuleId,
                HisSysParam.SYS_PA_100324,
                "",
                false
            );

            var data = new WorkDriverManager();
            data.LoadWork(
                "UploadPatientSettings",
                typeof(EditUploadSettingsFgm),
                "business.xml",
                Encoding.UTF8
            );

            var fgm = new EditUploadSettingsFgm()
            {
                Width = double.NaN,
                Height = double.NaN
            };

            var work = data.GetWork("EditUploadSettingsVm");

            work.BindingView(
                    "fgm:EditUploadSettingsVm=/root/fgm:EditUploadSettingsVm",
                    fgm.mainPanel
                )
                .InitDataDriver(
                    (rootNode) =>
                    {
                        // A box is checked when its label text appears anywhere in the stored
                        // string. Position and the ",*" suffix are not checked, so entry order
                        // does not matter.
                        rootNode["IsPicture"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否上传病历图片")
                        );
                        rootNode["IsDelayMode"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否定点结算")
                        );
                        rootNode["IsFhzy"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否复诊")
                        );
                        rootNode["IsCfIdentify"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否门慢")
                        );
                        rootNode["IsInsuredType"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否参保类型")
                        );
                        rootNode["IsChronicDisease"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否门诊慢病")
                        );
                        rootNode["IsTrcZycz"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否转院拟接收意见")
                        );
                        rootNode["IsYjj"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否医疗救助")
                        );
                        rootNode["IsYejsc"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否生育上传")
                        );
                        rootNode["Is39"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否39岁以下")
                        );
                        rootNode["IsRyzt"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否入院状态")
                        );
                        rootNode["IsSfsc"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否手术上传")
                        );
                        rootNode["IsYjssqq"] = WDCheckedColumn.ToCheckedString(
                            configJson.Contains("是否疫苗申请信息")
                        );
                    },
                    null
                );
            // The submit handler rebuilds the whole setting from the current boxes and overwrites
            // the stored value. Example: with only the picture and revisit boxes ticked, the
            // stored value is "是否上传病历图片,*|是否复诊,*". With none ticked, it is an empty string.
            work.OnSubmitEvent = (s) =>
            {
                if (fgm is EditUploadSettingsFgm tem)
                {
                    // Labels here must match the labels searched for above. If one is renamed on
                    // only one side, that box will always load unchecked.
                    var configList = new List<string>();

                    if (tem.IsPicture.Equals(true))
                    {
                        configList.Add("是否上传病历图片,*");
                    }
                    if (tem.IsDelayMode.Equals(true))
                    {
                        configList.Add("是否定点结算,*");
                    }
                    if (tem.IsFhzy.Equals(true))
                    {
                        configList.Add("是否复诊,*");
                    }
                    if (tem.IsCfIdentify.Equals(true))
                    {
                        configList.Add("是否门慢,*");
                    }

                    if (tem.IsInsuredType.Equals(true))
                    {
                        configList.Add("是否参保类型,*");
                    }
                    if (tem.IsChronicDisease.Equals(true))
                    {
                        configList.Add("是否门诊慢病,*");
                    }
                    if (tem.IsTrcZycz.Equals(true))
                    {
                        configList.Add("是否转院拟接收意见,*");
                    }
                    if (tem.IsYjj.Equals(true))
                    {
                        configList.Add("是否医疗救助,*");
                    }
                    if (tem.IsYejsc.Equals(true))
                    {
                        configList.Add("是否生育上传,*");
                    }
                    if (tem.Is39.Equals(true))
                    {
                        configList.Add("是否39岁以下,*");
                    }
                    if (tem.IsRyzt.Equals(true))
                    {
                        configList.Add("是否入院状态,*");
                    }
                    if (tem.IsSfsc.Equals(true))
                    {
                        configList.Add("是否手术上传,*");
                    }
                    if (tem.IsYjssqq.Equals(true))
                    {
                        configList.Add("是否疫苗申请信息,*");
                    }
                    HisModule.SetHisParam(
                        ModuleId,
                        HisSysParam.SYS_PA_100324,
                        string.Join("|", configList),
                        ""
                    );

                    return true;
                }
                else
                {
                    return false;
                }
            };
            var modalVm = new FragmentDialogWindow(fgm);
            // Submitting goes through the work so that OnSubmitEvent runs. ShowDialog blocks until
            // the window closes.
            fgm.ActionSubmited = (m) => work.Submit();
            modalVm.ShowDialog();
        }
#endif

        /// <summary>
        /// 查询按钮
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand(object obj)
        {
            // A new search always starts again from the first page.
            GoLoadDataAsync();
        }

        /// <summary>
        /// 查询分页
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnCommandPage(object parameter)
        {
            // A page parameter that is not an int is ignored.
            if (parameter is int p)
            {
                GoLoadDataAsync(p);
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnUploadCommand(object? obj)
        {
            // This is async void, so nothing awaits it. Every failure must be caught here or it
            // would escape the command.
            try
            {
                ShowLoading("上传中，请稍等...");

                if (obj is IEnumerable<object> patientInfo)
                {
                    // Patients are uploaded one at a time, in order. Upload reports a per-patient
                    // refusal itself and returns normally, so the loop moves on and the final
                    // message still appears. An exception thrown by Upload stops the remaining
                    // patients.
                    foreach (var item in patientInfo)
                    {
                        await UploadCost(item);
                    }
                    ShowMessage("上传成功！", IconType.Success);
                }
                else if (obj is System.Dynamic.ExpandoObject patient)
                {
                    await UploadCost(patient);

                    ShowMessage("上传成功！", IconType.Success);
                }
                else
                {
                    ShowMessage("没有选中病人！");
                }
            }
            catch (System.Exception ex)
            {
                ShowMessage(ex.Message);
            }
            finally
            {
                // Hides the loading overlay on every path, including after an exception.
                ShowLoading("");
            }
        }

#if false // another version of the upload (UploadItem, Upload, BuildUploadData and the Build4xxx builders): a client the program does not have (GlobalYbManager, WDRequestOption, HisMasterSlaveApiService, PatientInfo, WardToSecWardRelationHelper, HisPathwayHelper, FenlaZoPlug.YBUploadCostDetailmz/zy, YbGyPriberixUpload.YbLb/JzIdStr/UploadCode); the upload command runs .30's UploadCost through .31's UploadFenlaZoFee on FenlaZoPlug and FenlaZoApi
        /// <summary>
        /// The record request uses the key jzid when Type is "0" and zyid otherwise. Both carry
        /// up.JzIdStr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task UploadItem(
            RenneZa.His.YiBao.Plug.GuiZhou.FenlaZoPlug service,
            object patient,
            YbGyPriberixUpload up
        )
        {
            // patient must be a PatientInfo. Any other object throws on this cast.
            var patientName = ((PatientInfo)patient).PatientName.Trim();
            var uploadData = await BuildUploadData(patient, up);
            var result = await service.YBUploadCostDetailmz(up.UploadCode, uploadData, "C");
            ShowLoading("");
            if (result.ValidateSuccess == false)
            {
                ShowMessage("病人" + patientName + "：" + result.ErrMsg, IconType.Error);
                return;
            }

            if (Type.Equals("0"))
            {
                WDRequestOption
                    .Create()
                    .SetServiceName("ybgyPriberix")
                    .SetMethod("UploadPatient")
                    .SetData(
                        new
                        {
                            jzid = up.JzIdStr,
                            hospitalCode = His.his.HospitalCode,
                            remark = "",
                            jzDetailId = up.JzDetailIdStr
                        }
                    )
                    .Success(data =>
                    {
                        // The record call is not awaited. The list reloads from page 0 only when
                        // that call succeeds.
                        base.LoadData(0);
                    })
                    .AddUnCatch()
                    .Request();
            }
            else
            {
                WDRequestOption
                    .Create()
                    .SetServiceName("ybgyPriberix")
                    .SetMethod("UploadPatient")
                    .SetData(
                        new
                        {
                            zyid = up.JzIdStr,
                            hospitalCode = His.his.HospitalCode,
                            remark = "",
                            jzDetailId = up.JzDetailIdStr
                        }
                    )
                    .Success(data =>
                    {
                        base.LoadData(0);
                    })
                    .AddUnCatch()
                    .Request();
            }
        }

        /// <summary>
        /// Steps run in this order: time-window check, optional ward/hospital check, fetch of the
        /// upload record, pathway notice, payload build, platform upload, and finally recording the
        /// upload. Each refusal shows a message and returns without throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task Upload(object patient)
        {
            var service = GlobalYbManager.Instance.YBClass(
                this.ModuleId,
                GzOrgYbPlug.YbConfigKey
            );
            // The third argument is true for every Type except "0". Anything other than a result
            // with ErrCode 0, including a null result, refuses the upload.
            if (
                GetPullDateStatus(
                    ((PatientInfo)patient).JzId,
                    ((PatientInfo)patient).PatientId,
                    !"0".Equals(Type)
                )
                is not { ErrCode: 0 }
            )
            {
                ShowMessage("病人不在允许上传时间内！");
                return;
            }

            // These checks run only when the relation check is switched on. The patient's doctor
            // is matched by JobNumber equal to DocId among the cached users. That user's KeShiId
            // must then resolve to an area whose HospitalCode equals the current
            // HisEnv.HospitalCode.
            if (WardToSecWardRelationHelper.IsOpenCheck())
            {
                var users = Renneza.Common.CacheManage.XmlManage.GetDataList<User>("user");
                if (users == null || !users.Any())
                {
                    ShowMessage("管理员未创建科室护理组数据，请联系管理员处理！");
                    return;
                }
                var userModel = users.FirstOrDefault(o =>
                    o.JobNumber!.Equals(((PatientInfo)patient).DocId)
                );
                if (userModel == null)
                {
                    ShowMessage(
                        $"主治医生【{((PatientInfo)patient).DocName}:{((PatientInfo)patient).DocId}】未配置区域信息！"
                    );
                    return;
                }
                if (WardToSecWardRelationHelper.GetDownWardArea(userModel.KeShiId!) is not { } area)
                {
                    ShowMessage(
                        $"{((PatientInfo)patient).DocName},未绑定上传医院（无法获取下级科室医院）"
                    );
                    return;
                }
                if (area.HospitalCode!.Equals(HisEnv.HospitalCode) is false)
                {
                    ShowMessage(
                        $"患者【{((PatientInfo)patient).PatientName}{((PatientInfo)patient).DocName}】的上级科室未绑定上传医院，无法操作"
                    );
                    return;
                }
            }
            var patientName = ((PatientInfo)patient).PatientName.Trim();
            var upService = (RenneZa.Serivce.Client.HisMasterSlaveApiService)
                RenneZa.His.Common.HisMasterSlaveApiService.Instance;
            // The upload record is looked up by JzId and SfInType.
            var response = await upService.Create(
                WDRequestOption
                    .Create()
                    .SetServiceName("ybgyPriberix")
                    .SetMethod("GetUpload")
                    .SetData(
                        new
                        {
                            jzId = ((PatientInfo)patient).JzId,
                            type = ((PatientInfo)patient).SfInType
                        }
                    )
                    .AddUnCatch()
                    .Build()
            );
            var up = response.as_json<YbGyPriberixUpload>();
            // The pathway notice is sent before up is checked, so it goes out even when no cost
            // data comes back. It is keyed by PatientId when Type is "0" and by JzId otherwise.
            if (HisPathwayHelper.Instance != null)
            {
                HisPathwayHelper.Instance.PathwayYbUpload(
                    (
                        "0".Equals(Type)
                            ? ((PatientInfo)patient).PatientId
                            : ((PatientInfo)patient).JzId
                    )!,
                    "0".Equals(Type)
            );}
            // With no upload record there is nothing to build, so this patient stops here.
            if (up == null)
            {
                ShowMessage(patientName + "病人，未获取费用数据");
                return;
            }

            ShowLoading($"病人【{patientName}】，正在获取病历");

            // BuildUploadData throws on an unknown YbLb or a missing fee response. That exception
            // ends the whole batch in OnUploadCommand.
            var uploadData = await BuildUploadData(patient, up);

            ShowLoading($"病人【{patientName}】，正在上传中，请稍后...");
            // Type "0" uploads through YBUploadCostDetailmz; any other Type uses
            // YBUploadCostDetailzy.
            if (Type.Equals("0"))
            {
                var result = await service.YBUploadCostDetailmz(
                    up.UploadCode,
                    uploadData,
                    "C"
                );
                // The overlay is hidden before any message so the message is not covered.
                ShowLoading("");
                if (result.ValidateSuccess == false)
                {
                    ShowMessage("病人" + patientName + "：" + result.ErrMsg, IconType.Error);
                    return;
                }

                // The upload is recorded only after the platform accepted it. A rejected upload
                // leaves no record, so the patient can be retried.
                WDRequestOption
                    .Create()
                    .SetServiceName("ybgyPriberix")
                    .SetMethod("UploadPatient")
                    .SetData(
                        new
                        {
                            jzid = up.JzIdStr,
                            hospitalCode = His.his.HospitalCode,
                            remark = "",
                            jzDetailId = up.JzDetailIdStr
                        }
                    )
                    .Success(data =>
                    {
                        base.LoadData(0);
                    })
                    .AddUnCatch()
                    .Request();
            }
            else
            {
                var result = await service.YBUploadCostDetailzy(
                    up.UploadCode,
                    uploadData,
                    "C"
                );
                ShowLoading("");
                if (result.ValidateSuccess == false)
                {
                    ShowMessage("病人" + patientName + "：" + result.ErrMsg, IconType.Error);
                    return;
                }

                // The record key is zyid here, where the Type "0" branch uses jzid.
                WDRequestOption
                    .Create()
                    .SetServiceName("ybgyPriberix")
                    .SetMethod("UploadPatient")
                    .SetData(
                        new
                        {
                            zyid = up.JzIdStr,
                            hospitalCode = His.his.HospitalCode,
                            remark = "",
                            jzDetailId = up.JzDetailIdStr
                        }
                    )
                    .Success(data =>
                    {
                        base.LoadData(0);
                    })
                    .AddUnCatch()
                    .Request();
            }
        }
        /// <summary>
        /// The payload shape follows YbLb. 4801, 4802 and 4502 give 入院登记 plus 费用明细. 4001 gives only
        /// 费用明细. 4101, 4301, 4302, 4303, 4401, 4402, 4403, 4501 and 4701 all end in Build4101 and
        /// give 挂号信息 plus 费用明细. Any other value throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> BuildUploadData(
            object patient,
            YbGyPriberixUpload up
        )
        {
            switch (up.YbLb)
            {
                case "4001":
                    return await Build4001(patient, up);
                case "4801":
                    //入院登记
                    return await Build4801(patient, up);
                case "4802":
                    //入院费用
                    return await Build4802(patient, up);
                case "4101":
                    //门诊登记
                    return await Build4101(patient, up);
                case "4401":
                    //门诊费用
                    return await Build4401(patient, up);
                case "4301":
                    return await Build4301(patient, up);
                case "4302":
                    //转院登记
                    return await Build4302(patient, up);
                case "4303":
                    //中途退费
                    return await Build4303(patient, up);
                case "4402":
                    //疫苗接种费用明细上传门诊费用
                    return await Build4402(patient, up);
                case "4403":
                    //医疗费用分割诊间结算冻结
                    return await Build4403(patient, up);
                case "4501":
                    //疫苗接种费用明细上传住院费用
                    return await Build4501(patient, up);

                case "4502":
                    //医疗服务项目费用明细
                    return await Build4502(patient, up);
                case "4701":
                    return await Build4701(patient, up);

                default:
                    throw new Exception("不知道业务类别");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4802(
            object patient,
            YbGyPriberixUpload up
        )
        {
            // This gives the same payload as 4502. The request still sends lb = up.YbLb, so the
            // server receives 4802.
            return await Build4502(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4801(
            object patient,
            YbGyPriberixUpload up
        )
        {
            //门急诊处方
            var request = WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetCostItem")
                .SetData(new { jzid = up.JzIdStr, lb = up.YbLb, hospitalCode = His.his.HospitalCode });
            // lb carries up.YbLb, so the server can return different items for each business type
            // that reaches here.
            var response = await HisMasterSlaveApiService.Instance.Create(request.Build());
            var feeDetail = response.as_json<YBUploadCostDetail>();
            // A missing response throws rather than uploading an empty payload.
            if (feeDetail == null)
            {
                throw new Exception("人院费用获取失败，请重试");
            }

            var pat = (PatientInfo)patient;

            var result = new Dictionary<string, object?>()
            {
                { "入院登记", feeDetail.Jzs },
                { "费用明细", feeDetail.Fymxs }
            };

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4701(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4101(
            object patient,
            YbGyPriberixUpload up
        )
        {
            // Both branches return the same two keys, so callers see one shape for either Type.
            if (Type.Equals("0"))
            {
                var data = await Build4101Mz(patient, up);
                return new Dictionary<string, object?>()
                {
                    { "挂号信息", data.Jzs },
                    { "费用明细", data.Fymxs }
                };
            }

            var data2 = await Build4101Zy(patient, up);
            return new Dictionary<string, object?>()
            {
                { "挂号信息", data2.Jzs },
                { "费用明细", data2.Fymxs }
            };
        }

        /// <summary>
        /// This never returns null. A missing response throws instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<YBUploadCostDetail?> Build4101Mz(
            object patient,
            YbGyPriberixUpload up
        )
        {
            //门急诊处方
            var request = WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetCostItem")
                .SetData(new { jzid = up.JzIdStr, lb = up.YbLb, hospitalCode = His.his.HospitalCode });
            var response = await HisMasterSlaveApiService.Instance.Create(request.Build());
            var feeDetail = response.as_json<YBUploadCostDetail>();
            if (feeDetail == null)
            {
                throw new Exception("处方明细获取失败，请重试");
            }

            var pat = (PatientInfo)patient;
 
            return feeDetail;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<YBUploadCostDetail?> Build4101Zy(
            object patient,
            YbGyPriberixUpload up
        )
        {
            //门急诊处方
            var request = WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetCostItem")
                .SetData(new { jzid = up.JzIdStr, lb = up.YbLb, hospitalCode = His.his.HospitalCode });
            var response = await HisMasterSlaveApiService.Instance.Create(request.Build());
            var feeDetail = response.as_json<YBUploadCostDetail>();
            if (feeDetail == null)
            {
                throw new Exception("处方明细获取失败，请重试");
            }

            var pat = (PatientInfo)patient;
                 
            return feeDetail;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4001(
            object patient,
            YbGyPriberixUpload up
        )
        {
            var request = WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetCostItem")
                .SetData(new { jzid = up.JzIdStr, lb = up.YbLb, hospitalCode = His.his.HospitalCode });
            var response = await HisMasterSlaveApiService.Instance.Create(request.Build());
            var feeDetail = response.as_json<YBUploadCostDetail>();
            if (feeDetail == null)
            {
                throw new Exception("费用明细获取失败，请重试");
            }

            var pat = (PatientInfo)patient;

            return new Dictionary<string, object?>()
            {
                { "费用明细", feeDetail.Fymxs }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4301(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4401(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4302(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4303(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4402(
            object patient,
            YbGyPriberixUpload up
        )
        {
            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4403(
            object patient,
            YbGyPriberixUpload up
        )
        {

            return await Build4101(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task<Dictionary<string, object?>> Build4501(
            object patient,
            YbGyPriberixUpload up
        )
        {
            // This goes through Build4401, which itself delegates to Build4101.
            return Build4401(patient, up);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<Dictionary<string, object?>> Build4502(
            object patient,
            YbGyPriberixUpload up
        )
        {
            //住院费用
            var request = WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetCostItem")
                .SetData(new { jzid = up.JzIdStr, lb = up.YbLb, hospitalCode = His.his.HospitalCode });
            var response = await HisMasterSlaveApiService.Instance.Create(request.Build());
            var feeDetail = response.as_json<YBUploadCostDetail>();
            if (feeDetail == null)
            {
                throw new Exception("住院费用获取失败，请重试");
            }

            var pat = (PatientInfo)patient;

            var result = new Dictionary<string, object?>()
            {
                { "入院登记", feeDetail.Jzs },
                { "费用明细", feeDetail.Fymxs }
            };

            return result;
        }
#endif

        /// <summary>
        /// 把地址拆分为 省市区街道四段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FixAddress(WDAddressLevel lv, string adr)
        {
            // A null or empty input is returned as is.
            if (String.IsNullOrEmpty(adr))
            {
                return adr;
            }

            switch (lv)
            {
                case WDAddressLevel.Province:
                    // Removes one trailing 省 or 市. For example, "贵州省" becomes "贵州" and "北京市"
                    // becomes "北京".
                    if (adr.EndsWith("省") || adr.EndsWith("市"))
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    break;
                case WDAddressLevel.City:
                    // The three-character and two-character suffixes are tested before the
                    // single-character ones. Otherwise "…地区" would lose only 区, and "…自治州" would
                    // not be caught. For example, "遵义市" becomes "遵义".
                    if (adr.EndsWith("自治州"))
                    {
                        return adr.Substring(0, adr.Length - 3);
                    }
                    if (adr.EndsWith("地区"))
                    {
                        return adr.Substring(0, adr.Length - 2);
                    }
                    if (adr.EndsWith("市") || adr.EndsWith("区"))
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    break;
                case WDAddressLevel.County:
                    // At County level, a name ending in 自治州 loses its last three characters, and one
                    // ending in 省, 市 or 区 its last one: "仁怀市" becomes "仁怀".
                    if (adr.EndsWith("自治州"))
                    {
                        return adr.Substring(0, adr.Length - 3);
                    }
                    if (
                        adr.EndsWith("省")
                        || adr.EndsWith("市")
                        || adr.EndsWith("区")
                    )
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    break;
                // Town, Village and None are returned unchanged. An undefined enum value throws.
                case WDAddressLevel.Town:
                case WDAddressLevel.Village:
                case WDAddressLevel.None:
                    return adr;
                default:
                    throw new ArgumentOutOfRangeException("lv", lv, null);
            }

            return adr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IUploadYbCostDetailInterface GetUploadInstance(int ybId)
        {
            // Only the two plug IDs shown are supported. Any other ybId throws.
            if (GzOrgYbPlug.ID == ybId)
            {
                return this.GzOrgYbCostUpload;
            }
            if (RaldaVioYbPlug.ID == ybId)
            {
                return this.RaldaVioYbCostUpload;
            }
            throw new Exception("未找到医保id");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsYd(string areaType)
        {
            // This is true only for "0" or "1". null and every other value give false.
            return "0".Equals(areaType) || "1".Equals(areaType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMessage(
            string message,
            IconType iconType = IconType.Warning
        )
        {
            base.ShowErrorMsg(message, iconType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLoading(string message)
        {
            // A null or empty message hides the overlay, and any other text shows it. Nothing
            // happens when LoadingEx is null.
            if (String.IsNullOrEmpty(message))
                LoadingEx?.Hide();
            else
                LoadingEx?.Show(message);
        }

#if false // another version of the visit's upload records (LoadPatientUpload, LoadUploadStatus): LogQueryAsync, QueryListRequest, WDRequestOption, HisMasterSlaveApiService, PatientInfo stand nowhere; the records come from .28's GetServerUploadList (FenlaZoApi.LoadPatientUpload)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadPatientUpload(object patient)
        {
            // null means there were no patients or the input type was not handled. A message has
            // already been shown where one applies.
            var result = await LoadUploadStatus(patient);
            if (result == null)
            {
                return;
            }

            // The log query asks for one page of up to 10000 rows, filtered by the jz_id of every
            // record returned.
            await this.LogQueryAsync(
                "[t_yb_gyznfk_upload]",
                new QueryListRequest()
                {
                    Filter = new()
                    {
                        {
                            "jz_id",
                            result.Select(i => i.JzId!.Value).ToArray()
                        }
                    },
                    Index = 1,
                    Size = 10000
                }
            );
            WDRequestOption
                .Create()
                .SetServiceName("ybgyPriberix")
                .SetMethod("GetData")
                .SetData(
                    new
                    {
                        startTime = Begin?.Date,
                        endTime = End?.Date.AddDays(1).AddSeconds(-1),
                        keShiId = KeShiId,
                        yishengId = DoctorId,
                        hospitalCode = His.his.HospitalCode,
                        type = Type
                    }
                )
                .SuccessWithData(data =>
                {
                    // The GetData result is only written out here and is not stored.
                    WriteLine(data.Data?.ToString());
                })
                .Request();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<List<YbGyPriberixUpload>?> LoadUploadStatus(object patient)
        {
            var service = GlobalYbManager.Instance.YBClass(
                this.ModuleId,
                GzOrgYbPlug.YbConfigKey
            );

            // A collection is handled before a single patient. An empty collection shows a message
            // and returns null.
            if (patient is IEnumerable<PatientInfo> enu)
            {
                var item = enu.ToArray();
                if (item.Length == 0)
                {
                    ShowMessage("没有病人！！！");
                    return default;
                }

                var upService = (RenneZa.Serivce.Client.HisMasterSlaveApiService)
                    RenneZa.His.Common.HisMasterSlaveApiService.Instance;
                var response = await upService.Create(
                    WDRequestOption
                        .Create()
                        .SetServiceName("ybgyPriberix")
                        .SetMethod("GetUploads")
                        .SetData(
                            new
                            {
                                patients = item.Select(s => new
                                {
                                    jzid = s.JzId,
                                    detailId = s.JzDetailId,
                                    type = s.SfInType
                                })
                            }
                        )
                        .AddUnCatch()
                        .Build()
                );
                var up = response.as_json<YbGyPriberixUpload[]>();
                return up?.ToList();
            }

            if (patient is PatientInfo p)
            {
                var upService = (RenneZa.Serivce.Client.HisMasterSlaveApiService)
                    RenneZa.His.Common.HisMasterSlaveApiService.Instance;

                var response = await upService.Create(
                    WDRequestOption
                        .Create()
                        .SetServiceName("ybgyPriberix")
                        .SetMethod("GetUpload")
                        .SetData(
                            new
                            {
                                jzid = p.JzId,
                                detailId = p.JzDetailId,
                                type = p.SfInType
                            }
                        )
                        .AddUnCatch()
                        .Build()
                );
                var up = response.as_json<YbGyPriberixUpload>();
                if (up == null)
                {
                    ShowMessage("没有病人！！！");
                }
                // A single patient gives a one-element list, or null when nothing came back.
                return up != null ? [up] : default;
            }

            // Input that is neither a PatientInfo nor a collection of them returns null without a
            // message.
            return default;
        }
#endif

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindYBCodeById(string id, string defaultValue = "")
        {
            // An empty id falls back to defaultValue, but only if that is not blank. Otherwise it
            // falls back to the current user's id. Example: FindYBCodeById("", " ") returns the
            // user id, because a whitespace default is ignored.
            if (string.IsNullOrEmpty(id))
            {
                if (!string.IsNullOrWhiteSpace(defaultValue))
                {
                    return defaultValue;
                }
                return His.his.UserId.ToString();
            }
            return HisUtils.FindJobNumberById(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindNameById(string id)
        {
            // A null or empty id gives an empty string without a lookup.
            if (string.IsNullOrEmpty(id))
            {
                return string.Empty;
            }
            return HisUtils.FindUseNameById(id);
        }
    }
}
