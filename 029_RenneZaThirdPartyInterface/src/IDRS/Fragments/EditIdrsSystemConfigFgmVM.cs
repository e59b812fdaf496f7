/*
 * A modal view model for editing the current hospital's IDRS system configuration: the service
 * address, organisation code and name, a license value, and seven name/identifier pairs for
 * electronic medical record document types. The constructor seeds default names and identifiers
 * for those seven pairs. Init loads the stored record for His.his.HospitalCode and pushes each
 * returned entry into the model, and SetData can also fill it from a dynamic object. SaveCommand
 * validates, packs the same fields through GetData, converts them to ThirdIdrsSystemConfig and
 * inserts or updates depending on whether a hospital code is already held.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using Renneza.Service.Client.Data;
using System.Dynamic;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    using His = RenneZa.His.Common.His;

    public class EditIdrsSystemConfigFgmVM : ModalViewModel
    {

        public EditIdrsSystemConfigFgmVM()
        {
            // Wires the save button to OnSaveCommand; the command is stored through the
            // SaveCommand property like every other bindable value.
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
            // Defaults only cover the seven document-type pairs; HOSPITAL_CODE, SERVER_URL,
            // ORG_CODE, ORG_NAME and LICENSE start unset until Init or SetData supplies them.
            EMR_OUTPATIENT_RECORD_NAME = "电子门诊病历";
            EMR_OUTPATIENT_RECORD_CODE = "0020000000001";
            EMR_OUTPATIENT_OBS_NAME= "电子门急诊观察病历";
            EMR_OUTPATIENT_OBS_CODE = "0020000000002";
            EMR_ADMISSION_INFO_NAME= "电子入院记录";
            EMR_ADMISSION_INFO_CODE = "0020000000003";
            EMR_DISCHARGE_INFO_NAME= "电子出院小结";
            EMR_DISCHARGE_INFO_CODE = "0020000000004";
            EMR_FIRST_COURSE_NAME= "电子病岸首次病程";
            EMR_FIRST_COURSE_CODE = "0020000000005";
            EMR_DAILY_COURSE_NAME = "电子病程";
            EMR_DAILY_COURSE_CODE = "0020000000006";
            EMR_DEATH_INFO_NAME= "死亡记录";
            EMR_DEATH_INFO_CODE = "0020000000007";
        }

        #region 外部接口

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(dynamic data)
        {
            // Copies all nineteen fields, overwriting the constructor defaults. A member missing
            // from the dynamic object fails at runtime rather than being skipped.
            HOSPITAL_CODE = data.HOSPITAL_CODE;
            SERVER_URL = data.SERVER_URL;
            ORG_CODE = data.ORG_CODE;
            ORG_NAME = data.ORG_NAME;
            LICENSE = data.LICENSE;
            EMR_OUTPATIENT_RECORD_NAME = data.EMR_OUTPATIENT_RECORD_NAME;
            EMR_OUTPATIENT_RECORD_CODE = data.EMR_OUTPATIENT_RECORD_CODE;
            EMR_OUTPATIENT_OBS_NAME = data.EMR_OUTPATIENT_OBS_NAME;
            EMR_OUTPATIENT_OBS_CODE = data.EMR_OUTPATIENT_OBS_CODE;
            EMR_ADMISSION_INFO_NAME = data.EMR_ADMISSION_INFO_NAME;
            EMR_ADMISSION_INFO_CODE = data.EMR_ADMISSION_INFO_CODE;
            EMR_FIRST_COURSE_NAME= data.EMR_FIRST_COURSE_NAME;
            EMR_FIRST_COURSE_CODE = data.EMR_FIRST_COURSE_CODE;
            EMR_DAILY_COURSE_NAME = data.EMR_DAILY_COURSE_NAME;
            EMR_DAILY_COURSE_CODE = data.EMR_DAILY_COURSE_CODE;
            EMR_DISCHARGE_INFO_NAME= data.EMR_DISCHARGE_INFO_NAME;
            EMR_DISCHARGE_INFO_CODE = data.EMR_DISCHARGE_INFO_CODE;
            EMR_DEATH_INFO_NAME= data.EMR_DEATH_INFO_NAME;
            EMR_DEATH_INFO_CODE = data.EMR_DEATH_INFO_CODE;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public dynamic GetData()
        {
            // Builds a fresh ExpandoObject with the same nineteen members SetData reads, so
            // GetData output can be fed back into SetData. OnSaveCommand also converts it into the
            // database model.
            dynamic data = new ExpandoObject();
            data.HOSPITAL_CODE = HOSPITAL_CODE;
            data.SERVER_URL = SERVER_URL;
            data.ORG_CODE = ORG_CODE;
            data.ORG_NAME = ORG_NAME;
            data.LICENSE = LICENSE;
            data.EMR_OUTPATIENT_RECORD_NAME = EMR_OUTPATIENT_RECORD_NAME;
            data.EMR_OUTPATIENT_RECORD_CODE = EMR_OUTPATIENT_RECORD_CODE;
            data.EMR_OUTPATIENT_OBS_NAME = EMR_OUTPATIENT_OBS_NAME;
            data.EMR_OUTPATIENT_OBS_CODE = EMR_OUTPATIENT_OBS_CODE;
            data.EMR_ADMISSION_INFO_NAME = EMR_ADMISSION_INFO_NAME;
            data.EMR_ADMISSION_INFO_CODE = EMR_ADMISSION_INFO_CODE;
            data.EMR_FIRST_COURSE_NAME = EMR_FIRST_COURSE_NAME;
            data.EMR_FIRST_COURSE_CODE = EMR_FIRST_COURSE_CODE;
            data.EMR_DAILY_COURSE_NAME= EMR_DAILY_COURSE_NAME;
            data.EMR_DAILY_COURSE_CODE = EMR_DAILY_COURSE_CODE;
            data.EMR_DISCHARGE_INFO_NAME= EMR_DISCHARGE_INFO_NAME;
            data.EMR_DISCHARGE_INFO_CODE = EMR_DISCHARGE_INFO_CODE;
            data.EMR_DEATH_INFO_NAME = EMR_DEATH_INFO_NAME;
            data.EMR_DEATH_INFO_CODE = EMR_DEATH_INFO_CODE;
            return data;
        }

        #endregion

        #region 内部实现

        /// <summary>
        /// 医院编码
        /// </summary>
        public string HOSPITAL_CODE
        {
            // An empty HOSPITAL_CODE is what makes OnSaveCommand insert instead of update, so it
            // doubles as the marker for whether a record was loaded or saved.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位机构编码
        /// </summary>
        public string ORG_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 服务地址
        /// </summary>
        public string SERVER_URL
        {
            // Like the other string settings, the value is held by the GetString/SetValue pair
            // rather than a backing field, so the binding sees the same store that Init writes
            // into.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位机构名称
        /// </summary>
        public string ORG_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 授权码
        /// </summary>
        public string LICENSE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子门诊病历_名称
        /// </summary>
        public string EMR_OUTPATIENT_RECORD_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子门诊病历_标识号
        /// </summary>
        public string EMR_OUTPATIENT_RECORD_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子门急诊观察病历_名称
        /// </summary>
        public string EMR_OUTPATIENT_OBS_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子门急诊观察病历_标识号
        /// </summary>
        public string EMR_OUTPATIENT_OBS_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子入院记录_名称
        /// </summary>
        public string EMR_ADMISSION_INFO_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子入院记录_标识号
        /// </summary>
        public string EMR_ADMISSION_INFO_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子病程_首次病程_名称
        /// </summary>
        public string EMR_FIRST_COURSE_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子病程_首次病程_标识号
        /// </summary>
        public string EMR_FIRST_COURSE_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子病程_名称
        /// </summary>
        public string EMR_DAILY_COURSE_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子病程_标识号
        /// </summary>
        public string EMR_DAILY_COURSE_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子出院小结_名称
        /// </summary>
        public string EMR_DISCHARGE_INFO_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子出院小结_标识号
        /// </summary>
        public string EMR_DISCHARGE_INFO_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 死亡记录_名称
        /// </summary>
        public string EMR_DEATH_INFO_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 死亡记录_标识号
        /// </summary>
        public string EMR_DEATH_INFO_CODE
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            // The cast assumes the stored value is an ICommand; only the constructor assigns it
            // here.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        internal async void Init()
        {
            try
            {
                // 获取字典
                IDictionary<string, object> dic = await ThirdIdrsSystemConfigApi.FindByHospitalCode(His.his.HospitalCode);
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        // Stores each value under its dictionary key through the two-argument
                        // SetValue. A key only reaches a property if it matches that property's
                        // stored name; any other key is stored without a property to read it.
                        SetValue(item.Value, item.Key);
                    }
                }
            }
            catch (Exception ex)
            {
                // Init is async void, so this catch is the only place a lookup failure surfaces;
                // it is shown as a message instead of being thrown to the caller.
                ShowErrorMsg($"无法初始化：{ ex.Message }");
            }
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSaveCommand(object obj)
        {
            // If Validate() returns false, the method shows an error and returns, so nothing is
            // sent to the API.
            if (!Validate())
            {
                ShowErrorMsg("信息输入不正确，请检查！");
                return;
            }

            try
            {
                var item = GetData();
                // ParseCamelCase turns the upper-case ExpandoObject members into the
                // ThirdIdrsSystemConfig model, and the insert/update choice below depends on
                // HospitalCode coming through that conversion.
                ThirdIdrsSystemConfig config = DbDataConvert.ParseCamelCase<ThirdIdrsSystemConfig>(item);
                if (string.IsNullOrWhiteSpace(config.HospitalCode))
                {
                    // The code is filled in from the current hospital only on insert. The update
                    // path sends whatever HOSPITAL_CODE already held.
                    config.HospitalCode = His.his.HospitalCode;
                    await ThirdIdrsSystemConfigApi.Insert(config);
                }
                else
                {
                    await ThirdIdrsSystemConfigApi.Update(config);
                }
                // Runs only after Insert or Update completes without throwing, so a failed save
                // leaves HOSPITAL_CODE as it was, and the next attempt repeats the same branch.
                HOSPITAL_CODE = His.his.HospitalCode;
                ShowSuccessMsg("保存数据成功");

            }
            catch (Exception ex)
            {
                // Any conversion or API failure ends here; like Init, this async void handler
                // reports errors only through the message.
                ShowErrorMsg($"保存数据失败：{ex.Message}");
            }
        }
        #endregion
    }
}
